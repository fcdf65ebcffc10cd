/*
 * Plays full-screen movie clips through a dedicated camera, renderer and audio source, kept as one
 * persistent instance that survives scene loads. PlayMovie assigns a clip to the renderer's shared
 * material and to the audio source, then starts PlaySequence. PlaySequence mutes every other audio
 * listener, waits until the clip is ready, sizes the quad and camera to the clip, and plays until
 * the clip ends or a key press skips it. It then restores the listeners and calls the callback.
 * isPlayingMovie rejects overlapping requests, and canSkip gates the key check in Update.
 */
using UnityEngine;
using System;
using System.Collections;

public class MovieTheatre  : MonoBehaviour
{
    public Renderer movieRenderer;
    public AudioSource movieAudio;
    public Camera movieCamera;
    public AudioListener audioListener;
    public MovieTexture[] movies;
    public bool keepMovieAspectRatio = true;
    bool skipMovie = false;
    bool isPlayingMovie = false;

    bool playAudio = false;

    bool canSkip = false;

    static MovieTheatre s_Instance;
    public static MovieTheatre Instance
    {
        get
        {
            return s_Instance;
        }
    }

    void Awake()
    {
        // A second copy destroys itself, so only the first instance, reachable through Instance,
        // keeps running.
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(this.gameObject);
            this.movieAudio.volume = 0f;
            this.movieRenderer.enabled = false;
        }
        else
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    void OnDisable()
    {
        if (isPlayingMovie)
        {
            Debug.LogWarning("Disabled gameObject while playing movie!");
        }

        isPlayingMovie = false;
        this.audioListener.enabled = false;
        this.movieCamera.enabled = false;
        if (movieAudio.isPlaying)
        {
            movieAudio.Stop();
        }

        movieAudio.clip = null;
    }

    public void PlayMovie(int movieClipIndex, Action onMovieEnded)
    {
        // Audio is skipped entirely when the sound option is below 0.01.
        playAudio = (Options.sound < 0.01f) ? false : true;

        // An invalid index still calls onMovieEnded, so callers continue their flow without a
        // movie.
        if (movieClipIndex < 0 || movies == null || movieClipIndex >= movies.Length)
        {
            Debug.LogWarning("Invalid index or movies not set (" + movieClipIndex + ")");

            if (onMovieEnded != null)
            {
                onMovieEnded();
            }

            return;
        }

        if (!isPlayingMovie)
        {
            movieRenderer.sharedMaterial.mainTexture = movies[movieClipIndex];
            movieAudio.clip = movies[movieClipIndex].audioClip;
            StartCoroutine(PlaySequence(onMovieEnded));
        }
        else
        {
            Debug.LogWarning("Already playing movie!");
        }
    }

    void MuteOtherAudioListeners(bool doMute)
    {
        AudioListener[] allAudioListeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

        if (allAudioListeners != null)
        {
            foreach (var item in allAudioListeners)
            {
                item.enabled = !doMute;
            }
        }

        // This final assignment overrides whatever the loop set on the movie's own listener,
        // leaving it enabled exactly when the others are muted.
        this.audioListener.enabled = doMute;
    }

    IEnumerator PlaySequence(Action onMovieEnded)
    {
        MuteOtherAudioListeners(true);
        this.movieCamera.enabled = true;
        isPlayingMovie = true;
        skipMovie = false;
        MovieTexture mt = movieRenderer.sharedMaterial.mainTexture as MovieTexture;
        canSkip = false;
        
        if (mt != null)
        {
            
            while (!mt.isReadyToPlay)
            {
                yield return null;
            }

            float worldScale = 0.01f;
            // Compares the clip aspect with the screen aspect. A 1920x1080 clip on a 1280x1024
            // screen gives 1.78/1.25 ≈ 1.42, so the camera half-height becomes 1080*1.42*0.005 ≈
            // 7.68 and the clip's full width fits. At a ratio of 1 or less, the camera fits the
            // clip's height instead.
            float videoAspectToScreenAspectRatio = (mt.width / (float) mt.height) / ((float) Screen.width / (float) Screen.height);

            movieRenderer.transform.localScale = new Vector3(mt.width, mt.height, 0f) * worldScale;
            if (videoAspectToScreenAspectRatio > 1)
            {
                movieCamera.orthographicSize = mt.height * videoAspectToScreenAspectRatio * 0.5f * worldScale;
            }
            else
            {
                movieCamera.orthographicSize = mt.height * 0.5f * worldScale;
            }

            
            mt.Play();

            if(playAudio)
                movieAudio.Play();
            else
                if(movieAudio.isPlaying)
                    movieAudio.Stop();

            // Volume starts at zero and is raised only after the 0.2 second delay, when the
            // renderer is shown.
            movieAudio.volume = 0;

            float waitLeft = 0.2f;
            while (waitLeft > 0f && !skipMovie)
            {
                waitLeft -= RealTime.deltaTime;
                yield return null;
            }
            float waitToSkip = 0.5f;

            movieRenderer.enabled = true;

            if (playAudio)
                movieAudio.volume = Options.sound;


            // Loops until the clip finishes or Update sets skipMovie; canSkip becomes true on the
            // first pass, which enables skipping from then on.
            while (mt.isPlaying  && !skipMovie)
            {
                if(!canSkip)
                {
                    waitToSkip = waitToSkip - RealTime.deltaTime;
                    canSkip = true;
                }

                yield return null;
            }

            mt.Stop();

            if (movieAudio.isPlaying)
                movieAudio.Stop();
        }
        movieRenderer.enabled = false;
        this.movieCamera.enabled = false;

        // The callback runs before the listeners are restored and before isPlayingMovie clears, so
        // a PlayMovie call made from inside it is rejected.
        if (onMovieEnded != null)
        {
            onMovieEnded();
        }
        MuteOtherAudioListeners(false);
        isPlayingMovie = false;

        

    }

    private void Update()
    {
        if (this.canSkip && Input.anyKeyDown)
        {
            this.skipMovie = true;
        }
    }
}
