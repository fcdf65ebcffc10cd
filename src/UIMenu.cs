using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu screen. Show registers its events, Hide unregisters them; a link's button pushes the link's
/// menu, and the back button returns to the menu that pushed this one.
/// </summary>
public class UIMenu : UIElement {
	
	public List<MenuButtonLink> links = new List<MenuButtonLink>();
	public bool showOnStart = false;
	public UIButtonWelvitor backButton;
	
	protected bool bIsEnabled = false;
	
	private UIMenu previousMenu;
	
	void Start() {
		show = showOnStart;
		if(show) RegisterEvents();
		Init();
	}
	
	protected new virtual void Init() {
	}
	
	public void Show() {
		// A scene may keep a menu's object inactive until it is first shown (ChapterIntro starts its timer in Start).
		gameObject.SetActive(true);
		show = true;
		RegisterEvents();
	}
	
	public void Hide() {
		UnRegisterEvents();
		show = false;
	}
	
	public void Push(UIMenu next) {
		Hide();
		next.previousMenu = this;
		next.Show();
	}
	
	public void ActivateEvents() {
		RegisterEvents();
	}
	
	public void DeactivateEvents() {
		UnRegisterEvents();
	}
	
	protected virtual void RegisterEvents() {
		foreach(MenuButtonLink link in links) {
			UIClickable clickable = link.button as UIClickable;
			if(clickable != null) clickable.onClicked += OnMenuButtonClicked;
		}
		if(backButton != null) backButton.onClicked += OnMenuBackButtonClicked;
	}
	
	protected virtual void UnRegisterEvents() {
		foreach(MenuButtonLink link in links) {
			UIClickable clickable = link.button as UIClickable;
			if(clickable != null) clickable.onClicked -= OnMenuButtonClicked;
		}
		if(backButton != null) backButton.onClicked -= OnMenuBackButtonClicked;
	}
	
	protected virtual void OnMenuButtonClicked(UIElement button) {
		foreach(MenuButtonLink link in links) {
			if(link.button == button && link.menu != null) {
				Push(link.menu);
				return;
			}
		}
	}
	
	/// <summary>
	/// The way back is used once; a menu nobody pushed stays where it is.
	/// </summary>
	protected virtual void OnMenuBackButtonClicked(UIElement button) {
		if(previousMenu != null) {
			UIMenu previous = previousMenu;
			previousMenu = null;
			Hide();
			previous.Show();
		}
	}
}
