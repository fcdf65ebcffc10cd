// Stand-in for the store plug-in's purchase restore (billing): nothing was paid for, so a restore reports no product.
using System.Collections.Generic;
using UnityEngine;

public static class Payment
{
	public delegate void RestoredDelegate(string productId, byte[] receipt);
	public delegate void RestoreFailedDelegate(string description);
	public delegate void RestoreFinishedDelegate();

	public static event RestoredDelegate Restored;
	public static event RestoreFailedDelegate RestoreFailed;
	public static event RestoreFinishedDelegate RestoreFinished;

	static readonly List<string> simulated = new List<string>();

	/// <summary>Asks the store for earlier purchases; the answer comes on a later frame.</summary>
	public static void restoreCompletedTransactions()
	{
		new GameObject("Payment").AddComponent<Answer>().frame = Time.frameCount;
	}

	/// <summary>For tests only: the next restore reports productId as bought. Nothing in the game calls it.</summary>
	public static void SimulateRestoredForTest(string productId)
	{
		simulated.Add(productId);
	}

	class Answer : MonoBehaviour
	{
		public int frame;

		void Update()
		{
			if (Time.frameCount == frame) return;
			string[] ids = simulated.ToArray();
			simulated.Clear();
			foreach (string id in ids)
				if (Restored != null) Restored(id, new byte[0]);
			if (RestoreFinished != null) RestoreFinished();
			Destroy(gameObject);
		}
	}
}
