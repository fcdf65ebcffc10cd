using UnityEngine;

public class PauseOnStart : MonoBehaviour {
	public bool pause;
	
	// Use this for initialization
	void Start() {
		// Applied in Start so scene objects begin in the configured pause state.
		Game.pause = pause;
	}
}
