/*
 * Flame that stays fixed ahead of its parent ship instead of flying. OnMoving pins it 20 units in
 * front at height 7.5. CheckCollision counts the hero as hit, with Ship material, when a point 40
 * units ahead lies within 40 of it. The falling and facing steps do nothing.
 */
using UnityEngine;
using System;

public class Flamethrower : Cannonball	
{
	protected override void CheckCollision ()
	{
		Vector3 radarPosition = parentTarget.transform.position;
		radarPosition += parentTarget.transform.forward *( 40.0f);
	
		
		Block block = Map.current.GetBlock(radarPosition);
		
		if (Scenario.current.heroShip != null) {
			ShipTarget target = Scenario.current.heroShip.target;
		
			if(target.Contains(radarPosition, 40)) {
				HitState hs = new HitState();
				hs.got = true;
				hs.material = MaterialType.Type.Ship;
				
				Implement(target, hs, radarPosition);
			}
		}
	}
	
	protected override void OnMoving (float deltaTime)
	{
		Vector3 localPos = parentTarget.transform.position;
		
		localPos += parentTarget.transform.forward *(20.0f);
		localPos.y = 7.5f; //!! hack for fixing of weapon height
		transform.position = localPos;
	}
	
	protected override void CheckGoDown (float deltaTime)
	{
	}
	
	protected override void GoDown ()
	{
	}

	protected override void UpdateDirection ()
	{
	}
}
