/*
 * Two-press purchase button: the first press, if the player has at least the item's coin price,
 * shows the confirm text and returns the other BuyButtons to their buy text, so only one waits for
 * confirmation at a time. The second press subtracts the price, applies the item and resets.
 * Enabling the object always restarts at the buy step.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour 
{
	private enum State {
		Buy = 0,
		Confirm = 1
	};
	
	public string buyText;
	public string confirmText;

	private UILabel label;
	
	private State state;
	
	private BuyButton[] otherButtons; 
	
	private BoxCollider boxCollider;
	
	private StoreItem item;
	
	public StoreItem Item {
		set{item = value;}
	}
	
	public BuyButton ()
	{
		
	}	
	
	private void Awake()
	{
		label = GetComponentInChildren<UILabel>();
		
		if(label == null)
			Debug.LogWarning(name + " cannot find UILabel in children");
		
		boxCollider = collider as BoxCollider;
		if(boxCollider == null)		
			Debug.LogWarning(name + " doesn't have boxcollider attached");
	}
	
	private void Start()
	{
		// Gathers the BuyButtons present when this starts, including this one, which ResetOthers
		// then skips.
		otherButtons = FindObjectsOfType(typeof(BuyButton)) as BuyButton[];
		if(otherButtons == null)
			Debug.LogWarning(name + " cannot find other BuyButtons");
	}
	
	private void OnEnable()
	{
		// Awake has already cached the label by the time this runs, so Reset can write to it.
		Reset();
	}
	
	private void OnPress(bool onPress)
	{
		if(onPress){			
			
			if(item != null)
			{
				//reset/activate
				if(state.Equals(State.Buy))			
				{
					//buys item if enough coins
					if(Profile.PlayerGoldAmount >= item.CoinPrice)				
					{
						
						AskConfirm();
						ResetOthers();
					}
				} else {
						
					//buys item 
					Profile.PlayerGoldAmount -= item.CoinPrice;
					item.Use();
					
					Reset();

					SecurePlayerPrefs.ForceReleaseTempFile();
				}
			}
			
			Debug.Log(name+ " pressed");
		}

	}
	
	public void Reset()
	{
		state = State.Buy;
		label.text = buyText;
	}
	
	public void AskConfirm()
	{
		state = State.Confirm;
		label.text = confirmText;
	}
	
	private void ResetOthers()
	{
		foreach(BuyButton button in otherButtons)
		{
			if(button != this)
			{
				button.Reset();
			}
		}
	}
}
