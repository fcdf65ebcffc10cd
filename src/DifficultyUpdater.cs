using UnityEngine;

public class DifficultyUpdater : MonoBehaviour {
	
	private UILabel label;
	
	private void Start()
	{
		label = GetComponentInChildren<UILabel>();
		if(label == null)
			Debug.Log(name + " couldn't find UILabel component from children");
		OnEnable();
	}
	
	/// <summary>
	/// Start sets the label, and Unity calls OnEnable before Start, so Start fills in the text the
	/// first time and OnEnable on later enables.
	/// </summary>
	private void OnEnable()
	{
		if(label != null)
		{
			// Shows the enum member's name, for example "DIFFICULTY" followed by the mode name on
			// a second line.
			label.text = 
				"DIFFICULTY\n"+
				System.Enum.GetName(typeof(Game.Difficulty), Game.difficulty);
		}
	}
}
