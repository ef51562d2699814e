// Replacement of the NGUI UI toolkit: root, panels, grids, scroll views and scroll bars.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, ConstrainedOnMobiles }

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public bool fitWidth;
	public bool fitHeight = true;

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
	protected virtual void OnDestroy() { list.Remove(this); }
}

public class UIDrawCall
{
	public enum Clipping { None, ConstrainButDontClip }
}

public class UIPanel : UIRect
{
	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion = Vector4.zero;
	public Vector2 clipOffset = Vector2.zero;
}

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Vertical, Custom }

	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public float cellWidth = 200f;
	public System.Comparison<Transform> onCustomSort;
	bool mReposition;

	public bool repositionNow { get { return mReposition; } set { if (value) { mReposition = true; enabled = true; } } }

	// The active children, in the grid's sort order.
	public List<Transform> GetChildList()
	{
		List<Transform> l = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) l.Add(t);
		}
		if (sorting == Sorting.Vertical) l.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom && onCustomSort != null) l.Sort(onCustomSort);
		return l;
	}

	void Start() { Reposition(); }

	void Update() { if (mReposition) Reposition(); }

	// Puts the children in one row, cellWidth apart, shifted along it by the pivot.
	public void Reposition()
	{
		mReposition = false;
		List<Transform> l = GetChildList();
		float dx = Mathf.Lerp(0f, Mathf.Max(0, l.Count - 1) * cellWidth, NGUIMath.GetPivotOffset(pivot).x);
		for (int i = 0; i < l.Count; ++i)
			l[i].localPosition = new Vector3(cellWidth * i - dx, 0f, l[i].localPosition.z);
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
	bool mStartSet, mPressed, mDragStarted;
	Vector3 mStartPos;
	Vector2 mStartClip;
	UIPanel mPanel;

	UIPanel panel
	{
		get
		{
			if (mPanel == null) { UIPanel[] ps = GetComponents<UIPanel>(); if (ps.Length > 0) mPanel = ps[0]; }
			return mPanel;
		}
	}

	void Awake() { RememberStart(); }

	void RememberStart()
	{
		if (mStartSet) return;
		mStartSet = true;
		mStartPos = transform.localPosition;
		mStartClip = panel != null ? panel.clipOffset : Vector2.zero;
	}

	// The box around the widgets under the scroll view, in its own space.
	public Bounds bounds
	{
		get
		{
			UIWidget[] ws = GetComponentsInChildren<UIWidget>();
			bool any = false;
			Vector3 min = Vector3.zero, max = Vector3.zero;
			foreach (UIWidget w in ws)
			{
				Vector2 po = w.pivotOffset;
				float x0 = -po.x * w.width, y0 = -po.y * w.height;
				Vector3 a = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(x0, y0, 0f)));
				Vector3 b = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(x0 + w.width, y0 + w.height, 0f)));
				if (!any) { min = Vector3.Min(a, b); max = Vector3.Max(a, b); any = true; }
				else { min = Vector3.Min(min, Vector3.Min(a, b)); max = Vector3.Max(max, Vector3.Max(a, b)); }
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	// Moves the content by the given offset; the panel's clip region follows it.
	public void MoveRelative(Vector3 relative)
	{
		RememberStart();
		transform.localPosition += relative;
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
	}

	/// <summary>
	/// Unlike NGUI, which scrolls back to the top-left of the content, this restores the position
	/// and clip offset captured at Awake or at the first move.
	/// </summary>
	public void ResetPosition()
	{
		RememberStart();
		transform.localPosition = mStartPos;
		if (panel != null) panel.clipOffset = mStartClip;
	}

	// No spring motion is run here, so there is none to stop.
	public void DisableSpring() { }

	public void Press(bool pressed)
	{
		if (!enabled) return;
		mPressed = pressed;
		if (!pressed) mDragStarted = false;
	}

	public void Drag(Vector2 delta)
	{
		if (!enabled || !mPressed) return;
		if (!mDragStarted) { mDragStarted = true; if (onDragStarted != null) onDragStarted(); }
		MoveRelative(new Vector3(delta.x, delta.y, 0f));
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnPress(bool pressed) { if (scrollView != null && enabled) scrollView.Press(pressed); }
	void OnDrag(Vector2 delta) { if (scrollView != null && enabled) scrollView.Drag(delta); }
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
