using UnityEngine;

/// <summary>
/// A profile entry of the profile list: its label shows the profile name, and the highlight object
/// shows while it is the chosen entry.
/// </summary>
public class ProfileButton : MonoBehaviour
{
	public GameObject highlight;

	private string profileName;

	public string ProfileName
	{
		get { return profileName; }
		set
		{
			profileName = value;
			GetComponent<UILabel>().text = value;
		}
	}

	public void Selected(bool selected)
	{
		NGUITools.SetActive(highlight, selected);
	}
}
