using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds camera and button references set in the Inspector; it has no behaviour of its own.
/// </summary>
public class NateDebug : MonoBehaviour
{
    public Camera ViewportCamera;
    public Camera GameCamera;

    public float Offset;

    public GameObject ItemButton;
    public GameObject CloseButton;
    public List<GameObject> ActionButtons = new List<GameObject>();

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {

    }
}
