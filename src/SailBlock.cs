/*
 * An AObject subclass whose Start and Update bodies are empty.
 */
using UnityEngine;

public class SailBlock : AObject
{
	void Start ()
    {
	}
	
	void Update ()
    {
	}
}
