using UnityEngine;

/// <summary>
/// NGUI button: a click sends functionName to MenuControllerObject with this button's GameObject as
/// the argument; a receiver without a parameter ignores it, as Unity's SendMessage allows.
/// </summary>
public class ButtonPress : MonoBehaviour
{
	public GameObject MenuControllerObject;
	public string functionName;

	void OnClick()
	{
		MenuControllerObject.SendMessage(functionName, gameObject);
	}
}
