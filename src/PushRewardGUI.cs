/*
 * Shows a modal gem reward popup and animates it through a fixed sequence. ShowAward activates the
 * object, stores the gem count and runs ShowAwardCoroutine, which fades in a dark panel, grows the
 * background, waits for a tap, pops the gem with shake, sound, particles and a count-up, waits for
 * another tap, shrinks the menu, re-enables scene inputs and hides itself. Awake captures the
 * authored colours and gem position that the animations blend from and restore to, then hides the
 * object. Update reads _shakeEnabled, which MotherGemPop sets, and CountGems reads _gemsToAward,
 * set by ShowAward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PushRewardGUI : InstancedMonoBehaviour<PushRewardGUI>
{
	[SerializeField]
	private AnimationCurve _animCurveBackground;
	[SerializeField]
	private Sprite[] _partSprites;
	[SerializeField]
	private GameObject _wrapPartPrefab;
	[SerializeField]
	private Text _gemText;
	[SerializeField]
	private Text _gemTextShadow;
	[SerializeField]
	private Image _darkPanel;
	[SerializeField]
	private Image _ribbonImage;
	[SerializeField]
	private Image _gemImage;
	[SerializeField]
	private Image _backgroundImage;
	[SerializeField]
	private Image _shineSparkle;
	[SerializeField]
	private AudioClip _rewardAudio;
	[SerializeField]
	private PushGUIParticleSystem[] _pushParticles;

	private Color _orgDarkScreenColor;
	private Color _intenseDarkScreenColor;
	private Color _transparentDarkScreenColor;
	private float _shakeCounter;
	private float _shakeDuration;
	private bool _shakeEnabled;
	private float _shakeIntensity;
	private Vector3 _gemOrgPos;
	private RectTransform _gemRectTransform;

	private Color _orgRibbonColor;
	private Color _transparentRibbonColor;
	private float _gemsToAward;

	private Color _gemRegular = Color.white;
	private Color _gemDark = new Color(0.5f, 0.5f, 0.5f);

	void Awake()
	{
		InstancedMonoBehaviour<PushRewardGUI>.Initialize();

		// Save originals
		_orgDarkScreenColor = _darkPanel.color;
		// The intense variant is the authored panel colour with alpha raised 15%, e.g. 0.6 becomes
		// 0.69; the transparent variant keeps the RGB with alpha 0.
		_intenseDarkScreenColor = _orgDarkScreenColor;
		_transparentDarkScreenColor = _orgDarkScreenColor;
		_transparentDarkScreenColor.a = 0;

		// Set the dark screen to be more intense
		_intenseDarkScreenColor.a *= 1.15f;

		// Save original color
		_orgRibbonColor = _ribbonImage.color;
		_transparentRibbonColor = _orgRibbonColor;
		_transparentRibbonColor.a = 0;

		// Shake init variables
		_shakeCounter = 0f;
		_shakeDuration = 0.1f;
		_shakeIntensity = 10f;

		// Save original position as well
		_gemRectTransform = _gemImage.GetComponent<RectTransform>();
		// Originals are captured before the object is deactivated below, since the animations lerp
		// from and snap back to these values.
		_gemOrgPos = _gemRectTransform.localPosition;

		// Hide gui elements by default
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Every _shakeDuration (0.1 s) the gem jumps 10 units from its origin in a random direction,
	/// then each frame closes 20% of the gap: at 60 fps about six frames pass per jump, decaying
	/// the offset to roughly 10 × 0.8^6 ≈ 2.6 before the next one.
	/// </summary>
	void Update()
	{
		if (_shakeEnabled)
		{
			if (_shakeCounter >= _shakeDuration)
			{
				_gemRectTransform.localPosition = _gemOrgPos + (new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f)).normalized * _shakeIntensity;
				_shakeCounter = 0f;
			}
			_shakeCounter += Time.deltaTime;

			_gemRectTransform.localPosition = Vector3.Lerp(_gemRectTransform.localPosition, _gemOrgPos, 0.2f);
		}
	}

	public void ShowAward(int gems)
	{
		gameObject.SetActive(true);
		// The background is hidden until GrowRewardMenu sets its scale to zero and reactivates it.
		_backgroundImage.gameObject.SetActive(false);

		_gemsToAward = gems;

		StartCoroutine(ShowAwardCoroutine());
	}

	IEnumerator ShowAwardCoroutine()
	{
		// Each run resets the gem tint, ribbon, panel and texts, because the same objects are
		// reused and end the previous run faded or shown.
		_gemImage.color = _gemDark;
		_ribbonImage.gameObject.SetActive(true);
		_ribbonImage.color = _orgRibbonColor;
		_darkPanel.color = _transparentDarkScreenColor;
		_gemText.gameObject.SetActive(false);
		_gemTextShadow.gameObject.SetActive(false);
		SetInputs(false);

		// Fade darkener in
		yield return StartCoroutine(FadeInDarkener(0.6f));
		
		// Grow the menu to show the award
		yield return StartCoroutine(GrowRewardMenu(0.7f));
		
		// Wait for first touch to count up (have to count here or first touch will cause go to gem lobby)
		while (!Input.GetMouseButtonDown(0) && Input.touchCount <= 0) { yield return null; }

		// Blow up the gem
		yield return StartCoroutine(MotherGemPop(0.55f));

		// Sparkle
		yield return StartCoroutine(ShineSparkle());
		
		// Wait for touch to pop the menu away
		while (!Input.GetMouseButtonDown(0) && Input.touchCount <= 0) { yield return null; }
		// Inputs come back only after the shrink finishes, immediately before the popup
		// deactivates itself.
		yield return StartCoroutine(ShrinkRewardMenu(0.4f));

		// Yield key
		SetInputs(true);

		// Reset
		gameObject.SetActive(false);

		yield return null;
	}

	/// <summary>
	/// t advances by deltaTime / duration, so 0.6 s at 60 fps is about 36 frames; the last frame
	/// inside the loop can fall short of t = 1, hence the final snap to the exact colour.
	/// </summary>
	IEnumerator FadeInDarkener(float duration)
	{
		float t = 0;

		while (t <= 1f)
		{
			_darkPanel.color = Color.Lerp(_transparentDarkScreenColor, _orgDarkScreenColor, t);
			yield return null;
			t += (1 / duration) * Time.deltaTime;
		}

		_darkPanel.color = _orgDarkScreenColor;
	}

	IEnumerator GrowRewardMenu(float duration)
	{
		RectTransform backgroundRectTrans = _backgroundImage.GetComponent<RectTransform>();
		backgroundRectTrans.localScale = Vector3.zero;
		_backgroundImage.gameObject.SetActive(true);
		_gemText.gameObject.SetActive(true);
		_gemTextShadow.gameObject.SetActive(true);
		SetGemText("Tap to Collect");

		float t = 0;

		while (t <= 1f)
		{
			// Background grow
			backgroundRectTrans.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _animCurveBackground.Evaluate(t));

			yield return null;
			t += (1 / duration) * Time.deltaTime;
		}
	}

	/// <summary>
	/// Evaluating the grow curve at 1 - t plays it backwards; the scale is then snapped to zero.
	/// </summary>
	IEnumerator ShrinkRewardMenu(float duration)
	{
		RectTransform backgroundRectTrans = _backgroundImage.GetComponent<RectTransform>();

		float t = 0;

		while (t <= 1f)
		{
			// Background shrink
			backgroundRectTrans.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _animCurveBackground.Evaluate(1-t));

			yield return null;
			t += (1 / duration) * Time.deltaTime;
		}

		backgroundRectTrans.localScale = Vector3.zero;
	}

	/// <summary>
	/// The count is rounded up, so 25 gems at t = 0.5 gives Lerp 12.5 and shows "13 gems"; the dark
	/// panel eases from intense back to its authored colour over the same second.
	/// </summary>
	IEnumerator CountGems(float duration)
	{
		float tmpGems = 0;
		SetGemText(Mathf.CeilToInt(tmpGems) + " gems");

		// Count till we get to the correct amount of gems
		for (float t = 0; t <= 1; t += (1 / duration) * Time.deltaTime)
		{
			// Calculate the gem count
			tmpGems = Mathf.Lerp(0, _gemsToAward, t);

			// Unlight the background at the same time
			_darkPanel.color = Color.Lerp( _intenseDarkScreenColor, _orgDarkScreenColor, t);

			// Assign the text
			SetGemText(Mathf.CeilToInt(tmpGems) + " gems");

			yield return null;
		}

		// Pop text up big!
		RectTransform shadowTransform = _gemTextShadow.GetComponent<RectTransform>();
		Vector3 popScale = Vector3.one * 1.4f;
		// Advancing t by 5 × deltaTime shrinks the shadow text from 1.4× to normal in about 0.2 s.
		for (float t = 0; t <= 1; t += 5f * Time.deltaTime )
		{
			shadowTransform.localScale = Vector3.Lerp(popScale, Vector3.one, t);

			yield return null;
		}
		shadowTransform.localScale = Vector3.one;

		// Backup assignment of correct amount
		// After pop so it isn't affected by Unscaled dark screen
		tmpGems = _gemsToAward;
		SetGemText(Mathf.CeilToInt(tmpGems) + " gems");
	}

	/// <summary>
	/// Runs the shake and the deeper darkening for anticipationTime, then starts part spawning, the
	/// gem count-up and every assigned particle emitter without waiting for them, so they play
	/// alongside the 0.2 s gem shrink from 2× with the tint brightening and the ribbon fading out.
	/// The sound plays at Camera.main's position, so a main camera must exist.
	/// </summary>
	IEnumerator MotherGemPop(float anticipationTime)
	{
		RectTransform gemRectTransform = _gemImage.GetComponent<RectTransform>();
		Vector3 popScale = Vector3.one * 2f;

		// Turn shake on
		_shakeEnabled = true;

		//play mother gems doompa doo pop
		AudioSource.PlayClipAtPoint(_rewardAudio, Camera.main.transform.position);

		// Lights off
		for (float t = 0; t <= 1; t += (1 / anticipationTime) * Time.deltaTime)
		{
			// Background darkener
			_darkPanel.color = Color.Lerp(_orgDarkScreenColor, _intenseDarkScreenColor, t);

			yield return null;
		}

		// Spawn particles
		StartCoroutine(SpawnParts(20, 10));

		// Gems Count up
		StartCoroutine(CountGems(1f));

		// turn off shake
		_shakeEnabled = false;
		// Shake is turned off before the position reset, otherwise Update would keep pulling the
		// gem toward a new random offset.
		gemRectTransform.localPosition = _gemOrgPos;

		// Start particle emitters
		foreach(PushGUIParticleSystem pps in _pushParticles)
		{
			pps.Emit();
		}

		for (float t = 0; t <= 1; t += 5f * Time.deltaTime)
		{
			gemRectTransform.localScale = Vector3.Lerp(popScale, Vector3.one, t);
			_gemImage.color = Color.Lerp(_gemDark, _gemRegular, t);
			_ribbonImage.color = Color.Lerp(_orgRibbonColor, _transparentRibbonColor, t);

			yield return null;
		}
		gemRectTransform.localScale = Vector3.one;
		_gemImage.color = _gemRegular;
		_ribbonImage.color = _transparentRibbonColor;

		yield return null;
	}

	IEnumerator ShineSparkle() 
	{
		yield return null;
	}

	IEnumerator SpawnParts(int count, int partsPerFrame)
	{
		// Same batching as the particle emitter: SpawnParts(20, 10) runs two frames of 10 parts.
		int framesToRun = Mathf.CeilToInt((float)count / (float)partsPerFrame);
		Debug.Log("Trying to run with " + framesToRun + " frames");
		int partsToSpawn = count;

		for (int i = 0; i < framesToRun; i++)
		{
			for(int j = 0; j < partsPerFrame; j++)
			{
				if (partsToSpawn > 0)
				{
					SpawnPartAndExplode();
					partsToSpawn--;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// The prefab must carry an Image, a Rigidbody2D and a PushFlickerPart. Each part takes a
	/// random sprite at its native pixel size, a random rotation and a force of 15000 to 22000
	/// along a random direction, spinning up to 360°/s against its horizontal direction.
	/// Random.Range(0, 101) yields 0 to 100, so 50 of 101 values enable flicker. Parts are
	/// destroyed after 4 s.
	/// </summary>
	void SpawnPartAndExplode()
	{
		// Spawn
		GameObject tempPart = GameObject.Instantiate(_wrapPartPrefab);
		Image tempImg = tempPart.GetComponent<Image>();

		tempPart.transform.SetParent(transform, false);
		tempPart.transform.localScale = Vector3.one;
		tempImg.sprite = _partSprites[Random.Range(0, _partSprites.Length)];
		tempPart.GetComponent<RectTransform>().sizeDelta = new Vector2(tempImg.sprite.rect.width, tempImg.sprite.rect.height);

		// Add force
		Vector3 tmpDir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0).normalized;
		tempPart.transform.GetComponent<Rigidbody2D>().angularVelocity = -tmpDir.x * 360;
		tempPart.transform.GetComponent<Rigidbody2D>().AddForce(tmpDir * Random.Range(15000f, 22000f));

		// Random rotate
		Quaternion rot = Quaternion.Euler(new Vector3(0f, 0f, Random.Range(0f, 360f)));
		tempPart.transform.localRotation = rot;

		// Random flicker
		if(Random.Range(0, 101) > 50)
		{
			tempPart.GetComponent<PushFlickerPart>().FlickerOn = true;
		}

		// Destroy
		Destroy(tempPart, 4);
	}

	private void SetGemText(string text)
	{
		_gemText.text = text;
		_gemTextShadow.text = text;
	}

	private void SetInputs(bool state)
	{
		// Every UIButton, UIButtonActivate and ChapterBook that FindObjectsOfType returns must
		// have a Collider; toggling those colliders blocks or restores taps on them while the
		// popup is open.
		UIButton[] tmpButtons = FindObjectsOfType(typeof(UIButton)) as UIButton[];
		foreach (UIButton btn in tmpButtons)
		{
			btn.GetComponent<Collider>().enabled = state;
		}

		UIButtonActivate[] tmpButtonsActivate = FindObjectsOfType(typeof(UIButtonActivate)) as UIButtonActivate[];
		foreach (UIButtonActivate btn in tmpButtonsActivate)
		{
			btn.GetComponent<Collider>().enabled = state;
		}

		ChapterBook[] tmpBooks = FindObjectsOfType(typeof(ChapterBook)) as ChapterBook[];
		foreach (ChapterBook cb in tmpBooks)
		{
			cb.GetComponent<Collider>().enabled = state;
		}
	}

	void OnDisable()
	{
		// Hiding the popup removes flicker parts still parented here, since their 4 s destroy
		// timers may outlast the sequence.
		foreach(PushFlickerPart pp in transform.GetComponentsInChildren<PushFlickerPart>())
		{
			Destroy(pp.gameObject);
		}
	}
}
