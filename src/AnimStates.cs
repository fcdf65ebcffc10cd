/*
 * Serializable pairing of an animation clip with a serpent state.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimStates
{
	public AnimationClip animation;
	public SerpentStates state;
}
