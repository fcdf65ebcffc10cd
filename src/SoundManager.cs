/*
 * Plays game sounds chosen by enum value through a pool of at most 10 AudioSources, and tracks
 * each started sound in a SoundType record so it can be paused, resumed, stopped by clip or
 * pruned. The static API works through the instance stored in current by Awake. Each Play wrapper
 * calls the private Play, which skips when Options.sound is below 0.01, prunes finished records,
 * maps the enum to an AudioClip (possibly refusing a rapid repeat), then takes or creates a source
 * and records it. Pausing and unpausing also go to an AmbientSoundController, found on an
 * "AmbientSounds" object or added here. FadeOutAllSounds has Update ramp AudioListener.volume to 0
 * over fadeTime, then raises onFadeOut.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Pairs a pooled source with the enum value it was started for; StopSound and
    /// CheckClipForTwins match records on that value.
    /// </summary>
    private class SoundType
    {
        public readonly Clip clip;
        public readonly AudioSource src;
        // Set by PauseAllSounds on a sound it paused, so it is kept and resumed, not pruned or
        // reused.
        public bool paused;

        public SoundType(AudioSource src, Clip clip)
        {
            this.src = src;
            this.clip = clip;
        }
    }

    /// <summary>
    /// Set by FadeOutAllSounds and cleared by Update once the listener volume reaches 0.
    /// </summary>
    bool fadeOut = false;
    /// <summary>
    /// Measured in real time, so the fade still runs while Time.timeScale is 0.
    /// </summary>
    public float fadeTime = 1f;
    float fadeStartTime = 0f;
    /// <summary>
    /// Listener volume at the start of the fade, used as the Lerp start value.
    /// </summary>
    float listenerVolume = 1f;

    /// <summary>
    /// Raised once per fade, on the first Update that finds the listener volume exactly 0.
    /// </summary>
    public event System.Action onFadeOut;

    /// <summary>
    /// GetAudioClip maps each value to one clip field; NoSound, and any value with no case there,
    /// gives null, so Play starts nothing.
    /// </summary>
    public enum Clip { NoSound, CannonPlayerShot, CannonEnemyShot, CannonToWater, HomingShot, ClasterShot,
        ClasterExplosion, HumanShot, HarpunShot, MortarShot, MineShot, MineExplosion, FartShot, FartExplosion, NetShot, NetDie,
        HitShip, HitShipBig, HitGround, HitKraken, HitGroundBig, CrashShip, KrakenShot, ShipDamage, HitKraken2,
        HitKraken3, HitKraken4, KrakenMoaning, KrakenDie, GoodBox, BadBox, GoldBox, StealGold, HitShipHarpoon, LevelStart,
        LevelEnd, GameOver, NewWave, PlayerDies, GoldOut, Click, SteelBallShot, FireBallShot, FreezeBallShot, HitShipFreeze, GoldAlarm,
        HitIcebreakerPlow, LevelBegin, OnDeath, LowHP1, LowHP2, StealingGold1, StealingGold2, OnLevelEnd, DestroyEnemy1, DestroyEnemy2,
        DestroyEnemy3, DestroyEnemy4, TakeGoodBox1, TakeGoodBox2, TakeGoodBox3, TakeGoodBox4, TakeBadBox1, TakeBadBox2, DiverAppears, DiverDives,
        EnemyTurnsToAlly, GoldBonusSound, HighScoreSound, LevelCompleteSound, StarsSound, WeaponSelect, WeaponUnlocked, VacuumMineActive, KamikazeAlarm, KamikazeExplode,
        TurretActivate, TurretShoot, SerpentTakeHit, SerpentAttack01, SerpentAttack02, SerpentSurface, SerpentDeath, SerpentDive, WaveStart, WaveAppearance, NewWaveAlert };
    /// <summary>
    /// Field names follow the Clip values only loosely; GetAudioClip holds the real mapping, for
    /// example NetShot plays sndNetSpawn and ShipDamage plays sndFireDamageShip.
    /// </summary>
    public AudioClip sndCannonPlayerShot, sndCannonEnemyShot, sndCannonToWater, sndHomingShot, sndClasterShot,
        sndClasterExplosion, sndHumanShot, sndHarpunShot, sndMortarShot, sndMineShot, sndMineExplosion, sndFartShot, sndFartExplosion,
        sndNetSpawn, sndNetDied, sndHitShip, sndHitShipBig, sndHitGround, sndHitKraken, sndHitGroundBig, sndCrashShip,
        sndKrakenShot, sndFireDamageShip, sndHitKraken2, sndHitKraken3, sndHitKraken4, sndKrakenMoaning,
        sndKrakenDie, sndGoodBox, sndBadBox, sndGoldBox, sndStealGold, sndHitShipHarpoon, sndLevelStart,
        sndLevelEnd, sndGameOver, sndNewWave, sndPlayerDies, sndGoldOut, sndClick,
        sndCannonSteelShot, sndCannonFireShot, sndCannonFreezeShot, sndHitShipFreeze, sndGoldAlarm,
        sndHitIcebreakerPlow, sndLevelBegin, sndOnDie, sndOnLowHP1, sndOnLowHP2, sndStealingGold1, sndStealingGold2,
        sndOnLevelEnded, sndDestroyEnemy1, sndDestroyEnemy2, sndDestroyEnemy3, sndDestroyEnemy4, sndTakeGoodBox1, sndTakeGoodBox2,
        sndTakeGoodBox3, sndTakeGoodBox4, sndTakeBadBox1, sndTakeBadBox2,
        DiverAppears, DiverDives, EnemyTurnsToAlly, GoldBonusSound, HighScoreSound, LevelCompleteSound,
        StarsSound, WeaponSelect, WeaponUnlocked, TurretActivate, TurretShoot, VacuumMineActivate,
        KamikazeAlarm, KamikazeExplode, SerpentTakeHit, SerpentAttack01, SerpentAttack02, SerpentSurface, SerpentDeath, SerpentDive, WaveStart, WaveAppearance, NewWaveAlert;

    /// <summary>
    /// Every source Play has created, capped at 10; sources are reused rather than removed, and
    /// their components are destroyed in OnDestroy.
    /// </summary>
    private List<AudioSource> srcList = new List<AudioSource>();
    /// <summary>
    /// Records of sounds started by Play; finished, unpaused ones are pruned at the start of each
    /// Play, and StopAllSounds clears the list.
    /// </summary>
    private List<SoundType> sounds;

    /// <summary>
    /// Set by the most recent Awake; every static method does nothing or returns null while it is
    /// null.
    /// </summary>
    public static SoundManager current;
    public AmbientSoundController ambientSoundController;

    private void Awake()
    {
        current = this;
        sounds = new List<SoundType>();
        // The listener volume is global, so this puts it back to 1 after a fade left it at 0.
        AudioListener.volume = listenerVolume;
        // GameObject.Find returns null when there is no object named "AmbientSounds"; the
        // controller is then added here.
        GameObject ambientSounds = GameObject.Find("AmbientSounds");
        ambientSoundController = ambientSounds != null ? ambientSounds.GetComponent<AmbientSoundController>() : null;
        if (ambientSoundController == null)
        {
            ambientSoundController = gameObject.AddComponent<AmbientSoundController>();
        }
    }

    private void Update()
    {
        // The fade ends only when the volume is exactly 0; Lerp clamps t at 1, so the volume
        // reaches 0 once fadeTime has passed, and the event fires on the next frame.
        if (fadeOut)
        {
            if (AudioListener.volume == 0f)
            {
                fadeOut = false;
                if (onFadeOut != null)
                {
                    onFadeOut();
                }
            }
            else
            {
                // With listenerVolume 0.8 and fadeTime 1, after 0.5 s t is 0.5 and the volume is
                // 0.4.
                AudioListener.volume = Mathf.Lerp(listenerVolume, 0f, (Time.realtimeSinceStartup - fadeStartTime) / fadeTime);
            }
        }
    }

    public static void PauseAllSounds()
    {
        if (current == null)
        {
            return;
        }
        // Below 0.01 the sound-effect sources are left alone, while the ambient controller below
        // is still paused.
        if (Options.sound >= 0.01f)
        {
            foreach (SoundType soundType in current.sounds)
            {
                // Only sounds still playing are paused; finished ones are left to be pruned.
                if (soundType.src != null && soundType.src.isPlaying)
                {
                    soundType.src.Pause();
                    soundType.paused = true;
                }
            }
        }
        if (current.ambientSoundController != null)
        {
            current.ambientSoundController.PauseAllSounds();
        }
    }

    public static void UnPauseAllSounds()
    {
        if (current == null)
        {
            return;
        }
        if (Options.sound >= 0.01f)
        {
            foreach (SoundType soundType in current.sounds)
            {
                if (soundType.src != null && soundType.paused)
                {
                    // The volume is reset to the current setting, so a custom volume given to
                    // PlayOnce or PlayLoop is replaced on resume.
                    soundType.src.volume = Options.sound;
                    soundType.src.Play();
                }
            }
        }
        // With sound turned off during the pause nothing resumes, and the paused sounds are let go.
        foreach (SoundType soundType in current.sounds)
        {
            soundType.paused = false;
        }
        // Ambient sounds are resumed whatever the sound setting is.
        if (current.ambientSoundController != null)
        {
            current.ambientSoundController.UnPauseAllSounds();
        }
    }

    /// <summary>
    /// Stops and forgets only the first record for clip, so other copies of the same sound keep
    /// playing. The break matters: removing from the list during foreach would make the enumerator
    /// throw on its next step.
    /// </summary>
    public static void StopSound(Clip clip)
    {
        if (current != null)
        {
            foreach (SoundType soundType in current.sounds)
            {
                if (soundType.clip == clip)
                {
                    soundType.src.Stop();
                    soundType.src.loop = false;
                    current.sounds.Remove(soundType);
                    break;
                }
            }
        }
    }

    public static void StopAllSounds()
    {
        if (current == null)
        {
            return;
        }
        // Loops and paused sounds would never end once forgotten, so they are stopped; one-shots
        // still playing are left to end, since GoldChest calls this every frame under the win
        // screen's sounds.
        foreach (SoundType soundType in current.sounds)
        {
            if (soundType.src != null && (soundType.src.loop || soundType.paused))
            {
                soundType.src.Stop();
                soundType.src.loop = false;
            }
        }
        // Records are dropped even for one-shots still playing; those sounds can no longer be
        // stopped by clip or paused, and their sources become free for Play once they stop.
        current.sounds.Clear();
    }

    /// <summary>
    /// Starts from the current listener volume, so calling it again in the middle of a fade
    /// restarts from the partly faded level.
    /// </summary>
    public static void FadeOutAllSounds()
    {
        if (current == null)
        {
            return;
        }
        current.listenerVolume = AudioListener.volume;
        current.fadeStartTime = Time.realtimeSinceStartup;
        current.fadeOut = true;
    }

    /// <summary>
    /// Clears loop, which a reused pooled source may still have set.
    /// </summary>
    public static AudioSource PlayOnce(Clip clip)
    {
        if (current != null)
        {
            AudioSource src = current.Play(clip);
            if (src != null)
            {
                src.loop = false;
                return src;
            }
        }
        return null;
    }

    /// <summary>
    /// Priority 0 is the highest AudioSource priority, so Unity drops this voice last when voices
    /// run short; Play never resets priority, so a reused source keeps the value.
    /// </summary>
    public static AudioSource PlayOncePriority(Clip clip)
    {
        if (current != null)
        {
            AudioSource src = current.Play(clip);
            if (src != null)
            {
                src.priority = 0;
                return src;
            }
        }
        return null;
    }

    /// <summary>
    /// The given volume replaces the Options.sound level that Play set.
    /// </summary>
    public static AudioSource PlayOnce(Clip clip, float volume)
    {
        if (current != null)
        {
            AudioSource src = current.Play(clip);
            if (src != null)
            {
                src.volume = volume;
                return src;
            }
        }
        return null;
    }

    public static AudioSource PlayLoop(Clip clip)
    {
        if (current != null)
        {
            AudioSource src = current.Play(clip);
            if (src != null)
            {
                src.loop = true;
                return src;
            }
        }
        return null;
    }

    public static AudioSource PlayLoop(Clip clip, float time)
    {
        if (current != null)
        {
            AudioSource src = current.Play(clip);
            if (src != null)
            {
                src.loop = true;
                return src;
            }
        }
        return null;
    }

    /// <summary>
    /// The given volume replaces the Options.sound level that Play set, and loop is turned on.
    /// </summary>
    public static AudioSource PlayLoop(Clip clip, float time, float volume)
    {
        if (current != null)
        {
            AudioSource src = current.Play(clip);
            if (src != null)
            {
                src.loop = true;
                src.volume = volume;
                return src;
            }
        }
        return null;
    }

    private AudioSource Play(Clip clip)
    {
        // Same threshold as pause and unpause; with sound off nothing is created or recorded.
        if (Options.sound < 0.01f)
        {
            return null;
        }
        // Pruning first lets finished sources count as free and limits the twin check to sounds
        // that are live or paused.
        ClearMissingSounds();
        AudioClip audioClip = GetAudioClip(clip);
        if (audioClip != null)
        {
            // A pooled source is reused only when it is neither playing nor paused. Otherwise a new
            // one is made, up to 10 in total; past that the request is dropped and null is returned.
            AudioSource src = FindFreeAudioSource();
            // A free pooled source is used as it is.
            if (src != null)
            {
            }
            else if (srcList.Count < 10)
            {
                // Each new source sits on its own root GameObject, not under this manager.
                GameObject go = new GameObject("AudioSource");
                src = (AudioSource)go.AddComponent(typeof(AudioSource));
                srcList.Add(src);
            }
            else
            {
                return null;
            }
            src.clip = audioClip;
            var soundType = new SoundType(src, clip);
            // The record is what lets pause, StopSound and the twin check find this sound later.
            sounds.Add(soundType);
            src.volume = Options.sound;
            src.Play();
            return src;
        }
        return null;
    }

    /// <summary>
    /// Removes records whose source is destroyed, or stopped and not paused. i only advances when a
    /// record is kept, so a removal does not skip the next one; [playing, finished, paused] becomes
    /// [playing, paused].
    /// </summary>
    private void ClearMissingSounds()
    {
        for (int i = 0; i < sounds.Count; ) {
            if (sounds[i] != null && sounds[i].src != null)
            {
                if (!sounds[i].src.isPlaying && !sounds[i].paused)
                {
                    sounds.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            else
            {
                sounds.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Uses the clip's full length as the window, so a new copy is refused while any recorded copy
    /// has not yet reached its end.
    /// </summary>
    private AudioClip CheckClipForTwins(AudioClip audioClip, Clip clip)
    {
        return CheckClipForTwins(audioClip, clip, audioClip.length);
    }

    /// <summary>
    /// Returns null, so nothing plays, when a record for the same enum value has played less than
    /// time seconds. With 0.15, a second cannon shot 0.1 s after the first is dropped, while one at
    /// 0.2 s plays. Play prunes stopped records beforehand, so only live or paused sounds count.
    /// </summary>
    private AudioClip CheckClipForTwins(AudioClip audioClip, Clip clip, float time)
    {
        foreach (SoundType soundType in sounds)
        {
            if (soundType.clip == clip && soundType.src.time < time)
            {
                return null;
            }
        }
        return audioClip;
    }

    /// <summary>
    /// A paused source is not playing, so the paused flag in sounds is also checked to keep it from
    /// being taken over.
    /// </summary>
    public AudioSource FindFreeAudioSource()
    {
        if (srcList != null)
        {
            foreach (AudioSource src in srcList)
            {
                if (src != null && src.isPlaying == false && !sounds.Exists(s => s.src == src && s.paused))
                {
                    return src;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Most values go through CheckClipForTwins: short shot and hit sounds use a 0.15 or 0.25 s
    /// window, and the rest use the clip's length. Mine explosion, fart, net, box and click sounds
    /// skip the check and may overlap freely. Fields are read through current.
    /// </summary>
    public AudioClip GetAudioClip(Clip clip)
    {
        switch (clip)
        {
            case Clip.NoSound: return (null);
            case Clip.CannonPlayerShot: return (CheckClipForTwins(current.sndCannonPlayerShot, clip, 0.15f));
            case Clip.SteelBallShot: return (CheckClipForTwins(current.sndCannonSteelShot, clip, 0.15f));
            case Clip.FireBallShot: return (CheckClipForTwins(current.sndCannonFireShot, clip, 0.15f));
            case Clip.FreezeBallShot: return (CheckClipForTwins(current.sndCannonFreezeShot, clip, 0.15f));
            case Clip.CannonEnemyShot: return (CheckClipForTwins(current.sndCannonEnemyShot, clip, 0.15f));
            case Clip.CannonToWater: return (CheckClipForTwins(current.sndCannonToWater, clip, 0.15f));
            case Clip.HomingShot: return (CheckClipForTwins(current.sndHomingShot, clip, 0.15f));
            case Clip.ClasterShot: return (CheckClipForTwins(current.sndClasterShot, clip, 0.15f));
            case Clip.ClasterExplosion: return (CheckClipForTwins(current.sndClasterExplosion, clip, 0.15f));
            case Clip.HumanShot: return (CheckClipForTwins(current.sndHumanShot, clip, 0.15f));
            case Clip.HarpunShot: return (CheckClipForTwins(current.sndHarpunShot, clip, 0.15f));
            case Clip.MortarShot: return (CheckClipForTwins(current.sndMortarShot, clip, 0.15f));
            case Clip.MineShot: return (CheckClipForTwins(current.sndMineShot, clip, 0.15f));
            case Clip.MineExplosion: return (current.sndMineExplosion);
            case Clip.FartShot: return (current.sndFartShot);
            case Clip.FartExplosion: return (current.sndFartExplosion);
            case Clip.NetShot: return (current.sndNetSpawn);
            case Clip.NetDie: return (current.sndNetDied);
            case Clip.HitShip: return (CheckClipForTwins(current.sndHitShip, clip, 0.15f));
            case Clip.HitShipFreeze: return (CheckClipForTwins(current.sndHitShipFreeze, clip, 0.15f));
            case Clip.HitShipBig: return (CheckClipForTwins(current.sndHitShipBig, clip, 0.15f));
            case Clip.HitShipHarpoon: return (CheckClipForTwins(current.sndHitShipHarpoon, clip, 0.15f));
            case Clip.HitGround: return (CheckClipForTwins(current.sndHitGround, clip, 0.15f));
            case Clip.HitGroundBig: return (CheckClipForTwins(current.sndHitGroundBig, clip, 0.15f));
            case Clip.HitKraken: return (CheckClipForTwins(current.sndHitKraken, clip, 0.25f));
            case Clip.HitKraken2: return CheckClipForTwins(current.sndHitKraken2, clip);
            case Clip.HitKraken3: return CheckClipForTwins(current.sndHitKraken3, clip);
            case Clip.HitKraken4: return CheckClipForTwins(current.sndHitKraken4, clip);
            case Clip.KrakenMoaning: return CheckClipForTwins(current.sndKrakenMoaning, clip);
            case Clip.KrakenDie: return CheckClipForTwins(current.sndKrakenDie, clip);
            case Clip.HitIcebreakerPlow: return CheckClipForTwins(current.sndHitIcebreakerPlow, clip);
            case Clip.CrashShip: return (CheckClipForTwins(current.sndCrashShip, clip, 0.25f));
            case Clip.KrakenShot: return (CheckClipForTwins(current.sndKrakenShot, clip, 0.15f));
            case Clip.ShipDamage: return (CheckClipForTwins(current.sndFireDamageShip, clip));
            case Clip.GoodBox: return (current.sndGoodBox);
            case Clip.BadBox: return (current.sndBadBox);
            case Clip.GoldBox: return (current.sndGoldBox);
            case Clip.StealGold: return (CheckClipForTwins(current.sndStealGold, clip));
            case Clip.GoldAlarm: return (CheckClipForTwins(current.sndGoldAlarm, clip));
            case Clip.LevelStart: return (CheckClipForTwins(current.sndLevelStart, clip));
            case Clip.LevelEnd: return (CheckClipForTwins(current.sndLevelEnd, clip));
            case Clip.GameOver: return (CheckClipForTwins(current.sndGameOver, clip));
            case Clip.NewWave: return (CheckClipForTwins(current.sndNewWave, clip));
            case Clip.PlayerDies: return (CheckClipForTwins(current.sndPlayerDies, clip));
            case Clip.GoldOut: return (CheckClipForTwins(current.sndGoldOut, clip, 0.15f));
            case Clip.Click: return (current.sndClick);
            case Clip.LevelBegin: return (CheckClipForTwins(current.sndLevelBegin, clip));
            case Clip.OnDeath: return (CheckClipForTwins(current.sndOnDie, clip));
            case Clip.LowHP1: return (CheckClipForTwins(current.sndOnLowHP1, clip));
            case Clip.LowHP2: return (CheckClipForTwins(current.sndOnLowHP2, clip));
            case Clip.StealingGold1: return (CheckClipForTwins(current.sndStealingGold1, clip));
            case Clip.StealingGold2: return (CheckClipForTwins(current.sndStealingGold2, clip));
            case Clip.OnLevelEnd: return (CheckClipForTwins(current.sndOnLevelEnded, clip));
            case Clip.DestroyEnemy1: return (CheckClipForTwins(current.sndDestroyEnemy1, clip));
            case Clip.DestroyEnemy2: return (CheckClipForTwins(current.sndDestroyEnemy2, clip));
            case Clip.DestroyEnemy3: return (CheckClipForTwins(current.sndDestroyEnemy3, clip));
            case Clip.DestroyEnemy4: return (CheckClipForTwins(current.sndDestroyEnemy4, clip));
            case Clip.TakeGoodBox1: return (CheckClipForTwins(current.sndTakeGoodBox1, clip));
            case Clip.TakeGoodBox2: return (CheckClipForTwins(current.sndTakeGoodBox2, clip));
            case Clip.TakeGoodBox3: return (CheckClipForTwins(current.sndTakeGoodBox3, clip));
            case Clip.TakeGoodBox4: return (CheckClipForTwins(current.sndTakeGoodBox4, clip));
            case Clip.TakeBadBox1: return (CheckClipForTwins(current.sndTakeBadBox1, clip));
            case Clip.TakeBadBox2: return (CheckClipForTwins(current.sndTakeBadBox2, clip));
            case Clip.DiverAppears: return (CheckClipForTwins(current.DiverAppears, clip));
            case Clip.DiverDives: return (CheckClipForTwins(current.DiverDives, clip));
            case Clip.EnemyTurnsToAlly: return (CheckClipForTwins(current.EnemyTurnsToAlly, clip));
            case Clip.GoldBonusSound: return (CheckClipForTwins(current.GoldBonusSound, clip));
            case Clip.HighScoreSound: return (CheckClipForTwins(current.HighScoreSound, clip));
            case Clip.LevelCompleteSound: return (CheckClipForTwins(current.LevelCompleteSound, clip));
            case Clip.StarsSound: return (CheckClipForTwins(current.StarsSound, clip));
            case Clip.WeaponSelect: return (CheckClipForTwins(current.WeaponSelect, clip));
            case Clip.WeaponUnlocked: return (CheckClipForTwins(current.WeaponUnlocked, clip));
            case Clip.KamikazeAlarm: return (CheckClipForTwins(current.KamikazeAlarm, clip));
            case Clip.KamikazeExplode: return (CheckClipForTwins(current.KamikazeExplode, clip));
            case Clip.TurretActivate: return (CheckClipForTwins(current.TurretActivate, clip));
            case Clip.TurretShoot: return (CheckClipForTwins(current.TurretShoot, clip));
            case Clip.VacuumMineActive: return (CheckClipForTwins(current.VacuumMineActivate, clip));
            case Clip.SerpentAttack01: return (CheckClipForTwins(current.SerpentAttack01, clip));
            case Clip.SerpentAttack02: return (CheckClipForTwins(current.SerpentAttack02, clip));
            case Clip.SerpentDeath: return (CheckClipForTwins(current.SerpentDeath, clip));
            case Clip.SerpentSurface: return (CheckClipForTwins(current.SerpentSurface, clip));
            case Clip.SerpentTakeHit: return (CheckClipForTwins(current.SerpentTakeHit, clip));
            case Clip.SerpentDive: return (CheckClipForTwins(current.SerpentDive, clip));
            case Clip.WaveStart: return (CheckClipForTwins(current.WaveStart, clip));
            case Clip.WaveAppearance: return (CheckClipForTwins(current.WaveAppearance, clip));
            case Clip.NewWaveAlert: return (CheckClipForTwins(current.NewWaveAlert, clip));
        }
        return null;
    }

    /// <summary>
    /// Destroys only the AudioSource components; their GameObjects stay. Afterwards current
    /// compares equal to null under Unity's overloaded equality, so the static methods return
    /// early.
    /// </summary>
    void OnDestroy()
    {
        if (srcList != null)
        {
            foreach (AudioSource src in srcList)
            {
                if (src != null)
                {
                    Destroy(src);
                }
            }
        }
    }
}
