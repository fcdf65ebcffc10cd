/*
 * Wires a set of buttons once, from Start. One button pushes the links menu onto whichever listed
 * menu is showing, and the others open social pages or run a check-in. There is no enabled flag
 * here, so every click acts at once.
 */
using UnityEngine;

public class LinksBtns : MonoBehaviour
{

	public	UIButtonWelvitor	facebookButton;
	public	UIButtonWelvitor    heyzapButton;
	public	UIButtonWelvitor	linksButton;
	
	public	UIMenu 			linksMenu;
	public	UIMenu[] 		otherMenus;
	public	UIButtonWelvitor	twitterButton;
	/// <summary>
	/// Public, so the values saved in the scene or prefab replace these initializers.
	/// </summary>
	public	string			FACEBOOK_LINK 		= "https://www.facebook.com/ExampleGame/";
	public	string			TWITTER_LINK		= "http://twitter.com/#!/ExampleGame/";
	
	private void Start()
	{
		this.RegisterEvents();
	}
	

	
	private void RegisterEvents()
	{
		if(linksButton != null)
			linksButton.onClicked += OnLinksButtonClicked;	
	
		if(facebookButton != null)
			this.facebookButton.onClicked += this.OnFacebookButtonClicked;

		if(twitterButton != null)
			this.twitterButton.onClicked += this.OnTwitterButtonClicked;
		
		if(heyzapButton != null)
			this.heyzapButton.onClicked += this.OnHeyZapButtonClicked;
	}
	
	private void UnRegisterEvents()
	{
		if(linksButton != null)
			linksButton.onClicked -= OnLinksButtonClicked;	
	
		if(facebookButton != null)
			this.facebookButton.onClicked -= this.OnFacebookButtonClicked;
			
		if(twitterButton != null)
			this.twitterButton.onClicked -= this.OnTwitterButtonClicked;
		
		if(heyzapButton != null)
			this.heyzapButton.onClicked -= this.OnHeyZapButtonClicked;
	}
	
	

	
	private void OnLinksButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);				
		// Every menu in otherMenus that is currently shown pushes linksMenu, so two shown menus
		// mean two pushes. Nothing is pushed when linksMenu is unassigned.
		foreach(UIMenu m in this.otherMenus)
		{
			if(m.show)
				if(this.linksMenu != null)
					m.Push(this.linksMenu);				
		}
	}
	
	private void OnFacebookButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
		Application.OpenURL(this.FACEBOOK_LINK);	
		// Game.liked is set to 1 as soon as the page is opened, whatever the user does there.
		Game.liked = 1;
	}
	
	private void OnTwitterButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);		
		Application.OpenURL(this.TWITTER_LINK);
	}	
	
	private void OnHeyZapButtonClicked(UIElement button)
	{
		SoundManager.PlayOncePriority(SoundManager.Clip.Click);
		// The click sound plays even when AppInfo.USEHEYZAP is off and no check-in happens.
		if(AppInfo.USEHEYZAP)
			HeyzapLib.checkin();
	}
}
