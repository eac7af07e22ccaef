using UnityEngine;

/// <summary>
/// The sun's lens flare, which the chunks ahead turn toward the end of the river.
/// </summary>
public class LenseFlare : MonoBehaviour
{
	static LenseFlare s_instance;

	void Awake()
	{
		s_instance = this;
	}

	public static GameObject GetLenseFlare()
	{
		return s_instance.gameObject;
	}
}
