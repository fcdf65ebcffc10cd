/*
 * Runs one combat level: it loads the enemy waves, spawns the hero and the enemies, keeps count of
 * kills, and decides whether the level is won or lost, including the gold, score and time rewards.
 * ScenarioGold gives the gold reward for a level from its chapter and difficulty. Scenario is a
 * MonoBehaviour that sets itself as the static current instance. Its Update starts waves and
 * spawns their ships one at a time, and the spawn and death callbacks raise or lower enemiesCount
 * and waveIndex. The level ends when those two counters say all waves are cleared, when the hero
 * runs out of ships, or when the gold chest empties. A win or a loss is scheduled through Invoke
 * by method name, and FinishGame then pauses the game and shows the end screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public static class ScenarioGold
{
    /// <summary>
    /// Base gold reward for each chapter. Looking up a chapter that is not in this table throws
    /// KeyNotFoundException.
    /// </summary>
    private static Dictionary<Loader.Chapter, int> goldReward = new Dictionary<Loader.Chapter, int> { 
      { Loader.Chapter.Chapter0, 100 }, 
      { Loader.Chapter.Chapter1, 100 }, 
      { Loader.Chapter.Chapter2, 150 }, 
      { Loader.Chapter.Chapter3, 200 }, 
      { Loader.Chapter.Chapter4, 250 }, 
      { Loader.Chapter.ChapterExtra, 300 }
    };
    private const float HARD_MULTIPLIER = 1.5f;
    /// <summary>
    /// Returns the gold for finishing a level. A Chapter0 level that already has a highscore above
    /// 0 pays nothing. Difficulty 2 pays 1.5 times the base, truncated: Chapter2 gives (int)(150 *
    /// 1.5) = 225. Every other difficulty value pays the base amount.
    /// </summary>
    public static int GetGoldAmount(Loader.Level level, int difficulty)
    {
        Loader.Chapter chapter = Loader.GetChapterByLevel(level);
        if (chapter.Equals(Loader.Chapter.Chapter0))
        {
            int scores = Highscores.GetLevelHighscore(level);
            if (scores > 0)
            {
                return 0;
            }
        }
        // Any difficulty other than 2, including 0, 1 and out-of-range values, falls to the
        // default branch.
        switch (difficulty)
        {
            default:
                return ScenarioGold.goldReward[chapter];
            case 2:
                return (int)(ScenarioGold.goldReward[chapter] * HARD_MULTIPLIER);
        }
    }
}
public class Scenario : MonoBehaviour
{
    protected const string TAG = "Scenario";
    public const int SCENARIO = 0;
    public const int TUTORIAL1 = 1;
    public const int TUTORIAL2 = 2;
    public const int TUTORIAL3 = 3;
    public float OptimumFinishTimeSec = 30;
    public int TimeScoreMultiplier = 10;
    /// <summary>
    /// Time bonus before the over-time penalty. CalculateTimeBonus clamps the penalised value at 0
    /// and then may add the early-finish bonus on top.
    /// </summary>
    private const int MaxTimeBonus = 5000;
    private int timeBonusPerSec = 10;
    public float finishDelay = 3f;
    public int maxShipCountOnWave = 10;
    public float restartTime = 5f;
    public float spawnHeroTime = 3f;
    /// <summary>
    /// Wave counter that starts at 1. SpawnNextWave reads waves[waveIndex - 1], so the value 1
    /// selects the first wave. Kill handlers and wave timeouts move it forward.
    /// </summary>
    protected int waveIndex = 1;
    public List<Wave> waves = new List<Wave>();
    public int wavesCount = 10;
    public int hardWinGoldAmount = 500;
    public int normalWinGoldAmount = 250;
    /// <summary>
    /// Static, so the same value is shared by every Scenario. It scales both the health bonus paid
    /// in WinGame and the health share added to the maximum score.
    /// </summary>
    public static int HealthScoreMultiplier = 5;
    private int HealthScore;
    public event Action<Ship> onHeroSpawned;
    protected PlayerShipArsenal OldArsenal;
    protected int TotalEnemiesShot = 0;
    public float TotalPlayTime = 0f;
    public bool WaitForLevelGuide;
    /// <summary>
    /// Becomes true on the first hero spawn. It stops the maximum score from being raised again on
    /// later spawns, and it marks those later spawns as respawns that get invincibility.
    /// </summary>
    protected bool bAddedHealthToMaxScore = false;
    /// <summary>
    /// Number of enemies counted as alive. Spawn handlers raise it and death handlers lower it.
    /// Reaching 0 either moves to the next wave or, together with waveIndex, triggers the win.
    /// </summary>
    protected int enemiesCount = 0;
    public GoldChest goldChest;
    public Ship heroShip;
    public int Type { get; set; }
    public int ScoreForThreeStars = 0;
    public HUDController hud;
    public bool isPlaying;
    public InGameUIController newUIController;
    public bool bRepeatWaves;
    public bool bextraSpecialWeapons;
    /// <summary>
    /// Computed once in Awake. WinGame adds it to the player's gold and ShowWinGold shows it.
    /// </summary>
    private int winGoldAmount;
    private int currentWaveIndex;
    private bool bIsFinished;
    private Wave currentWave;
    /// <summary>
    /// Set in Awake to the latest Scenario that woke up, so other code can reach the running level.
    /// </summary>
    public static Scenario current;
    [System.NonSerialized]
    public PersistentData persistentData;
    /// <summary>
    /// Queue of waves that have started but have not finished spawning. Only the head of the queue
    /// spawns ships, and it is removed once it reports HasSpawned.
    /// </summary>
    private List<Wave> spawning = new List<Wave>();
    public bool IsFinished
    {
        get { return bIsFinished; }
        set { bIsFinished = value; }
    }
    protected bool isEnemiesDead
    {
        // True only once the wave counter has reached wavesCount and no counted enemy is left.
        // Every win check goes through this property.
        get { return waveIndex >= wavesCount && enemiesCount <= 0; }
    }
    public bool areEnemiesAlive
    {
        get { return enemiesCount > 0; }
    }
    public bool moreChanceForSpecialWeapons
    {
        get { return bextraSpecialWeapons; }
    }
    private int EnemiesKilled;
    /// <summary>
    /// Runs before Start. It fixes the gold reward, publishes this instance, turns off the joystick
    /// on the web-player platforms, and creates the InGameUI prefab when NGUI is enabled and no
    /// object tagged InGameUIController exists yet.
    /// </summary>
    void Awake()
    {
        winGoldAmount = ScenarioGold.GetGoldAmount(Loader.CurrentLoadedLevel, Game.difficulty);
        current = this;
        persistentData = PersistentData.current;
        if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            Options.joystick = false;
        }
        if (GameObject.FindGameObjectWithTag("InGameUIController") == null && Options.UseNGUI == true)
        {
            GameObject temp = Instantiate(Resources.Load("InGameUI"), Vector3.zero, Quaternion.identity) as GameObject;
            // newUIController is only assigned here when the prefab is created. Otherwise it keeps
            // whatever value it already had.
            newUIController = temp.transform.FindChild("InGameUIController").GetComponent<InGameUIController>();

        }
    }
    /// <summary>
    /// Resets the per-level state in order. It gives the player 3 ships, resets the maximum score,
    /// locks the weapon sets, and counts the ships in all waves before the gold-chest and HUD
    /// events are hooked and the hero is spawned. The hero must exist before StartGame, which is
    /// invoked by name 1.5 seconds later.
    /// </summary>
    void Start()
    {
        RenderSettings.fog = false;
        // Sets the number of ships the player can lose. OnHeroDied respawns while more than one is
        // left, so 3 allows two respawns and the third death loses the level.
        Profile.PlayerShipAmount = 3;
        hud = HUDController.current;
        Type = SCENARIO;
        ScoresController.current.ResetMaxScore();
        WeaponsPurchased.LockAllSets();
        setLightHousePoint();
        CountShips();
        Game.pause = false;
        RegisterEvents();
        SpawnHero();
        TotalPlayTime = 0f;
        // Only in the editor, the current level is taken from the loaded scene index. This runs
        // after Awake has already computed winGoldAmount.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            Loader.CurrentLoadedLevel = (Loader.Level)Application.loadedLevel;

        }
        // FLURRY LOGGING - LEVEL STARTED
        FlurryEventTracker.current.LevelStart();
        Achievements.ResetHitThisLevel();
        if (Options.music >= 0.01f)
            SoundManager.PlayOnce(SoundManager.Clip.LevelBegin);

        Invoke("StartGame", 1.5f);
        
    }
    /// <summary>
    /// Opens the game menu and sets the global pause flag. While the flag is set, Update stops
    /// adding to TotalPlayTime. The HUD pause event calls this method, which is hooked in
    /// RegisterEvents.
    /// </summary>
    protected virtual void Pause()
    {
        SoundManager.PauseAllSounds();
        hud.ShowGameMenu();
        Game.pause = true;
    }
    /// <summary>
    /// Runs every frame. It adds to the play time unless the game is paused, but it spawns waves
    /// and checks for a win even while paused.
    /// </summary>
    public void Update()
    {
        if (!Game.pause)
            TotalPlayTime += Time.deltaTime;
        #region SpawningWaves
        SpawnNextWave();
        #endregion
        // Fallback win check for when 1 to 3 ships are still counted but World reports no valid
        // enemies. Setting ShipsAlive to 0 makes the condition false on the next frame, so WinGame
        // is scheduled only once. CancelInvoke drops any WinGame already pending.
        if (ShipsCounter.ShipsAlive <= 3 && ShipsCounter.ShipsAlive > 0 && World.current != null)
        {
            if (World.current.HasNoValidEnemies())
            {
                CancelInvoke("WinGame");
                Invoke("WinGame", finishDelay);
                ShipsCounter.ShipsAlive = 0;
            }
        }


        /* Cheats */
        if (AppInfo.PCDEBUG)
        {

            // Debug keys work only when AppInfo.PCDEBUG is set: L finishes the level as lost and K
            // as won. Input.GetKey is true on every frame the key is held.
            if (Input.GetKey(KeyCode.L))
            {
                FinishGame(false);
            }

            if (Input.GetKey(KeyCode.K))
            {
                FinishGame(true);
            }
        }
    }
    public virtual void Resume()
    {
        Game.pause = false;
        hud.HideGameMenu();
        SoundManager.UnPauseAllSounds();
    }
    /// <summary>
    /// Invoked from Start after 1.5 seconds. It shows whichever HUD is active and sets isPlaying,
    /// which the kill handlers need before they will schedule a win.
    /// </summary>
    public virtual void StartGame()
    {
        if (Options.UseNGUI == true)
        {
            newUIController.ShowHUD();
        }
        else
        {
            hud.ShowHud();
        }
        isPlaying = true;
        

        if (heroShip != null)
        {
            bool bTempUnlocked = false;
            // Sets a local flag if any hero weapon is level-unlocked. The flag is not read after
            // the loop.
            foreach (Weapon temp in heroShip.arsenal.weapons)
            {

                if (temp.isLevelUnlocked)
                {
                    bTempUnlocked = true;
                }
            }
        }
    }

    /// <summary>
    /// Saves only in ARCADE mode. When the last loaded level is Level18, the saved game is reset
    /// instead. Otherwise it saves the scores and, if a hero exists, its ammo.
    /// </summary>
    protected void SaveGame()
    {
        if (Game.selectedMode == Game.Mode.ARCADE)
        {
            if (Loader.LastLoadedLevel == Loader.Level.Level18)
            {
                Game.ResetSavedGame();
            }
            else
            {
                ScoresController.current.Save();
                if (heroShip != null)
                {
                    PlayerShipArsenal shipArsenal = (PlayerShipArsenal)heroShip.arsenal;

                    shipArsenal.SaveAmmos();
                }
            }
        }
    }
    /// <summary>
    /// Invoked by name after a delay. It turns the remaining time and health into score, and then
    /// staggers the results: the health bonus message at 1 second, the gold message at 2 seconds
    /// and the gold-chest count at 3 seconds. The chest's onCounted event then calls
    /// FinishGame(true).
    /// </summary>
    protected virtual void WinGame()
    {
        hud.DisableHud();
        isPlaying = false;
        int timeBonus = CalculateTimeBonus();
        if (Options.UseNGUI == true)
        {
            newUIController.ShowFadingMessage(string.Format(Language.Get("str_msg_TIME_BONUS"), timeBonus), 2f);
        }
        else
        {
            hud.ShowString(string.Format(Language.Get("str_msg_TIME_BONUS"), timeBonus), true);
        }
        
        // The hero's HealthScore is overwritten with the multiplied value, so
        // ShowHealthBonusPoints shows the bonus itself. With HealthScore 40 and a multiplier of 5,
        // 200 points are added and 200 is shown.
        int healthBonus = heroShip.health.HealthScore * HealthScoreMultiplier;
        heroShip.health.HealthScore = healthBonus;
        ScoresController.current.AddScoresNoMultiplier(heroShip.health.HealthScore);
        ScoresController.current.AddScoresNoMultiplier(timeBonus);
        Invoke("ShowHealthBonusPoints", 1);
        Invoke("StartGoldCount", 3);

        // Gold is credited right away. The message in ShowWinGold only reports it later.
        Profile.PlayerGoldAmount += winGoldAmount;
        Invoke("ShowWinGold", 2);
    }

    void StartGoldCount()
    {
        goldChest.CountGold();
    }
    void ShowWinGold()
    {
        if (winGoldAmount > 0)
        {
            // Uses newUIController even when NGUI is disabled.
            newUIController.ShowFadingMessage("You got " + winGoldAmount + " gold pieces!", 2);
        }
    }
    /// <summary>
    /// Ends the level for a win or a loss. It sets IsFinished, pauses the game and its sounds, logs
    /// play time, and marks the level as hit if the hero is below max health. A win saves the game
    /// and shows the win screen. A loss saves only the ammo and shows the game-over screen. Both
    /// paths release the secure-prefs temp file at the end.
    /// </summary>
    protected virtual void FinishGame(bool win)
    {
        bIsFinished = true;
        hud.pauseBtn.disabled = true;
        if (Options.UseNGUI == true)
        {
            newUIController.HideHUD();
        }
        SoundManager.PauseAllSounds();
        Game.pause = true;
        Achievements.AddSailTime(TotalPlayTime);
        // Any difference from max health counts as being hit, even if the hero has healed part of
        // the way back.
        if (heroShip.health.current != heroShip.health.maxHealth)
        {
            Achievements.bIsHitThisLevel = true;
        }
        if (win == true)
        {
            // FLURRY LOGGING - LEVEL WON
            FlurryEventTracker.current.LevelWin();
            SaveGame();

            
            
            hud.centerMsg.HideMessages();
            if (Options.UseNGUI == true)
            {
                newUIController.SaveScores(ScoresController.current.result, win);
                newUIController.ShowLevelEndScreen(true);
            }
            else
            {
                hud.ShowGameWinMenu(true);
            }
                        if (Options.music >= 0.01f)
                SoundManager.PlayOnce(SoundManager.Clip.LevelCompleteSound);
        }
        else
        {
            // FLURRY LOGGING - LEVEL LOST
            FlurryEventTracker.current.LevelLose();
            PlayerShipArsenal shipArsenal = (PlayerShipArsenal)heroShip.arsenal;
            shipArsenal.SaveAmmos();
            hud.centerMsg.HideMessages();
            hud.gameMenuScores.bFailed = true;
            if (Options.UseNGUI == true)
            {
                newUIController.SaveScores(ScoresController.current.result, false);
                newUIController.ShowLevelEndScreen(false);
            }
            else
            {
                hud.ShowGameOverMenu();
            }
        }
        SecurePlayerPrefs.ForceReleaseTempFile();

    }
    /// <summary>
    /// Called every frame from Update. The first time the current wave is seen, it starts the wave,
    /// hooks its callbacks and queues it. After that, each call spawns at most one ship from the
    /// head of the spawning queue, routes it by type to its spawn handler, and dequeues the head
    /// once it reports HasSpawned.
    /// </summary>
    protected void SpawnNextWave()
    {
        var wave = waves[waveIndex - 1];
        if (!wave.IsWaveStarted())
        {
            wave.StartWave();
            // The wave starts in a non-playing state. It is switched to playing only when it
            // reaches the head of the spawning queue below.
            wave.SetPlaying(false);
            wave.onDied += OnWaveDied;
            wave.onTimeOut += OnWaveTimeOut;
            wave.onTick += OnWaveTick;
            spawning.Add(wave);
            // The started wave is also appended to the waves list. CountShips has already run by
            // this point, so the extra entry does not change the totals counted at start.
            waves.Add(wave);
            currentWave = wave;
            currentWaveIndex = waveIndex;
            Debug.Log("Wave Index " + waveIndex);
        }

        if (spawning.Count > 0)
        {
            // A null head is removed in the same way as a head that has finished spawning.
            if (spawning[0] != null && !spawning[0].HasSpawned())
            {
                spawning[0].SetPlaying(true);
                var ship = spawning[0].SpawnNextShip();
                if (ship != null)
                {
                    if (ship is NewShip)
                        OnEnemyShipSpawned((NewShip)ship);
                    else if (ship is Kraken)
                        OnKrakenSpawned((Kraken)ship);
                    else if (ship is SerpentBot)
                        OnSerpentineSpawned((SerpentBot)ship);
                }
            }
            else
            {
                spawning.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Starts the wave at a 1-based index and spawns all its ships at once rather than one per
    /// frame. It hooks the same callbacks as SpawnNextWave and tells the HUD which wave of
    /// wavesCount began.
    /// </summary>
    protected virtual Wave SpawnWave(int index)
    {
        var wave = waves[index - 1];
        wave.StartWave();
        wave.onDied += OnWaveDied;
        wave.onTimeOut += OnWaveTimeOut;
        wave.onTick += OnWaveTick;

        foreach (var ship in wave.SpawnShips())
        {
            if (ship == null)
            {
                continue;
            }
            if (ship is NewShip)
                OnEnemyShipSpawned((NewShip)ship);
            else if (ship is Kraken)
                OnKrakenSpawned((Kraken)ship);
            else if (ship is SerpentBot)
                OnSerpentineSpawned((SerpentBot)ship);
        }
        hud.OnSpawnWave(index, wavesCount);

        return wave;
    }
    /// <summary>
    /// Clears the playing and hasSpawned flags of a wave whose ships are gone and unhooks only
    /// onDied. The HUD is told only while the level is playing.
    /// </summary>
    protected void OnWaveDied(Wave wave)
    {
        if (isPlaying)
        {
            hud.OnWaveDied(wave.index);
        }
        wave.SetPlaying(false);
        wave.hasSpawned = false;
        wave.onDied -= OnWaveDied;
    }
    /// <summary>
    /// Unhooks the timer callbacks and moves the wave counter forward, but only while it does not
    /// exceed wavesCount. With wavesCount 10 it stops at 11.
    /// </summary>
    protected void OnWaveTimeOut(Wave wave)
    {
        wave.onTick -= OnWaveTick;
        wave.onTimeOut -= OnWaveTimeOut;
        hud.OnWaveTimeOut();
        if (waveIndex <= wavesCount) waveIndex++;
    }
    protected void OnWaveTick(float timeout)
    {
        hud.OnWaveTimerUpdate(timeout);
    }
    /// <summary>
    /// Asks World for a hero ship. It is called from Start and again, by name, after each death
    /// that still has ships left.
    /// </summary>
    protected virtual void SpawnHero()
    {
        Ship ship = World.current.SpawnHeroShip();
        if (ship != null)
        {
            OnHeroSpawned(ship);
        }
    }
    /// <summary>
    /// Initialises a Bot on the object against the current hero and gold chest, and counts it as an
    /// enemy. Objects without a Bot are ignored.
    /// </summary>
    protected void BotInit(GameObject go)
    {
        Bot bot = go.GetComponent<Bot>();
        if (bot != null)
        {
            bot.Init(heroShip, goldChest);
            OnEnemySpawn();
        }
    }
    protected void OnEnemySpawn()
    {
        enemiesCount++;
    }
    /// <summary>
    /// Hands a ship that was under human control back to the AI. It clears the flags on the ship
    /// and its Fighter, and calls NoMoreHuman on the component that matches DIVER, DRAGON or
    /// ICEBREAKER.
    /// </summary>
    private void NoMoreHuman(NewShip ship)
    {
        ship.IsHumanControlled = false;
        Fighter fighter = ship.GetComponent<Fighter>();
        if (fighter != null)
        {
            fighter.bHumanControlled = false;
        }

        if (ship.type == NewShip.ShipType.DIVER)
        {
            Diver diver = ship.GetComponent<Diver>();
            if (diver != null)
            {
                diver.NoMoreHuman();
            }
        }
        else if (ship.type == NewShip.ShipType.DRAGON)
        {
            Dragon dragon = ship.GetComponent<Dragon>();
            if (dragon != null)
            {
                dragon.NoMoreHuman();
            }
        }
        else if (ship.type == NewShip.ShipType.ICEBREAKER)
        {
            IceBreaker iceBreaker = ship.GetComponent<IceBreaker>();
            if (iceBreaker != null)
            {
                iceBreaker.NoMoreHuman();
            }
        }

    }
    /// <summary>
    /// Death handler for NewShip enemies, hooked through onDest. AI ships are counted as kills. A
    /// human-controlled ship is not counted and is handed back to the AI instead. A null ship still
    /// counts as a kill of type NONE. After that it may play a kill sound and then runs the shared
    /// rule for advancing the wave or winning.
    /// </summary>
    public virtual void OnEnemyDie(NewShip ship)
    {
        if (ship != null)
        {
            ship.onDest -= OnEnemyDie;
            World.GetTargets().Remove(ship.GetComponent<Target>());
            if (!ship.IsHumanControlled)
            {
                enemiesCount--;
                ++TotalEnemiesShot;
                ++EnemiesKilled;
                ShipsCounter.RemoveEnemy((int)ship.type);
            }
            else
            {
                NoMoreHuman(ship);
            }
        }
        else
        {
            enemiesCount--;
            ++TotalEnemiesShot;
            ++EnemiesKilled;

            ShipsCounter.RemoveEnemy((int)NewShip.ShipType.NONE);
        }

        // iRandom is 0 or 1, and iRandom2 is 0, 1 or 2. A sound plays only on an even
        // EnemiesKilled count where iRandom is 1, which is about half of the even kills.
        System.Random rnd = new System.Random();
        int iRandom = rnd.Next(2);

        int iRandom2 = rnd.Next(3);


        if (EnemiesKilled % 2 == 0 && iRandom == 1)
        {

            switch (iRandom2)
            {
                case 0:
                    SoundManager.PlayOnce(SoundManager.Clip.DestroyEnemy1);
                    break;
                case 1:
                    SoundManager.PlayOnce(SoundManager.Clip.DestroyEnemy2);
                    break;
                case 2:
                    SoundManager.PlayOnce(SoundManager.Clip.DestroyEnemy3);
                    break;
                case 3:
                    SoundManager.PlayOnce(SoundManager.Clip.DestroyEnemy4);
                    break;
            }
        
       
        }
        

        // There are three outcomes. If every wave is cleared and waves don't repeat, a win is
        // scheduled after finishDelay. If the waves are not all cleared and this kill emptied the
        // wave, the counter advances. If every wave is cleared and waves repeat, the level
        // restarts from wave 1.
        if (isEnemiesDead && !bRepeatWaves)
        {
            if (ship != null)
            {
                // A non-null ship schedules the win only when it was not human-controlled. A human
                // ship does not lower enemiesCount, so in that case this branch is reached only if
                // the count was already 0.
                if (isPlaying && !ship.IsHumanControlled)
                {
                    if (Options.UseNGUI == true)
                    {
                        newUIController.ShowFadingMessage(Language.Get("str_msg_GAME_WIN_MESSAGE"), 4f);
                    }
                    else
                    {
                        hud.OnWin();
                    }
                    CancelInvoke("WinGame");
                    Invoke("WinGame", finishDelay);
                }
            }
            else if (isPlaying)
            {
                if (Options.UseNGUI == true)
                {
                    newUIController.ShowFadingMessage(Language.Get("str_msg_GAME_WIN_MESSAGE"), 4f);
                }
                else
                {
                    hud.OnWin();
                }
                CancelInvoke("WinGame");
                Invoke("WinGame", finishDelay);
            }
        }
        else if (!isEnemiesDead)
        {
            if (enemiesCount == 0)
            {
                waveIndex++;
            }
        }
        else if (isEnemiesDead && bRepeatWaves)
        {
            waveIndex = 1;
            isPlaying = true;
        }


        // Killing the big pirate boss switches the ambient music back to track 0.
        if (ship != null && ship.bIsBigBossPirate)
        {
            SoundManager.current.ambientSoundController.ChangeMusic(0);
        }


    }
    /// <summary>
    /// Counts one enemy as killed without a ship object and reports type 0 to ShipsCounter. It then
    /// runs the win check or the wave advance, but it has no branch for repeating waves.
    /// </summary>
    public void RemoveEnemy()
    {
        enemiesCount--;
        ++TotalEnemiesShot;
        ++EnemiesKilled;

        ShipsCounter.RemoveEnemy(0);
        if (isEnemiesDead)
        {
            if (isPlaying)
            {
                if (Options.UseNGUI == true)
                {
                    newUIController.ShowFadingMessage(Language.Get("str_msg_GAME_WIN_MESSAGE"), 4f);
                }
                else
                {
                    hud.OnWin();
                }
                CancelInvoke("WinGame");
                Invoke("WinGame", finishDelay);
            }
        }
        else if (enemiesCount == 0)
        {
            waveIndex++;
        }
    }
    /// <summary>
    /// Reverses one RemoveEnemy on all three counters and returns the enemy to ShipsCounter. It
    /// does not check waveIndex, so a wave advance that has already happened is not undone.
    /// </summary>
    public void AddEnemy()
    {
        enemiesCount++;
        --TotalEnemiesShot;
        --EnemiesKilled;
        ShipsCounter.ReturnEnemy();
    }
    /// <summary>
    /// Wires up each newly spawned hero. It attaches a HUD ship marker, applies the difficulty,
    /// hooks OnHeroDied, raises onHeroSpawned, loads the saved ammo and unlocks every weapon.
    /// LevelExtra2 doubles its speed.
    /// </summary>
    protected void OnHeroSpawned(Ship ship)
    {
        heroShip = ship;
        heroShip.view.ShipPoint = hud.shipPoints.OnShipSpawn((UILayer)Instantiate(heroShip.view.shipPoint));
        if (heroShip.difficulty != null)
        {
            heroShip.difficulty.SetDifficulty(Game.difficulty);
        }
        heroShip.onDestroyed += OnHeroDied;
        if (onHeroSpawned != null)
        {
            onHeroSpawned(ship);
        }




        ((PlayerShipArsenal)heroShip.arsenal).LoadAmmos();

        if (!bAddedHealthToMaxScore)
        {
            bAddedHealthToMaxScore = true;
            // On the first spawn only, the maximum score gains half of the max health and half of
            // the optimum time, each scaled. With maxHealth 100 that is 50 * 5 = 250. With
            // OptimumFinishTimeSec 30 and TimeScoreMultiplier 10 it is 15 * 10 = 150.
            ScoresController.current.AddToMaxScore(((int)((heroShip.health.maxHealth * 50) / 100))
                                               * HealthScoreMultiplier);
            ScoresController.current.AddToMaxScore(((int)(OptimumFinishTimeSec * 50 / 100)) * TimeScoreMultiplier);
            ((PlayerShipArsenal)(heroShip.arsenal)).ResetUnlocked();
        }
        else
        {
            // Every later spawn is a respawn after a death and starts invincible.
            heroShip.health.SetInvincibility();
            heroShip.view.SetInvincibility();
        }

        foreach (Weapon temp in heroShip.arsenal.weapons)
        {
            temp.UnlockWeapon();
        }

        if (Loader.CurrentLoadedLevel == Loader.Level.LevelExtra2)
        {
            heroShip.move.DoubleSpeed();
        }

    }
    /// <summary>
    /// Registers a spawned NewShip. It counts the ship as an enemy, copies its HUD marker prefabs
    /// (the normal one, and the gold and boss ones when present) under the UI camera, hooks
    /// OnEnemyDie, adds its Scores value to the maximum score, and adds it to the World target
    /// lists.
    /// </summary>
    public virtual void OnEnemyShipSpawned(NewShip ship)
    {
        if (ship != null)
            OnEnemySpawn();
        // The null check above guards only the count. A null ship would fail here.
        ShipView shipView = ship.GetComponent(typeof(ShipView)) as ShipView;
        if (shipView != null)
        {
            shipView.shipPoint = (UILayer)Instantiate(shipView.shipPoint);
            shipView.shipPoint.transform.parent = UIManager.current.camera.transform;
            shipView.shipPoint = hud.shipPoints.OnShipSpawn(shipView.shipPoint);
            if (shipView.goldShipPoint != null)
            {
                shipView.goldShipPoint = (UILayer)Instantiate(shipView.goldShipPoint);
                shipView.goldShipPoint.transform.parent = UIManager.current.camera.transform;
                shipView.goldShipPoint = hud.shipPoints.OnShipSpawn(shipView.goldShipPoint);
            }
            if (shipView.bossShipPoint != null)
            {
                shipView.bossShipPoint = (UILayer)Instantiate(shipView.bossShipPoint);
                shipView.bossShipPoint.transform.parent = UIManager.current.camera.transform;
                shipView.bossShipPoint = hud.shipPoints.OnShipSpawn(shipView.bossShipPoint);
            }
            ship.onDest += OnEnemyDie;
        }
        else
        {
            ship.onDest += OnEnemyDie;
        }
        Scores scores = ship.GetComponent(typeof(Scores)) as Scores;
        if (scores != null)
        {
            ScoresController.current.AddToMaxScore(scores.scores);
        }
        Target target = ship.GetComponent<Target>();
        GoldStealer thief = ship.GetComponent<GoldStealer>();
        if (target != null)
        {
            World.current.targets.Add(target);
        }
        if (thief != null)
        {
            // Ships with a GoldStealer are also listed as thief targets, using their Target
            // component.
            World.current.thiefTargets.Add(target);
        }

    }
    /// <summary>
    /// Registers a Kraken. Its difficulty comes from Game.selectedDifficulty, while the hero's
    /// comes from Game.difficulty. It is counted only if it has a KrakenBot. It gets a HUD marker
    /// and a target entry, its destroy event is hooked, and the HUD is told. For the papa kraken
    /// the health display is hidden afterwards.
    /// </summary>
    protected virtual void OnKrakenSpawned(Kraken kraken)
    {
        if (kraken.difficulty != null)
        {
            kraken.difficulty.SetDifficulty((int)Game.selectedDifficulty);
        }
        KrakenBot bot = kraken.gameObject.GetComponent<KrakenBot>();
        if (bot != null)
        {
            // The bot receives the spawner of the current wave, waves[waveIndex - 1], in both
            // spawner arguments.
            bot.Init(heroShip, goldChest, waves[waveIndex - 1].spawner, waves[waveIndex - 1].spawner);
            OnEnemySpawn();
        }
        KrakenView view = kraken.GetComponent<KrakenView>();
        if (view != null)
        {
            view.shipPoint = (UILayer)Instantiate(view.shipPoint);
            view.shipPoint.transform.parent = UIManager.current.camera.transform;
            view.shipPoint = hud.shipPoints.OnShipSpawn(view.shipPoint);
        }
        Target target = kraken.GetComponent<Target>();
        if (target != null)
        {
            World.current.targets.Add(target);
        }
        RegisterKrakenEvents(kraken);
        if (Options.UseNGUI == true)
        {
            newUIController.OnSpawnKraken();
        }
        else

        {
            hud.OnSpawnKraken();
        }

        // view is read here without the null check used above.
        if (view.bIsPapa)
        {
            hud.HideKrakenHealth();
        }
    }
    /// <summary>
    /// Registers a SerpentBot: it counts it as an enemy, hooks its destroy event and adds it as a
    /// target.
    /// </summary>
    protected void OnSerpentineSpawned(SerpentBot bot)
    {
        OnEnemySpawn();
        RegisterSerpentineEvents(bot);
        Target target = bot.GetComponent<Target>();
        if (target != null)
        {
            World.current.targets.Add(target);
        }
    }
    /// <summary>
    /// Death handler for a Kraken. It mirrors OnEnemyDie: it unhooks the event, removes the target,
    /// counts a kill of type NONE, may play a sound, then applies the wave-advance, win or repeat
    /// rule. Killing the papa kraken switches the music back to track 0.
    /// </summary>
    void OnKrakenDestroyed(Kraken kraken)
    {
        UnregisterKrakenEvents(kraken);
        Target target = kraken.GetComponent<Target>();
        if (target != null)
        {
            World.current.targets.Remove(target);
        }
        enemiesCount--;
        ++TotalEnemiesShot;
        ++EnemiesKilled;
        ShipsCounter.RemoveEnemy((int)NewShip.ShipType.NONE);
        
        
        System.Random rnd = new System.Random();
        int iRandom = rnd.Next(2);

        int iRandom2 = rnd.Next(3);


        if (EnemiesKilled % 2 == 0 && iRandom == 1)
        {

            switch (iRandom2)
            {
                case 0:
                    SoundManager.PlayOnce(SoundManager.Clip.DestroyEnemy1);
                    break;
                case 1:
                    SoundManager.PlayOnce(SoundManager.Clip.DestroyEnemy2);
                    break;
                case 2:
                    SoundManager.PlayOnce(SoundManager.Clip.DestroyEnemy3);
                    break;
                case 3:
                    SoundManager.PlayOnce(SoundManager.Clip.DestroyEnemy4);
                    break;
            }
        }

        if (isEnemiesDead && !bRepeatWaves)
        {
            if (isPlaying)
            {

                if (Options.UseNGUI == true)
                {
                    newUIController.ShowFadingMessage(Language.Get("str_msg_GAME_WIN_MESSAGE"), 4f);
                }
                else
                {
                    hud.OnWin();
                }
                CancelInvoke("WinGame");
                Invoke("WinGame", finishDelay);
            }
        }
        else if (!isEnemiesDead && !bRepeatWaves)
        {
            if (enemiesCount == 0)
            {
                waveIndex++;
            }
        }
        else if (isEnemiesDead && bRepeatWaves)
        {
            waveIndex = 1;
            isPlaying = true;
        }


        if (kraken.view.bIsPapa)
        {
            SoundManager.current.ambientSoundController.ChangeMusic(0);
        }

    }
    void RegisterKrakenEvents(Kraken kraken)
    {
        kraken.onDestroyed += OnKrakenDestroyed;
    }
    void UnregisterKrakenEvents(Kraken kraken)
    {
        kraken.onDestroyed -= OnKrakenDestroyed;
    }
    void RegisterSerpentineEvents(SerpentBot bot)
    {
        bot.onDestroyed += OnSerpentineDestroyed;
    }
    void UnregisterSerpentineEvents(SerpentBot bot)
    {
        bot.onDestroyed -= OnSerpentineDestroyed;
    }
    /// <summary>
    /// Death handler for a SerpentBot. A null bot is ignored. Its BlockUpdater is paused and its
    /// blocks released before the bot is unhooked, removed from the targets and counted as a
    /// POSEIDON kill. It then applies the same wave-advance, win or repeat rule as the kraken
    /// handler, but without a sound.
    /// </summary>
    protected void OnSerpentineDestroyed(SerpentBot bot)
    {
        if (bot == null)
        {
            return;
        }
        BlockUpdater blockUpdater = bot.GetComponent<BlockUpdater>();
        if (blockUpdater != null)
        {
            blockUpdater.Pause(true);
            blockUpdater.ReleaseBlocks();
        }
        bot.onDestroyed -= OnSerpentineDestroyed;
        Target target = bot.GetComponent<Target>();
        if (target != null)
        {
            World.current.targets.Remove(target);
        }
        enemiesCount--;
        TotalEnemiesShot++;
        ++EnemiesKilled;

        ShipsCounter.RemoveEnemy((int)NewShip.ShipType.POSEIDON);


        if (isEnemiesDead && !bRepeatWaves)
        {
            if (isPlaying)
            {

                if (Options.UseNGUI == true)
                {
                    newUIController.ShowFadingMessage(Language.Get("str_msg_GAME_WIN_MESSAGE"), 4f);
                }
                else
                {
                    hud.OnWin();
                }
                CancelInvoke("WinGame");
                Invoke("WinGame", finishDelay);
            }
        }
        else if (!isEnemiesDead && !bRepeatWaves)
        {
            if (enemiesCount == 0)
            {
                waveIndex++;
            }
        }
        else if (isEnemiesDead && bRepeatWaves)
        {
            waveIndex = 1;
            isPlaying = true;
        }
    }
    /// <summary>
    /// Runs when the hero is destroyed. It saves ammo, resets the HUD cannon and the score
    /// multiplier, and fills the dead ship's goods from the gold chest up to its capacity. It
    /// unhooks itself, marks the level as hit, and then either respawns after spawnHeroTime or
    /// schedules LostGame after finishDelay.
    /// </summary>
    protected virtual void OnHeroDied(Ship ship)
    {
        PlayerShipArsenal curArsenal = (PlayerShipArsenal)heroShip.arsenal;
        curArsenal.SaveAmmos();
        hud.ChangeCannonIcon(HUDCannon.CANNONTYPE.NORMAL);

        ship.goods.goods = goldChest.PickUp(ship.goods.capacity);
        ScoresController.current.ResetMultiplier();
        ship.onDestroyed -= OnHeroDied;
        Achievements.bIsHitThisLevel = true;
        // FLURRY LOGGING - HERO KILLED
        FlurryEventTracker.current.m_iDeathsInLevel++;
        SoundManager.PlayOnce(SoundManager.Clip.OnDeath);
        // With 3 ships, the first two deaths respawn and bring the count down to 1. The third
        // death reaches the else branch and loses the level.
        if (Profile.PlayerShipAmount > 1)
        {
            Invoke("SpawnHero", spawnHeroTime);
            Profile.PlayerShipAmount--;
        }
        else
        {
            Invoke("LostGame", finishDelay);
            if (Options.UseNGUI == true)
            {
                newUIController.ShowFadingMessage(Language.Get("str_msg_GAME_OVER_MESSAGE"), 3f);
            }
        }
    }
    void LoadMainMenu()
    {
        Loader.LoadMainMenu();
    }
    /// <summary>
    /// Hooks the level-ending events. If the gold chest empties, the game is over: the HUD is
    /// disabled, play stops and LostGame is invoked. When the chest finishes counting after a win,
    /// the win screen is shown. The HUD pause and resume buttons are hooked here too. Lambdas are
    /// used, so the chest handlers cannot be unhooked individually.
    /// </summary>
    protected virtual void RegisterEvents()
    {
        goldChest.onEmpty += delegate
        {
            hud.DisableHud();
            if (Options.UseNGUI == true)
            {
                newUIController.ShowFadingMessage(Language.Get("str_msg_GAME_OVER_MESSAGE"), 3f);
            }
            else
            {
                hud.OnGameOver();
            }
            isPlaying = false;
            Invoke("LostGame", finishDelay);
        };
        goldChest.onCounted += delegate
        {
            FinishGame(true);
        };
        hud.onPauseClicked += Pause;
        hud.onResumeClicked += Resume;
    }
    /// <summary>
    /// Target of Invoke by name for a loss. The delayed call always ends as lost.
    /// </summary>
    protected void LostGame()
    {
        FinishGame(false);
    }

    /// <summary>
    /// Marks four blocks at fixed map coordinates as lighthouse blocks. Map.current must already
    /// hold those blocks, because each one is dereferenced without a check.
    /// </summary>
    public void setLightHousePoint()
    {
        var pt1 = Map.current.GetBlock(21, 27);
        var pt2 = Map.current.GetBlock(21, 12);
        var pt3 = Map.current.GetBlock(29, 20);
        var pt4 = Map.current.GetBlock(10, 20);
        pt1.lightHouse = true;
        pt2.lightHouse = true;
        pt3.lightHouse = true;
        pt4.lightHouse = true;
    }
    /// <summary>
    /// Resets ShipsCounter and adds the ship numbers of every wave to its total. Start runs it
    /// before any wave spawns, and alive ships begin equal to the total.
    /// </summary>
    protected void CountShips()
    {
        ShipsCounter.Reset();
        foreach (var wave in waves)
        {
            foreach (int nr in wave.shipsNrs)
            {
                ShipsCounter.AddTotal(nr);
            }
        }
        ShipsCounter.AliveShips = ShipsCounter.ShipsTotal;
    }
    /// <summary>
    /// Finishing late loses 83 points per whole second past the optimum, clamped at 0. With an
    /// optimum of 30 seconds, 50 seconds gives 5000 - 20 * 83 = 3340, and 91 seconds or more gives
    /// 0. Finishing early keeps the full 5000 and adds 10 per whole second saved, so 20 seconds
    /// gives 5000 + 10 * 10 = 5100.
    /// </summary>
    private int CalculateTimeBonus()
    {
        float timeOver = TotalPlayTime - OptimumFinishTimeSec < 0 ? 0 : TotalPlayTime - OptimumFinishTimeSec;
        // The time over the optimum is truncated to whole seconds before it is multiplied.
        int bonus = MaxTimeBonus - (int)(timeOver) * 83;
        if (bonus < 0)
        {
            bonus = 0;
        }
        if (TotalPlayTime < OptimumFinishTimeSec)
        {
            int overtime = (int)(OptimumFinishTimeSec - TotalPlayTime);
            bonus += overtime * timeBonusPerSec;

        }
        return bonus;
    }
    /// <summary>
    /// Invoked from WinGame after 1 second. It shows the HealthScore that WinGame already
    /// multiplied.
    /// </summary>
    private void ShowHealthBonusPoints()
    {
        if (Options.UseNGUI == true)
        {
            newUIController.ShowFadingMessage(string.Format(Language.Get("str_msg_HEALTH_BONUS"), heroShip.health.HealthScore), 3f);
        }
        else
        {
            hud.ShowString(string.Format(Language.Get("str_msg_HEALTH_BONUS"), heroShip.health.HealthScore), true);
        }
    }
}
