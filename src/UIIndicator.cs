using UnityEngine;

/// <summary>
/// Image with several states side by side in the texture, like UIButtonMultiState but not clickable.
/// </summary>
public class UIIndicator : UIView {
	
	private Rect firstFrame;
	
	public override void Init() {
		base.Init();
		firstFrame = uv;
	}
	
	public void ChangeState(int state) {
		uv = new Rect(firstFrame.x + firstFrame.width*state, firstFrame.y, firstFrame.width, firstFrame.height);
	}
}
