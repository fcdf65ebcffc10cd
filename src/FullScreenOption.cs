/*
 * Toggles the display each time F5 is pressed, checked once per frame: from full screen to a
 * 1280x720 window, or from windowed to full screen at the monitor's current resolution.
 */
using UnityEngine;

[AddComponentMenu("Common/Full Screen Option")]
public class FullScreenOption : MonoBehaviour
{
    void Update()
    {

        //PC fullscreen adjustment with F5
        if (Input.GetKeyDown(KeyCode.F5))
        {
            if (Screen.fullScreen)
            {
                Screen.SetResolution(1280, 720, false);
            }
            else
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            }
        }
    }
}
