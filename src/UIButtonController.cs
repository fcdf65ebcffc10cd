/*
 * Moves a keyboard or gamepad selection among ButtonPress objects. Each frame the axis input
 * becomes a direction, and Update picks the nearest button lying within 45 degrees of that
 * direction from the current one. The object survives scene loads. After one step the selection
 * locks until the stick returns near the center, so holding a direction moves only one button.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonController : MonoBehaviour 
{
	private UserInput input;
	private List<ButtonPress> buttons;
	private int currentIndex;
	/// <summary>
	/// Set after a move and cleared once the input magnitude drops to 0.1 or below.
	/// </summary>
	private bool lockSelect;
	
	void Awake()
	{
		input = new UserInput();
		DontDestroyOnLoad(this.gameObject);
	}
	
	void OnLevelWasLoaded(int level)
	{
	}
	
	void Update()
	{
		ReadInput();
		
		if(buttons!=null && input.HasMovement && !lockSelect)
		{
			int nextIndex = -1;
			for(int i=0;i<buttons.Count;i++)
			{
				if(currentIndex!=i)
				{
					Vector3 dir = buttons[i].transform.position - buttons[currentIndex].transform.position;
					// Example: with the stick pointing right (1,0,0), a button 2 units right and
					// 0.5 up is about 14 degrees off and qualifies, while one straight up at 90
					// degrees does not.
					if(Vector3.Angle(dir,input.SelectDirection)<45f)
					{
						// Among the qualifying buttons, the one closest to the current button
						// wins.
						if(nextIndex<0 || 
							Vector3.Distance(buttons[i].transform.position, buttons[currentIndex].transform.position)<
							Vector3.Distance(buttons[nextIndex].transform.position, buttons[currentIndex].transform.position))
						{
							nextIndex = i;	
						}
					}
				}
			}
			
			if(nextIndex>=0)
			{
				currentIndex = nextIndex;
				lockSelect = true;
			}
			Debug.Log("Selected button: "+buttons[currentIndex].name);
		}
		else if(lockSelect && !input.HasMovement)
		{
			lockSelect = false;
		}
		
		// Cleared after every frame so that stale axis values never carry over.
		ReleaseInput();
	}
	
	private void ReadInput()
	{
		input.SelectDirection = Vector3.right*Input.GetAxis("Horizontal") + Vector3.up*Input.GetAxis("Vertical");
	}
	
	private void ReleaseInput()
	{
		input.Reset();	
	}
	
	private class UserInput
	{
		public UserInput() { Reset(); }
		public Vector3  SelectDirection { get; set; }
		/// <summary>
		/// Dead zone: axis magnitudes of 0.1 or less count as no input.
		/// </summary>
		public bool HasMovement { get { return SelectDirection.magnitude>0.1f; } }
		
		public void Reset()
		{
			SelectDirection = Vector3.zero;
		}
	}
	
}
