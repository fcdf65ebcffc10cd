/*
 * Runs in the empty transition scene and, on Start, synchronously loads the scene whose build
 * index is Loader.levelToLoad.
 */
using UnityEngine;

public class LoaderLevel : MonoBehaviour {
    public LoadingMenu loadScreen;

    void Start() {
        Application.LoadLevel((int)Loader.levelToLoad);
    }
}
