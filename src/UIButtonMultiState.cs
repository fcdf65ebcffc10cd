using UnityEngine;

/// <summary>
/// Button with several looks side by side in the texture: state n shows the frame n widths right of the
/// first one.
/// </summary>
public class UIButtonMultiState : UIButtonWelvitor {
	
	private Rect firstFrame;
	
	public override void Init() {
		base.Init();
		firstFrame = uv;
	}
	
	public void ChangeState(int state) {
		uv = new Rect(firstFrame.x + firstFrame.width*state, firstFrame.y, firstFrame.width, firstFrame.height);
	}
}
