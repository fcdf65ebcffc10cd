/*
 * Nests an enum of material kinds, numbered from Ship at zero.
 */
using UnityEngine;

public class MaterialType {

	public enum Type
	{
		Ship = 0,
		Ground,
		GreanMeat,
		None,
	}
}
