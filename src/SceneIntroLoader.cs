/*
 * Runs the intro scene and then loads NextLevel. On iPhone and Android it loads the level
 * immediately. On the listed desktop, web and editor platforms it first waits on PlayMovie, a
 * fixed five-second delay. Any other platform loads nothing.
 */
using System.Collections;
using System;

using UnityEngine;

public class SceneIntroLoader : MonoBehaviour
{
    float fCurrentTime;
    public float fVideoLength;
    public Loader.Level NextLevel = Loader.Level.MainMenu;
    public string sVideoName = "selvatia_logo.mp4";
    public MovieTexture movieTexture;
    public UIView targetContext;
    public LoadingMenu loadingMenu;

    IEnumerator Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (AppInfo.INSTALLERATTACHED)
            {
                String packageName = "fi.selvatia.sinkemall";
                if (AppInfo.IPAYINGVERSION)
                    packageName = "fi.selvatia.sinkemall.premium";
                String urlString = "android.resource://" + packageName + "/raw/" + sVideoName.Remove(sVideoName.IndexOf("."));
            }
            Loader.LoadLevel((int)NextLevel);
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            Debug.Log("playing " + sVideoName);
            // Start is itself a coroutine, so yielding StartCoroutine suspends it until PlayMovie
            // finishes.
            yield return StartCoroutine(PlayMovie());
            Debug.Log("stopped " + sVideoName);
            Loader.LoadLevel((int)NextLevel);
        }
    }

    IEnumerator PlayMovie()
    {
        // WaitForSeconds uses scaled time, so this wait stretches if Time.timeScale is lowered.
        yield return new WaitForSeconds(5f);

    }

}
