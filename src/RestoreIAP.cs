/*
 * Handles one restore-purchases request on a temporary GameObject, which Create builds. Restore
 * subscribes to Payment's static restore events and starts the restore. The handlers forward each
 * restored product id, failure description or completion to the caller's callbacks. Close
 * unsubscribes and destroys the object.
 */
using UnityEngine;

public class RestoreIAP : MonoBehaviour
{
	public System.Action<RestoreIAP, string> onRestoreItem;
	public System.Action<RestoreIAP, string> onRestoreFailed;
	public System.Action<RestoreIAP> onRestoreFinished;

	public static RestoreIAP Create()
	{
		GameObject g = new GameObject("InAppPurchase");

		return g.AddComponent<RestoreIAP>();
	}

	public void Close()
	{
		// A new delegate over the same method and target compares equal, so these removals detach
		// the handlers that Restore added.
		Payment.Restored -= new Payment.RestoredDelegate(PaymentEvent_Restored);
		Payment.RestoreFailed -= new Payment.RestoreFailedDelegate(PaymentEvent_RestoreFailed);
		Payment.RestoreFinished -= new Payment.RestoreFinishedDelegate(PaymentEvent_RestoreFinished);
		
		Destroy(gameObject);
	}
	
	public void Restore()
	{
		// Calling Restore twice subscribes twice, and each event would then reach the callbacks
		// twice.
		Payment.Restored += new Payment.RestoredDelegate(PaymentEvent_Restored);
		Payment.RestoreFailed += new Payment.RestoreFailedDelegate(PaymentEvent_RestoreFailed);
		Payment.RestoreFinished += new Payment.RestoreFinishedDelegate(PaymentEvent_RestoreFinished);
		
		Payment.restoreCompletedTransactions();
	}

	private void PaymentEvent_Restored(string _ProductID, byte[] _Receipt)
	{
		if(onRestoreItem != null)
			onRestoreItem(this, _ProductID);
	}
	
	private void PaymentEvent_RestoreFailed(string _Description)
	{
		Debug.LogError("Restore failed: " + _Description);
		
		if(onRestoreFailed != null)
			onRestoreFailed(this, _Description);
	}
	
	private void PaymentEvent_RestoreFinished()
	{
		if(onRestoreFinished != null)
			onRestoreFinished(this);
	}
}
