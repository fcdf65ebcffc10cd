/*
 * Runs the tutorial as an ordered list of TutorialTask objects. Start caches the first task, so
 * the list must not be empty, and StartGame initialises that task and shows the pause screen.
 * Update polls the current task every frame, and each completed task moves on to the next one,
 * initialising it and pausing the game behind the pause screen. Completing the last task schedules
 * EndGame, which wins with bonus points or just finishes; an emptied gold chest leads to LostGame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : Scenario
{
    #region Enums
    public enum TutType
    {
        INTRO,
        STEERING,
        SHOOTING,
        STEALING,
        TAKEDAMAGE,
        SPECIALWEAPONS,
    };
    #endregion

    #region Tutorial Tasks

    private TutorialTask CurrentTask;

    public List<TutorialTask> TutTasks = new List<TutorialTask>();

    public int CurrentTaskNr { get; set; }

    int NrTasks;

    int TaskIndex;

    #endregion

    string DeathMessage = "str_msg_tut_DEATH";

    public float SwitchOnTime = 0.5f;

    public TutorialPause TutorialPauseScreen;

    public UILayer pauseScreen;

    public bool bGiveBonusPoints;

    bool bGameFinished;

    float HighlightTime;

    public float TotalHighlightTime = 3.0f;

    Vector3 LastShipPos;

    void Awake()
    {
        hud = HUDController.current;

        Type = 1;
    }

    void Start()
    {
      
       Game.pause = false;

        RegisterEvents();

        SpawnHero();

        ScoresController.current.ResetMaxScore();

        TotalPlayTime = 0f;

        bAddedHealthToMaxScore = false;

        // NrTasks is read only here, so tasks added to TutTasks after Start are never reached.
        NrTasks = TutTasks.Count;
        CurrentTask = TutTasks[0];


        TaskIndex = 0;

        if (heroShip != null)
        {
            LastShipPos = heroShip.transform.localPosition;
        }

        TutorialPauseScreen = pauseScreen.GetComponent<TutorialPause>();
    }

    public override void StartGame()
    {
        hud.ShowHud();
        isPlaying = true;
        Game.pause = true;
        hud.HideHud();

        CurrentTask.Init(this);

        TutorialPauseScreen.Show();   
    }

    void Update()
    {
        if (!Game.pause) TotalPlayTime += Time.deltaTime;
        
        // CheckComplete is polled even while paused. With 3 tasks, finishing index 0 or 1 advances
        // to the next task, while finishing index 2 schedules EndGame once, guarded by
        // bGameFinished.
        if (CurrentTask.CheckComplete())
        {
            if (TaskIndex == NrTasks - 1 && !bGameFinished)
            {
                Invoke("EndGame", 3.5f);
                bGameFinished = true;
            }

            
            if (TaskIndex + 1 < NrTasks)
            {
                TaskIndex++;
                CurrentTask = TutTasks[TaskIndex];
                CurrentTask.Init(this);

                hud.centerMsg.HideMessages();

                pauseScreen.show = true;
                // The pause screen's black overlay is tinted white at alpha 0.7 before the game
                // pauses for the next task.
                TutorialPauseScreen.blackScreen.meshRenderer.material.color = new Color(1, 1, 1, 0.7f);

                Game.pause = true;
            }
        }
    }

    public void ShowScreen()
    {
        pauseScreen.show = true;
    }

    public override void Resume()
    {
        Game.pause = false;
    }

    /// <summary>
    /// Compares against the position stored at the last true result and stores the new one, so each
    /// move is reported once; two calls in the same frame give true, then false.
    /// </summary>
    public bool IsPlayerMoving()
    {
        if(heroShip != null && heroShip.transform.localPosition != LastShipPos)
        {
            LastShipPos = heroShip.transform.localPosition;
            return true;
        }
        return false;
    }

    //Called When End Of Tutorial
    protected void EndGame()
    {
        if(bGiveBonusPoints)
        {
            WinGame();
        }
        else
        {
            FinishGame(true);
        }
    }
    


    protected override void SpawnHero()
    {
        Ship ship = World.current.SpawnHeroShip();
        ShipView view = ship.GetComponent<ShipView>();
        if (view != null)
        {
            view.ShipPoint = hud.shipPoints.OnShipSpawn((UILayer)Instantiate(view.shipPoint));
        }
        if (ship != null)
        {
            OnHeroSpawned(ship);
        }
    }

    /// <summary>
    /// Override this to show customized message for tutorial level's hero death
    /// </summary>
    protected override void OnHeroDied(Ship ship)
    {
        base.OnHeroDied(ship);
        hud.ShowString(Language.Get(DeathMessage), true);
    }
    protected override void WinGame()
    {
        // StartGoldBarHighlight is repeated by name every SwitchOnTime seconds, starting after 0.1
        // s.
        InvokeRepeating("StartGoldBarHighlight", 0.1f, SwitchOnTime);
        base.WinGame();
        WeaponsPurchased.LockAllSets();
    }


    public void DisablePlayerMovement()
    {
        heroShip.DisableMove();
    }
    public void EnablePlayerMovement()
    {
        heroShip.EnableMove();
    }

    public void DisablePlayerShooting()
    {
       heroShip.DisableShoot();
    }
    public void EnablePlayerShooting()
    {
        heroShip.EnableShoot();
    }

    public void SetPauseText(string sLine1, string sLine2, string sLine3)
    {
        TutorialPauseScreen.SetText(sLine1,sLine2,sLine3);
    }


    protected override void RegisterEvents()
    {
        // When the chest empties, the game-over message is shown through NGUI or the HUD, play
        // stops, and LostGame runs after finishDelay.
        goldChest.onEmpty += delegate 
        { 
            if (Options.UseNGUI)
            {
                newUIController.ShowFadingMessage(Language.Get("str_msg_GAME_OVER_MESSAGE"), 3);
            }
            else
            {
                hud.OnGameOver();
            }
            isPlaying = false;
            Invoke("LostGame", finishDelay); 
        };
        goldChest.onCounted += delegate { FinishGame(true);};
        hud.onPauseClicked += Pause;
        hud.onResumeClicked += Resume;
    }

}
