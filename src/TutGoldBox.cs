/*
 * Tutorial step that never reports completion through its own check.
 */
using UnityEngine;

public class TutGoldBox : TutorialTask
{

	public void Update()
	{
		
	}

	public override bool CheckComplete()
	{
		return false;
	}

	public override void Init(Tutorial parent)
	{
		base.Init(parent);
		
	}
}
