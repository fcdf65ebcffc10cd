/*
 * Runs tutorial level 3 on top of Scenario: Start schedules the weapon-button highlight animation
 * and the game start and readies the rotating-thumb hint. StartGame unlocks every hero weapon
 * after recording which were unlocked, and FinishGame and Pause put those flags back. Update
 * spawns each wave once as waveIndex advances (waveIndex 2 with spawnedWave 1 calls SpawnWave(2)
 * and records 2), keeps a label above the kraken while it is alive and up, and runs the thumb's
 * spin-and-hide cycle. OnKrakenSpawned makes sure the seventh weapon has ammo, and highlighting
 * stops once wave 3 spawns.
 */
using UnityEngine;
using System.Collections.Generic;

using DorraRo;

public class TutorialLevel3 : Scenario
{

	public TextMesh krakenText;
	Kraken kraken;

    int texIndex;
    public Texture[] highlightImages;
    public UIView highlightView;
    public List<UIButtonWelvitor> btnList = new List<UIButtonWelvitor>();
    int btnIndexToHighlight;
    public UIView rotatingThumb;
    bool bCanRotate;
    float rotateTimer;
    int timesRotated;

    /// <summary>
    /// Highlighting begins 1.7 s in and each button's frames change every 0.07 s; the same delay
    /// separates one button from the next.
    /// </summary>
    float timeToStartHighlight = 1.7f;
    float switchHighlightTime = 0.07f;
    bool bHighlight = true;

    // rot thumb
    List<bool> wpnUnlockedStatus = new List<bool>();
    Quaternion originalRot = Quaternion.identity;
    float rotSpeed = 90f;
    float timeToRotate = 3f;
    float timeToDisappear = 1.0f;
    int maxTimeRotate = 8;

    int spawnedWave;

	void Start()
	{
		RenderSettings.fog = false;
		hud = HUDController.current;
		Game.pause = false;
		CountShips();
		RegisterEvents();
		SpawnHero();
		TotalPlayTime = 0;

		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			Loader.CurrentLoadedLevel = (Loader.Level)Application.loadedLevel;
		}

		// Flurry events
		FlurryEventTracker.current.LevelStart();
		Achievements.ResetHitThisLevel();

		if (Options.music >= 0.01f)
		{
			SoundManager.PlayOnce(SoundManager.Clip.LevelBegin);
		}

        // HighlightGraphics is scheduled by name and reschedules itself, so its name must stay in
        // step with these strings.
        InvokeRepeating("HighlightGraphics", timeToStartHighlight, switchHighlightTime);

		Invoke("StartGame", 1.5f);
		Type = 3;

        // The thumb starts hidden at 75% opacity; its parent's local rotation is saved as the rest
        // pose ResetHand returns to.
        if (rotatingThumb != null)
        {
            Color color = rotatingThumb.renderer.material.color;
            color.a = .75f;
            rotatingThumb.renderer.material.color = color;
            rotatingThumb.show = false;

            originalRot = rotatingThumb.transform.parent.localRotation;
        }
	}

	public void Update()
	{
		if (!Game.pause)
		{
			TotalPlayTime += Time.deltaTime;
		}
		// This checks to see if it is time to spawn the next wave, and spawns it accordingly
		if (isPlaying && waveIndex > spawnedWave && waveIndex <= wavesCount) SpawnWave(spawnedWave = waveIndex);

		// The label shows only while the kraken exists, is not dead and is not down, floating 10
		// units above it.
		if (kraken != null && !kraken.health.isDead && !kraken.IsDown)
		{
			if (krakenText != null)
			{
				krakenText.renderer.enabled = true;
				Vector3 pos = kraken.transform.position;
				pos.y += 10.0f;
				krakenText.transform.position = pos;
			}
		}
		else
		{
			if(krakenText != null)
			krakenText.renderer.enabled = false;
		}

        // The thumb spins for timeToDisappear seconds, hides, then waits until rotateTimer reaches
        // timeToRotate before spinning again, at most maxTimeRotate times.
        if (bCanRotate && timesRotated < maxTimeRotate)
        {
            RotateHand();

            if (rotateTimer >= timeToDisappear)
            {
                ResetHand();

                timesRotated++;
                bCanRotate = false;
                rotatingThumb.show = false;
            }
        }
        else
        {
            // This branch also runs once maxTimeRotate spins are done; it still resets the hand
            // every timeToRotate seconds, but the spin branch no longer runs.
            if (rotateTimer >= timeToRotate)
            {
                ResetHand();

                bCanRotate = true;
            }
        }
        // Shared by both phases: ResetHand zeroes it when a thumb is assigned, so each phase is
        // timed from its own start.
        rotateTimer += Time.deltaTime;
	}

    protected override void FinishGame(bool win)
    {
        base.FinishGame(win);

        // Puts the recorded unlock flags back once the game finishes.
        RestoreWeapons();
    }

    public void RestoreWeapons()
    {
        int index = 0;
        foreach (Weapon wpn in heroShip.arsenal.weapons)
        {
            // Relies on wpnUnlockedStatus holding one entry per weapon in the same order, as
            // recorded by UnlockWeapons; before StartGame has run it nothing is recorded, and
            // nothing is restored.
            if (index < wpnUnlockedStatus.Count) wpn.bUnlocked = wpnUnlockedStatus[index];
            ++index;
        }
    }

    protected override void Pause()
    {
        base.Pause();

        RestoreWeapons();
    }

	public override void StartGame()
	{
        UnlockWeapons();
        base.StartGame();

        HUDController.current.specialWeapons.ShowWeapons();
	}

    // This method executes whenever a new ship is created
	public override void OnEnemyShipSpawned(NewShip ship)
	{
        base.OnEnemyShipSpawned(ship);
	}

    // This method is called every time a wave is ready to spawn
	protected override Wave SpawnWave(int index)
	{
		// Spawning wave 3 switches off the button highlight; HighlightGraphics then hides it and
		// cancels itself on its next call.
		if (index == 3)
        {
            bHighlight = false;
        }
		return base.SpawnWave(index);
	}

    // This method is called when an enemy dies
	public override void OnEnemyDie(NewShip ship)
	{
		// Call the base class. This does some house-keeping (like starting the next wave)
		base.OnEnemyDie(ship);
	}

    public void UnlockWeapons()
    {
        WeaponsPurchased.UnlockAllSets();

        if (heroShip != null)
        {
            foreach (Weapon wpn in heroShip.arsenal.weapons)
            {
                // Each weapon's prior flag is appended in arsenal order, the order RestoreWeapons
                // reads back; a second call appends again rather than replacing.
                wpnUnlockedStatus.Add(wpn.bUnlocked);
                wpn.UnlockWeapon();
            }
        }

        HUDController.current.specialWeapons.MakeAllShootingButtons();
    }

    protected override void OnKrakenSpawned(Kraken kraken)
    {
        base.OnKrakenSpawned(kraken);
        this.kraken = kraken;

        // add ammo to ammo 7
        if (Scenario.current.heroShip != null)
        {
            List<Weapon> weaps = Scenario.current.heroShip.arsenal.weapons;
            foreach (Weapon w in weaps)
            {
                if (w != null)
                {
                    bool bBought = w.isBought;
                    // Only the weapon at index 6 of the arsenal is touched, matched by reference,
                    // and only topped up when it has no ammo.
                    if (w == weaps[6])
                    {
                       // Weapons men, lock and load!

                        if (w.ammo < 1)
                        {
                            // Bought weapons get one more shot through AddAmmo, unbought ones are
                            // set to exactly one; it is unlocked either way.
                            if (bBought)
                            {
                                w.AddAmmo(1);
                            }
                            else
                            {
                                w.SetAmmo(1);
                            }

                        }
                        w.UnlockWeapon();
                    }
                }

            }
        }
    }

    // Changes the graphic that helps guide the player in tutorial level3
    private void HighlightGraphics()
    {
        if (bHighlight)
        {
            if (texIndex < highlightImages.Length)
            {
                if (highlightView != null)
                {
                    highlightView.show = true;
                    highlightView.meshRenderer.material.mainTexture = highlightImages[texIndex];

                    // Move it onto the current button
                    Vector3 v = btnList[btnIndexToHighlight].localPosition;
                    highlightView.localPosition = v;
                }
            }
            ++texIndex;

            // The call that applies the last image also hides the view; rescheduling with the 1.7
            // s start delay makes the pause before the next button, which wraps to the first after
            // the last.
            if (texIndex >= highlightImages.Length)
            {
                texIndex = 0;

                if (highlightView != null)
                {
                    highlightView.show = false;
                }
                CancelInvoke("HighlightGraphics");

                InvokeRepeating("HighlightGraphics", timeToStartHighlight, switchHighlightTime);

                ++btnIndexToHighlight;
                if (btnIndexToHighlight >= btnList.Count)
                {
                    btnIndexToHighlight = 0;
                }
            }
        }
        else
        {
            if (highlightView != null)
            {
                highlightView.show = false;
            }
            CancelInvoke("HighlightGraphics");
        }
    }

    public void RotateHand()
    {
        if (rotatingThumb != null)
        {
            rotatingThumb.show = true;
            // Rotation goes on the thumb's parent, clockwise about z at rotSpeed: 90 degrees per
            // second, so a 1 s spin is a quarter turn.
            rotatingThumb.transform.parent.Rotate(0, 0, -rotSpeed * Time.deltaTime);
        }
    }

    public void ResetHand()
    {
        if (rotatingThumb != null)
        {
            rotatingThumb.transform.parent.localRotation = originalRot;
            // The cycle timer is zeroed only when a thumb is assigned.
            rotateTimer = 0f;
        }
    }

}
