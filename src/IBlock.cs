/*
 * Contract for a block that reports walkability and computes a float cost.
 */
using UnityEngine;

public interface IBlock{

	bool IsWalkable {get;}
	float CalculateCost();
}
