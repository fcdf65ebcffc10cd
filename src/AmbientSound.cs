/*
 * Plays this object's AudioSource at the global sound volume and registers itself with the scene's
 * ambient sound controller, which can then pause, resume and re-volume it. Start chooses play or
 * pause from the sound option, and OnDestroy removes the registration. The pause flag records
 * whether Resume may restart the source.
 */
using UnityEngine;

[RequireComponent( typeof( AudioSource ) )]
public class AmbientSound : Area
{
    AudioSource src;

    AmbientSoundController ambientSoundController;

    bool pause = false;

    void Start()
    {
        ambientSoundController = SoundManager.current.ambientSoundController;

        src = GetComponent<AudioSource>();

        // Sound volumes below 0.01 count as off, so the source starts paused.
        if (Options.sound >= 0.01f)
        {
            Play();
        }
        else
        {
            Pause();
        }

        // The Contains check keeps a sound from being listed twice, so the controller does not
        // pause or resume it twice.
        if (ambientSoundController != null && !ambientSoundController.ambientSounds.Contains( this ))
        {
            ambientSoundController.AddSound( this );
        }
    }

    void OnDestroy()
    {
        if (ambientSoundController != null)
        {
            ambientSoundController.RemoveSound( this );
        }
    }

    private void Play()
    {
        if (src != null)
        {
            src.volume = Options.sound;
            src.Play();
            pause = false;
        }
    }

    public void Pause()
    {
        if (src != null)
        {
            src.Pause();
            pause = true;
        }
    }

    public void Resume()
    {
        // Resume only restarts a source left paused by Pause. Play and Stop clear the flag, so a
        // stopped sound stays silent.
        if (src != null && pause == true)
        {
            src.volume = Options.sound;
            src.Play();
        }
    }

    public void Stop()
    {
        if (src != null)
        {
            src.Stop();
            pause = false;
        }
    }

    public void SetVolume(float newValue)
    {
        src.volume = newValue;
    }

}
