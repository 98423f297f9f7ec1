/*
 * Runs a pattern-tracing quick-time event. Child objects tagged "Vertex" are collected once as an
 * ordered path. While the mouse button is held, reaching the next vertex advances the path,
 * updates the vertex sprites and grows PatternFill by 1/count per vertex. The first touch arms the
 * win, and arriving at EndingVertex afterwards finishes with success; OnFinished reports the fill
 * amount as SuccessPercentage. Initialize runs SetupPattern before Reset, which reads the vertex
 * list. DisplayPerfectLoop demonstrates the trace with a finger hint until the tutorial window
 * closes.
 */
using UnityEngine.UI;

public class QTEPatternTracing : QTESkill
{
	private const float cDistanceToAttach = 0.1f;

	private const float _vertexScale = 0.4f;

	public global::UnityEngine.Color ParticleSystemColor;

	public global::UnityEngine.UI.Image PatternFill;

	public global::UnityEngine.Sprite TouchedSprite;

	public global::UnityEngine.Sprite NextSprite;

	/// <summary>
	/// Ordered by child order under this transform and filled once by SetupPattern.
	/// </summary>
	protected global::System.Collections.Generic.List<global::UnityEngine.GameObject> vertices;

	public int StartingVertex;

	public int EndingVertex;

	private int _currentVertex;

	private int _nextVertex;

	private int _lastVertex;

	/// <summary>
	/// Stays false until the first vertex is touched. Example with 4 vertices, start 0 and end 0:
	/// touching 0 arms the win, then 1, 2 and 3 follow, and touching 0 again wins.
	/// </summary>
	private bool _canBeWon;

	public global::UnityEngine.UI.Image ArrowHintImage;

	private global::UnityEngine.Vector2 _arrowHintStartPosition;

	private bool _wasSetup;

	private int GetNextVertex()
	{
		// Wraps around the path, so with 4 vertices the one after 3 is 0.
		return (_currentVertex + 1) % vertices.Count;
	}

	private void SetupPattern()
	{
		// The guard keeps repeated Initialize calls from rebuilding the list. Each collected
		// vertex starts deactivated.
		if (!_wasSetup)
		{
			vertices = new global::System.Collections.Generic.List<global::UnityEngine.GameObject>();
			foreach (global::UnityEngine.Transform item in base.transform)
			{
				// Iterating a Transform visits only its direct children, so nested vertices are
				// not collected.
				if (item.tag == "Vertex")
				{
					item.gameObject.SetActive(value: false);
					vertices.Add(item.gameObject);
				}
			}
			_wasSetup = true;
		}
	}

	public override global::System.Collections.IEnumerator DisplayPerfectLoop()
	{
		float timer = 0f;
		_currentVertex = StartingVertex;
		_nextVertex = StartingVertex;
		InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.gameObject.SetActive(value: true);
		InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.CrossFadeAlpha(1f, 0f, ignoreTimeScale: false);
		InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform.rotation = global::UnityEngine.Quaternion.Euler(new global::UnityEngine.Vector3(0f, 0f, 30f));
		float offSet = UIHelper.GetHeight(InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform) / 2f;
		// The finger is offset right by half its height and down by a sixth of its height, since
		// offSet is half the height.
		global::UnityEngine.Vector2 oVector = new global::UnityEngine.Vector2(offSet, (0f - offSet) / 3f);
		Result = QTEResult.SUCCESS;
		// 90% of timeToRun is split evenly between the vertices, so 5 s and 5 vertices gives 0.9 s
		// per step.
		float timeBetweenVertices = (timeToRun - timeToRun / 10f) / (float)vertices.Count;
		// Starting at the full interval makes the first step happen on the first pass of the loop.
		float moveTimer = timeBetweenVertices;
		InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform.anchoredPosition = vertices[_nextVertex].GetComponent<global::UnityEngine.RectTransform>().anchoredPosition + oVector;
		vertices[_nextVertex].GetComponent<PatternVertex>().OnTouch(TouchedSprite);
		SuccessPercentage = 1f;
		while (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
		{
			timer += global::UnityEngine.Time.deltaTime;
			moveTimer += global::UnityEngine.Time.deltaTime;
			InstancedMonoBehaviour<QTEHandler>.Instance.UpdateTimer(timeToRun - timer, timeToRun);
			// _nextVertex is not wrapped here, so stepping stops after the last vertex, once the
			// fill reaches 1.
			if (moveTimer >= timeBetweenVertices && _nextVertex < vertices.Count)
			{
				PatternFill.fillAmount += 1f / (float)vertices.Count;
				vertices[_nextVertex].GetComponent<PatternVertex>().OnTouch(TouchedSprite);
				_nextVertex++;
				moveTimer = 0f;
				if (_nextVertex < vertices.Count)
				{
					global::UnityEngine.Vector2 nextPos = vertices[_nextVertex].GetComponent<global::UnityEngine.RectTransform>().anchoredPosition + oVector;
					StartCoroutine(UIHelper.MoveToCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform, nextPos, timeBetweenVertices));
					vertices[_nextVertex].GetComponent<PatternVertex>().OnNext(NextSprite);
				}
				else
				{
					// After the last vertex the finger moves back to the starting vertex.
					global::UnityEngine.Vector2 nextPos = vertices[StartingVertex].GetComponent<global::UnityEngine.RectTransform>().anchoredPosition + oVector;
					StartCoroutine(UIHelper.MoveToCoroutine(InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform, nextPos, timeBetweenVertices));
				}
			}
			// After timeToRun the result is shown. If the window is still open after the 2 s
			// pause, Reset restarts the demo from the starting vertex.
			if (timer > timeToRun)
			{
				ShowResult();
				yield return StartCoroutine(CoroutineTutorialPause(2f));
				if (!InstancedMonoBehaviour<QTEHandler>.Instance.TutorialWindow.hasBeenClosed)
				{
					Reset();
					InstancedMonoBehaviour<QTEHandler>.Instance.HoldFinger.rectTransform.anchoredPosition = vertices[_nextVertex].GetComponent<global::UnityEngine.RectTransform>().anchoredPosition + oVector;
					timer = 0f;
				}
			}
			// Waiting deltaTime paces the loop at about one pass per frame.
			yield return new global::UnityEngine.WaitForSeconds(global::UnityEngine.Time.deltaTime);
		}
		InstancedMonoBehaviour<QTEHandler>.Instance.FadeOutUIProps();
		FadeOut();
		yield return new global::UnityEngine.WaitForSeconds(0.5f);
		base.gameObject.SetActive(value: false);
	}

	protected override void AddUIElements()
	{
		uiElements.Add(GetComponent<Image>());
		// This reads vertices, so SetupPattern must already have filled the list.
		foreach (global::UnityEngine.GameObject current in vertices)
		{
			uiElements.Add(current.GetComponent<Image>());
		}
		uiElements.Add(PatternFill);
	}

	private global::System.Collections.IEnumerator MoveArrowHint()
	{
		global::UnityEngine.Vector2 arrowPos = ArrowHintImage.rectTransform.anchoredPosition;
		// The angle is the z rotation minus 90 degrees, in radians. With z at 90 it is 0, so the
		// arrow slides right by half its height over 1 s and then fades out.
		float radAng = (ArrowHintImage.rectTransform.rotation.eulerAngles.z - 90f) * ((float)global::System.Math.PI / 180f);
		float offsetX = global::UnityEngine.Mathf.Cos(radAng) * UIHelper.GetHeight(ArrowHintImage.rectTransform) / 2f;
		float offsetY = global::UnityEngine.Mathf.Sin(radAng) * UIHelper.GetWidth(ArrowHintImage.rectTransform) / 2f;
		global::UnityEngine.Vector2 moveToPosition = new global::UnityEngine.Vector2(offsetX, offsetY) + arrowPos;
		yield return StartCoroutine(UIHelper.MoveToCoroutine(ArrowHintImage.rectTransform, moveToPosition, 1f));
		ArrowHintImage.CrossFadeAlpha(0f, 0.2f, ignoreTimeScale: false);
	}

	private void Update()
	{
		// While running, the timers update each frame, and the path is checked for as long as the
		// left button is held.
		if (isRunning)
		{
			UpdateTimer();
			UpdateDialTimer();
			if (global::UnityEngine.Input.GetMouseButton(0))
			{
				UpdatePath(global::UnityEngine.Input.mousePosition);
			}
		}
	}

	private void UpdatePath(global::UnityEngine.Vector2 touchPosition)
	{
		global::UnityEngine.RectTransform component = vertices[_nextVertex].GetComponent<global::UnityEngine.RectTransform>();
		// A hit is any pointer position closer to the vertex's position than twice its width.
		if (global::UnityEngine.Vector2.Distance(global::UnityEngine.Input.mousePosition, component.position) < UIHelper.GetWidth(component) * 2f)
		{
			_currentVertex = _nextVertex;
			_nextVertex = GetNextVertex();
			TryPlaySoundClip(0);
			// The win needs both an armed path and arrival at EndingVertex; every other hit just
			// advances and adds fill.
			if (_canBeWon && _currentVertex == EndingVertex)
			{
				vertices[_currentVertex].GetComponent<PatternVertex>().OnTouch(TouchedSprite);
				Result = QTEResult.SUCCESS;
				PatternFill.fillAmount = 1f;
				TryPlaySoundClip(1);
				OnFinished();
			}
			else
			{
				if (!_canBeWon)
				{
					_canBeWon = true;
				}
				vertices[_currentVertex].GetComponent<PatternVertex>().OnTouch(TouchedSprite);
				vertices[_nextVertex].GetComponent<PatternVertex>().OnNext(NextSprite);
				PatternFill.fillAmount += 1f / (float)vertices.Count;
			}
		}
	}

	protected override void OnFinished()
	{
		// SuccessPercentage mirrors the fill, so finishing with half the path traced reports 0.5.
		SuccessPercentage = PatternFill.fillAmount;
		base.OnFinished();
	}

	public override void Reset()
	{
		base.Reset();
		// The path is disarmed and returned to StartingVertex, with the fill emptied.
		_canBeWon = false;
		_currentVertex = StartingVertex;
		_nextVertex = StartingVertex;
		PatternFill.fillAmount = 0f;
		GetComponent<Image>().CrossFadeAlpha(1f, 0.2f, ignoreTimeScale: false);
		foreach (global::UnityEngine.GameObject current in vertices)
		{
			current.GetComponent<Image>().CrossFadeAlpha(1f, 0.2f, ignoreTimeScale: false);
			current.gameObject.SetActive(value: false);
		}
		GetComponent<Image>().CrossFadeAlpha(1f, 0.2f, ignoreTimeScale: false);
		vertices[StartingVertex].GetComponent<PatternVertex>().OnNext(NextSprite);
		PatternFill.CrossFadeAlpha(1f, 0.2f, ignoreTimeScale: false);
		// The check avoids indexing an empty sound array before the first clip's sequence is
		// restarted.
		if (UsedSoundClips.Length > 0)
		{
			UsedSoundClips[0].ResetSequence();
		}
	}

	public override void Initialize(UpdatedCombatChallengeEntity target, int calculateCritChance, string id, QTESkill.QTEFinished onQTEFinished, int soundNum, float timeToRun)
	{
		// SetupPattern must run before Reset at the end of this method, which reads the vertex
		// list.
		SetupPattern();
		base.Initialize(target, calculateCritChance, id, onQTEFinished, soundNum, timeToRun);
		InstancedMonoBehaviour<QTEHandler>.Instance.SetTimerPosition(global::UnityEngine.Vector2.zero);
		// Result stays failed unless UpdatePath reaches EndingVertex.
		Result = QTEResult.FAILED;
		InstancedMonoBehaviour<QTEHandler>.Instance.PlaceInfoTextAbove(GetComponent<global::UnityEngine.RectTransform>());
		InstancedMonoBehaviour<QTEHandler>.Instance.ShowInfoText();
		InstancedMonoBehaviour<QTEHandler>.Instance.ShowTimer();
		_arrowHintStartPosition = ArrowHintImage.rectTransform.anchoredPosition;
		StartCoroutine(MoveArrowHint());
		Reset();
	}
}
