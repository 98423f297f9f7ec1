/*
 * Copies the attached camera's aspect into a public field every frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraAspectRatio : MonoBehaviour 
{
	
	public float AspectRatioValue;


	void Update()
	{
		AspectRatioValue = GetComponent<Camera>().aspect;	
	}
}
