/*
 * A menu that either hides itself and clears its start flag after half a second when ShowScreen is
 * off, or shows per showOnStart and wires a start button. Clicking start hides the menu, clears
 * the flag and starts whichever scenario object is current.
 */
using UnityEngine;

public class LevelGuides : UIMenu
{
	public bool ShowScreen;
	public UIButtonWelvitor startButton;
	private bool start = true;

	private void Start()
	{
		Game.KeyboardFix();
		if (!ShowScreen)
		{
			Hide();
			show = false;
			Invoke("StartGame", 0.5f);
			return;
		}
		show = showOnStart;
		if (show)
		{
			RegisterEvents();
		}
		Init();
	}

	private void StartGame()
	{
		Hide();
		start = false;
	}

	protected override void RegisterEvents()
	{
		base.RegisterEvents();
		bIsEnabled = true;
		if (backButton != null)
		{
			backButton.disabled = false;
		}
		if (startButton != null)
		{
			// Once start is cleared, later registrations keep the button hidden and unsubscribed.
			startButton.show = start;
			if (start)
			{
				startButton.onClicked += OnStartButtonClicked;
			}
			else
			{
				startButton.show = false;
			}
		}
	}

	protected override void UnRegisterEvents()
	{
		base.UnRegisterEvents();
		if (startButton != null)
		{
			startButton.onClicked -= OnStartButtonClicked;
		}
	}

	private void OnStartButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
		Hide();
		start = false;
		// Falls back to NewScenario when no Scenario is current.
		if (Scenario.current == null)
		{
			NewScenario.current.StartGame();
		}
		else
		{
			Scenario.current.StartGame();
		}
	}

	private void OnBackButtonClicked(UIElement button)
	{
		if (HUDController.current == null)
		{
			NewHUDController.current.ShowBanner();
		}
		else
		{
			HUDController.current.ShowBanner();
		}
	}
}
