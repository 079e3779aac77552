// Stand-in for the NGUI user-interface package: the widgets, layouts, buttons, tweens and helpers
// the game's scripts call. Widgets are anchored at their bottom-left corner; there is no rendering.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIWidget : MonoBehaviour
{
	public Vector2 localSize;
	public int depth;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize = 40;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public Color color = Color.white;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIFont : MonoBehaviour
{
}

public class UIDrawCall
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIPanel : MonoBehaviour
{
	public int depth;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	public UIDrawCall.Clipping clipping;
	public Vector2 clipSoftness;

	public Vector4 finalClipRegion
	{
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}
}

// The content is every active widget below the scroll view; the clip moves over it.
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public Bounds bounds
	{
		get
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0f), max = new Vector3(float.MinValue, float.MinValue, 0f);
			foreach (Transform child in transform) Measure(child, Matrix4x4.identity, ref min, ref max);
			return new Bounds(min, max);
		}
	}

	private static void Measure(Transform t, Matrix4x4 parentMatrix, ref Vector3 min, ref Vector3 max)
	{
		if (!t.gameObject.activeSelf) return;
		Matrix4x4 m = parentMatrix * Matrix4x4.TRS(t.localPosition, t.localRotation, t.localScale);
		UIWidget widget = t.GetComponent<UIWidget>();
		if (widget != null)
		{
			Vector3 low = m.MultiplyPoint3x4(Vector3.zero), high = m.MultiplyPoint3x4(widget.localSize);
			min = new Vector3(Math.Min(min.x, low.x), Math.Min(min.y, low.y), 0f);
			max = new Vector3(Math.Max(max.x, high.x), Math.Max(max.y, high.y), 0f);
		}
		foreach (Transform child in t) Measure(child, m, ref min, ref max);
	}

	// Bounds are measured on every read, so there is nothing to invalidate or move afterwards.
	public void InvalidateBounds() { }

	public void UpdatePosition() { }

	// 0 puts the clip at the left or top end of the content, 1 at the right or bottom end.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector4 clip = panel.baseClipRegion;
		float left = b.min.x + clip.z * 0.5f, right = b.max.x - clip.z * 0.5f;
		float bottom = b.min.y + clip.w * 0.5f, top = b.max.y - clip.w * 0.5f;
		panel.clipOffset = new Vector2(left + x * (right - left) - clip.x, top - y * (top - bottom) - clip.y);
	}
}

// Lays the children out one above the other by their widget height when asked, then reports.
public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public OnReposition onReposition;
	public bool repositionNow;

	private void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		float y = 0f;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(child.localPosition.x, y, 0f);
			UIWidget widget = child.GetComponent<UIWidget>();
			if (widget != null) y += widget.localSize.y;
		}
		if (onReposition != null) onReposition();
	}
}

// Lays the children out in cells, on start and when asked.
public class UIGrid : MonoBehaviour
{
	public float cellWidth;
	public float cellHeight;
	public bool repositionNow;

	private void Start() { Reposition(); }

	private void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	private void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(i * cellWidth, -i * cellHeight, 0f);
			i++;
		}
	}

	public int GetIndex(Transform child)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i) == child) return i;
		}
		return -1;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	// The child whose centre is nearest the centre of the scroll view's clip.
	public GameObject centeredObject
	{
		get
		{
			Transform view = transform;
			while (view.GetComponent<UIScrollView>() == null) view = view.parent;
			Vector4 clip = view.GetComponent<UIScrollView>().panel.finalClipRegion;
			GameObject nearest = null;
			float best = float.MaxValue;
			foreach (Transform child in transform)
			{
				UIWidget widget = child.GetComponent<UIWidget>();
				Vector3 centre = view.InverseTransformPoint(child.TransformPoint(widget != null ? widget.localSize * 0.5f : Vector2.zero));
				float distance = (centre.x - clip.x) * (centre.x - clip.x) + (centre.y - clip.y) * (centre.y - clip.y);
				if (distance < best)
				{
					best = distance;
					nearest = child.gameObject;
				}
			}
			return nearest;
		}
	}
}

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public object[] parameters;
	private Callback _callback;

	public EventDelegate() { }

	public EventDelegate(Callback call) { _callback = call; }

	public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
	{
		this.target = target;
		this.methodName = methodName;
		this.parameters = parameters;
	}

	public void Execute()
	{
		if (_callback != null) _callback();
		else if (target != null) Host.Call(target, methodName, parameters);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

// The host sends OnClick to a tapped button's object.
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

// The host sets these, then sends OnPress(bool) and OnDrag(Vector2) to the touched object.
public class UICamera : MonoBehaviour
{
	public static int currentTouchID = -1;
	public static Vector2 lastEventPosition;
}

public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Style style;
	public Method method;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	private float _factor;

	public void ResetToBeginning()
	{
		_factor = 0f;
		Sample(0f);
	}

	public void PlayForward() { enabled = true; }

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		onFinished.Add(del);
	}

	public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

	private void Update()
	{
		_factor = Math.Min(1f, _factor + (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / duration);
		Sample(_factor);
		if (_factor < 1f) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	protected virtual void Sample(float factor) { }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go) go.SetActive(state);
	}

	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }

	// Detaches a game object at once, so layouts no longer count it, and destroys it at frame end.
	public static void Destroy(Object obj)
	{
		GameObject go = obj as GameObject;
		if (go) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		return component != null ? component : go.AddComponent<T>();
	}
}
