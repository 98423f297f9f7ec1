/*
 * While FlickerOn is set, swings the object's local X scale back and forth between about -1 and 1,
 * mirroring it through zero width; Awake caches the transform and starting scale, and Update moves
 * only the cached X each frame and writes the whole vector back.
 */
using UnityEngine;

public class PushFlickerPart : MonoBehaviour
{
    #region Variables
    #region Properties (SerializeField)
    [SerializeField]
    private float _animDuration; 
    #endregion

    #region Fields (Private)
    private bool _isGoingUp;

    private Transform _transform;
    /// <summary>
    /// Keeps the Y and Z read in Awake, so any other change to localScale is overwritten on the
    /// next flickering frame.
    /// </summary>
    private Vector3 _tmpScale;

    private bool _flickerOn;

    public bool FlickerOn
    {
        get
        {
            return _flickerOn;
        }

        set
        {
            _flickerOn = value;
        }
    }
    #endregion
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        _transform = transform;
        _tmpScale = _transform.localScale;
    }

    void Update()
    {
        if (!_flickerOn)
        {
            return;
        }

        // Direction flips only once X has reached or passed a bound, so a large step can overshoot
        // 1 or -1 slightly; with _isGoingUp starting false, the first movement is downward.
        if (_transform.localScale.x >= 1f)
        {
            _isGoingUp = false;
        }
        else if (_transform.localScale.x <= -1f)
        {
            _isGoingUp = true;
        }

        if (_isGoingUp)
        {
            // _animDuration acts as a rate in scale units per second: at 2, a sweep from -1 to 1
            // takes one second.
            _tmpScale.x += _animDuration * Time.deltaTime;
        }
        else
        {
            _tmpScale.x -= _animDuration * Time.deltaTime;
        }

        _transform.localScale = _tmpScale;
    }
    #endregion
}
