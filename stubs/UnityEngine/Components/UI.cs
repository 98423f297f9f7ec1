// Stand-in for the engine's UnityEngine.UI (Graphic, MaskableGraphic, Image, Text, Selectable, Button, Slider,
// CanvasScaler) and TextAnchor, written from the game's callers. Nothing is drawn: plain state; cross-fades run
// on the loop's EngineTick and show in canvasRenderer (as in the engine, they leave Graphic.color alone).
// A Button is tapped through a BoxCollider on its object standing for its rect.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		LowerLeft, LowerCenter, LowerRight
	}

	/// <summary>The tint a Graphic is drawn with; cross-fades change it (a plain object in the stand-in).</summary>
	public sealed class CanvasRenderer
	{
		private Color _color = Color.white;

		public Color GetColor() { return _color; }
		public void SetColor(Color color) { _color = color; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		private CanvasRenderer _canvas = new CanvasRenderer();
		private Color _fadeFrom, _fadeTo;
		private float _fadeDuration, _fadeElapsed;
		private bool _fading, _fadeUnscaled;
		private int _ownerId;

		protected Graphic()
		{
			_ownerId = GetInstanceID();
		}

		// An Instantiate copy gets its own canvas renderer, with the same tint, and no fade running.
		private CanvasRenderer _canvasRenderer
		{
			get
			{
				if (_ownerId != GetInstanceID())
				{
					_ownerId = GetInstanceID();
					CanvasRenderer copy = new CanvasRenderer();
					copy.SetColor(_canvas.GetColor());
					_canvas = copy;
					_fading = false;
				}
				return _canvas;
			}
		}

		public Color color { get; set; } = Color.white;
		public virtual Material material { get; set; }

		public RectTransform rectTransform
		{
			get
			{
				RectTransform rt = GetComponent<RectTransform>();
				if (rt == null)
					rt = transform as RectTransform;
				return rt;
			}
		}

		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			Color from = _canvasRenderer.GetColor();
			Color to = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, from.a);
			StartFade(from, to, duration, ignoreTimeScale);
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color from = _canvasRenderer.GetColor();
			StartFade(from, new Color(from.r, from.g, from.b, alpha), duration, ignoreTimeScale);
		}

		private void StartFade(Color from, Color to, float duration, bool unscaled)
		{
			if (duration <= 0f)
			{
				_fading = false;
				_canvasRenderer.SetColor(to);
				return;
			}
			_fadeFrom = from;
			_fadeTo = to;
			_fadeDuration = duration;
			_fadeElapsed = 0f;
			_fadeUnscaled = unscaled;
			_fading = true;
		}

		protected internal override void EngineTick()
		{
			if (_canvasRenderer == null || !_fading)
				return;
			_fadeElapsed += _fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = Mathf.Clamp01(_fadeElapsed / _fadeDuration);
			_canvasRenderer.SetColor(Color.Lerp(_fadeFrom, _fadeTo, t));
			if (t >= 1f)
				_fading = false;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		private float _fillAmount = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return _fillAmount; }
			set { _fillAmount = Mathf.Clamp01(value); }
		}
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		private ButtonClickedEvent _onClick = new ButtonClickedEvent();
		private int _ownerId;

		public Button()
		{
			_ownerId = GetInstanceID();
		}

		/// <summary>Runtime listeners are not copied by Instantiate (as in the engine).</summary>
		public ButtonClickedEvent onClick
		{
			get
			{
				if (_ownerId != GetInstanceID())
				{
					_ownerId = GetInstanceID();
					_onClick = new ButtonClickedEvent();
				}
				return _onClick;
			}
			set
			{
				_ownerId = GetInstanceID();
				_onClick = value;
			}
		}

		/// <summary>The engine's UI raycast, plainly: a release of mouse button 0 over the button's box clicks it. A
		/// BoxCollider on its object stands for its rect; its enabled flag is not read (the UI uses no physics).</summary>
		protected internal override void EngineTick()
		{
			Collider box = GetComponent<Collider>();
			if (!Input.GetMouseButtonUp(0) || !interactable || box == null) return;
			foreach (Camera cam in Camera.allCameras)
			{
				RaycastHit hit = new RaycastHit();
				if ((cam.cullingMask & (1 << gameObject.layer)) != 0 && Physics.HitBox(box, cam.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, ref hit))
				{
					onClick.Invoke();
					return;
				}
			}
		}
	}

	public class Slider : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

		public class SliderEvent : UnityEvent<float> { }

		private float _value;
		private SliderEvent _onValueChanged = new SliderEvent();
		private int _ownerId;

		public Slider()
		{
			_ownerId = GetInstanceID();
		}

		public Direction direction { get; set; }
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;

		public float value
		{
			get { return _value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == _value)
					return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}

		/// <summary>Runtime listeners are not copied by Instantiate (as in the engine).</summary>
		public SliderEvent onValueChanged
		{
			get
			{
				if (_ownerId != GetInstanceID())
				{
					_ownerId = GetInstanceID();
					_onValueChanged = new SliderEvent();
				}
				return _onValueChanged;
			}
			set
			{
				_ownerId = GetInstanceID();
				_onValueChanged = value;
			}
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public float scaleFactor { get; set; } = 1f;
	}
}
