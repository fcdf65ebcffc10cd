// Replacement for the NGUI UI plug-in (2.x API): the widgets, panel, root, slider, grid, spring, tweens and helpers the game calls.
using UnityEngine;

/// <summary>Base of the drawn widgets. In NGUI 2.x a widget's size in pixels is its localScale.</summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>Puts the widget on whole pixels.</summary>
	public void MakePixelPerfect()
	{
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	/// <summary>0..1: how much of a filled sprite is drawn.</summary>
	public float fillAmount = 1f;

	public Vector2 relativeSize { get { return Vector2.one; } }
}

public class UITexture : UIWidget
{
	Material mMat;

	/// <summary>This widget's own material, so a tint changes this widget only.</summary>
	public Material material { get { if (mMat == null) mMat = new Material(); return mMat; } }

	public Texture mainTexture { get { return material.mainTexture; } set { material.mainTexture = value; } }
}

/// <summary>Draws the widgets under it; alpha fades them all.</summary>
public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	/// <summary>The height of the screen in UI units.</summary>
	public int activeHeight { get { return manualHeight; } }
}

/// <summary>Holds a 0..1 value; a change is sent to eventReceiver as functionName(value).</summary>
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (value == rawValue) return;
			rawValue = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, rawValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Lays the active children out in rows of maxPerLine (0: one line), cellWidth by cellHeight.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in transform)
		{
			if (hideInactive && !t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>While enabled, springs its object's local position to target, then turns itself off.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	float threshold;

	void OnEnable()
	{
		threshold = (target - transform.localPosition).magnitude * 0.005f;
	}

	void Update()
	{
		Vector3 p = Vector3.Lerp(transform.localPosition, target, 1f - (float)System.Math.Exp(-strength * RealTime.deltaTime));
		if ((target - p).magnitude <= threshold)
		{
			p = target;
			enabled = false;
		}
		transform.localPosition = p;
	}
}

/// <summary>Plays a tween over duration seconds of real time; at the end it turns off and sends callWhenFinished to eventReceiver.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor;
	float direction = 1f;

	void Update()
	{
		factor += direction * (duration > 0f ? 1f / duration : 1000f) * RealTime.deltaTime;
		bool done = duration == 0f || factor > 1f || factor < 0f;
		if (done) factor = Mathf.Clamp01(factor);
		Sample(factor);
		if (!done) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Plays toward the end (forward) or back toward the start, from where it is now.</summary>
	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public static class NGUITools
{
	/// <summary>Activates go, and its children too if none of them is active; deactivates go alone.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) return;
		foreach (Transform child in t)
			Activate(child);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		for (Transform t = go.transform.parent; t != null && comp == null; t = t.parent)
			comp = t.gameObject.GetComponent<T>();
		return comp;
	}

	/// <summary>The first camera whose cullingMask draws that layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType(typeof(Camera)))
			if ((cam.cullingMask & (1 << layer)) != 0) return cam;
		return null;
	}
}

public static class NGUIMath
{
	/// <summary>World bounds of the widgets under trans, each a unit square scaled by its transform.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		Vector3 min = trans.position, max = min;
		bool first = true;
		foreach (UIWidget w in trans.gameObject.GetComponentsInChildren<UIWidget>())
		{
			for (int i = 0; i < 4; i++)
			{
				Vector3 p = w.cachedTransform.TransformPoint(new Vector3((i & 1) - 0.5f, (i >> 1) - 0.5f, 0f));
				if (first) min = max = p;
				first = false;
				min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
				max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
			}
		}
		Bounds b = new Bounds();
		b.center = (min + max) * 0.5f;
		b.extents = (max - min) * 0.5f;
		return b;
	}
}

/// <summary>Time that timeScale does not slow: the frame's step of Time.realtimeSinceStartup.</summary>
public static class RealTime
{
	static int frame = -1;
	static float last, delta;

	public static float time { get { return Time.realtimeSinceStartup; } }

	/// <summary>0..1 s; 0 on a frame that follows one where nobody asked.</summary>
	public static float deltaTime
	{
		get
		{
			if (frame != Time.frameCount)
			{
				delta = frame == Time.frameCount - 1 ? Mathf.Clamp01(time - last) : 0f;
				frame = Time.frameCount;
				last = time;
			}
			return delta;
		}
	}
}
