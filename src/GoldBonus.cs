/*
 * Gold pickup holding an amount set by Init, which also lifts a position below -1 up to y = 0.
 * Taking it puts the gold into the scenario's chest, with effect and sound only when the amount is
 * nonzero. Timing out passes the amount to GoldOut instead.
 */
using UnityEngine;

public class GoldBonus : Bonus {

	private const string MESSAGE_GOLD = "str_text_GOLD";

	private int gold;

	public void Init(int arg) {
		gold = arg;
		Vector3 pos = transform.position;
		if(pos.y < -1f) {
			pos.y = 0;
			transform.position = pos;
		}
	}

	string TookGoldMsg = "Good work. The gold is now rescued.";
	protected override void OnTaking() {
		if (scores != null) {
			scores.SetScores();
		}

		if (gold != 0) {
			if (takeEffect != null) {
				Utils.NewInstantiate(takeEffect, takeEffect, new Vector3(position.x, 0.1f, position.z), Quaternion.identity);
			}
			Scenario.current.goldChest.Put(gold);
			SoundManager.PlayOnce(SoundManager.Clip.GoldBox);
		}
		Destroy();
	}

	protected override void OnTimeOut() {
		Scenario.current.goldChest.GoldOut(gold);
		Destroy ();
	}
}
