/*
 * Close destroys the GameObject carrying this component, removing it from the scene.
 */
using UnityEngine;

public class JewelBox : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }
}
