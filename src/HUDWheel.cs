/*
 * Runs an on-screen joystick: touch pad events move the wheel knob inside the pad and report the
 * clamped offset plus a spin direction to listeners. Start picks sizes by aspect ratio and records
 * the knob's rest position. The touch angle is kept between moves so that circular strokes can be
 * detected.
 */
using System;
using UnityEngine;

public class HUDWheel : MonoBehaviour
{
    public UILayer WheelMove;
    /// <summary>
    /// Spin sign of the current stroke: -1, 0 or 1.
    /// </summary>
    private int dir                      = 0;
    private Vector3 originalPos          = Vector3.zero;
    private float prevAngle              = 0f;
    /// <summary>
    /// Rotation summed while the sign stays the same; reset to the latest step when the sign flips.
    /// </summary>
    private float rotateAngle            = 0f;
    private bool bMayMove                = true;
    
    public event Action onTouchBegan;
    public event Action<Vector2, int> onTouchMoved;
    public event Action onTouchEnded;

    public float AlphaOnTouch            = 0.3f;

    public UITouchPad touchPad           = null;
    public UIView wheel                  = null;
    public UIView background             = null;

	private Transform wheelTransform;

    private float wheelSize;

    private Vector2 iPhoneWheelSize        = new Vector2(0.2953125f, 0.2953125f);
    private Vector2 iPhoneTouchPadSize     = new Vector2(1.18125f, 1.18125f);
    private Vector2 iPadWheelSize          = new Vector2(0.16875f, 0.16875f);
    private Vector2 iPadTouchPadSize       = new Vector2(0.675f, 0.675f);
    private Vector2 iPadBgSize             = new Vector2(0.5f, 0.5f);
    private Vector2 iPhoneBgSize           = new Vector2(0.75f, 0.75f);
    public bool MayMove
    {
        get
        {
            return bMayMove;
        }

        set
        {
            bMayMove = value;
        }
    }

	/// <summary>
	/// wheelSize is the knob width later used to clamp how far the knob can travel.
	/// </summary>
	void Start()
	{
        bool isPhone = Utils.IsPhoneAspectRatio();
		RegisterEvents();
		
		if (wheel != null)
		{
			wheelTransform = wheel.gameObject.transform;
            if (isPhone)
            {
                wheel.size = iPhoneWheelSize;
                touchPad.size = iPhoneTouchPadSize;
                background.size = iPhoneBgSize;
            }
            else
            {
                wheel.size = iPadWheelSize;
                touchPad.size = iPadTouchPadSize;
                background.size = iPadBgSize;
            }

            wheelSize = wheel.size.x;
		}
		
        originalPos = wheelTransform.localPosition;
	}

	private void OnTouchBegan(UITouchPad obj, Vector2 vector)
	{
		// Turns the touch vector into a 0 to 360 angle measured from up: (1,0) gives 90 and (-1,0)
		// gives 270.
		prevAngle = Vector2.Angle(Vector2.up, vector);
		prevAngle = vector.x >= 0f ? prevAngle : 360f - prevAngle; 
		
		dir = 0;
		
		if (onTouchBegan != null)
		{
			onTouchBegan();
		}
	}

	/// <summary>
	/// Acts only when this object has a MeshRenderer; both it and the wheel then take alpha
	/// AlphaOnTouch.
	/// </summary>
	public void MakeLessVisible()
	{
		Renderer meshRenderer = GetComponent<MeshRenderer> ();
		if (meshRenderer != null)
		{
			Color newColor = new Color(1.0f, 1.0f, 1.0f, AlphaOnTouch);
			meshRenderer.material.color = newColor;
			wheel.renderer.material.color = newColor;

		}
	}

	public void MakeVisible()
	{
		Renderer meshRenderer = GetComponent<MeshRenderer> ();
		if (meshRenderer != null)
		{
			Color newColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			meshRenderer.material.color = newColor;
			wheel.renderer.material.color = newColor;
		}

	}

	private void OnTouchMoved(UITouchPad obj, Vector2 vector)
	{
        if (MayMove && Options.joystick)
        {
            float angle = Vector2.Angle(Vector2.up, vector);
            angle = vector.x >= 0f ? angle : 360f - angle;

            // DeltaAngle takes the short way round, so going from 350 to 10 gives +20 rather than
            // -340.
            float rotation = Mathf.DeltaAngle(prevAngle, angle);
            var newDir = rotation == 0f ? dir : (int)Mathf.Sign(rotation);
            if (newDir != dir)
            {
                rotateAngle = rotation;
            }
            else
            {
                rotateAngle += rotation;
            }

            dir = newDir;
            // The reported direction stays 0 until more than half a turn has been summed in one
            // direction.
            newDir = Mathf.Abs(rotateAngle) > 180f ? newDir : 0;

            prevAngle = angle;


            // Travel is the touch offset times 1.8, clamped to half the pad width minus the knob
            // width. On a phone that limit is 0.590625 - 0.2953125 = 0.2953125.
            vector.x *= 0.9f * 2f;
            vector.y *= 0.9f * 2f;

            float maxMagnitude = obj.size.x / 2 - wheelSize;
            float magnitude = vector.magnitude;
            if (magnitude > maxMagnitude)
            {
                vector *= maxMagnitude / magnitude;
            }

            wheelTransform.localPosition = originalPos + new Vector3(vector.x, vector.y, 0);

            if (onTouchMoved != null)
            {
                onTouchMoved(vector, newDir);
            }
        }
	}

	/// <summary>
	/// Snaps the knob back and clears the direction even when MayMove is false.
	/// </summary>
	private void OnTouchEnded(UIElement elem, Vector2 pos)
	{
		dir = 0;
		
		wheelTransform.localPosition = originalPos;

		if (onTouchEnded != null)
		{
			onTouchEnded();
		}
	}

	private void RegisterEvents()
	{
		touchPad.onTouchBegan += OnTouchBegan;
		touchPad.onTouchMoved += OnTouchMoved;
		touchPad.onTouchEnded += OnTouchEnded;
	}
}
