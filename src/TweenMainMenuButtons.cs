using UnityEngine;

public class TweenMainMenuButtons : MonoBehaviour {
	
	public TweenPosition[] tweenPositions;

	void OnEnable(){
		ReplayTween (tweenPositions);
	}

	void ReplayTween(TweenPosition[] tps){
		// Each tween is rewound before playing, so the buttons replay from their start position on
		// every enable.
		foreach (TweenPosition tp in tps) {
			tp.ResetToBeginning();
			tp.PlayForward();
		}

	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
