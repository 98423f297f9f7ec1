// Replacement for the NGUI UI library's UIDragDropItem, written from the game's callers: reacts to UICamera's
// OnDragStart / OnDrag / OnDragEnd messages, optionally dragging a clone, and drops onto UICamera.hoveredObject.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	/// <summary>Drag a copy (destroyed on release) instead of the object itself.</summary>
	public bool cloneOnDrag = false;

	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	bool mDragging;

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
	}

	protected void OnDragStart()
	{
		if (!enabled || mDragging) return;
		if (mTrans == null) Start();
		if (cloneOnDrag)
		{
			GameObject clone = NGUITools.AddChild(mTrans.parent != null ? mTrans.parent.gameObject : null, gameObject);
			clone.transform.localPosition = mTrans.localPosition;
			clone.transform.localRotation = mTrans.localRotation;
			clone.transform.localScale = mTrans.localScale;
			if (UICamera.currentTouch != null) UICamera.currentTouch.dragged = clone;
			UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
			item.Start();
			item.mDragging = true;
			item.OnDragDropStart(gameObject);
		}
		else
		{
			mDragging = true;
			OnDragDropStart(gameObject);
		}
	}

	protected void OnDrag(Vector2 delta)
	{
		if (!enabled || !mDragging) return;
		OnDragDropMove(new Vector3(delta.x, delta.y, 0f));
	}

	protected void OnDragEnd()
	{
		if (!enabled || !mDragging) return;
		mDragging = false;
		OnDragDropRelease(UICamera.hoveredObject);
	}

	/// <summary>The drag began; clonedFrom is the original object (this object itself when not cloning).
	/// Turns the collider off so the pointer finds what lies under the dragged item.</summary>
	protected virtual void OnDragDropStart(GameObject clonedFrom)
	{
		if (mCollider != null) mCollider.enabled = false;
		mParent = mTrans.parent;
		Vector3 pos = mTrans.localPosition;
		pos.z = 0f;
		mTrans.localPosition = pos;
		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp != null) tp.enabled = false;
	}

	protected virtual void OnDragDropMove(Vector3 delta)
	{
		mTrans.localPosition += delta;
	}

	/// <summary>Dropped on surface (may be null). A clone is destroyed; the object itself moves under the
	/// UIDragDropContainer of the surface, or back under its old parent.</summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (cloneOnDrag) { NGUITools.Destroy(gameObject); return; }
		if (mCollider != null) mCollider.enabled = true;
		UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
		if (container != null)
		{
			mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
			Vector3 pos = mTrans.localPosition;
			pos.z = 0f;
			mTrans.localPosition = pos;
		}
		else mTrans.parent = mParent;
		mParent = mTrans.parent;
		UIGrid grid = mParent != null ? NGUITools.FindInParents<UIGrid>(mParent.gameObject) : null;
		if (grid != null) grid.repositionNow = true;
	}
}
