/*
 * Acts as the scene-wide scenario. Awake publishes the instance in current, derives the level from
 * the loaded scene index and picks the chapter. Start hooks the HUD pause and resume buttons, and
 * Update adds to the play time while the game is unpaused. Pause, win and loss all pause sounds
 * and set Game.pause before showing a menu, while Resume clears the flag first.
 */
using UnityEngine;

public class NewScenario : MonoBehaviour
{
    private const string TAG = "Scenario";

    public static NewScenario current;

    public NewHUDController hud;

    public float finishDelay = 3f;
    
    // 当前章节
    private Loader.Chapter currentChapter;
    public Loader.Chapter Chapter
    {
        get { return currentChapter; }
    }

    // 当前关卡
    private Loader.Level currentLevel;
    public Loader.Level Level
    {
        get { return currentLevel; }
    }

    private float playTime;
    
    private void Awake()
    {
        current = this;

        // The scene build index is cast directly, so the scene order must match the Level enum.
        currentLevel = (Loader.Level)Application.loadedLevel;

        Game.level = (int)currentLevel;

        // Levels 7 to 12 map to Chapter2, 13 to 18 map to Chapter3, and anything else maps to
        // Chapter1; for example, Level9 gives Chapter2.
        switch(currentLevel)
        {
            case Loader.Level.Level7:
            case Loader.Level.Level8:
            case Loader.Level.Level9:
            case Loader.Level.Level10:
            case Loader.Level.Level11:
            case Loader.Level.Level12:
               currentChapter = Loader.Chapter.Chapter2;
               break;
            case Loader.Level.Level13:
            case Loader.Level.Level14:
            case Loader.Level.Level15:
            case Loader.Level.Level16:
            case Loader.Level.Level17:
            case Loader.Level.Level18:
               currentChapter = Loader.Chapter.Chapter3;
             break;
            default:
               currentChapter = Loader.Chapter.Chapter1;
               break;
        }
    }
    
    private void Start()
    {
        RegisterEvents();
    }

    private void Update()
    {
        if (!Game.pause)
        {
            playTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// 返回主菜单
    /// </summary>
    public void MainMenu()
    {
        Loader.LoadMainMenu();
    }

    /// <summary>
    /// 返回打开主菜单，直接选关
    /// </summary>
    public void LevelSelectionMenu()
    {
        Loader.LoadMainMenu();

        // Keeps this scenario object alive across the load into the main menu.
        DontDestroyOnLoad(gameObject);  
    }
    
    public virtual void Pause()
    {
        PauseGame();

        hud.ShowGameMenu();
    }
    
    public virtual void Resume()
    {
        ResumeGame();

        hud.HideGameMenu();
    }

    public virtual void Retry()
    {
        Loader.LoadLevel(currentLevel);
    }

    public virtual void StartGame()
    {
        hud.ShowHud();
    }

    protected virtual void WinGame()
    {
        PauseGame();

        hud.ShowGameWinMenu();

        SoundManager.PlayOnce(SoundManager.Clip.OnLevelEnd);
    }
    
    protected virtual void LostGame()
    {
        PauseGame();

        hud.ShowGameOverMenu();
    }
    
    private void PauseGame()
    {
        SoundManager.PauseAllSounds();
        
        Game.pause = true;
    }
    
    private void ResumeGame()
    {
        Game.pause = false;
        SoundManager.UnPauseAllSounds();
    }

    /// <summary>
    /// Called from Start, so hud must be assigned by then. UnRegisterEvents must remove the same
    /// handlers, or a second registration runs Pause and Resume twice per click.
    /// </summary>
    protected virtual void RegisterEvents()
    {
        hud.onPauseClicked += Pause;
        hud.onResumeClicked += Resume;
    }
    
    protected virtual void UnRegisterEvents()
    {
        hud.onPauseClicked -= Pause;
        hud.onResumeClicked -= Resume;
    }
    
}
