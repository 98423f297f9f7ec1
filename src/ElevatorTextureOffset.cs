/*
 * Scrolls a material's texture along y each frame by speed times the frame time while the enabled
 * flag is set. EnableElevator and DisableElevator toggle that flag.
 */
using UnityEngine;

public class ElevatorTextureOffset : MonoBehaviour 
{

    // Private Members
    private MeshRenderer renderer;
    private Material mat;

    // Public Members
    public float speed;
    public bool enabled;
    public string propertyName = "_MainTex";

    void Start () 
    {
        renderer = GetComponent<MeshRenderer>();
        // Reading renderer.material gives this renderer its own material instance, so the scroll
        // does not affect other objects that share the material.
        mat = renderer.material;
        mat.SetTextureOffset(propertyName, Vector2.zero);
    }

    void Update () 
    {
        if (mat != null && this.enabled)
        {
            mat.SetTextureOffset(propertyName, new Vector2(mat.mainTextureOffset.x, mat.mainTextureOffset.y + Time.deltaTime * speed));
        }
    }

    public void EnableElevator()
    {
        this.enabled = true;
    }

    public void DisableElevator()
    {
        this.enabled = false;
    }
}
