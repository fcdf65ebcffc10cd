/*
 * An Arsenal subtype for the serpent whose Start and Update add nothing.
 */
using UnityEngine;

public class SerpentArsenal : Arsenal {

		void Start () {
	
	}
	
	void Update () {
	
	}
}
