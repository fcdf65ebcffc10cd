/*
 * Keeps the current music AudioSource, a list of alternative music sources and the registered
 * ambient sounds, and applies the global volume options to them. Update starts the music once
 * startMusicTime seconds have passed since Start, and restarts it whenever it is not playing while
 * the game is unpaused. Update also drives the crossfade that ChangeMusic begins. Pause and
 * unpause requests go to every registered AmbientSound. Volume events from three option sources
 * are subscribed in Start and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent( typeof( AudioSource ) )]
public class AmbientSoundController : MonoBehaviour
{
    public AudioSource music;
    public List<AmbientSound> ambientSounds = new List<AmbientSound>();
    public List<AudioSource> musics = new List<AudioSource>();
    float musicTime;
    public float startMusicTime = 5;

    int iNewMusic;
    float fCrossfadeStart;
    float fCrossfadeTime = 1.0f;
    float fTargetVolume = 0.5f;
    bool bCrossfadeInProgress = false;

    void Start()
    {
        musicTime = Time.time;
        RegisterEvents();
    }

    void Update()
    {
        // Time.time - startMusicTime > musicTime is the same test as Time.time > musicTime +
        // startMusicTime, for example later than 5 seconds after Start.
        if (music != null && !music.isPlaying && Time.time - startMusicTime > musicTime && Game.pause == false)
        {
            PlayMusic();
        }

        // For fCrossfadeTime 1 and fTargetVolume 0.5, at 0.25 s into the fade the old music is at
        // 0.75 * 0.5 = 0.375 and the new one at 0.25 * 0.5 = 0.125. When the time is up, the old
        // source stops and the new one becomes music at the fixed target volume, not at
        // Options.music.
        if (bCrossfadeInProgress == true)
        {
            if (Time.time > fCrossfadeStart + fCrossfadeTime)
            {
                bCrossfadeInProgress = false;

                music.volume = 0.0f;
                music.Stop();

                music = musics[iNewMusic];
                music.volume = fTargetVolume;
            }
            else
            {
                music.volume = Mathf.Min( 1.0f, ( (fCrossfadeStart + fCrossfadeTime) - Time.time ) / fCrossfadeTime )  * fTargetVolume;
                musics[iNewMusic].volume = Mathf.Min( 1.0f, (Time.time - fCrossfadeStart) / fCrossfadeTime ) * fTargetVolume;
            }
        }

    }

    void OnDestroy()
    {
        UnRegisterEvents();
    }

    public void PlayMusic()
    {
        music.volume = Options.music;

        music.Play();

        music.mute = Options.music >= 0.01f ? false : true;
    }

    public void ChangeMusic(int index)
    {
        // Indices at or beyond musics.Count are ignored. The new source starts at volume 0, and
        // Update raises it.
        if(musics.Count > index)
        {
            iNewMusic = index;
            fCrossfadeStart = Time.time;
            bCrossfadeInProgress = true;

            musics[index].mute = Options.music >= 0.01f ? false : true;

            musics[index].volume = 0.0f;
            musics[index].Play();
        }
    }
    
    public void StopMusic()
    {
        // When the music option is below 0.01, the source is muted but keeps playing. Otherwise it
        // is stopped.
        if ( music != null && music.isPlaying)
        {
            music.mute = Options.music >= 0.01f ? false : true;
            if (Options.music >= 0.01f)
            {
                music.Stop();
            }
        }
    }

    public void PauseAllSounds()
    {
        foreach( AmbientSound snd in ambientSounds )
        {
            snd.Pause();
        }

        // The controller SoundManager adds when the scene has none holds no music.
        if (music != null)
        {
            music.Pause();
        }
    }

    public void UnPauseAllSounds()
    {
        // Nothing resumes while the sound option is below 0.01. The music's restart also depends
        // on the sound option, not the music option.
        if (Options.sound >= 0.01f)
        {
            foreach (AmbientSound snd in ambientSounds)
            {
                snd.Resume();
            }

            if (music != null)
            {
                music.Play();
            }
        }
    }

    public void AddSound( AmbientSound snd )
    {
        ambientSounds.Add( snd );
    }

    public void RemoveSound( AmbientSound snd )
    {
        ambientSounds.Remove( snd );
    }

    void RegisterEvents()
    {
        // OnMusicVolume is subscribed to three separate sources. UnRegisterEvents removes each
        // subscription in turn.
        Options.onMusicVolume += OnMusicVolume;
        Options.onSoundVolume += OnSoundVolume;
        GameOptions.onMusicVolume += OnMusicVolume;
        Settings.onMusicVolume += OnMusicVolume;
    }

    void UnRegisterEvents()
    {
        Options.onMusicVolume -= OnMusicVolume;
        Options.onSoundVolume -= OnSoundVolume;
        GameOptions.onMusicVolume -= OnMusicVolume;
        Settings.onMusicVolume -= OnMusicVolume;
    }

    void OnSoundVolume(float arg)
    {
        // Volumes are pushed to each ambient sound as given, with no mute threshold, unlike music.
        foreach (AmbientSound snd in ambientSounds)
        {
            snd.SetVolume( arg );
        }
    }

    void OnMusicVolume(float arg)
    {
        if (music != null)
        {
            // Below 0.01 the music is only muted, and its previous volume is left as it was.
            if (arg >= 0.01f)
            {
                music.mute = false;
                music.volume = arg;
            }
            else
            {
                music.mute = true;
            }
        }
    }
}
