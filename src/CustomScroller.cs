/*
 * Steps a SpringPanel between panels with the mouse wheel: scrolling up aims at the previous panel
 * and scrolling down at the next, clamped to the ends of the list. Each frame the wheel is read
 * first. Then, only if the index changed, the spring is aimed at that panel's negated local
 * position and enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomScroller : MonoBehaviour {
	
	public List<Transform> panels;
	
	private SpringPanel springPanel;
	
	private int target = 0;
	private int previousTarget = 0;
	
	// Use this for initialization
	void Start () {
	    springPanel = GetComponent<SpringPanel>();
	    
	    if(springPanel == null) {
	        Debug.LogWarning(name + " doesn't have SpringPanel attached");                
	    }
	}
	
	void Update () {
	    ReadMouseScroll();
	    ChangeTarget();
	} 
	
	void ReadMouseScroll() {
	    float d = Input.GetAxis("Mouse ScrollWheel");        
	    if(d > 0f) {
	        
	        FixCurrentTarget();
	
	        target--;
	        if(target < 0) {
	            target = 0;        
	        }       
	    } else if(d < 0f) {
	        
	        FixCurrentTarget();
	        
	        target++;
	        if(target >= panels.Count) {
	            target = panels.Count - 1;        
	        }
	    }        
	}
	
	void ChangeTarget() {
	    if(previousTarget != target) {
	        springPanel.target = -panels[target].transform.localPosition;
	        springPanel.enabled = true;
	        previousTarget = target;           
	    }
	}
	
	void FixCurrentTarget() {        
	    for(int i = 0; i < panels.Count; i++) {
	        // An exact Vector3 comparison resyncs the index to the panel the spring already aims
	        // at; if none matches, the index is kept.
	        if(springPanel.target == -panels[i].transform.localPosition) {
	            target = i;    
	        }
	    }
	}
	

}
