/*
 * Fades a splash panel in over one second of real time, holds it for three seconds and fades it
 * out over one. It then plays movie 0 through MovieTheatre if an instance exists, or calls
 * OnIntroEnded directly; that method sets starting progress and ammo and loads the main menu. Any
 * key press sets skip, which ends every remaining splash step.
 */
using UnityEngine;
public class IntroVideo : MonoBehaviour
{
	public UIPanel splashPanel;
	private bool skip;
	// Use this for initialization
	private  System.Collections.IEnumerator Start () {
		Game.KeyboardFix();
		skip=false;
		yield return StartCoroutine(ShowSplashScreenSequence());
		if(MovieTheatre.Instance != null)
		{
			MovieTheatre.Instance.PlayMovie(0, OnIntroEnded);
		}
		else
		{
			OnIntroEnded();
		}
		
	}

	System.Collections.IEnumerator ShowSplashScreenSequence()
	{
		splashPanel.alpha = 0.0f;
		
		NGUITools.SetActive(splashPanel.gameObject, true);
		
	
		
		float fade = 0.0f;
		
		while(fade < 1.0f &&skip==false)
		{
			fade+=RealTime.deltaTime;
			splashPanel.alpha =fade;
			
			yield return null;
		}
		
		if(skip==false)
		{
			splashPanel.alpha = 1.0f;
			// fade doubles as the three-second hold countdown, then is reset to 1 so the fade-out
			// starts opaque.
			fade=3;
	    	while(fade>0f&&skip==false)
			{
				fade-=RealTime.deltaTime;
				yield return null;
			}
			fade=1.0f;	
		}
		
		while(fade > 0.0f&&skip==false)
		{
			fade -=RealTime.deltaTime;
			splashPanel.alpha = fade;
			
			yield return null;
		}

		NGUITools.SetActive (splashPanel.gameObject, false);
	}
	
	void OnIntroEnded()
	{
		Game.openLevelTUT=3;
		
		// A missing or short ammo list is replaced by the list built here.
		if((Game.ammos==null) || (Game.ammos.Count<12))
		{
			System.Collections.Generic.List<int> ammo=new System.Collections.Generic.List<int>();
			for(int i=0;i<=11;i++)
			{
				// This yields twelve slots: slots 0 and 1 get -1, and slots 2 to 11 get 999.
				if(i<2)
				{
					ammo.Add(-1);
				}
				else
				{
					ammo.Add(999);
				}
			}
			Game.ammos=ammo;
		}
		Loader.LoadMainMenu();
	}

	void  Update ()
	{
		
		if(Input.anyKeyDown==true)
		{
			skip=true;
		}

	}
}
