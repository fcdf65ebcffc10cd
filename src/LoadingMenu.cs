/*
 * Add LoadingMenu.cs to loadingmenu gameobject.
 * Drag "elements" and other gameobject into inspector
 * */

using UnityEngine;


public class LoadingMenu : UIMenu {
	
	/// <summary>
	/// Static, so the last chosen tip is shared by all LoadingMenu instances and kept across scene
	/// loads, letting a menu with bCreateNewTip off show the same tip again.
	/// </summary>
	public static int TipIndex
    {
        get{return s_TipIndex;}
        set{s_TipIndex=value;}
    }
    
    private static int s_TipIndex=0;
    
	public UITextView text1;
	public UITextView text2;

	public UILayer[] layersArray;
	
	public bool bCreateNewTip=true;
	
	/// <summary>
	/// Position in the tip cycle; -1 means this instance has not picked a tip yet.
	/// </summary>
	int arrayindex=-1;
	
	
	/// <summary>
	/// Values index into layersArray, so the layers must be assigned in this order.
	/// </summary>
	public enum TIPS:int
	{
		HOMING = 0,
		HUMAN = 1,
		HARPOON = 2,
		MORTAR = 3,
		MINE = 4,
		CLUSTER = 5,
		NET = 6,
		FARTBOMB = 7,
		BIGBOSS = 8,
		COMBO = 9,
		DIVER = 10,
		DRAGON = 11,
		ICEBREAKER = 12,
		KRAKEN = 13,
		KRAKENJR = 14,
		PIRATE = 15,
		THIEF = 16,
		FIREBALLS = 17,
		BONUSGOODS = 18,
		BONUSGOLD = 19,
		ICEBALLS = 20,
		STEELBALLS= 21
	};

	public void Activate () {
		RegisterEvents();
	}


	protected override void RegisterEvents () {

        ShowLayer();

		base.RegisterEvents();
	}



	protected override void UnRegisterEvents () {
		
		base.UnRegisterEvents();
	}


    public void ShowLayer()
    {
        if(text1 && text2)
        {
            text1.text = string.Empty;
            text2.text = string.Empty;
        }
        foreach (UILayer layer in layersArray)
        {
			if (layer != null)
			{
				layer.show = false;
			}
        }

        int index = 0;

		if(bCreateNewTip)
		{
			index=ChooseLooped();
			TipIndex=index;
		}
		else
		{
			index=TipIndex;
		}
		
		// These three tips are swapped for the one matching the chapter being played: levels 9 to
		// 14, 15 to 20 and 21 to 26. On levels 3 to 5 or the main menu a random tip from HOMING to
		// BIGBOSS is used; the +1 is needed because the integer Random.Range excludes its upper
		// bound. Any other level keeps the drawn tip.
		if (index == (int)TIPS.DIVER || index == (int)TIPS.ICEBREAKER || index == (int)TIPS.DRAGON)
		{
			if ((int)Loader.CurrentLoadedLevel >= 9 && (int)Loader.CurrentLoadedLevel <= 14)	//diver
			{
				index = (int)TIPS.DIVER;
			}
			else if ((int)Loader.CurrentLoadedLevel >= 15 && (int)Loader.CurrentLoadedLevel <= 20)	//icebreaker
			{
				index = (int)TIPS.ICEBREAKER;
			}
			else if ((int)Loader.CurrentLoadedLevel >= 21 && (int)Loader.CurrentLoadedLevel <= 26)	//dragon
			{
				index = (int)TIPS.DRAGON;
			}
			else if(((int)Loader.CurrentLoadedLevel >= 3 && (int)Loader.CurrentLoadedLevel <= 5) || Loader.CurrentLoadedLevel == Loader.Level.MainMenu)	//random
			{
                index = Random.Range((int)TIPS.HOMING, (int)TIPS.BIGBOSS + 1);
			}
		}
		
		// An index outside the array, or an unassigned layer, shows no tip.
		Transform goline1 = null;
		Transform goline2 = null;
		if (index >= 0 && index < layersArray.Length && layersArray[index] != null)
		{
			goline1 = layersArray[index].transform.FindChild("TextLine1");
			goline2 = layersArray[index].transform.FindChild("TextLine2");
		}

        if (goline1 != null && goline2 != null)
        {
            UITextView txtline1 = goline1.GetComponent<UITextView>();
            UITextView txtline2 = goline2.GetComponent<UITextView>();

            // Each line's current text is used as the key for its translated string.
            txtline1.text = Language.Get(txtline1.text);
            txtline2.text = Language.Get(txtline2.text);

            // The shown layer's lines become text1 and text2, so the next ShowLayer clears them
            // before picking a new tip.
            text1 = txtline1;
            text2 = txtline2;
        }

        if (index >= 0 && index < layersArray.Length)
        {
            if (layersArray[index] != null)
            {
                layersArray[index].show = true;
            }
        }
    }

	private int ChooseRandom()
	{
		return(Random.Range(0, layersArray.Length));
	}
	
	private int ChooseLooped()
	{
		// The first call starts at a random layer; later calls step forward and wrap, e.g. with 22
		// layers 21 goes to 0.
		if(arrayindex<0)
		{
			arrayindex=Random.Range(0, layersArray.Length);
		}
		else
		{
			arrayindex++;
			
			if(arrayindex>=layersArray.Length)
			{
				arrayindex=0;
			}
		}
		return(arrayindex);
	}
}
