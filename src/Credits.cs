/*
 * About screen whose two link buttons both open WELVITOR_LINK after a click sound. Its back button
 * is debounced: the first press disables it and runs the base back handling 0.1 s later, and only
 * the next RegisterEvents makes it usable again.
 */
using UnityEngine;

public class Credits : UIMenu {
	
	public string WELVITOR_LINK = "http://www.publisher.example/";
	public string RALMENEX_LINK = "http://www.porting-partner.example/";
	public UIButtonWelvitor copyrightsButton;
	public UIButtonWelvitor welvitorButton;
	public UIButtonWelvitor smButton;
	protected override void RegisterEvents()
	{
		base.RegisterEvents();

		if (welvitorButton != null)
		{
			welvitorButton.onClicked += OnWelvitorButtonClicked;
		}
		if (copyrightsButton != null)
		{
			copyrightsButton.onClicked += OnWelvitorButtonClicked;
		}
		bIsEnabled = true;
		if (backButton != null)
		{
			backButton.disabled = false;
		}
	}
	
	protected override void UnRegisterEvents()
	{
		base.UnRegisterEvents();

		if (welvitorButton != null)
		{
			welvitorButton.onClicked -= OnWelvitorButtonClicked;
		}
		if (copyrightsButton != null)
		{
			copyrightsButton.onClicked -= OnWelvitorButtonClicked;
		}
	}
	
	private void OnWelvitorButtonClicked(UIElement button)
	{
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
		Application.OpenURL(WELVITOR_LINK);
	}
	
	protected override void OnMenuBackButtonClicked(UIElement button)
	{
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);

		if (bIsEnabled == true)
		{
			// Invoke finds the method by its name string, so renaming BaseMenuBackButtonClicked
			// makes the delayed back action stop working.
			Invoke("BaseMenuBackButtonClicked", 0.1f);
			bIsEnabled = false;
		
			if (backButton != null)
			{
				backButton.disabled = true;
			}
		}
	}
	
	private void BaseMenuBackButtonClicked()
	{
		base.OnMenuBackButtonClicked(null);
	}
	
}
