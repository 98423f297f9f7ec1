/*
 * Dot that is launched by physics and grows over time. Fire activates it, applies an impulse of
 * 1000 times the velocity and a random spin, and fades it in over 2 s. While active, Update moves
 * its scale from StartScale to EndScale over timeGiven seconds, then calls FinishOff. FinishOff
 * stops it, resets its timer and fades in its particles.
 */
using UnityEngine;

public class QTEDot : MonoBehaviour {

    const float _withinRange = 0.05f;
    public float currentSize;
    public float timeGiven;
    public float timer;
    public bool isActive = false;
    public Vector2 velocity;
    public Vector2 startPosition;
    bool _positionSet = false;

    public Vector3 StartScale;
    public Vector3 EndScale;
    public UnityEngine.UI.Image[] Particles;

    public void Fire(Vector2 position, Vector2 startScale, Vector2 endScale, Vector2 velocity)
    {
        gameObject.SetActive(true);
        this.velocity = velocity;
        GetComponent<RectTransform>().anchoredPosition = position;
        
        isActive = true;
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        body.AddForce(velocity * 1000f, ForceMode2D.Impulse);
        body.AddTorque(Random.Range(-5, 5), ForceMode2D.Impulse);
        GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(1, 2f, false);
    }

    public bool Contains( Vector2 position)
    {
        // A point counts as inside when it lies within 1.1 times the dot's height: at a height of
        // 50, that is within 55 units.
        if(Vector2.Distance(GetComponent<RectTransform>().anchoredPosition, position) < UIHelper.GetHeight(gameObject) * 1.1f)
        {
            return true;
        }
        return false;
    }
    public void FinishOff()
    {
        GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(1, 2f, false);
        isActive = false;
        timer = 0;
        foreach(var particle in Particles)
        {
            particle.CrossFadeAlpha(1, 0.2f, false);
        }
    }

    void Update()
    {
        if (isActive)
        {
            timer += Time.deltaTime;
            // The fraction timer over timeGiven reaches 1 when the scale reaches EndScale;
            // FinishOff then stops further growth.
            GetComponent<RectTransform>().localScale = Vector3.Lerp(StartScale, EndScale, timer / timeGiven);
            if (timer > timeGiven)
            {
                FinishOff();
            }
        }
    }
}
