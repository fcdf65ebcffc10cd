/*
 * Slides three link panels onto the screen in a staggered sequence when the menu opens. Each
 * panel's button opens a web address. bIsEnabled, set by a delayed EnableButtons call, gates every
 * button, so input is ignored until all panels have arrived. The back button slides the panels off
 * over 1 s and only then runs the base back handling.
 */
using UnityEngine;

public class Links : UIMenu
{
	private const float OFFSET 			= 3.25f;
	private const float ANIMATION_TIME 	= 0.5f;
	
	/// <summary>
	/// Vector2 values cannot be const, so the slide end points are readonly fields: (-3.25, 0) and
	/// (3.25, 0).
	/// </summary>
	private readonly Vector2 LEFT_SIDE 		= -Vector2.right * OFFSET;
	private readonly Vector2 RIGHT_SIDE 	= Vector2.right * OFFSET;
	
	public 	UILayer 	BuyLayer;
	public 	UILayer 	JokeLayer;
	public	UILayer		PiratopediaLayer;
	public  UIButtonWelvitor buyButton;
	public  UIButtonWelvitor    jokesButton;
	public  UIButtonWelvitor	piratopediaButton;
	/// <summary>
	/// These addresses are public, so Unity serializes them, and a value saved in the scene or
	/// prefab overrides the initializer here.
	/// </summary>
	public 	string BUY_LINK 		= "http://www.game.example/?page=buy";
	public 	string JOKES_LINK	 	= "http://www.studio.example/";
	public	string PIRATOPEDIA_LINK	= "http://www.studio.example/";
	
	/// <summary>
	/// These helpers exist so Invoke can start each slide by method name. The layers must be
	/// assigned, as they are used without null checks.
	/// </summary>
	private void MoveBuy()
	{
		this.BuyLayer.Move(this.LEFT_SIDE, this.RIGHT_SIDE, ANIMATION_TIME);
	}
	
	private void MoveJokes()
	{
		this.JokeLayer.Move(this.LEFT_SIDE, this.RIGHT_SIDE, ANIMATION_TIME);
	}
	
	private void MovePiratopedia()
	{
		this.PiratopediaLayer.Move(this.LEFT_SIDE, this.RIGHT_SIDE, ANIMATION_TIME);
	}
	
	private void EnableButtons()
	{
		bIsEnabled = true;
		if(backButton != null)	
			backButton.disabled = false;
	}
	
	protected override void RegisterEvents()
	{
		base.RegisterEvents();
		
		// Panels start at 0.1, 0.3 and 0.6 s, each moving for 0.5 s.
		base.Invoke("MoveBuy", 0.1f);
		base.Invoke("MoveJokes", 0.3f);
		base.Invoke("MovePiratopedia", 0.6f);		
		// Input unlocks at 1.1 s (0.1 + 0.3 + 0.6 + 0.1), when the last slide has finished.
		base.Invoke("EnableButtons", 0.1f + 0.3f + 0.6f + 0.1f);
		
		
		// Handlers are attached at once, but each ignores clicks until EnableButtons sets
		// bIsEnabled.
		if(buyButton != null)
			this.buyButton.onClicked += this.OnBuyButtonClicked;
		if(jokesButton != null)
			this.jokesButton.onClicked += this.OnJokesButtonClicked;
		if(piratopediaButton != null)
			this.piratopediaButton.onClicked += this.OnPiratopediaButtonClicked;
	}
	
	protected override void UnRegisterEvents()
	{
		base.UnRegisterEvents();
		
		if(buyButton != null)
			this.buyButton.onClicked -= this.OnBuyButtonClicked;
		if(jokesButton != null)
			this.jokesButton.onClicked -= this.OnJokesButtonClicked;
		if(piratopediaButton != null)
			this.piratopediaButton.onClicked -= this.OnPiratopediaButtonClicked;
	}
	
	

	private void OnBuyButtonClicked(UIElement button)
	{
		if(bIsEnabled)
		{
			SoundManager.PlayOncePriority(SoundManager.Clip.Click);
			Application.OpenURL(BUY_LINK);
		}
	}
	
	private void OnJokesButtonClicked(UIElement button)
	{
		if(bIsEnabled)
		{
			SoundManager.PlayOncePriority(SoundManager.Clip.Click);
			Application.OpenURL(JOKES_LINK);
		}
	}
	
	private void OnPiratopediaButtonClicked(UIElement button)
	{
		if(bIsEnabled)
		{
			SoundManager.PlayOncePriority(SoundManager.Clip.Click);
			Application.OpenURL(PIRATOPEDIA_LINK);
		}
	}
	
	protected override void OnMenuBackButtonClicked(UIElement button)
	{
		if(bIsEnabled)
		{
			SoundManager.PlayOncePriority(SoundManager.Clip.Click);
			// The exit slide lasts 1.0 s, and the base back handling below waits the same 1.0 s,
			// so the menu closes as the panels finish leaving.
			this.BuyLayer.Move(this.RIGHT_SIDE, this.LEFT_SIDE, 1.0f);
			this.JokeLayer.Move(this.RIGHT_SIDE, this.LEFT_SIDE, 1.0f);
			this.PiratopediaLayer.Move(this.RIGHT_SIDE, this.LEFT_SIDE, 1.0f);
			
			base.Invoke("BaseBackButton", 1.0f);
			
			bIsEnabled = false;
			
			if(backButton != null)	
				backButton.disabled = true;	
		}
	}
	
	protected void BaseBackButton()
	{
		base.OnMenuBackButtonClicked(null);
	}
}
