/*
 * Spawns a burst of UI image particles as children of this object when Emit is called, spreading
 * their creation over several frames. SpawnParticlesOverFrames waits _particleDelay, then calls
 * CreateParticle one batch per frame. CreateParticle gives each particle an Image and a
 * Rigidbody2D pushed outward from the centre, then picks a lifetime that drives ScaleOverTime and
 * ColorOverTime. The _tmp fields are scratch space overwritten by every new particle, so the
 * coroutines take their targets as parameters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PushGUIParticleSystem : MonoBehaviour
{
	[SerializeField]
	private AnimationCurve _scaleCurve;
	[SerializeField]
	private float _particleDelay;
	[SerializeField]
	private int _particleCount;
	[SerializeField]
	private int _particlesPerFrame;
	[SerializeField]
	private bool _useNativeSpriteScale;
	[SerializeField]
	private int _particleWidth = 100;
	[SerializeField]
	private int _particleHeight = 100;
	[SerializeField]
	private Sprite _particleSprite;
	[SerializeField]
	private Material _particleMaterial;
	[SerializeField]
	private Color _startColor;
	[SerializeField]
	private Color _endColor;
	[SerializeField]
	private AnimationCurve _colorCurve;
	[SerializeField]
	private float _minLifetime;
	[SerializeField]
	private float _maxLifetime;
	[SerializeField]
	private float _minAngleVelocity;
	[SerializeField]
	private float _maxAngleVelocity;
	[SerializeField]
	private float _minSpawnDistance;
	[SerializeField]
	private float _maxSpawnDistance;
	[SerializeField]
	private float _minVelocity;
	[SerializeField]
	private float _maxVelocity;
	[SerializeField]
	private float _gravityScale;

	// Temp
	private Rigidbody2D _tmpRigidbody2D;
	private GameObject _tmpGO;
	private Image _tmpImage;
	private RectTransform _tmpRectTransform;
	private Vector3 _tmpDir;
	private float _tmpFloat;

	void Update()
	{
		// Fires in debug builds on the N key, or on every frame while exactly five touches are
		// down, so a held five-finger touch starts a new burst each frame.
		if (Debug.isDebugBuild && (Input.GetKeyDown(KeyCode.N) || Input.touchCount == 5))
		{
			Emit();
		}
	}

	public void Emit()
	{
		StartCoroutine(SpawnParticlesOverFrames());
	}

	IEnumerator SpawnParticlesOverFrames()
	{
		// Batches needed, rounded up: 25 particles at 10 per frame gives ceil(2.5) = 3 frames
		// spawning 10, 10 and 5; the partsToSpawn check stops the last batch at the remainder.
		int framesToRun = Mathf.CeilToInt((float)_particleCount / (float)_particlesPerFrame);
		Debug.Log("Trying to run with " + framesToRun + " frames");
		int partsToSpawn = _particleCount;

		yield return new WaitForSeconds(_particleDelay);

		for (int i = 0; i < framesToRun; i++)
		{
			for (int j = 0; j < _particlesPerFrame; j++)
			{
				if (partsToSpawn > 0)
				{
					CreateParticle();
					partsToSpawn--;
				}
			}
			yield return null;
		}

		yield return null;
	}

	void SpawnParticle()
	{
		_tmpGO.transform.name = "particle";
		_tmpImage = _tmpGO.GetComponent<Image>();

		_tmpRigidbody2D = _tmpGO.transform.GetComponent<Rigidbody2D>();
		_tmpRectTransform = _tmpGO.GetComponent<RectTransform>();

		_tmpGO.transform.SetParent(transform, false);
		_tmpGO.transform.localScale = Vector3.one;
		_tmpRectTransform = _tmpGO.GetComponent<RectTransform>();

		_tmpDir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0).normalized;

		_tmpRigidbody2D = _tmpGO.transform.GetComponent<Rigidbody2D>();
		_tmpRigidbody2D.gravityScale = _gravityScale;
		_tmpRigidbody2D.angularVelocity = -_tmpDir.x * Random.Range(_minAngleVelocity, _maxAngleVelocity);
		_tmpRigidbody2D.velocity = _tmpDir * Random.Range(_minVelocity, _maxVelocity);

		Quaternion rot = Quaternion.Euler(new Vector3(0f, 0f, Random.Range(0f, 360f)));
		_tmpGO.transform.localRotation = rot;

		Destroy(_tmpGO, Random.Range(_minLifetime, _maxLifetime));
	}

	void CreateParticle()
	{
		_tmpGO = new GameObject();
		_tmpGO.transform.name = "particle";
		_tmpGO.transform.SetParent(transform, false);

		_tmpImage = _tmpGO.AddComponent<Image>();
		if (_particleSprite != null)
		{
			_tmpImage.sprite = _particleSprite;
		}
		if (_particleMaterial != null)
			_tmpImage.material = _particleMaterial;

		_tmpRigidbody2D = _tmpGO.AddComponent<Rigidbody2D>();
		_tmpRigidbody2D.angularDrag = 0f;

		_tmpRectTransform = _tmpGO.GetComponent<RectTransform>();
		// Native size uses the sprite's pixel rect; without a sprite the configured width and
		// height apply even when native scale is requested.
		if (_useNativeSpriteScale && _particleSprite != null)
			_tmpRectTransform.sizeDelta = new Vector2(_particleSprite.rect.width, _particleSprite.rect.height);
		else
			_tmpRectTransform.sizeDelta = new Vector2(_particleWidth, _particleHeight);
		_tmpRectTransform.localScale = Vector3.one;

		// One random unit direction sets both the start offset and the velocity, so the particle
		// starts between the min and max spawn distance and flies straight outward from the
		// centre.
		_tmpDir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0).normalized;

		_tmpRectTransform.localPosition = _tmpDir * Random.Range(_minSpawnDistance, _maxSpawnDistance);

		_tmpRigidbody2D = _tmpGO.transform.GetComponent<Rigidbody2D>();
		_tmpRigidbody2D.gravityScale = _gravityScale;
		// Spin opposes the horizontal direction: with dir.x = 0.6 and a range of 100 to 200,
		// angular velocity falls between -120 and -60, so particles heading right turn clockwise.
		_tmpRigidbody2D.angularVelocity = -_tmpDir.x * Random.Range(_minAngleVelocity, _maxAngleVelocity);
		_tmpRigidbody2D.velocity = _tmpDir * Random.Range(_minVelocity, _maxVelocity);

		Quaternion rot = Quaternion.Euler(new Vector3(0f, 0f, Random.Range(0f, 360f)));
		_tmpGO.transform.localRotation = rot;

		// One lifetime is shared by both coroutines so scale and colour reach the ends of their
		// curves together.
		_tmpFloat = Random.Range(_minLifetime, _maxLifetime);
		StartCoroutine(ScaleOverTime(_tmpFloat, _tmpRectTransform));
		StartCoroutine(ColorOverTime(_tmpFloat, _tmpImage));
	}

	/// <summary>
	/// t is normalised progress advancing by deltaTime / duration per frame, so a 2 second lifetime
	/// at 60 fps runs about 120 frames; once t passes 1 the particle object is destroyed 0.2
	/// seconds later.
	/// </summary>
	IEnumerator ScaleOverTime(float duration, RectTransform target)
	{
		float t = 0;
		while (t <= 1)
		{
			target.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, _scaleCurve.Evaluate(t));

			yield return null;
			t += (1 / duration) * Time.deltaTime;
		}

		Destroy(target.gameObject, 0.2f);
	}

	/// <summary>
	/// Uses the same progress timing as ScaleOverTime and destroys nothing, leaving removal to the
	/// scale coroutine.
	/// </summary>
	IEnumerator ColorOverTime(float duration, Image target)
	{
		float t = 0;
		while (t <= 1)
		{
			target.color = Color.Lerp(_startColor, _endColor, _colorCurve.Evaluate(t));

			yield return null;
			t += (1 / duration) * Time.deltaTime;
		}
	}

	void OnDisable()
	{
		// GetComponentsInChildren includes this object's own transform, which the second check
		// excludes so the emitter itself is kept.
		foreach (Transform tmpt in transform.GetComponentsInChildren<Transform>())
		{
			if (tmpt.name == "particle" && tmpt != transform)
			{
				Destroy(tmpt.gameObject);
			}
		}
	}	
}
