/*
 * Wraps an in-app store purchase on its own GameObject: Buy passes a product id to a natively
 * linked store call, but in the Windows or macOS editor reports success at once. Results reach
 * callers through the onCanceled, onSuccess and onFailed delegates, each invoked only when set.
 */
using UnityEngine;
using System;

public class InAppPurchase : MonoBehaviour 
{
	public static InAppPurchase Create()
	{
		GameObject go = new GameObject("InAppPurchase");

		return go.AddComponent<InAppPurchase>();
	}

	public void Buy(string productId)
	{
		if(Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.OSXEditor)
		{
			this.Success(productId);
		}
		else
		{
			_storeBuy(productId);
		}
	}

	/// <summary>
	/// Passing true reports success without the store on any platform; false falls back to the
	/// normal Buy.
	/// </summary>
	public void Buy(string productId, bool bWillSucceed)
	{
		if(bWillSucceed)
			this.Success(productId);
		else
			Buy(productId);
	}

	public void Close()
	{
		if(Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.OSXEditor)
		{

		}
		else
		{
			_storeClose();
		}

		// Destroying the GameObject also removes this component, ending the purchase object.
		Destroy(gameObject);
	}
	
	public void Canceled(string e)
	{
		if(onCanceled != null)
		{
			onCanceled(this, e);
		}
	}
	
	public void Success(string e)
	{
		if(onSuccess != null)
		{
			onSuccess(this, e);
		}
	}
	
	public void Failed(string e)
	{
		if(onFailed != null)
		{
			onFailed(this, e);
		}
	}
	
	public System.Action<InAppPurchase, string> onCanceled;
	public System.Action<InAppPurchase, string> onSuccess;
	public System.Action<InAppPurchase, string> onFailed;
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	public extern static void _storeBuy(string productID);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	public extern static void _storeClose();
}
