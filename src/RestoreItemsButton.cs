/*
 * Plays a click sound and passes restoreButton clicks on to onRestore; each RegisterEvents call
 * adds another handler, so it must be paired with UnRegisterEvents.
 */
using UnityEngine;

public class RestoreItemsButton : MonoBehaviour 
{
	public 	UIButtonWelvitor 				restoreButton;
	public 	System.Action<RestoreItemsButton> 	onRestore;

	private void OnClicked(UIElement arg)
	{
        SoundManager.PlayOncePriority(SoundManager.Clip.Click);
        
		if(onRestore != null)
            onRestore(this);
	}

	public void RegisterEvents()
    {
		if(restoreButton != null)
			restoreButton.onClicked += OnClicked;        
    }
    
    public void UnRegisterEvents()
    {
		if(restoreButton != null)
        	restoreButton.onClicked -= OnClicked;  
    }
}
