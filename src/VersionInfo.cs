/*
 * Shows the three version numbers in the label as "v" followed by dot-separated parts, when a
 * label is assigned.
 */
using UnityEngine;

public class VersionInfo : MonoBehaviour
{
    public UILabel infoLabel;
    private void Start()
    {
        if (this.infoLabel != null)
        {
            infoLabel.text = string.Format("v{0}.{1}.{2}", AppInfo.PCVERSION, AppInfo.PCVERSIONMAJOR, AppInfo.PCVERSIONMINOR);
        }
    }
}
