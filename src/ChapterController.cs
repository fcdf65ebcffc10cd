/*
 * Drives the chapter selection screen. Each time it is enabled, chapters 1 to 4 and the extra
 * chapter are opened or locked by whether their first level is unlocked, and all six chapters get
 * a star tally. Awake first caches each chapter's child image, message label and star label, which
 * OnEnable relies on. A locked chapter shows how many stars remain: the count comes from the
 * previous chapter's stars, or for the extra chapter from the overall total.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterController : MonoBehaviour {
	
	/// <summary>
	/// Stars a chapter needs from its predecessor to unlock; with 4 collected the message starts "5
	/// stars" followed by the two line endings.
	/// </summary>
	private const int starsNeeded = 9;
	/// <summary>
	/// Total stars across the game that the extra chapter needs, compared against
	/// StarScores.GetStarCount.
	/// </summary>
	private const int extraStarsNeeded = 25;
	/// <summary>
	/// Denominator for a normal chapter's tally, e.g. "12 / 18"; the extra chapter uses
	/// specialMaxStars instead.
	/// </summary>
	private const int maxStars = 18;
	private const int specialMaxStars = 6;

	public GameObject chapter0;
	public GameObject chapter1;
	public GameObject chapter2;
	public GameObject chapter3;
	public GameObject chapter4;
	public GameObject chapter5;
	
	private UITexture chapter1Txt;
	private UITexture chapter2Txt;
	private UITexture chapter3Txt;
	private UITexture chapter4Txt;
	private UITexture chapter5Txt;
	
	private UILabel chapter1Lbl;
	private UILabel chapter2Lbl;
	private UILabel chapter3Lbl;
	private UILabel chapter4Lbl;
	private UILabel chapter5Lbl;
	
	private UILabel chapter0StarsLbl;
	private UILabel chapter1StarsLbl;
	private UILabel chapter2StarsLbl;
	private UILabel chapter3StarsLbl;
	private UILabel chapter4StarsLbl;
	private UILabel chapter5StarsLbl;
	
	public Color unlockedTint;
	public Color lockedTint;

	private const string msgLine1 = " stars";
	private const string msgLine2 = "\nfrom previous";
	private const string msgLine3 = "\nchapter to unlock";
	private const string msgSpecial1 = "You need to unlock ";
	private const string msgSpecial2 = "\nmore stars";
	private const string msgLocked = "Chapter locked";
	
	// Use this for initialization
	void Awake () 
	{	
		// Chapter0 has no image or message lookup, because OnEnable checks lock state only for
		// chapters 1 to 5.
		chapter1Txt = FindUITexture(chapter1);
		chapter2Txt = FindUITexture(chapter2);
		chapter3Txt = FindUITexture(chapter3);
		chapter4Txt = FindUITexture(chapter4);
		chapter5Txt = FindUITexture(chapter5);
		
		chapter1Lbl = FindUILabel(chapter1);
		chapter2Lbl = FindUILabel(chapter2);
		chapter3Lbl = FindUILabel(chapter3);
		chapter4Lbl = FindUILabel(chapter4);
		chapter5Lbl = FindUILabel(chapter5);
		
		chapter0StarsLbl = FindStarCountLabel(chapter0);
		chapter1StarsLbl = FindStarCountLabel(chapter1);
		chapter2StarsLbl = FindStarCountLabel(chapter2);
		chapter3StarsLbl = FindStarCountLabel(chapter3);
		chapter4StarsLbl = FindStarCountLabel(chapter4);
		chapter5StarsLbl = FindStarCountLabel(chapter5);
	}
	
	private void OnEnable()
	{			
		CheckChapter(chapter1, Loader.Chapter.Chapter1, chapter1Txt, chapter1Lbl);
		CheckChapter(chapter2, Loader.Chapter.Chapter2, chapter2Txt, chapter2Lbl);
		CheckChapter(chapter3, Loader.Chapter.Chapter3, chapter3Txt, chapter3Lbl);
		CheckChapter(chapter4, Loader.Chapter.Chapter4, chapter4Txt, chapter4Lbl);
		CheckChapter(chapter5, Loader.Chapter.ChapterExtra, chapter5Txt, chapter5Lbl);
		
		CheckStarCount(chapter0, Loader.Chapter.Chapter0, chapter0StarsLbl);
		CheckStarCount(chapter1, Loader.Chapter.Chapter1, chapter1StarsLbl);
		CheckStarCount(chapter2, Loader.Chapter.Chapter2, chapter2StarsLbl);
		CheckStarCount(chapter3, Loader.Chapter.Chapter3, chapter3StarsLbl);
		CheckStarCount(chapter4, Loader.Chapter.Chapter4, chapter4StarsLbl);
		CheckStarCount(chapter5, Loader.Chapter.ChapterExtra, chapter5StarsLbl);
	}
		
	private UILabel FindStarCountLabel(GameObject chapter)
	{
		// Looks the label up by path, so it must sit on a child StarCount of a child named Stars.
		UILabel starLbl = chapter.transform.Find("Stars/StarCount").GetComponent<UILabel>();

		if(starLbl == null) {
			Debug.LogWarning("Couldn't find UILabel StarCount from " + chapter.name);
		}

		return starLbl;
	}
	
	//Searches the UITexture component from "Image" GameObject
	private UITexture FindUITexture(GameObject go)
	{
		// Checks direct children only and returns the first one named "Image"; null, with a
		// warning, if none matches.
		foreach(Transform child in go.transform)
		{
			if(child.name.Equals("Image"))
			{
				return child.GetComponent<UITexture>();
			}
		}

		Debug.LogWarning("Couldn't find UITexture from " + go.name);	
		return null;
	}
	
	//Searches the UILabel component from "Message" GameObject
	private UILabel FindUILabel(GameObject go)
	{
		foreach(Transform child in go.transform)
		{
			if(child.name.Equals("Message"))
			{
				return child.GetComponent<UILabel>();
			}
		}

		Debug.LogWarning("Couldn't find UILabel from " + go.name);	
		return null;
	}

	/* Checks if the chapter before is fully played and
	 * disables/enables the selection and tints the picture
	 * change colors so that disabled chapter looks lighter
	 */
	private void CheckChapter(GameObject chapter, Loader.Chapter eChapter, UITexture chapterTxt, UILabel label)
	{
		//Chapter0 will always be open if flow is correct; Level1 has no "prev level" -> True
		if(Loader.IsLevelUnlocked(Loader.GetLevelsByChapter(eChapter)[0]))
		{
			// The extra chapter is dimmed by its child DarkPanel instead of a tint on its image,
			// so its chapterTxt is never touched.
			if(eChapter.Equals(Loader.Chapter.ChapterExtra))
			{
				chapter.collider.enabled = true;
				label.enabled = false;
				chapter.transform.FindChild("DarkPanel").gameObject.SetActive(false);
			}
			else 
			{
				chapter.collider.enabled = true;
            	chapterTxt.material.color = unlockedTint;
            	label.enabled = false;
			}
        }
        else 
        {
			if(eChapter.Equals(Loader.Chapter.ChapterExtra))
			{
				chapter.collider.enabled = false;
				chapter.transform.FindChild("DarkPanel").gameObject.SetActive(true);
				label.enabled = true;
				label.text = CreateMessage(eChapter);
			}
			else 
			{
				// Turning off the collider stops taps on the locked chapter while its message
				// label explains why.
				chapter.collider.enabled = false;   	
            	chapterTxt.material.color = lockedTint;
				label.enabled = true;
				label.text = CreateMessage(eChapter);
			}
        }
	}
	/* Count up to 18 stars from the chapter in question 
	 * and update chapter menu with max needed stars
	 */
	private void CheckStarCount(GameObject chapter, Loader.Chapter eChapter, UILabel label)
	{
		int starCount = 0;
		List<Loader.Level> levels = Loader.GetLevelsByChapter(eChapter);

		foreach(Loader.Level level in levels)
		{
			// Sums the stars of every level in the chapter; the extra chapter is shown against 6,
			// the others against 18.
			starCount += StarScores.GetStarsOfLevel(level);
		}
		if(eChapter.Equals(Loader.Chapter.ChapterExtra))
		{
			label.text = starCount + " / " + specialMaxStars;
		} 
		else 
		{
			label.text = starCount + " / " + maxStars;
		}
	}
	/*Creates messages for chapter selection that shows 
	 * how many stars more is needed in order to unlock
	 * next chapter
	 */
	private string CreateMessage(Loader.Chapter eChapter)
	{
		string msg;
			
		if(eChapter.Equals(Loader.Chapter.ChapterExtra))
		{    
			int starCount = StarScores.GetStarCount();
			// Example: with 18 stars overall the text is "You need to unlock 7" then "more stars"
			// on a new line.
			msg = msgSpecial1+ (extraStarsNeeded - starCount) + msgSpecial2;
		}
		else //Levels in same chapter, but not equal 
		{
			// eChapter-1 steps back one enum value, so this relies on Chapter1 to Chapter4
			// directly following each other in Loader.Chapter. If the previous chapter is open the
			// message counts its stars, otherwise the generic locked text is used.
			if(Loader.IsLevelUnlocked(Loader.GetLevelsByChapter(eChapter-1)[0]))
			{
				List<Loader.Level> levels = Loader.GetLevelsByChapter(eChapter-1);
               	int cntStars = 0;
               	foreach(Loader.Level level in levels)
               	{
                	cntStars += StarScores.GetStarsOfLevel(level);
               	}
               	msg = (starsNeeded - cntStars) + msgLine1 + msgLine2 + msgLine3;
			}
			else //Chapters apart
			{
				msg = msgLocked;
			}
		}

		return msg;
	}
}
