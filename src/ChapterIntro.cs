/*
 * Plays a chapter intro driven by a per-frame timer in Update. Captions come in groups: each
 * group's time window ends at its entry in TimePerText, and NrOfStringsPerText gives how many
 * consecutive StringList entries fill the first text views. Near each window boundary one shared
 * Alpha fades down and back up, and unused views are hidden. The splash view shrinks toward unit
 * scale throughout. When the timer passes the last boundary, the scene for ChapterNumber is
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;
public class ChapterIntro : UIMenu 
{
	public int[] NrOfStringsPerText;
	public UIView SplashScreen;
	public List<string> StringList;
	public List<UITextView> TextViewsList;
	public float[] TimePerText;
	public int ChapterNumber=1;
	public float MovieLengthInSeconds=1f;

	int MaxStringsOnScreen;
	float ScalePerTick;
	int StringNr;
	int TextIndex;
	float timer;
	float Alpha=1f;
	float AlphaScale=0.07f;
	float FadeTime=1.7f;
	float MinAlpha=0.2f;
	void Start () 
	{
		Game.KeyboardFix();
		bIsEnabled=true;
		if(backButton!= null)
		{
			backButton.disabled=false;
		}
		show=true;
		MovieLengthInSeconds=TimePerText[TimePerText.Length-1];
		// Spreads a 0.5 shrink over the movie. For example, a length of 10 with a 0.02 step gives
		// 0.001 per Update call.
		ScalePerTick=0.5f/MovieLengthInSeconds*Time.fixedDeltaTime;
		
		//Set all text as invisible
		foreach(UITextView i in TextViewsList)
		{
			i.show=false;
		}
		for(int i =0;i<NrOfStringsPerText.Length-1;i++)
		{
			int count=NrOfStringsPerText[i];
			if(count>MaxStringsOnScreen)
			{
				MaxStringsOnScreen=count;
			}
		}
		//Dim the text views beyond the first text
		for(int i =NrOfStringsPerText[0];i<TextViewsList.Count;i++)
		{
			TextViewsList[i].renderer.material.color=new Color(1,1,1,MinAlpha);
		}
	}

	void Update () 
	{
		if(timer>MovieLengthInSeconds)
		{
			timer=0;
			switch(ChapterNumber)
			{
			case 1:
				Loader.LoadLevel(Loader.Level.Level1);
				break;
			case 2:
				Loader.LoadLevel(Loader.Level.Level7);
				break;
			case 3:
				Loader.LoadLevel(Loader.Level.Level13);
				break;
			case 4:
				Loader.LoadLevel(Loader.Level.MainMenu);
				break;
			}
		}
		else
		{
			timer+=Time.fixedDeltaTime;
		}
		
		for(int i =0;i<TimePerText.Length;i++)
		{
			// Picks the window that holds the timer. With TimePerText {2,5,9} and a timer of 3,
			// TextIndex becomes 1; before the first boundary it stays 0.
			if(i!=0 && timer<TimePerText[i] && timer>TimePerText[i-1])
			{
				TextIndex=i;
			}
		}
		for(int i =0;i<NrOfStringsPerText[TextIndex];i++)
		{
			if(TextIndex!=0)
			{
				// StringNr starts at 0 for the first group; later groups start after all the captions
				// of the groups before them.
				StringNr=0;
				for(int j=0;j<TextIndex;j++)
				{
					StringNr+=NrOfStringsPerText[j];
				}
			}
			TextViewsList[i].show=true;
			TextViewsList[i].text=StringList[StringNr+i];
			// Within FadeTime of the window's end, Alpha drops toward MinAlpha; within FadeTime
			// after its start, it rises toward 1. Alpha is shared, so it steps once per shown view
			// each frame.
			if(timer+FadeTime>TimePerText[TextIndex])
			{
				TextViewsList[i].renderer.material.color=new Color(1,1,1,Alpha);
				if(Alpha>MinAlpha&&TextIndex<TimePerText.Length)
				{
					Alpha-=AlphaScale*Time.fixedDeltaTime;
				}
			}
			else if(TextIndex!=0&&timer-FadeTime<TimePerText[TextIndex-1])
			{
				TextViewsList[i].renderer.material.color=new Color(1,1,1,Alpha);
				if(Alpha<1f)
				{
					Alpha+=AlphaScale*Time.fixedDeltaTime;
				}
			}
		}
		for(int i =NrOfStringsPerText[TextIndex];i<MaxStringsOnScreen;i++)
		{
			TextViewsList[i].show=false;
		}

		Vector3 position=SplashScreen.transform.localPosition;
		Vector3 scale=SplashScreen.transform.localScale;
		scale.x-=ScalePerTick;
		scale.y-=ScalePerTick;
		position.x+=ScalePerTick;
		position.y+=ScalePerTick;
		if(scale.x>1f)
		{
			SplashScreen.transform.localScale=scale;
			SplashScreen.transform.localPosition=position;
		}
	}
}
