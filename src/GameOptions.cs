/*
 * Options menu built from on/off button pairs for sound, music, left-handed play and an optional
 * joystick setting. Only one button of each pair is shown and enabled, and the visible one shows
 * the current value, so clicking it flips the setting. SetInitialState hides the mismatched half
 * of each pair at registration. Each click then writes Options, raises the matching static event
 * with the new value and swaps which button of the pair is visible. The clicks store sound and
 * music as 0 or 1, while the initial check treats anything from 0.01 up as on.
 */
using UnityEngine;
using System;

public class GameOptions : UIMenu
{
    public UIButtonWelvitor soundOnButton;
    public UIButtonWelvitor soundOffButton;
    public UIButtonWelvitor musicOnButton;
    public UIButtonWelvitor musicOffButton;
    public UIButtonWelvitor leftHandOnButton;
    public UIButtonWelvitor leftHandOffButton;
    public UIButtonWelvitor joystickOnButton;
    public UIButtonWelvitor joystickOffButton;

    /// <summary>
    /// Being static, these let listeners subscribe without a reference to a menu, and a listener
    /// stays attached after the menu is destroyed until it removes itself.
    /// </summary>
    public static event Action<float> onSoundVolume;
    public static event Action<float> onMusicVolume;
    public static event Action<bool> onLeftHanded;
    public static event Action<bool> onJoystick;

    private const string SOUND = "OptionsSound";
    private const string MUSIC = "OptionsMusic";
    private const string LEFTHAND = "OptionsLeftHand";

    /// <summary>
    /// Each field holds only the lambda from the latest RegisterEvents, so registering twice
    /// without unregistering in between leaves an earlier copy that can no longer be removed.
    /// </summary>
    private Action<UIElement> onSoundOnClicked, onSoundOffClicked, onMusicOnClicked, onMusicOffClicked, onLeftHandOnClicked, onLeftHandOffClicked;

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();

        if (backButton != null)
        {
            UIClickable clickable = backButton;
            if (clickable != null)
                clickable.onClicked -= OnMenuBackButtonClicked;
        }
        if (backButton != null)
        {
             backButton.onClicked -= OnBackButtonClicked;
        }
        if (joystickOnButton != null && joystickOffButton != null)
        {
            joystickOnButton.onClicked -= OnJoystickClicked;
            joystickOffButton.onClicked -= OnJoystickClicked;
        }
        // These six removals have no null checks, so all six sound, music and left-hand buttons
        // must be assigned.
        soundOnButton.onClicked -= onSoundOnClicked;
        soundOffButton.onClicked -= onSoundOffClicked;
        musicOnButton.onClicked -= onMusicOnClicked;
        musicOffButton.onClicked -= onMusicOffClicked;
        leftHandOnButton.onClicked -= onLeftHandOnClicked;
        leftHandOffButton.onClicked -= onLeftHandOffClicked;
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();

       

        bIsEnabled = true;
        if (backButton != null)
            backButton.disabled = false;
        if (backButton != null)
        {
            UIClickable clickable = backButton;
            if (clickable != null)
                clickable.onClicked += OnMenuBackButtonClicked;
        }
        // It only hides buttons and never shows them, so a pair whose halves were both hidden
        // stays hidden until a click swaps it.
        SetInitialState();

        // Each lambda is kept in a field, so UnRegisterEvents removes the copy this call adds.
        soundOnButton.onClicked += onSoundOnClicked = (UIElement a) =>
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            // The on button is the one visible while sound is on, so clicking it mutes: the volume
            // becomes 0 and the off button takes its place.
            Options.sound = 0.0f;
            OnSoundVolume();
            soundOnButton.show = false;
            soundOnButton.enabled = false;
            soundOffButton.show = true;
            soundOffButton.enabled = true;
        }; 
        musicOnButton.onClicked += onMusicOnClicked = (UIElement a) =>
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            Options.music = 0.0f;
            OnMusicVolume();
            musicOnButton.show = false;
            musicOnButton.enabled = false;
            musicOffButton.show = true;
            musicOffButton.enabled = true;
        };
        // Left-handed is the other way round: the off button is visible while left-handed play is
        // on, and clicking it turns it off.
        leftHandOffButton.onClicked += onLeftHandOffClicked = (UIElement a) =>
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            Options.lefthanded = false;
            OnLeftHanded();
            leftHandOffButton.show = false;
            leftHandOffButton.enabled = false;
            leftHandOnButton.show = true;
            leftHandOnButton.enabled = true;
        };

        soundOffButton.onClicked += onSoundOffClicked = (UIElement a) =>
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            // Clicking the visible off button restores full volume 1, not any earlier level.
            Options.sound = 1.0f;
            OnSoundVolume();
            soundOffButton.show = false;
            soundOffButton.enabled = false;
            soundOnButton.show = true;
            soundOnButton.enabled = true;
        };
        musicOffButton.onClicked += onMusicOffClicked = (UIElement a) =>
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            Options.music = 1.0f;
            OnMusicVolume();
            musicOffButton.show = false;
            musicOffButton.enabled = false;
            musicOnButton.show = true;
            musicOnButton.enabled = true;
        };
        leftHandOnButton.onClicked += onLeftHandOnClicked = (UIElement a) =>
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            Options.lefthanded = true;
            OnLeftHanded();
            leftHandOnButton.show = false;
            leftHandOnButton.enabled = false;
            leftHandOffButton.show = true;
            leftHandOffButton.enabled = true;
        };

        if (backButton != null)
        {
            backButton.onClicked += OnBackButtonClicked;
        }
        if (joystickOnButton != null && joystickOffButton != null)
        {
            joystickOnButton.onClicked += OnJoystickClicked;
            joystickOffButton.onClicked += OnJoystickClicked;
        }
    }

    /// <summary>
    /// As the other toggles: the shown button tells the current choice, and a click swaps it.
    /// </summary>
    private void OnJoystickClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        // The pressed button gives the new value: the off button is visible while the joystick is
        // off, so pressing it yields true, and the on button is then shown and the off one hidden.
        Options.joystick = button == joystickOffButton;
        OnJoystick();
        // Each chained assignment sets show and enabled to the same value.
        joystickOnButton.show = joystickOnButton.enabled = Options.joystick;
        joystickOffButton.show = joystickOffButton.enabled = !Options.joystick;
    }

    private void OnSoundVolume()
    {
        // With no subscribers the event is null and nothing is raised, though the value is still
        // kept in Options.
        if (onSoundVolume != null)
        {
            onSoundVolume(Options.sound);
        }
    }

    private void OnMusicVolume()
    {
        if (onMusicVolume != null)
        {
            onMusicVolume(Options.music);
        }
    }

    private void OnLeftHanded()
    {
        if (onLeftHanded != null)
        {
            onLeftHanded(Options.lefthanded);
        }
    }

    private void OnJoystick()
    {
        if (onJoystick != null)
        {
            onJoystick(Options.joystick);
        }
        
    }

    private void OnBackButtonClicked(UIElement button)
    {
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
    }

    private void SetInitialState()
    {
        // A music value of 0.005 counts as off here, and 0.01 as on.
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
        // The joystick pair is used only when both buttons are assigned; one alone is ignored here
        // and in the handler wiring.
        if (joystickOnButton != null && joystickOffButton != null)
        {
            if (!Options.joystick)
            {
                joystickOnButton.show = false;
                joystickOnButton.enabled = false;
            }
            else
            {
                joystickOffButton.show = false;
                joystickOffButton.enabled = false;

            }
        }
    }

    private void LockWeapons(UIElement element)
    {
        WeaponsPurchased.LockWeaponsAgain();
    }
    private void UnlockWeapons(UIElement element)
    {
        WeaponsPurchased.UnlockAllSets();
        if (Scenario.current.heroShip != null)
        {
            foreach (Weapon weapon in Scenario.current.heroShip.arsenal.weapons)
            {
                weapon.UnlockWeapon();
            }
        }
        HUDController.current.specialWeapons.MakeAllShootingButtons();
    }
}
