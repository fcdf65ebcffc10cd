/*
 * Base class for tutorial steps: a subclass fills the three screen messages, Init shows them on
 * the parent's pause screen and hides the highlight views, and completion is read through
 * GetIsCompleted or an overridden CheckComplete. A shared animation plays highlightImages on one
 * or two views, holds the last frame, and can be replayed through RenewLoop.
 */
using UnityEngine;

public class TutorialTask : MonoBehaviour
{
	// Text stored in task
	protected float HighlightTime;
	protected string ScreenMessage;
	protected string ScreenMessageLine2;
	protected string ScreenMessageLine3;

	protected Tutorial TutorialParent;
	protected bool bIsCompleted = false;
	
	protected bool bTexLooped;
	
	public Texture[] highlightImages;
	
	public UIView highlightView;
    public UIView highlightView2;
    
	protected int texIndex;
	 
	public float SwitchOnTime = 0.1f; // How long to switch images
	protected float TotalHighlightTime = 2f;

	public bool GetIsCompleted()
	{
		return bIsCompleted;
	}

	public void TaskCompleted()
	{
		bIsCompleted = true;
	}

	void Awake()
	{



	}

	public virtual bool CheckComplete()
	{
		return false;
	}

	public virtual void Init(Tutorial parent)
	{
        if(highlightView != null)
        highlightView.show = false;
        if (highlightView2 != null)
            highlightView2.show = false;

		TutorialParent = parent;
		parent.SetPauseText(ScreenMessage, ScreenMessageLine2, ScreenMessageLine3);
	}

    protected virtual void RenewLoop()
    {
        if (bTexLooped)
        {
            // HighlightTime grows by the fixed timestep per call, so it tracks seconds only when
            // called once per physics step.
            HighlightTime += Time.fixedDeltaTime;
        }

        // After TotalHighlightTime, 2 s by default, texIndex returns to 0 so a still-running
        // invoke replays the images.
        if (HighlightTime >= TotalHighlightTime)
        {
            texIndex = 0;

            bTexLooped = false;
            HighlightTime = 0;
        }
    }

	// Changes the graphic that helps guide the player through tutorial
    protected virtual void StartHighlight()
    {
        // After 1 s each image lasts 0.04 s: ten images take 0.4 s.
        InvokeRepeating("HighlightGraphics", 1.0f, .04f);
    }

    protected virtual void EndHighlight()
    {
        CancelInvoke("HighlightGraphics");
		
		if (highlightView != null)
		{
			highlightView.show = false;
		}
    }

    protected virtual void EndHighlight2()
    {
        // Cancels the same repeating call as EndHighlight but hides only the second view.
        CancelInvoke("HighlightGraphics");
		
		if (highlightView2 != null)
		{
			highlightView2.show = false;
		}
    }

	protected virtual void HighlightGraphics()
    {
		if (texIndex < highlightImages.Length)
		{
			if (highlightView != null)
			{
				highlightView.show = true;
			}
            if (highlightView2 != null)
            {
                highlightView2.show = true;
            }

			if (highlightView != null)
			{
            	highlightView.meshRenderer.material.mainTexture = highlightImages[texIndex];
			}
            if (highlightView2 != null)
            {
                highlightView2.meshRenderer.material.mainTexture = highlightImages[texIndex];
            }
		}
        ++texIndex;

        if (texIndex >= highlightImages.Length)
        {
			// Clamping keeps the index at the end, so later calls leave the last image up until
			// RenewLoop resets it.
			texIndex = highlightImages.Length;
			bTexLooped = true;
        }
    }
}
