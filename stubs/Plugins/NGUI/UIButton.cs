// Replacement for the NGUI UI library's UIButton, written from the game's callers: UIButtonColor plus the
// enabled state (which also switches the collider, as NGUI does) and the normal sprite of a sprite target;
// onClick holds the callbacks a scene wires in the inspector, run on OnClick while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	protected UISprite mSprite;
	protected string mNormalSprite;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}

	/// <summary>Enabled and with an enabled collider; setting it switches the collider and the Disabled state.</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
				foreach (UIButton b in GetComponents<UIButton>()) b.SetState(value ? State.Normal : State.Disabled, false);
			}
			else enabled = value;
		}
	}

	/// <summary>Sprite shown in the Normal state; set at once when the button is in that state.</summary>
	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && mNormalSprite == null) mNormalSprite = mSprite.spriteName;
	}

	protected override void OnEnable()
	{
		if (!mInitDone) return;
		if (isEnabled) OnHover(UICamera.hoveredObject == gameObject);
		else SetState(State.Disabled, true);
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (mSprite != null && (state == State.Normal || state == State.Hover) && !string.IsNullOrEmpty(mNormalSprite))
			mSprite.spriteName = mNormalSprite;
	}
}
