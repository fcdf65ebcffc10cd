/*
 * Runs tutorial level 2 on top of Scenario: Start sets up the hero, sound and highlight objects
 * and starts the game after 1.5 s. Each frame Update counts play time, looks for the first thief
 * whose GetIsLoading is true, calls SpawnNextWave, keeps text labels above the first enemy ship,
 * that thief and the first combo ship, and cycles highlight sprites. OnEnemyShipSpawned records
 * the ships the labels follow, so labels only appear once those ships exist.
 */
using UnityEngine;

using DorraRo;

public class TutorialLevel2 : Scenario
{

    public TextMesh thiefText;

    NewShip firstThief;
    bool bFirstThiefFound;

    public TextMesh stolenThiefText;
    NewThief thiefStolenGold;
    bool bFirstThiefStealer;

    public TextMesh comboText;
    NewShip firstCombo;
    bool bComboFound;

    public bool bForceJoystick;

    // Sprite loop stuff
    public float highlightChangeTime; // How long to switch between objects to highlight
    public float highlightLoopTime;
    public GameObject[] highlightObjects;
    public Texture2D[] highlightTextures;
    float offTimer;
    float timer;
    int objectIndex;
    int textureIndex;

    protected void Start()
    {
        // When set, forces joystick steering in the shared Options before play starts.
        if(bForceJoystick)
            Options.joystick = true;

        RenderSettings.fog = false;
        hud = HUDController.current;
        Game.pause = false;
        CountShips();
        RegisterEvents();
        SpawnHero();
        TotalPlayTime = 0;

        // Only in the Unity editor: the loaded scene's build index is cast to Loader.Level, so the
        // enum order must follow the build order.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            Loader.CurrentLoadedLevel = (Loader.Level)Application.loadedLevel;
        }

        // Flurry events
        FlurryEventTracker.current.LevelStart();
        Achievements.ResetHitThisLevel();

        // The level-start clip is skipped when music volume is below 0.01.
        if (Options.music >= 0.01f)
        {
            SoundManager.PlayOnce(SoundManager.Clip.LevelBegin);
        }

        // Only the first highlight object starts visible; the rest are hidden, skipping null
        // entries.
        if(highlightObjects.Length > 0)
        {
            if(highlightObjects[objectIndex] != null)
        	highlightObjects[objectIndex].GetComponent<Renderer>().enabled = true;

            for(int i = 1; i < highlightObjects.Length; i++)
            {
                if(highlightObjects[i] != null)
        	    highlightObjects[i].GetComponent<Renderer>().enabled = false;
            }
        }

        // StartGame is invoked by name, so renaming the override breaks the delayed start.
        Invoke("StartGame", 1.5f);



    }

    public void Update()
    {
        if (!Game.pause)
        {
            TotalPlayTime += Time.deltaTime;
        }

        // Once a loading thief is found the scan stops for the rest of the level.
        if (!bFirstThiefStealer)
        {
            // Checks thieves to see if they are stealing
            FindStealer();
        }

        // This checks to see if it is time to spawn the next wave, and spawns it accordingly
        SpawnNextWave();

        // This section is for arrow text over certain ship types
        UpdateText();


        #region HIGHLIGHTING

        // Manage highlight textures
        if(highlightObjects.Length > 0 && highlightObjects[objectIndex] != null)
        {
            // Sprite loop
            timer += Time.deltaTime;
            // offTimer runs alongside timer but paces switching between objects rather than
            // textures.
            offTimer += Time.deltaTime;

            // Loop through highlight textures
            if(timer > highlightLoopTime / highlightTextures.Length)
            {
                // Change highlight texture
                timer = 0;
                // Each texture stays up for highlightLoopTime divided by the texture count: 1 s
                // over 4 textures swaps every 0.25 s, wrapping after the last.
                if (highlightTextures.Length - 1 > textureIndex)
                {
                    textureIndex++;
                }
                else
                {
                    textureIndex = 0;
                }
                // The new texture goes only on the currently highlighted object.
                highlightObjects[objectIndex].GetComponent<Renderer>().material.mainTexture = highlightTextures[textureIndex];
            }

            // Manage highlit object
            if (offTimer > highlightChangeTime)
            {
                // Change object
                offTimer = 0;
                highlightObjects[objectIndex].GetComponent<Renderer>().enabled = false;
                // Wraps to 0 after the last object; if the next entry is null nothing is shown
                // and, since the block needs a non-null current entry, cycling halts there.
                if (highlightObjects.Length - 1 > objectIndex)
                    objectIndex++;
                else
                    objectIndex = 0;
                
                // Update texture only if it exists
                if (highlightObjects[objectIndex] != null)
                highlightObjects[objectIndex].GetComponent<Renderer>().enabled = true;
            }
        }

        #endregion


    }

    public override void StartGame()
    {
        base.StartGame();

        HUDController.current.HideSpecialWeapon();
    }

    public override void OnEnemyShipSpawned(NewShip ship)
    {
        base.OnEnemyShipSpawned(ship);

        // For initial sprite visual hints, get references to ships
        if(!bFirstThiefFound)
        {
            // The very first enemy spawned, whatever its type, becomes the ship thiefText follows.
            firstThief = ship;
            bFirstThiefFound = true;
        }
        // The first ship carrying a NewCombo component is the one comboText follows.
        if(ship.gameObject.GetComponent<NewCombo>() != null && !bComboFound)
        {
             firstCombo = ship;
            bComboFound = true;
        }
    }

    // This method is called every time a wave is ready to spawn
    protected override Wave SpawnWave(int index)
    {
        return base.SpawnWave(index);
    }

    // This method is called when an enemy dies
    public override void OnEnemyDie(NewShip ship)
    {

        base.OnEnemyDie(ship);
    }

    private void FindStealer()
    {
        if (World.current.thiefTargets != null)
        {
            foreach (Target target in World.current.thiefTargets)
            {
               // If several thieves are loading in the same scan, the last one checked is kept.
               NewThief thief = target.GetComponent<NewThief>();
                if (thief != null && thief.GetIsLoading() == true)
                {
                    bFirstThiefStealer = true;
                    thiefStolenGold = thief;
                }
            }
        }
    }

    private void UpdateText()
    {
        // Update position of the first thief if it exists
        if (bFirstThiefFound)
        {
            // Unity's overloaded null check also matches a destroyed ship, so the label hides once
            // its ship is destroyed.
            if(firstThief != null)
            {
                if(thiefText != null)
                {
                    thiefText.renderer.enabled = true;
                     Vector3 pos = firstThief.transform.position;
                     // Labels float 5 units above the ship.
                     pos.y += 5.0f;
                     thiefText.transform.position = pos;
                }
            }
            else
            {
                if(thiefText != null)
                thiefText.renderer.enabled = false;
            }

        }

        if(bFirstThiefStealer)
        {
            if(thiefStolenGold != null)
            {
                stolenThiefText.renderer.enabled = true;
                Vector3 pos = thiefStolenGold.transform.position;
                pos.y += 5.0f;
                stolenThiefText.transform.position = pos;
            }
            else
            {
                stolenThiefText.renderer.enabled = false;
            }
        }

        // Update position of the first combo if it exists
        if (bComboFound)
        {

            if(firstCombo != null)
            {
                comboText.renderer.enabled = true;
                Vector3 pos = firstCombo.transform.position;
                pos.y += 5.0f;
                comboText.transform.position = pos;
            }
            else
            {
                comboText.renderer.enabled = false;
            }
        }
    }


}
