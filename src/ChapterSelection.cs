/*
 * Chapter-selection menu whose clicks play a sound and then go on to the base menu 0.1 s later.
 * bIsEnabled and the back button's disabled flag block a second click in between. RegisterEvents
 * uses Game.openLevelCH4 and a stored Chapter4Seen key to decide whether the new-content button
 * and stamp show, and links that button to chapter4Menu. It then re-enables input and resets the
 * difficulty to Normal. A menu click counts only when the mouse or first touch is within
 * FINGER_OFFSET of lastPosition, so a drag that ends over a button selects nothing.
 */
using UnityEngine;

public partial class ChapterSelection : UIMenu
{
    /// <summary>
    /// With IsScaleMiddle this picks ScaleText's phase: grow by 0.1 per call while both are false,
    /// shrink by 0.05 once the size passes 2, then pulse once it drops below 1.
    /// </summary>
    private bool IsScaleFinished = false;
    private bool IsScaleMiddle = false;
    private int ScaleCounter = 1;
    private float TextSize = 0.5f;
    private UIElement NextElement;
    public UIView ChapterText;
    public float fingerScrollVelocity = 0.03f;
    private int lastFingerId = -1;
    private const float FINGER_OFFSET = 15.0f;
    private int currentIndex = 0;
    private Vector2 lastPosition;
    public GameObject layers;
    public float snapVelocity = 5.0f;
    private float prevScrollX = 0.0f;
    private float snapX = 0.0f;
    private float startX = 0.0f;

    //ChapterButton
    public UIButtonWelvitor newContentButton;
    public UIView newContentStamp;
    public UIMenu chapter4Menu;

    void Update()
    {
        CheckMovement();
    }

    protected override void Init()
    {
        if (!AppInfo.PAYINGVERSION)
		{
			int width = Screen.width/16;
			width *=8;
		}
    }
    protected override void RegisterEvents()
    {
        if (newContentButton != null)
        {
            // New content is offered while Game.openLevelCH4 is at most 27 and the Chapter4Seen
            // key has not been stored; the link is added before base.RegisterEvents runs below.
            if (Game.openLevelCH4 <= 27 && !SecurePlayerPrefs.HasKey("Chapter4Seen"))
            {
                MenuButtonLink link = new MenuButtonLink();
                link.button = newContentButton;
                link.menu = chapter4Menu;
                links.Add(link);
                newContentButton.onClicked += (UIElement b) =>
                    {
                        // Once the key is stored, the next RegisterEvents hides this button, but
                        // the stamp below still shows because it ignores the key.
                        SecurePlayerPrefs.SetInt("Chapter4Seen", 1);
                    };
                newContentButton.show = true;
            }
            else
            {
                newContentButton.show = false;
            }
        }

        if (newContentStamp != null)
        {
            if (Game.openLevelCH4 <= 27)
            {
                newContentStamp.show = true;
            }
            else
            {
                newContentStamp.show = false;
            }
        }

        base.RegisterEvents();

        // Click handlers clear bIsEnabled and disable the back button, so re-enabling both here
        // lets a reshown menu take input again.
        bIsEnabled = true;
        if (backButton != null)
            backButton.disabled = false;

        Game.selectedDifficulty = Game.Difficulty.Normal;
    }

    private void Snap()
    {
        // snapX keeps how far layers has moved from startX; clearing lastFingerId and prevScrollX
        // ends the current drag.
        snapX = (layers.transform.position.x - startX);
        lastFingerId = -1;
        prevScrollX = 0;
    }

    void ScaleText()
    {
        if (IsScaleFinished == false && IsScaleMiddle == false)
        {
            ChapterText.scale = new Vector3(TextSize,TextSize, TextSize);
            TextSize += 0.1f;
        }
        else if (IsScaleMiddle == true && IsScaleFinished == false)
        {
            ChapterText.scale = new Vector3(TextSize, TextSize, TextSize);
            TextSize  -= 0.05f;
            if (TextSize < 1)
                IsScaleFinished = true;
        }
        else if (IsScaleMiddle == true && IsScaleFinished == true)
        {
            // For counts 1 to 14, multiples of 3 (3, 6, 9, 12) add 0.1 and the rest subtract 0.05,
            // so each run of three nets zero and counts 13 and 14 leave the size 0.1 lower; from
            // 15 on only the counter changes.
            if (ScaleCounter < 15)
            {
                if (ScaleCounter % 3 == 0)
                {
                    TextSize += 0.1f;
                    ChapterText.scale = new Vector3(TextSize, TextSize, TextSize);
                }
                else
                {
                    TextSize -= 0.05f;
                    ChapterText.scale = new Vector3(TextSize, TextSize, TextSize);
                }
            }
            ScaleCounter++;
        }

        if (TextSize > 2)
            IsScaleMiddle = true;
    }

    protected override void OnMenuButtonClicked(UIElement button)
    {
        Vector2 buttonPosition = new Vector2(-1, -1);

        if (Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsWebPlayer ||
            Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            buttonPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.Android)
        {
            if (Input.touches != null && Input.touches.Length > 0)
            {
                buttonPosition = Input.touches[0].position;
            }
        }

        if (Utils.IsInRange(lastPosition, buttonPosition, FINGER_OFFSET) && bIsEnabled)
        {
            NextElement = button;
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            // Invoke finds BaseMenuButtonClicked by its name string, so renaming that method
            // breaks the delayed call without an error; NextElement carries the button across the
            // wait because Invoke passes no arguments.
            this.Invoke("BaseMenuButtonClicked", 0.1f);
            bIsEnabled = false;
            if (backButton != null)
                backButton.disabled = true;
        }
    }

    private void BaseMenuButtonClicked()
    {
        base.OnMenuButtonClicked(NextElement);
    }

    protected override void OnMenuBackButtonClicked(UIElement button)
    {
        if (bIsEnabled)
        {
            SoundManager.PlayOncePriority(SoundManager.Clip.Click);
            this.Invoke("BaseMenuBackButtonClicked", 0.1f);
            bIsEnabled = false;
            if (backButton != null)
                backButton.disabled = true;
        }
    }
    private void BaseMenuBackButtonClicked()
    {
        base.OnMenuBackButtonClicked(null);
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
    }

    void Launch()
    {
        // Only quick battle copies the selection into Game.level, difficulty and mode; other modes
        // load selectedLevel and leave those fields as they were.
        if (Game.selectedMode == Game.Mode.QuickBattle)
        {
            Game.level = (int)Game.selectedLevel;
            Game.difficulty = (int)Game.selectedDifficulty;
            Game.mode = (int)Game.selectedMode;
        }
        Loader.LoadLevel((int)Game.selectedLevel);
    }
}
