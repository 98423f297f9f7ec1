/*
 * WaypointSet holds a screen rectangle bounded by two waypoints and builds it on the first getter
 * call. Top and bottom Y come straight from each waypoint, while left and right X come from the
 * smaller and larger waypoint X, padded by 1 unit. BoomShake offers a coroutine that waits
 * BoomDelay seconds, then plays its BoomShake clip at BoomSpeed.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WaypointSet
{
	[SerializeField]	// put the two extremities of the diagonal rect that delimit an acceptable screen space
	private ComicWaypoint _topWP, _botWP;

	// build a camera space rect out of the two WPs
	private float _topY, _botY, _leftX, _rightX;
	private bool _isInitialized = false;

	public ComicWaypoint TopWP { get { return _topWP; } }
	public ComicWaypoint BotWP { get { return _botWP; } }

	/// <summary>
	/// Example: top at x 3 and bottom at x 5 give left 2 and right 6. Getters never recompute, so
	/// call this again after the waypoints move.
	/// </summary>
	public void Initialize()
	{
		_topY = _topWP.transform.position.y;
		_botY = _botWP.transform.position.y;

		if(_topWP.transform.position.x < _botWP.transform.position.x)
			_leftX = _topWP.transform.position.x - 1f;
		else _leftX = _botWP.transform.position.x - 1f;

		if(_topWP.transform.position.x > _botWP.transform.position.x)
			_rightX = _topWP.transform.position.x + 1f;
		else _rightX = _botWP.transform.position.x + 1f;

		_isInitialized = true;
	}

	public float GetTopY()
	{
		if(!_isInitialized) Initialize();
		return _topY;
	}

	public float GetBotY()
	{
		if(!_isInitialized) Initialize();
		return _botY;
	}

	public float GetRightX()
	{
		if(!_isInitialized) Initialize();
		return _rightX;
	}

	public float GetLeftX()
	{
		if(!_isInitialized) Initialize();
		return _leftX;
	}
}

public class BoomShake : MonoBehaviour
{
	private bool Updated = false;
	private bool AnimationPlayed = false;
	public float BoomDelay;
	public float BoomSpeed;
	public ComicWaypoint ActiveAtPoint;
	private GameObject NewComicInputHandler;

	void Update()
	{
	}

	/// <summary>
	/// Does nothing unless run through StartCoroutine, and it needs an Animation component with a
	/// clip named BoomShake.
	/// </summary>
	public IEnumerator BoomShakeAnim()
	{
		yield return new WaitForSeconds(BoomDelay);
		GetComponent<Animation>()["BoomShake"].speed = BoomSpeed;
		GetComponent<Animation>().Play("BoomShake");
		Debug.Log("Animation Succes!");

		yield return null;
	}
}
public class Onom : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
