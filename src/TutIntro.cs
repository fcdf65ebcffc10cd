/*
 * First tutorial step: pages through three screens of pause-screen text on continue clicks,
 * showing the ship or gold picture alongside. Awake fills the welcome text that base.Init pushes
 * to the parent, Init hooks the continue button, and CheckComplete unhooks it once the fourth
 * click has marked the task completed.
 */
using UnityEngine;

public class TutIntro : TutorialTask
{
	private int TextIndex = 0;
	private const int MaxIndex = 4; // The next case is the tutorial task completed state (aka, index after max)
	
	// Text
	const string TextMessage1Line1 = "You";
	const string TextMessage1Line2 = "You are in control of";
	const string TextMessage1Line3 = "Jack Barrel's mighty ship.";
	
	const string TextMessage2Line1 = "The Gold";
	const string TextMessage2Line2 = "Protect your gold from the";
	const string TextMessage2Line3 = "enemy ships.";
	
	const string TextMessage3Line1 = "The Game area";
	const string TextMessage3Line2 = "Gold is in the middle.";
	const string TextMessage3Line3 = "Stay close to it and fight.";
	
	// Graphic
	public UIView shipImage;
	public UIView goldImage;
	
	// Methods
	void Awake()
	{
		ScreenMessage = "Welcome to the tutorial";
		ScreenMessageLine2 = "Continue the tutorial with the play button.";
		ScreenMessageLine3 = "Start the story with the level selection button.";
	}
	
	public override void Init(Tutorial parent)
	{
		base.Init(parent);
		parent.CurrentTaskNr = 0;

		if(shipImage != null)
		shipImage.show = false;
		if(goldImage != null)
		goldImage.show = false;
		
		// Subscribed on each Init, so a second Init before CheckComplete unhooks it would advance
		// two pages per click.
		parent.TutorialPauseScreen.btnJoystickSteering.onClicked += onContinueButtonClicked;
	}
	
	public override bool CheckComplete()
	{
		if (bIsCompleted)
		{
			// The handler stays attached after completion until CheckComplete is next called.
			TutorialParent.TutorialPauseScreen.btnJoystickSteering.onClicked -= onContinueButtonClicked;
			if(shipImage != null)
			shipImage.show = false;
			if(goldImage != null)
			goldImage.show = false;
			return true;
		}
		return false;
	}
	
	public void onContinueButtonClicked(UIElement element)
	{
		switch (TextIndex)
		{
			case 0:
				TutorialParent.SetPauseText(TextMessage1Line1, TextMessage1Line2, TextMessage1Line3);
				if(shipImage != null)
				shipImage.show = true;
				break;
			case 1:
				TutorialParent.SetPauseText(TextMessage2Line1, TextMessage2Line2, TextMessage2Line3);
				if(shipImage != null)
				shipImage.show = false;
				if(goldImage != null)
				goldImage.show = true;
				break;
			case 2:
				TutorialParent.SetPauseText(TextMessage3Line1, TextMessage3Line2, TextMessage3Line3);
				if(goldImage != null)
				goldImage.show = true;
				break;
		}
		
		// Index 3 matches no case, so the fourth click changes nothing on screen and only reaches
		// MaxIndex, completing the task.
		TextIndex++;
		if (TextIndex >= MaxIndex)
		{
			bIsCompleted = true;
		}
	}
}
