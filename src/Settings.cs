/*
 * Settings screen with paired on/off buttons for sound, music and left-handed mode, where only one
 * button of each pair is visible at a time. Registration sets the visible buttons from Options and
 * slides the three layers in one after another. It also subscribes stored lambdas that write
 * Options, raise the matching static event and swap the pair. The back button slides the layers
 * out and hands over to the base UIMenu after a short delay.
 */
using System;
using UnityEngine;

public class Settings : UIMenu
{
	private const string SOUND = "OptionsSound";
	private const string MUSIC = "OptionsMusic";
	private const string LEFTHAND = "OptionsLeftHand";
	/// <summary>
	/// RIGHT_SIDE is (4.75, 0) and RIGHT_SIDE * 2 is (9.5, 0). Layers enter between these two
	/// points over ANIMATION_TIME (5 s) and leave over ANIMATION_TIME / 5 (1 s).
	/// </summary>
	private const float OFFSET = 4.75f;
	private const float ANIMATION_TIME = 5f;

	private readonly Vector2 LEFT_SIDE = -Vector2.right * OFFSET;
	private readonly Vector2 RIGHT_SIDE = Vector2.right * OFFSET;

    public UIButtonWelvitor leftHandOnButton;
    public UIButtonWelvitor leftHandOffButton;

    public UIButtonWelvitor musicOnButton;
    public UIButtonWelvitor musicOffButton;

    public UIButtonWelvitor soundOnButton;
    public UIButtonWelvitor soundOffButton;
    
    public UILayer LefthandedLayer;
    public UILayer MusicLayer;
    public UILayer SoundLayer;

	/// <summary>
	/// Static, so listeners can subscribe without a reference to this menu. Each raiser below
	/// checks for null because invoking an event that has no subscribers would throw.
	/// </summary>
	public static event Action<float> onSoundVolume;
	public static event Action<float> onMusicVolume;
    public static event Action<bool> onLeftHanded;

	/// <summary>
	/// The lambdas are kept in fields so UnRegisterEvents can remove the same delegate instances.
	/// Each RegisterEvents overwrites them, so a second registration without unregistering in
	/// between leaves the earlier lambdas attached.
	/// </summary>
	private Action<UIElement> onSoundOnClicked, onSoundOffClicked, onMusicOnClicked, onMusicOffClicked, onLeftHandOnClicked, onLeftHandOffClicked;

	private void OnSoundVolume()
	{
		if (onSoundVolume != null) onSoundVolume(Options.sound);
	}

	private void OnMusicVolume()
	{
		if (onMusicVolume != null) onMusicVolume(Options.music);
	}

	private void OnLeftHanded()
	{
		if (onLeftHanded != null) onLeftHanded(Options.lefthanded);
	}

	private void MoveSound()
	{
		SoundLayer.Move(RIGHT_SIDE * 2f, RIGHT_SIDE, ANIMATION_TIME);
    }

    private void MoveLefthanded()
    {
		LefthandedLayer.Move (RIGHT_SIDE * 2f, RIGHT_SIDE, ANIMATION_TIME);
    }

	private void MoveMusic()
	{
		MusicLayer.Move(RIGHT_SIDE * 2f, RIGHT_SIDE, ANIMATION_TIME);
    }

	private void EnableButtons()
	{
		bIsEnabled = true;
		if (backButton != null)
		{
			backButton.disabled = false;
		}
	}
	
	protected override void RegisterEvents()
	{
		base.RegisterEvents();
		// On web players and in the Windows editor, the joystick option is forced off every time
		// the menu registers.
		if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			Options.joystick = false;
		}
		if (backButton != null)
		{
			UIClickable backClickable = backButton as UIClickable;
			if (backClickable != null) backClickable.onClicked += OnMenuBackButtonClicked;
		}

        // Runs before the handlers are attached, so the visible button of each pair reflects the
        // current Options values.
        SetInitialState();
		
		// Sound enters at 0.1 s, music at 0.4 s and left-handed at 0.5 s. EnableButtons follows at
		// 1.2 s, and until then the back handler ignores clicks.
		Invoke("MoveSound", 0.1000f);
		Invoke("MoveMusic", 0.4000f);
        Invoke("MoveLefthanded", 0.5000f);
        Invoke("EnableButtons", 1.2000f);

		// The on button is visible while sound is on. Clicking it mutes (sound 0), broadcasts the
		// change and swaps to the off button, whose handler restores sound to 1.
		soundOnButton.onClicked += onSoundOnClicked = (a) => {  
		    SoundManager.PlayOncePriority (SoundManager.Clip.Click);
            Options.sound = 0;
			OnSoundVolume();
			soundOnButton.show = false;
            soundOnButton.enabled = false;
            soundOffButton.show = true;
            soundOffButton.enabled = true;
		};

		musicOnButton.onClicked += onMusicOnClicked = (a) => { 
            SoundManager.PlayOncePriority (SoundManager.Clip.Click);
            Options.music = 0;
			OnMusicVolume();
            musicOnButton.show = false;
			musicOnButton.enabled = false;
            musicOffButton.show = true;
			musicOffButton.enabled = true;
		};

		soundOffButton.onClicked += onSoundOffClicked = (a) => {
		    SoundManager.PlayOncePriority (SoundManager.Clip.Click);
            Options.sound = 1;
			OnSoundVolume();
            soundOffButton.show = false;
			soundOffButton.enabled = false;
            soundOnButton.show = true;
			soundOnButton.enabled = true;

		};
		
		musicOffButton.onClicked += onMusicOffClicked = (a) => { 
           	SoundManager.PlayOncePriority (SoundManager.Clip.Click);
            Options.music = 1;
			OnMusicVolume();
            musicOffButton.show = false;
			musicOffButton.enabled = false;
            musicOnButton.show = true;
			musicOnButton.enabled = true;
		};
		
        // Unlike sound and music, leftHandOnButton is shown while left-handed mode is off, and
        // clicking it turns the mode on.
        leftHandOnButton.onClicked += onLeftHandOnClicked = (a) => { 
           	SoundManager.PlayOncePriority (SoundManager.Clip.Click);
            Options.lefthanded = true;
			OnLeftHanded();
            leftHandOnButton.show = false;
			leftHandOnButton.enabled = false;
            leftHandOffButton.show = true;
			leftHandOffButton.enabled = true;
		};

        leftHandOffButton.onClicked += onLeftHandOffClicked = (a) => { 
           	SoundManager.PlayOncePriority (SoundManager.Clip.Click);
            Options.lefthanded = false;
			OnLeftHanded();
            leftHandOffButton.show = false;
			leftHandOffButton.enabled = false;
            leftHandOnButton.show = true;
			leftHandOnButton.enabled = true;
		};

	}

	protected override void UnRegisterEvents()
	{
		base.UnRegisterEvents();
		soundOnButton.onClicked -= onSoundOnClicked;
		soundOffButton.onClicked -= onSoundOffClicked;
		musicOnButton.onClicked -= onMusicOnClicked;
		musicOffButton.onClicked -= onMusicOffClicked;
		leftHandOnButton.onClicked -= onLeftHandOnClicked;
		leftHandOffButton.onClicked -= onLeftHandOffClicked;
	}

	protected override void OnMenuBackButtonClicked(UIElement element)
	{
		if (bIsEnabled)
		{
			SoundManager.PlayOncePriority(SoundManager.Clip.Click);
			SoundLayer.Move(RIGHT_SIDE, RIGHT_SIDE * 2f, ANIMATION_TIME / 5);
            MusicLayer.Move(RIGHT_SIDE, RIGHT_SIDE * 2f, ANIMATION_TIME / 5);
            LefthandedLayer.Move(RIGHT_SIDE, RIGHT_SIDE * 2f, ANIMATION_TIME / 5);
			// The base back handling runs 0.1 s later, after the slide-out has started. bIsEnabled
			// stays false until EnableButtons runs on a later registration.
			Invoke("BaseBackButton", 0.1000f);
			bIsEnabled = false;
			if (backButton != null)
			{
				backButton.disabled = true;
			}
		}
	}
	
	protected void BaseBackButton()
	{
		// Invoked by name, and passes null as the element to the base handler.
		base.OnMenuBackButtonClicked(null);
	}
	
	private void SetInitialState()
	{
		if (musicOnButton != null && musicOffButton != null)
	    {			
			// Volumes of 0.01 and above count as on; for example, 0.005 shows the off button.
			if (Options.music >= 0.01f)
			{
				musicOffButton.show = false;
				musicOffButton.enabled = false;
            }
            else
            {
                musicOnButton.show = false;
                musicOnButton.enabled = false;
            }
        }

		if (soundOnButton != null && soundOffButton != null)
	    {			
			if (Options.sound >= 0.01f)
			{
				soundOffButton.show = false;
				soundOffButton.enabled = false;
            }
            else
            {
                soundOnButton.show = false;
                soundOnButton.enabled = false;
            }
        }

        if (leftHandOnButton != null && leftHandOffButton != null)
        {           
            if (!Options.lefthanded)
            {
                leftHandOffButton.show = false;
                leftHandOffButton.enabled = false;
            }
            else
            {
                leftHandOnButton.show = false;
                leftHandOnButton.enabled = false;
            }
        }
    }
}
