/*
 * Shows a tooltip object while the pointer hovers over this object and fills its child label with
 * text chosen by type; Awake starts the tooltip hidden and warns when no label is found.
 */
using UnityEngine;
using UILib;

public class StarTooltipper : MonoBehaviour {
	public TooltipType type;
	public GameObject tooltip;
	private UILabel label;

	void Awake() {
		label = tooltip.GetComponentInChildren<UILabel>();
		NGUITools.SetActive(tooltip, false);

		if(label == null) {
			Debug.LogWarning(name + " cannot find label for tooltip");
		}
	}
	
	void OnHover(bool onHover) {
		if(onHover) {
			NGUITools.SetActive(tooltip, true);
			switch(type) {
				case TooltipType.Completion:
					SetCompletionText();
					break;
				case TooltipType.TimeLeft:
					SetTimeLeftText();
					break;
				case TooltipType.GoldLeft:
					SetGoldLeftText();
					break;
			}
		}
		else {
			NGUITools.SetActive(tooltip, false);
		}
	}

	void SetCompletionText() {
		label.text = "LEVEL COMPLETE";
	}
	
	void SetTimeLeftText() {
		// The time limit is read from the current Scenario on each hover, so it follows whichever
		// scenario is active at that moment.
		label.text = "COMPLETE IN UNDER "+Scenario.current.OptimumFinishTimeSec+" SECONDS";
	}

	void SetGoldLeftText() {
		label.text = "KEEP AT LEAST 75% OF YOUR GOLD";
	}
}
