using UnityEngine;


public class HUDHandler : MonoBehaviour {


    public GameObject HUDItems;
	// Use this for initialization
	void Start () {	
	}

	// Update is called once per frame
    void Update () {	
        // Checked every frame: the HUD is visible only while the game is not paused.
        if (GameController.SharedInstance().IsGamePaused)
            HUDItems.SetActive(false);
        else
            HUDItems.SetActive(true);
	}
	 
}
