/*
 * Slides a list of NGUI widgets between their layout positions and a spot near the closest screen
 * edge. Start stores each element's current local position as its TweenPosition target and a
 * computed hide position as its source, then calls ToggleUI, which plays every tween in the
 * direction held by the shared forward flag and flips it. Each element needs a TweenPosition
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestUIController : MonoBehaviour {

    public List<GameObject> MovingUIElements;

    /// <summary>
    /// Starts true, so the toggle in Start plays forward, from hide position to layout position.
    /// </summary>
    bool forward = true;

	// Use this for initialization
	void Start () {
        foreach (var element in MovingUIElements) {
            element.GetComponent<TweenPosition>().from = findClosestHidePosition(element);
            element.GetComponent<TweenPosition>().to = element.transform.localPosition;
        }
        ToggleUI();
	}

    Vector3 findClosestHidePosition(GameObject go)
    {
        UIRoot activeRoot = GameObject.Find("UI Root (2D)").GetComponent<UIRoot>();
        Camera cam = NGUITools.FindCameraForLayer(8);
        // Scales pixels to the root's units, e.g. activeHeight 720 on a 1440-pixel screen gives
        // 0.5, so a 2560 width becomes 1280.
        float pixelSizeAdjustment = activeRoot.activeHeight / (float)Screen.height;
        float screenWidth = Mathf.Ceil(Screen.width * pixelSizeAdjustment);
        float screenHeight = Mathf.Ceil(Screen.height * pixelSizeAdjustment);

        Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(go.transform);

        Vector3 objectScreenPos = cam.WorldToScreenPoint(bounds.center);
        Vector3 moveTo = Vector3.zero;

        // Distances from the widget's center to the left, top, right and bottom edges; the
        // smallest picks the edge.
        float left = Mathf.Abs(objectScreenPos.x);
        float up = Mathf.Abs(screenHeight - objectScreenPos.y);
        float right = Mathf.Abs(objectScreenPos.x - screenWidth);
        float down = Mathf.Abs(objectScreenPos.y);
        
        float min = Mathf.Min(new float[] {left, up, right, down});

        // On ties a later check overwrites moveTo, so down beats up, which beats right and left.
        if (min == left ) {
            Vector3 local = cam.ScreenToWorldPoint(objectScreenPos + new Vector3(-left,0,0));
            moveTo = go.transform.InverseTransformPoint(bounds.center + local);
		}
        if (min == right) {
            Vector3 local = cam.ScreenToWorldPoint(objectScreenPos + new Vector3(right,0,0));
            moveTo = go.transform.InverseTransformPoint(bounds.center + local);
        }
        if (min == up) {
            Vector3 local = objectScreenPos + new Vector3(0,up,0);
            Vector3 local2 = cam.ScreenToWorldPoint(local);
            moveTo = go.transform.InverseTransformPoint(bounds.center + local2);
		}
        if (min == down) {
            Vector3 local = cam.ScreenToWorldPoint(objectScreenPos + new Vector3(0,-down,0));
            moveTo = go.transform.InverseTransformPoint(bounds.center + local);
        }
        return moveTo;
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void ToggleUI()
    {
        playTweens();
        // Flipped after playing so the next call runs the tweens the other way.
        forward = !forward;
    }

    void playTweens()
    {
        foreach (var element in MovingUIElements) {
            element.GetComponent<TweenPosition>().Play(forward);
        }
    }

    public void OnButtonInPlace()
    {
        Debug.Log("Button Tween Complete!");
    }
}
