/*
 * Rocks this object back and forth about its z axis at _speed degrees per second, reversing
 * direction whenever _counter reaches _counterLimit.
 */
using UnityEngine;

public class PushGemTextExcitifier : MonoBehaviour
{
	[SerializeField]
	private float _speed;
	[SerializeField]
	private float _angleLimit;
	
	private bool _isGoingUp;
	private Transform _transform;
	private float _counter;
	private float _counterLimit;

	void Awake()
	{
		_transform = transform;
		// The first swing is half length so rocking centres on the start angle: speed 30 and limit
		// 20 give ±10°.
		_counterLimit = _angleLimit / _speed;
		_counterLimit *= 0.5f;
	}

	void Update()
	{
		if(_counter >= _counterLimit)
		{
			_counterLimit = _angleLimit / _speed;
			_isGoingUp = !_isGoingUp;
			_counter = 0;
		}

		if(_isGoingUp)
		{
			_transform.Rotate(Vector3.forward * _speed * Time.deltaTime);
		}
		else
		{
			_transform.Rotate(Vector3.forward * -_speed * Time.deltaTime);
		}
		_counter += Time.deltaTime;
	}

	public void BeginFlicker()
	{

	}
}
