/*
 * Pause screen for the tutorial: three message lines set through SetText, two localized help
 * texts, a black backdrop and two buttons. The button in btnDrawSteering hides the banner and
 * loads the main menu; btnJoystickSteering's own handler here does nothing.
 */
using UnityEngine;

public class TutorialPause : UIMenu {
	public UITextView ScreenMessageLine1;
	public UITextView ScreenMessageLine2;
	public UITextView ScreenMessageLine3;

	public UIButtonWelvitor btnJoystickSteering;
	public UIButtonWelvitor btnDrawSteering;

	public UITextView helpText1;
	public UITextView helpText2;

	public UIView blackScreen;

	/// <summary>
	/// Write-only; sets just the alpha of the black screen's material color.
	/// </summary>
	public float BlackAlpha {
		set {
			Color c = blackScreen.meshRenderer.material.color;
			c.a = value;
			blackScreen.meshRenderer.material.color = c;
		}
	}

	private void Start()
	{
		// The text set in the scene is used as the lookup key for its translation.
		helpText1.text = Language.Get(helpText1.text);
		helpText2.text = Language.Get(helpText2.text);

		show = false;
		
	}

	private void Update() 
	{
		// Forced to fully opaque every frame, so any other alpha written through BlackAlpha lasts
		// only until the next Update.
		BlackAlpha = 1.0f;
		
	}
	
	protected override void RegisterEvents()
	{
		base.RegisterEvents();
		bIsEnabled = true;
		
		btnDrawSteering.onClicked += OnMainMenuButtonClicked;	
		
        btnJoystickSteering.onClicked += OnContinueButtonClicked;
	}

	protected override void UnRegisterEvents()
	{
		base.UnRegisterEvents();
		
		btnDrawSteering.onClicked -= OnMainMenuButtonClicked;	
		
        btnJoystickSteering.onClicked -= OnContinueButtonClicked;
	}

	private void OnContinueButtonClicked(UIElement button)
	{
	}
	
	private void OnMainMenuButtonClicked(UIElement button)
	{
		HUDController.current.HideBanner();

		Loader.LoadMainMenu();
	}

	public void Activate()
	{
		show = true;
	}

	public void ShowBlackScreen()
	{
		blackScreen.show = true;
	}

	public void SetText(string sLine1, string sLine2, string sLine3)
	{
		if (ScreenMessageLine1 != null)
			ScreenMessageLine1.text = sLine1;
		
		if (ScreenMessageLine2 != null)
			ScreenMessageLine2.text = sLine2;
		
		if (ScreenMessageLine3 != null)
			ScreenMessageLine3.text = sLine3;
	}
	
}
