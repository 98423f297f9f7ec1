// Replacement for the NGUI UI library's UIButtonColor, written from the game's callers: tints the target widget
// with the default / hover / pressed / disabled color as UICamera sends OnHover and OnPress.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public float duration = 0.2f;

	protected Color mDefaultColor = Color.white;
	protected bool mInitDone;
	protected State mState = State.Normal;
	protected UIWidget mWidget;

	/// <summary>Color of the Normal state; setting it re-applies the current state.</summary>
	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			State st = mState;
			mState = State.Disabled;
			SetState(st, false);
		}
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		// Only a UIWidget on the target is read and tinted in this stub; a target without one
		// keeps white as its default color. NGUI also reads and tints a Renderer's material or a
		// Light, and clears tweenTarget when it finds none.
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void Start()
	{
		if (!mInitDone) OnInit();
		if (!isEnabled) SetState(State.Disabled, true);
	}

	protected virtual void OnEnable()
	{
		if (mInitDone) OnHover(UICamera.hoveredObject == gameObject);
	}

	protected virtual void OnDisable()
	{
		if (mInitDone && tweenTarget != null) SetState(State.Normal, true);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		if (tweenTarget != null) SetState(isOver ? State.Hover : State.Normal, false);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		if (tweenTarget == null) return;
		if (isPressed) SetState(State.Pressed, false);
		else SetState(UICamera.hoveredObject == gameObject ? State.Hover : State.Normal, false);
	}

	/// <summary>Moves to a state; the color fades over duration unless instant.</summary>
	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		if (mState == state) return;
		mState = state;
		Color c = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor;
		if (tweenTarget == null) return;
		if (instant || duration <= 0f)
		{
			TweenColor tc = tweenTarget.GetComponent<TweenColor>();
			if (tc != null) { tc.to = c; tc.enabled = false; }
			if (mWidget != null) mWidget.color = c;
		}
		else TweenColor.Begin(tweenTarget, duration, c);
	}
}
