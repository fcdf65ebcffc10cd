/*
 * Scripts the first tutorial level. It starts with joystick steering and a looping highlight
 * animation, and spawns each wave as waveIndex advances. At wave WaveChangeSteering it hides the
 * steering wheel and leads the player through a chain of five bonus boxes, each spawned once the
 * previous one is taken, before that wave's enemies appear. At wave WaveAskSteering it pauses on a
 * screen where the player picks draw or joystick steering. enemiesCount is raised during both
 * steps and lowered afterwards.
 */
using UnityEngine;

public class TutorialLevel1 : Scenario
{
    /// <summary>
    /// Wave indexes that trigger the steering lesson and the steering choice in SpawnWave.
    /// </summary>
    int WaveChangeSteering = 1;
    int WaveAskSteering = 3;

    const float moveEndTime = 2.0f;

    bool bIsEnemyKilled;

    float timeToStartHighlight = 2.2f;
    /// <summary>
    /// Seconds before the first highlight frame and between frames; HighlightGraphics reuses both
    /// to restart each cycle.
    /// </summary>
    float switchHighlightTime = 0.07f;

    public SwipeHand swipeHand;

    int texIndex;

    public Texture[] highlightImages;

    public UIView highlightView;
    public UIView highlightView2;

    float moveTime;

    public PlayerBonus bonus;
    public PlayerBonus bonusClick;
    PlayerBonus bonusOne;
    PlayerBonus bonusTwo;
    PlayerBonus bonusThree;
    PlayerBonus bonusFour;
    PlayerBonus bonusFive;

    bool bBonusSpawned;

    /// <summary>
    /// Progress flags for the five-box chain; each box is spawned only after the previous flag is
    /// set.
    /// </summary>
    bool bBonusOneTaken;
    bool bBonusTwoTaken;
    bool bBonusThreeTaken;
    bool bBonusFourTaken;
    bool bBonusFiveTaken;

    public TutorialPause pauseScreen;

    Vector3 LastShipPos = Vector3.zero;

    /// <summary>
    /// The last wave index that Update handed to SpawnWave, so each index is spawned only once from
    /// there.
    /// </summary>
    int spawnedWave;

    void Start()
    {
        RenderSettings.fog = false;

        hud = HUDController.current;

        Options.joystick = true;

        Game.pause = false;

        CountShips();
        RegisterEvents();

        SpawnHero();

        TotalPlayTime = 0f;

        // Only in the Windows or macOS editor is the loaded level index copied into
        // Loader.CurrentLoadedLevel.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            Loader.CurrentLoadedLevel = (Loader.Level)Application.loadedLevel;
        }
       

        FlurryEventTracker.current.LevelStart();
        Achievements.ResetHitThisLevel ();
       
        if (Options.music >= 0.01f)
        {
			SoundManager.PlayOnce(SoundManager.Clip.LevelBegin);
		}

        // The highlight cycle starts 2.2 s in and StartGame runs at 1.5 s; both are scheduled by
        // method name.
        InvokeRepeating("HighlightGraphics", timeToStartHighlight, switchHighlightTime);
        Invoke("StartGame", 1.5f);
    }

    public void Update ()
    {
        if (!Game.pause)  TotalPlayTime += Time.deltaTime;

        // Each wave starts through SpawnWave once play has begun, wave 1 with the bonus chain.
        if (isPlaying && waveIndex > spawnedWave && waveIndex <= wavesCount) SpawnWave(spawnedWave = waveIndex);
        
        //check if all bonuses are taken and as such continue level
        if (bBonusOneTaken && bBonusTwoTaken && bBonusThreeTaken && bBonusFourTaken && bBonusFiveTaken && bBonusSpawned)
        {
            // After the fifth box has started the wave, this clears bBonusSpawned, which stops the
            // chain checks below, and drops enemiesCount from the 100 set in SpawnWave to 0.
            bBonusSpawned = false;
            enemiesCount = 0;
        }

        // When box two is taken, the swipe hand ends and the first click box appears at radius
        // 100. Boxes three to five follow the same pattern, and taking box five calls SpawnWave
        // again for the current index. Because bBonusSpawned is already set, that call spawns the
        // wave's enemies.
        if(bonusTwo != null && bBonusSpawned && !bBonusTwoTaken && bonusTwo.BonusIsTaken())
        {
            bBonusTwoTaken = true;
			swipeHand.End();
            bonusThree = SpawnBox(true);
			bonusThree.lifeTime = 200000.0F;
        }
        // Ends the swipe hand on any frame where it is still active after box two was taken.
        if(bBonusTwoTaken && swipeHand.Active)
        {
            swipeHand.End();
        }
        if(bonusThree != null && bBonusSpawned && !bBonusThreeTaken && bonusThree.BonusIsTaken())
        {
            bBonusThreeTaken = true;
            bonusFour = SpawnBox(true);
			bonusFour.lifeTime = 200000.0F;
        }
        if (bonusFour != null && bBonusSpawned && !bBonusFourTaken && bonusFour.BonusIsTaken())
        {
            bBonusFourTaken = true;
            bonusFive = SpawnBox(true);
			bonusFive.lifeTime = 200000.0F;
        }
        if (bonusFive != null && bBonusSpawned && !bBonusFiveTaken && bonusFive.BonusIsTaken())
        {
            bBonusFiveTaken = true;
            SpawnWave(waveIndex);
        }

        // Box one is checked only on frames where the hero has moved since the last recorded
        // position while the swipe hand shows; moveTime adds up the time of those frames.
        if (swipeHand != null && bBonusSpawned && !bBonusOneTaken && swipeHand.Active && heroShip != null && heroShip.transform.localPosition != LastShipPos)
        {
            if (bonusOne.BonusIsTaken())
            {
                bBonusOneTaken = true;
                bonusTwo = SpawnBox(false);
				bonusTwo.lifeTime = 200000.0F;
                swipeHand.End();
                swipeHand.targetPosition = bonusTwo.position;
                swipeHand.Activate();       
            }

            LastShipPos = heroShip.transform.localPosition;
            moveTime += Time.deltaTime;
        }
    }

    public override void StartGame()
    {
        base.StartGame();
        HUDController.current.HideSpecialWeapon();
    }

    /// <summary>
    /// Override to include showing captain dialog to ask whether player wants to use stylus drawing or joystick control
    /// </summary>
    /// <returns>The wave.</returns>
    /// <param name="index">Index.</param>
    protected override Wave SpawnWave(int index)
    {
        bool spawn = true;


        if (index == WaveChangeSteering)
        {

            RemoveWheel();
            Options.joystick = false;
            if (heroShip != null)
            {
                heroShip.move.Stay();
                HUDController.current.wheel.MayMove = false;
            }

            // Resets the recorded position so the box-one check in Update starts from where the
            // hero stopped.
            LastShipPos = heroShip.transform.localPosition;

            if (bonus != null)
            {
                bonusOne = SpawnBox(false);
                bonusOne.lifeTime = 20000.0F;
            }
            if (bonusOne != null)
            {
                swipeHand.targetPosition = bonusOne.position;
                swipeHand.Activate();     
            }

            // On the first pass the base wave is not spawned and enemiesCount is set to 100. A
            // later call for the same index, with bBonusSpawned already true, does spawn it.
            if (!bBonusSpawned)
            {
                bBonusSpawned = true;
                spawn = false;
                enemiesCount = 100;
            }
        }
        else if (index == WaveAskSteering)
        {
            // One more enemy is counted so the wave does not end while the player picks a steering
            // method; the pick takes it off again.
            enemiesCount++;
            ShowPauseScreen();
        }

        if (spawn)
        {
            return base.SpawnWave(index);
        }
        return null;
    }



    PlayerBonus SpawnBox(bool bClickBonus)
    {
        Vector2 norm = UnityEngine.Random.insideUnitCircle.normalized;
        float radius = 120;
        if(bClickBonus) radius = 100;
        Vector3 position = heroShip.transform.position + new Vector3(norm.x, 0, norm.y) * radius;

        bool success = false;
        // Tries the ring until a walkable block inside the screen is found; if none turns up in
        // 1000 tries the box is put at the hero, where it is taken at once.
        int tries = 1000;
        // Points lie on a ring around the hero: 120 units for the first two boxes and 100 for
        // click boxes. A hit needs a walkable block whose position projects strictly inside the
        // screen. For example, a hero at (0, 0, 0) with direction (0.6, 0.8) and radius 100 gives
        // (60, 0, 80).
        while (!success && tries-- > 0)
        {
            norm = UnityEngine.Random.insideUnitCircle.normalized;
            position = heroShip.transform.position + new Vector3(norm.x, 0, norm.y) * radius;
            Block block = Map.current.GetBlock(position);
            if (block != null)
            {
                Vector3 screenPos = Camera.main.WorldToScreenPoint(block.position);
                bool onScreen = screenPos.x > 0 && screenPos.y > 0 && screenPos.x < Screen.width && screenPos.y < Screen.height;
                if (block.IsWalkable && onScreen)
                {
                    success = true;
                }

            }
        }
        if (!success) position = heroShip.transform.position;
        if(bClickBonus)
            return (PlayerBonus)Instantiate(bonusClick, position, Quaternion.identity);
        
        return (PlayerBonus)Instantiate(bonus, position, Quaternion.identity);
    }

    void HighlightGraphics()
    {
        // Each call shows highlightImages[texIndex] on both views and advances the index. The call
        // that passes the last image hides the views and reschedules itself, so the next cycle
        // starts after timeToStartHighlight. Once an enemy has been killed, the views are hidden
        // and the repetition stops.
        if (!bIsEnemyKilled)
        {
            if (texIndex < highlightImages.Length)
            {
				if(highlightView != null)
					highlightView.show = true;
				if(highlightView2 != null)
                highlightView2.show = true;
				if(highlightView != null)
					highlightView.meshRenderer.material.mainTexture = highlightImages[texIndex];
				if(highlightView2 != null)
                highlightView2.meshRenderer.material.mainTexture = highlightImages[texIndex];
            }
            texIndex++;
            if (texIndex >= highlightImages.Length)
            {
              
               
                texIndex = 0;

				if(highlightView != null)
					highlightView.show = false;
				if(highlightView2 != null)
                highlightView2.show = false;

                CancelInvoke("HighlightGraphics");
                InvokeRepeating("HighlightGraphics", timeToStartHighlight, switchHighlightTime);
            }
        }
        else
        {
			if(highlightView != null)
				highlightView.show = false;
			if(highlightView2 != null)
            highlightView2.show = false;

            CancelInvoke("HighlightGraphics");
        }
    }
    
    public override void OnEnemyDie(NewShip ship)
    {
        base.OnEnemyDie(ship);
        // This stops the highlight cycle at its next call.
        bIsEnemyKilled = true;
    }

    void RemoveWheel()
    {
        hud.HideWheel();
    }

    void ShowPauseScreen()
    {
        // Pauses the game and subscribes both steering buttons; each handler unsubscribes only
        // itself when clicked.
        hud.HideHud();
        pauseScreen.Activate();
        pauseScreen.ShowBlackScreen();
        pauseScreen.show = true;
        pauseScreen.btnDrawSteering.onClicked += PressDrawSteering;
        pauseScreen.btnJoystickSteering.onClicked += PressJoystickSteering;
        Game.pause = true;
    }

    void PressDrawSteering(UIElement obj)
    {
        Options.joystick = false;
        hud.wheel.MayMove = true;
        pauseScreen.show = false;
        Game.pause = false;
        enemiesCount--;
        pauseScreen.btnDrawSteering.onClicked -= PressDrawSteering;

        hud.ShowHud();
    }

    void PressJoystickSteering(UIElement obj)
    {
        hud.wheel.MayMove = true;
        Options.joystick = true;
        pauseScreen.show = false;
        Game.pause = false;
        enemiesCount--;
        pauseScreen.btnJoystickSteering.onClicked -= PressJoystickSteering;

        hud.ShowHud();
    }
}
