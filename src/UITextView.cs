using UnityEngine;

/// <summary>
/// Text label drawn by the TextMesh on the same object.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class UITextView : UIElement {
	
	private TextMesh uiTextMesh;
	
	private TextMesh textMesh {
		get {
			if(uiTextMesh == null) uiTextMesh = gameObject.GetComponent<TextMesh>();
			// Added here as Unity adds a required component, since callers may set text before Awake.
			return uiTextMesh != null ? uiTextMesh : uiTextMesh = gameObject.AddComponent<TextMesh>();
		}
	}
	
	public string text {
		get { return textMesh.text; }
		set { textMesh.text = value; }
	}
}
