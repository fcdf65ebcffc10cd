/*
 * LeaveBonus spawns the first bonus prefab at the object's position, flattened to y = 0. A big
 * boss pirate ship gets two more.
 */
using UnityEngine;

public class Goods : AObject {
	public float chanceFirstBox = 60f;
	public float chanceSecondBox = 30f;
	
	public GameObject[] bonuses;
	
	NewShip newShip;

	public void Awake() {
		newShip = GetComponent<NewShip>();
	}
	
	public void LeaveBonus(){
		if (bonuses.Length == 0)
			return;

		Vector3 pos = new Vector3(position.x, 0f, position.z);

		Instantiate(bonuses[0], pos, Quaternion.identity);

		if(newShip != null && newShip.bIsBigBossPirate) {
			// The two extra drops sit 25 units ahead of and behind the object along forward, using
			// the position without flattening y.
			pos = position + (forward * 25.0f);
			Instantiate(bonuses[0], pos, Quaternion.identity);
			pos = position + (forward * -25.0f);
			Instantiate(bonuses[0], pos, Quaternion.identity);
		}
	}
}
