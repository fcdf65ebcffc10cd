/// <summary>
/// The store's item button: a BuyButton that StoreController hands its item.
/// </summary>
public class StoreButton : BuyButton
{
	public StoreItem item {
		set { Item = value; }
	}
}
