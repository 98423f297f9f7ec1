/*
 * Spins its object about its up axis at 125 degrees per second while active; End hides it by
 * deactivating the GameObject.
 */
using UnityEngine;

public class StunnedEffect : MonoBehaviour
{
    #region MonoBehaviour
    public void Start()
    {
        gameObject.SetActive( true );
    }

    private void Update()
    {
        transform.Rotate(Vector3.up, 125.0f * Time.deltaTime);
    }
    #endregion

    public void End()
    {
        gameObject.SetActive(false);
    }
}
