using UnityEngine;

/// <summary>
/// Holds the textures and materials shared by all panels. rt1 is for an open room, rt2 for one
/// fading out, and empty for a hidden one.
/// </summary>
public class RTManager : MonoBehaviour {
	public RenderTexture rt1;
	public RenderTexture rt2;
	public RenderTexture empty;
	
	public Material rt1Material;
	public Material rt2Material;
	public Material emptyMaterial;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
