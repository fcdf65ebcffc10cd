/*
 * Drives a ring of special-weapon buttons that swaps between two sets when the player swipes
 * across any of the three slide pads. A swipe calls StartRotation, and Update then spins
 * rotationLayer a full turn. Halfway round it flips bOffensiveSelected and calls ShowWeapons,
 * which binds each visible HUDSWCannon to a weapon index and sets logos, locks, ammo text and buy
 * images. When the turn ends, SetRotationLayer snaps the layer to a fixed pose and counter-rotates
 * its children. Init must run first, because it loads heroShipWeapons and sets bInited, and Update
 * does nothing until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDSpecialWeapon : AObject
{
    /// <summary>
    /// Weapon list of the current hero ship, indexed by the same weapon index used for logosSW,
    /// logosSWLocked and each button's WeaponIndex.
    /// </summary>
    private List<Weapon> heroShipWeapons;

    /// <summary>
    /// Logo per weapon index; the switch in ShowWeapons binds only indices 2 through 9, so entries
    /// 0 and 1 are never bound there.
    /// </summary>
    public UIView[]        logosSW;
    /// <summary>
    /// Logo per weapon index for the locked state, shown in place of the normal logo when the
    /// weapon's level flag is not set.
    /// </summary>
    public UIView[]        logosSWLocked;

	/// <summary>
	/// All three pads share the same three handlers, so a swipe on any of them turns the same ring.
	/// </summary>
	public UITouchPad slideButton         = null;
	public UITouchPad slideButton2        = null;
	public UITouchPad slideButton3        = null;

    public GameObject[] logosWeapons;

    private Vector2 movement              = Vector2.zero;
    private Vector2 startTouchPos;

    private float totalMovement           = 0.0f;
    /// <summary>
    /// Summed drag length a touch must reach before it counts as a swipe. SlidebarTouchMoved moves
    /// startTouchPos to each new point, so this adds up step lengths rather than the straight-line
    /// distance.
    /// </summary>
    private float movementUntilSlide      = 0.12f;

    /// <summary>
    /// Buttons in ring order; ShowWeapons and DisableButtons index it directly up to 7, so it needs
    /// at least eight entries.
    /// </summary>
    public List<HUDSWCannon> SpecialWeaponsList = new List<HUDSWCannon>();
    private int nrWeaponsWithAmmo;
    private int MaxWeapons;

    /// <summary>
    /// CalculateWeaponsWithAmmo counts only from this index upward, so indices 0 and 1 are never
    /// counted.
    /// </summary>
    private int lowestWeapon              = 2;

    private bool bInited                  = false;
    /// <summary>
    /// Set once a touch has triggered a rotation, so one touch yields at most one swipe until
    /// SlidebarTouchEnd clears it.
    /// </summary>
    private bool bStoppedTouch            = false;

    /// <summary>
    /// True shows the buttons bound to logo slots 2, 3, 4 and 9; false shows those bound to slots 5
    /// to 8.
    /// </summary>
    private bool bOffensiveSelected       = true;

    public UILayer rotationLayer;
    /// <summary>
    /// Degrees turned so far in the current spin, signed by direction.
    /// </summary>
    private float angle                   = 0;
    /// <summary>
    /// Spin speed in degrees per second: a full turn takes 0.5 s, and the set switches after about
    /// 0.25 s.
    /// </summary>
    private float rotPower                = 720.0f;

    private bool bCanRotate               = false;
    private bool bRotateUp                = true;

    /// <summary>
    /// Seconds since ShowCorrectButton last restarted the buy images; drives their fade and the
    /// later DisableButtons call.
    /// </summary>
    private float disableTimer            = 0;
    private float maxDisableTime          = 4.0f;

    private Vector3 RIGHTPOSIPAD = new Vector3(1.123f, -0.112f, 0.893f);
    private Vector3 LEFTPOSIPAD  = new Vector3(1.15f, -0.15f, 0.893f);
    private Vector3 RIGHTPOSIPHONE = new Vector3(0.87f, -0.112f, 0.893f);
    private Vector3 LEFTPOSIPHONE  = new Vector3(0.884f, -0.15f, 0.893f);
    /// <summary>
    /// DisableButtons only disables buttons while this is true, so the disable happens once for
    /// each restart of disableTimer.
    /// </summary>
    private bool bAreBuyButtons = true;
    /// <summary>
    /// Armed by each swipe and cleared after the first set switch, so passing 180 degrees flips the
    /// set only once per turn.
    /// </summary>
    private bool bCanSwitchWeapons            = false;
    private bool bCheatUnlocked               = false;

    public bool CheatUnlocked
    {
        get
        {
            return bCheatUnlocked;
        }
        set
        {
            bCheatUnlocked = value;
        }
    }

    /// <summary>
    /// Lets other code seed the drag origin that SlidebarTouchMoved measures from.
    /// </summary>
    public Vector2 StartTouchPos
	{
		set{ startTouchPos = value;}

	}


	/// <summary>
	/// Hides every entry of logosWeapons and hooks up the slide pads; the new modifier hides the
	/// base class member of the same name.
	/// </summary>
	new void Start ()
	{
		if(logosWeapons != null)
		{
			foreach(GameObject go in logosWeapons)
			{
				if (go != null)
				{
					go.active = false;
				}
			}
		}
		
		RegisterEvents();
	}

    /// <summary>
    /// Takes the hero ship's weapon list, hides all locked logos, then shows the current set;
    /// heroShipWeapons has to be non-null by the Count call.
    /// </summary>
    public void Init()
    {
        if (Scenario.current.heroShip != null)
        {
            heroShipWeapons = Scenario.current.heroShip.arsenal.weapons;
        }

        foreach(UIView logo in logosSWLocked)
        {
            if (logo != null)
            {
                logo.show = false;
            }
        }

        MaxWeapons = heroShipWeapons.Count;
        ShowWeapons();
        bInited = true;

    }

	new void Update ()
	{
        if (bInited)
        {
            if(bCanRotate)
            {

                if(bRotateUp)
                {
                    rotationLayer.transform.Rotate(0, 0, rotPower * Time.deltaTime);
                    angle += rotPower * Time.deltaTime;
                }
                else
                {
                    rotationLayer.transform.Rotate(0, 0, -rotPower * Time.deltaTime);
                    angle -= rotPower * Time.deltaTime;
                }

                // The last frame usually overshoots 360 degrees (for example 355 + 12 = 367 at 60
                // fps), and SetRotationLayer discards that by setting a fixed rotation.
                if (Mathf.Abs(angle) >= 360.0f)
                {
                    bCanRotate = false;
                    SetRotationLayer();
                    angle = 0;
                }
                else if (Mathf.Abs(angle) >= 180.0f)
                {
                    if (bCanSwitchWeapons)
                    {
                        bOffensiveSelected = !bOffensiveSelected;
                        ShowWeapons();
                        bCanSwitchWeapons = false;
                    }
                }
            }

            // The timer advances every frame, whether or not the ring is spinning.
            disableTimer += Time.deltaTime;
            foreach(HUDSWCannon hudButton in SpecialWeaponsList)
            {
                if(hudButton != null)
                {
                    if(hudButton.bIsAvailable)
                    {
                        
                        // Alpha falls linearly from 1.2: it is 1.0 at 0.8 s, 0.7 at 2 s and 0.2 at
                        // 4 s, when DisableButtons runs.
                        float alpha =  1.20f - (disableTimer / maxDisableTime);
                        hudButton.FadeBuyImage(alpha);
                    }
                    else
                    {
                        hudButton.buyImage.show = false;
                    }
                }
            }

            // This branch runs every frame after the timeout, but DisableButtons acts only while
            // bAreBuyButtons is true.
            if(disableTimer >= maxDisableTime)
            {
                DisableButtons();
                bAreBuyButtons = false;
            }
        }

	}

    /// <summary>
    /// Counts the weapons from lowestWeapon upward that have ammo above zero and are unlocked.
    /// </summary>
    private int CalculateWeaponsWithAmmo()
    {
        int wpnWithAmmo = 0;
        for (int i = lowestWeapon; i < MaxWeapons; i++)
        {
            if (heroShipWeapons[i].ammo > 0)
            {
                bool bUnlocked = heroShipWeapons[i].isUnlocked;
                if (bUnlocked)
                {
                    wpnWithAmmo++;
                }
            }
        }

        return wpnWithAmmo;
    }

    public void HideLogos()
    {
        foreach(UIView logo in logosSW)
        {
            if(logo != null)
            {
                logo.show = false;
            }
        }
    }

	/// <summary>
	/// Records where the finger went down, so the first move event has an origin.
	/// </summary>
	public void SlidebarTouchBegan(UITouchPad obj, Vector2 point)
	{
       startTouchPos = point;
	}
	
	/// <summary>
	/// Fires one rotation per touch. Once summed movement reaches movementUntilSlide, the
	/// horizontal sign of the latest step picks the direction.
	/// </summary>
	public void SlidebarTouchMoved(UITouchPad obj, Vector2 point)
	{
        float distance = Vector2.Distance(point, startTouchPos);
        totalMovement += Mathf.Abs(distance);

        if (heroShipWeapons != null && totalMovement >= movementUntilSlide)
        {
            if (!bStoppedTouch)
            {
                Vector2 dir = point - startTouchPos;
                dir = dir.normalized;

                float x = dir.x;

                // Negating x makes a leftward step choose StartRotation(true). A purely vertical
                // step leaves x at zero and chooses false.
                x = x * (-1.0f);
                
                    bCanSwitchWeapons = true;
                    if (x > 0)
                    {
                        StartRotation(true);
                    }
                    else
                    {
                        StartRotation(false);
                    }
                
                totalMovement = 0.0f;
                bStoppedTouch = true;
            }
        }
        // Moving the origin to each new point makes distance a per-step length, so small wiggles
        // add up just as a long drag would.
        startTouchPos = point;
    }

	/// <summary>
	/// Clears the counter and re-arms swiping for the next touch.
	/// </summary>
	public void SlidebarTouchEnd(UITouchPad obj, Vector2 point)
	{
        totalMovement = 0.0f;
        bStoppedTouch = false;
	}


    /// <summary>
    /// Binds a button to a weapon and places that weapon's logo 0.5 along negative z from the
    /// button, at 85 percent of the button's size.
    /// </summary>
    private void UpdateLogos(int logoIndex, HUDSWCannon hudSW)
    {
        if ((hudSW != null) && (heroShipWeapons[logoIndex] != null))
        {
            hudSW.SetWeapon(heroShipWeapons[logoIndex], logoIndex);
            if (logosSW[logoIndex] != null)
            {
                logosSW[logoIndex].show = true;
                Vector3 buttonPosition = hudSW.transform.localPosition;
                buttonPosition.z -= 0.5f;
                logosSW[logoIndex].localPosition = buttonPosition;
                logosSW[logoIndex].size = (hudSW.button.size * 0.85f);
            }
        }
    }

    private void UpdateAmmo(int wpnIndex, HUDSWCannon hudSW)
    {
        if (hudSW != null)
        {
            hudSW.countText.text = heroShipWeapons[wpnIndex].ammo.ToString();
        }
    }

    /// <summary>
    /// Re-running ShowWeapons reflects newly unlocked weapons, since it reads every flag again.
    /// </summary>
    public void UnlockWeapons()
    {
        ShowWeapons();
    }

	private void RegisterEvents()
	{
		if(slideButton != null)
		{
			slideButton.onTouchBegan += SlidebarTouchBegan;
			slideButton.onTouchMoved += SlidebarTouchMoved;
			slideButton.onTouchEnded += SlidebarTouchEnd;
		}
		
		if(slideButton2 != null)
		{
			slideButton2.onTouchBegan += SlidebarTouchBegan;
			slideButton2.onTouchMoved += SlidebarTouchMoved;
			slideButton2.onTouchEnded += SlidebarTouchEnd;
		}
		
		if(slideButton3 != null)
		{
			slideButton3.onTouchBegan += SlidebarTouchBegan;
			slideButton3.onTouchMoved += SlidebarTouchMoved;
			slideButton3.onTouchEnded += SlidebarTouchEnd;
		}
		
	}

    /// <summary>
    /// Disables input on every button without hiding anything.
    /// </summary>
    public void StopButtons()
    {
        foreach(HUDSWCannon hudButton in SpecialWeaponsList)
        {
            if (hudButton != null)
            {
                hudButton.button.disabled = true;
            }
        }
    }

    /// <summary>
    /// Binds hudSW to weapon wpnIndex and sets its logos and state; bShow says whether the slot
    /// belongs to the selected set. If isLevelUnlocked is set, the button is usable. If only
    /// bUnlocked is set, the button is half-transparent with a buy image. If neither is set, the
    /// button is disabled and the locked logo is shown.
    /// </summary>
    private void ShowCorrectButton(int wpnIndex, HUDSWCannon hudSW, bool bShow)
    {
        hudSW.SetWeapon(heroShipWeapons[wpnIndex], wpnIndex);
        bool isLevelLocked = heroShipWeapons[wpnIndex].isLevelUnlocked;

        if (isLevelLocked)
        {
            logosSW[wpnIndex].show = bShow;
            logosSW[wpnIndex].transform.localPosition = hudSW.transform.localPosition;
            // Moves the logo 0.1 along negative local z from the button's position.
            logosSW[wpnIndex].transform.Translate(0, 0, -0.1f);
            if (logosSW[wpnIndex].show)
            {
                if (logosSWLocked[wpnIndex] != null)
                {
                    logosSWLocked[wpnIndex].show = false;
                }
            }
            hudSW.button.disabled = false;
            if (bShow)
            {
                hudSW.SetWeapon(heroShipWeapons[wpnIndex], wpnIndex);
                hudSW.ShowButton();
            }

            // A weapon with no ammo, or a slot from the hidden set, gets a half-transparent
            // button; only the empty case also hides the logo.
            if (heroShipWeapons[wpnIndex].ammo <= 0 || !bShow)
            {
                if (heroShipWeapons[wpnIndex].ammo <= 0)
                {
                    logosSW[wpnIndex].show = false;
                }
                hudSW.button.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }
        }
        else
        {
            if(bShow)
            {
                hudSW.ShowButton();
            }
            
            if (heroShipWeapons[wpnIndex].bUnlocked)
            {
               
                logosSW[wpnIndex].show = false;
                logosSWLocked[wpnIndex].show = bShow;
                logosSWLocked[wpnIndex].transform.localPosition = hudSW.transform.localPosition;
                logosSWLocked[wpnIndex].transform.Translate(0, 0, -0.1f);
                hudSW.button.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                // Showing a buy image restarts disableTimer, giving another maxDisableTime seconds
                // before DisableButtons runs.
                if(bShow)
                {
                    hudSW.buyImage.show = true;
                    bAreBuyButtons = true;
                    disableTimer = 0;
                }
            }
            else
            {
                logosSW[wpnIndex].show = false;
                if (logosSWLocked[wpnIndex] != null)
                {
                    logosSWLocked[wpnIndex].show = bShow;
                    logosSWLocked[wpnIndex].transform.localPosition = hudSW.transform.localPosition;
                    logosSWLocked[wpnIndex].transform.Translate(0, 0, -0.1f);

                }
                hudSW.button.disabled = true;
            }

            // Count text is hidden for every weapon whose isLevelUnlocked flag is false.
            hudSW.countText.show = false;
        }
    }

    /// <summary>
    /// When bOffensiveSelected is true, logo slots 2, 3, 4 and 9 go to buttons 2, 0, 3 and 1.
    /// Otherwise slots 6, 5, 8 and 7 go to buttons 4, 5, 6 and 7. Button n of the first set shares
    /// a place with button n+4 of the second, so showing one hides its partner. Slots 0 and 1 hit
    /// no case.
    /// </summary>
    public void ShowWeapons()
    {
        for (int i = 0; i < logosSW.Length; ++i)
        {
            switch (i)
            {
                case 9:
                    
                    ShowCorrectButton(i, SpecialWeaponsList[1], bOffensiveSelected);
                    if(bOffensiveSelected)
                    {
                        SpecialWeaponsList[5].HideButton();
                    }

                    break;
                case 6:
                    
                    ShowCorrectButton(i, SpecialWeaponsList[4], !bOffensiveSelected);
                    if (!bOffensiveSelected)
                    {
                        SpecialWeaponsList[0].HideButton();
                    }

                    break;
                case 2:
                    
                    ShowCorrectButton(i, SpecialWeaponsList[2], bOffensiveSelected);
                    if (bOffensiveSelected)
                    {
                        SpecialWeaponsList[6].HideButton();
                    }

                    break;
                case 3:
                    
                    ShowCorrectButton(i, SpecialWeaponsList[0], bOffensiveSelected);
                    if (bOffensiveSelected)
                    {
                        SpecialWeaponsList[4].HideButton();
                    }

                    break;
                case 7:
                    
                    ShowCorrectButton(i, SpecialWeaponsList[7], !bOffensiveSelected);
                    if (!bOffensiveSelected)
                    {
                        SpecialWeaponsList[3].HideButton();
                    }

                    break;
                case 5:
                    
                    ShowCorrectButton(i, SpecialWeaponsList[5], !bOffensiveSelected);
                    if (!bOffensiveSelected)
                    {
                        SpecialWeaponsList[1].HideButton();
                    }

                    break;
                case 8:
                    
                    ShowCorrectButton(i, SpecialWeaponsList[6], !bOffensiveSelected);
                    if (!bOffensiveSelected)
                    {
                        SpecialWeaponsList[2].HideButton();
                    }
                    break;

                case 4:
                    
                    ShowCorrectButton(i, SpecialWeaponsList[3], bOffensiveSelected);
                    if (bOffensiveSelected)
                    {
                        SpecialWeaponsList[7].HideButton();
                    }

                    break;
            }
           
        }

        // After all bindings, refreshes ammo text and availability from each button's stored
        // WeaponIndex, including buttons that were just hidden.
        foreach (HUDSWCannon hudButton in SpecialWeaponsList)
        {
            if (hudButton != null)
            {
                UpdateAmmo(hudButton.WeaponIndex, hudButton);
                hudButton.CheckAvailability();
            }
        }
    }

    /// <summary>
    /// Buttons 0, 1 and 4 onward lose both input and their buy image, while buttons 2 and 3 only
    /// lose the buy image.
    /// </summary>
    private void DisableButtons()
    {
        if(bAreBuyButtons)
        {
            for (int i = 0; i < SpecialWeaponsList.Count; ++i)
            {
                if (i == 0 || i == 1 || i >= 4)
                {
                    SpecialWeaponsList[i].button.disabled = true;
                    SpecialWeaponsList[i].buyImage.show = false;

                }
                else
                {
                    SpecialWeaponsList[i].buyImage.show = false;
                }
            }
        }
        bAreBuyButtons = false;
    }

    private void HideBuyImages()
    {
        foreach (HUDSWCannon hudButton in SpecialWeaponsList)
        {
            if (hudButton != null)
            {
                hudButton.buyImage.show = false;
            }
        }
    }

    /// <summary>
    /// Hides only the logo; the button's binding is left as it is.
    /// </summary>
    public void RemoveWeapon(int wpnIndex)
    {
        if (logosSW[wpnIndex] != null)
        {
            logosSW[wpnIndex].show = false;
        }
    }

    /// <summary>
    /// Snaps rotationLayer to one of four poses by handedness and aspect ratio. Left-handed play
    /// uses RIGHTPOSIPAD or LEFTPOSIPAD with no tilt; otherwise RIGHTPOSIPHONE or LEFTPOSIPHONE
    /// with a 270-degree tilt. In each pair, the first is used when the aspect ratio isn't a
    /// phone's.
    /// </summary>
    public void SetRotationLayer()
    {
        if (Options.lefthanded)
        {
            if(!Utils.IsPhoneAspectRatio())
            {
                rotationLayer.MoveTo(RIGHTPOSIPAD, 0.5f);
                rotationLayer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else
            {
                rotationLayer.MoveTo(LEFTPOSIPAD, 0.5f);
                rotationLayer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
        }
        else
        {
            if(!Utils.IsPhoneAspectRatio())
            {
                rotationLayer.MoveTo(RIGHTPOSIPHONE, 0.5f);
                rotationLayer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
            }
            else
            {
                rotationLayer.MoveTo(LEFTPOSIPHONE, 0.5f);
                rotationLayer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
            }
        }
        // Children are counter-rotated only after the layer's rotation is set, so they read the
        // new angle; angle is then cleared for the next spin.
        ResetRotation();
        angle = 0;
    }

    /// <summary>
    /// Gives each button and logo the negative of the layer's z angle. At a layer angle of 270 they
    /// sit at -270, for a net rotation of zero.
    /// </summary>
    private void ResetRotation()
    {
        foreach (HUDSWCannon hudButton in SpecialWeaponsList)
        {
            hudButton.transform.localRotation = Quaternion.Euler(0, 0, -rotationLayer.transform.localRotation.eulerAngles.z);
        }

        foreach(UIView hudLogo in logosSW)
        {
            if(hudLogo != null)
            {
                hudLogo.transform.localRotation = Quaternion.Euler(0, 0, 0 - rotationLayer.transform.localRotation.eulerAngles.z);
            }
        }

        foreach (UIView hudLogo in logosSWLocked)
        {
            if (hudLogo != null)
            {
                hudLogo.transform.localRotation = Quaternion.Euler(0, 0, 0 - rotationLayer.transform.localRotation.eulerAngles.z);
            }
        }

    }

    /// <summary>
    /// Plays the select sound once and starts the spin that Update carries out. angle is not reset
    /// here, so a spin started partway through a turn continues from the current count.
    /// </summary>
    private void StartRotation(bool bGoingUp)
    {

        AudioSource src = SoundManager.PlayOnce(SoundManager.Clip.WeaponSelect);
        if (src != null)
            src.loop = false;
        bCanRotate = true;
        bRotateUp = bGoingUp;
    }

    /// <summary>
    /// Shows the logo of every button's bound weapon, whatever its set or ammo state.
    /// </summary>
    public void MakeAllShootingButtons()
    {
        for (int i = 0; i < SpecialWeaponsList.Count; ++i)
        {
            if (SpecialWeaponsList[i] != null)
            {
                if (logosSW[SpecialWeaponsList[i].WeaponIndex] != null)
                {
                    logosSW[SpecialWeaponsList[i].WeaponIndex].show = true;
                }
            }
        }
    }
}
