using UnityEngine;

public class TestLoading : MonoBehaviour {


	// Use this for initialization
	void Start () {
        // Sends startup straight to the main menu through the normal loader path.
        Loader.LoadLevel(Loader.Level.MainMenu);
	}
}
