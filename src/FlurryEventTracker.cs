/*
 * Records the level being played and reports level start, win, loss, quit and purchase events
 * through AppControllerBinding, naming levels with Loader.Level.ToString(). Other code reaches the
 * single instance through the static current field, which Awake sets. PersistentData creates that
 * instance. LevelStart resets the death count and records the level that the later level calls
 * report, so it has to run before them. One-off "first" events are gated by flags on
 * PersistentData.current, and per-level win and fail markers are written to SecurePlayerPrefs
 * after each report.
 */
using UnityEngine;

public class FlurryEventTracker : ScriptableObject
{
	private const string eventIdFirstLevel = "First played level";
	private const string eventIdFirstLose = "First lost level";
	private const string eventIdFirstQuit = "First quit";
	private const string eventIdLevelStart = "Level started";
	private const string eventIdLevelWin = "Level won";
	private const string eventIdLevelLose = "Level lost";
	private const string eventIdLevelQuit = "Level quit";
	private const string eventIdPurchaseMade = "Purchase made";
	
	public static FlurryEventTracker current;
	
	/// <summary>
	/// This holds the last level for which Loader.IsRealLevel returned true. PurchaseMade reports
	/// it, so a purchase made from a level that is not real is attributed to the last real one
	/// played.
	/// </summary>
	public Loader.Level m_LastRealLevel;
	public Loader.Level m_CurrentLevel;
	/// <summary>
	/// LevelStart resets this to zero, and every level end event sends it.
	/// </summary>
	public int m_iDeathsInLevel;
	public bool isCurrentLevelReal
	{
		get
		{
			return Loader.IsRealLevel(m_CurrentLevel);
		}
	}
	void Awake()
	{
		current = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		m_CurrentLevel = Loader.CurrentLoadedLevel;
		m_LastRealLevel = m_CurrentLevel;
	}
	
	public void LevelStart()
	{
		m_iDeathsInLevel = 0;
		m_CurrentLevel = Loader.CurrentLoadedLevel;

		if (Loader.IsRealLevel(m_CurrentLevel)) {
			m_LastRealLevel = m_CurrentLevel;
		}

		// The event is reported only while PersistentData's flag is false, and the flag is then
		// set, so later starts skip it.
		if(!PersistentData.current.hasLaunchedLevelBefore)
		{
			AppControllerBinding.FlurryReportFirstOccurrence(eventIdFirstLevel, m_CurrentLevel.ToString(), (int)PersistentData.current.totalTimeSpent);
			PersistentData.current.hasLaunchedLevelBefore = true;
		}
		// isFirstTime is true when the stored highscore for the loaded scene index is zero or
		// less.
		AppControllerBinding.FlurryReportLevelStart(eventIdLevelStart, m_CurrentLevel.ToString(), Highscores.GetLevelHighscore((Loader.Level)Application.loadedLevel) <= 0);
	}
	
	public void LevelWin()
	{
		// IsFirstWin tests the "HasWon " key before the next line writes it. If the two lines were
		// swapped, the report would always say false.
		AppControllerBinding.FlurryReportLevelEnd(eventIdLevelWin, m_CurrentLevel.ToString(), (int)Scenario.current.TotalPlayTime,
		                                          m_iDeathsInLevel, PersistentData.current.IsFirstWin(m_CurrentLevel.ToString()));
		SecurePlayerPrefs.SetInt("HasWon " + m_CurrentLevel.ToString(), 1);
	}
	
	public void LevelLose()
	{
		// Unlike the launch flag, this one is also persisted as "HasFailedBefore". PersistentData
		// checks that key by its presence at startup.
		if(!PersistentData.current.hasFailedBefore)
		{
			AppControllerBinding.FlurryReportFirstOccurrence(eventIdFirstLose, m_CurrentLevel.ToString(), (int)PersistentData.current.totalTimeSpent);
			PersistentData.current.hasFailedBefore = true;
			SecurePlayerPrefs.SetInt ("HasFailedBefore", 1);
		}
		AppControllerBinding.FlurryReportLevelEnd(eventIdLevelLose, m_CurrentLevel.ToString(), (int)Scenario.current.TotalPlayTime,
		                                          m_iDeathsInLevel, PersistentData.current.IsFirstFail(m_CurrentLevel.ToString()));
		SecurePlayerPrefs.SetInt ("HasFailed " + m_CurrentLevel.ToString(), 1);
	}
	
	public void LevelQuit()
	{
		if(!PersistentData.current.hasQuitBefore)
		{
			AppControllerBinding.FlurryReportFirstOccurrence(eventIdFirstQuit, m_CurrentLevel.ToString(), (int)PersistentData.current.totalTimeSpent);
			PersistentData.current.hasQuitBefore = true;
			SecurePlayerPrefs.SetInt ("HasQuitBefore", 1);
		}
		// Quit events always pass false for isFirstTime, because no per-level quit marker is kept.
		AppControllerBinding.FlurryReportLevelEnd(eventIdLevelQuit, m_CurrentLevel.ToString(), (int)Scenario.current.TotalPlayTime,
		                                          m_iDeathsInLevel, false);
	}

	public void PurchaseMade(string purchasedItem) {
		// The time sent is PersistentData's accumulated playtime, truncated to whole seconds.
		AppControllerBinding.FlurryReportPurchase(eventIdPurchaseMade, purchasedItem, m_LastRealLevel.ToString(), (int)PersistentData.current.totalTimeSpent);
	}
}
