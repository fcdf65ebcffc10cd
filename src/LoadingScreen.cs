/*
 * Loading scene step. Awake sets the background to the art of the destination level's chapter.
 * Start then either plays a chapter intro movie through MovieTheatre or loads the level at once,
 * and the movie's end callback does the same load. Update animates the loading label meanwhile.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	public Texture Chapter0Texture;
	public Texture Chapter1Texture;
	public Texture Chapter2Texture;
	public Texture Chapter3Texture;
	public Texture Chapter4Texture;
	public Texture ChapterExtraTexture;
	private float coolDown = 0.1f;

	void Awake () {
		Loader.Chapter chapter; 
		// When returning to the main menu, the background follows the chapter just left instead of
		// the menu's own.
		if(Loader.levelToLoad == Loader.Level.MainMenu)
		{
			chapter = Loader.GetChapterByLevel(Loader.LastLoadedLevel);
		}
		else
		{
			chapter = Loader.GetChapterByLevel(Loader.levelToLoad);
		}
		switch (chapter)
		{
			case Loader.Chapter.Chapter0:
				GameObject.Find("BackgroundTexture").GetComponent<UITexture>().mainTexture = Chapter0Texture;
			break;
			case Loader.Chapter.Chapter1:
				GameObject.Find("BackgroundTexture").GetComponent<UITexture>().mainTexture = Chapter1Texture;
			break;
			case Loader.Chapter.Chapter2:
				GameObject.Find("BackgroundTexture").GetComponent<UITexture>().mainTexture = Chapter2Texture;
			break;
			case Loader.Chapter.Chapter3:
				GameObject.Find("BackgroundTexture").GetComponent<UITexture>().mainTexture = Chapter3Texture;
			break;
			case Loader.Chapter.Chapter4:
				GameObject.Find("BackgroundTexture").GetComponent<UITexture>().mainTexture = Chapter4Texture;
			break;
			
			case Loader.Chapter.ChapterExtra:
				GameObject.Find("BackgroundTexture").GetComponent<UITexture>().mainTexture = ChapterExtraTexture;
			break;
			// Any chapter without its own case falls back to the Chapter0 art.
			default:
				GameObject.Find("BackgroundTexture").GetComponent<UITexture>().mainTexture = Chapter0Texture;
			break;
		}
	}
	
	// Use this for initialization
	void Start () {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||  Application.platform == RuntimePlatform.Android)
        {
            string movieName = string.Empty;
			
			//Game may load the level with start menu or level select menu
			switch (Loader.levelToLoad)
			{
				case Loader.Level.Level1:
					movieName = "chapter1.mp4";
				break;
				case Loader.Level.Level7:
					movieName = "chapter2.mp4";	
				break;
			    case Loader.Level.Level13:
					movieName = "chapter3.mp4";
			   	break;
				case Loader.Level.Chapter4Level1:
					movieName = "chapter4.mp4";
				break;
			}
         
            if (movieName != string.Empty && AppInfo.INSTALLERATTACHED)
            {
                string appPackage = "fi.selvatia.sinkemall";

                if (AppInfo.IPAYINGVERSION)
                    appPackage = "fi.selvatia.sinkemall.premium";

                string movieFile = "android.resource://" + appPackage + "/raw/" + movieName.Remove(movieName.IndexOf("."));
             }
        }

        // Stays -1 except on Windows and macOS players and editors, so on phones the level loads
        // straight away with no movie.
        int toPlayVideoIndex = -1;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer ||
        	Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
        	//Game may load the level with start menu or level select menu
			switch (Loader.levelToLoad)
			{
				// Only the first level of each chapter has an intro; entering at any other level
				// skips the movie.
				case Loader.Level.Level1:
					toPlayVideoIndex = 1;		//chapter1.mp4
				break;
				case Loader.Level.Level7:
					toPlayVideoIndex = 2;		//chapter2.mp4
				break;
			    case Loader.Level.Level13:
					toPlayVideoIndex = 3;		//chapter3.mp4
			   	break;
				case Loader.Level.Chapter4Level1:
					toPlayVideoIndex = 4;		//chapter4.mp4
				break;
			}
		}
		// Without a MovieTheatre instance the load happens directly, so the scene still advances.
		if(toPlayVideoIndex >= 0 && MovieTheatre.Instance != null)
		{
			MovieTheatre.Instance.PlayMovie(toPlayVideoIndex, OnMovieEnded);
		}
		else
		{
			OnMovieEnded();
		}
	}
	
	void OnMovieEnded()
	{
		// Loads by build index, so the Loader.Level values must match the scene order in the build
		// settings.
		Application.LoadLevel((int) Loader.levelToLoad);
	}


	// Update is called once per frame
	void Update () {
        // Looks the label up by name every frame; a missing component ends the frame early.
        UILabel label = GameObject.Find("LoadingLabel").GetComponent<UILabel>();
        if (label == null)
            return;
        coolDown -= Time.deltaTime;
        if (coolDown <= 0)
        {
            coolDown = 0.1f;
            // Cycles zero to two dots once per 0.1 s: "Loading" (7 chars) and "Loading." (8) each
            // get a dot, and "Loading.." (9) resets to "Loading".
            if (label.text.Length > 8)
            {
                label.text = "Loading";
            }
            else
            {
                label.text = string.Format("{0}.", label.text);
            }
        }
	} 
}
