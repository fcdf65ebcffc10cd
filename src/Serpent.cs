/*
 * Plays the linked entity's Serpent_Idle animation once the object starts.
 */
using UnityEngine;

public class Serpent : AObject
{
   	public Transform SerpentEntity;       

	void Start () {
        SerpentEntity.gameObject.animation.Play("Serpent_Idle");
	
	}
	
	void Update () {
	
	}	
	
}
