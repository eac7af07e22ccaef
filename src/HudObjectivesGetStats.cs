/*
 * Fills the HUD objective cells with the current objectives from ControlSystem when the object is
 * enabled or Reset is called. In challenge mode the objectives panel is hidden instead. Awake sets
 * up a vertical slide tween, and Reset rewinds and replays both the slide and the alpha fade
 * before refilling.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudObjectivesGetStats : MonoBehaviour 
{
    private static HudObjectivesGetStats instance;
    public List<ObjectiveCell> m_objectives;
    public GameObject m_ObjectiveGO;
    public GameObject HUDObjectiveGO;
	public TweenPosition tweenPos_HUDObjective;
	public TweenAlpha tweenAlpha_HUD;
    bool isDisplayed;

	#region Singleton
	public static HudObjectivesGetStats I
	{
		get { return instance == null ? FindObjectOfType(typeof(HudObjectivesGetStats)) as HudObjectivesGetStats : instance; }
	}

	void Awake()
	{
		// The panel slides from y 360 to y 750 with ease-in-out.
		tweenPos_HUDObjective.from = new Vector3(0f, 360f, 0f);
		tweenPos_HUDObjective.to = new Vector3(0f, 750f, 0f);
		tweenPos_HUDObjective.method = UITweener.Method.EaseInOut;
	}

	#endregion Singleton		

	void OnEnable()
	{	
		GetObjectiveStats();
	}

	void OnDisable()
	{
		
	}

	// Update is called once per frame
	void Update () 
	{		
	}

    public void Reset()
    {
        isDisplayed = false;
		tweenPos_HUDObjective.ResetToBeginning();
		tweenPos_HUDObjective.PlayForward();
		tweenAlpha_HUD.ResetToBeginning();
		tweenAlpha_HUD.PlayForward();

        GetObjectiveStats();

    }

	private void GetObjectiveStats()
	{
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeChallenge) {
			m_ObjectiveGO.SetActive(false);
		}
		else {
			ControlSystem sys			= ControlSystem.SharedInstance();
		    List<object>  objectives	= sys.GetCurrentObjectives();

			// Stops at the shorter of the two lists. For example, 3 cells and 2 objectives fill
			// two cells and leave the third as it was. Each entry must be a Dictionary<string,
			// object>, or the cast throws.
			for(int i = 0; i < m_objectives.Count && i < objectives.Count; i++)
			{
				Dictionary<string, object> objective = (Dictionary<string, object>)objectives[i];
				m_objectives[i].SetContent(objective, i);
			}
		}
    }

}
