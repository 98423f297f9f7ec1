/*
 * Holds three camera references with a target position and rotation for each, plus a zoomed-out
 * position and rotation for the first camera; the class has no methods of its own.
 */
using UnityEngine;

public class Ch3_DrippingMiniGame_CameraTween : MonoBehaviour
{

	public Camera Camera_16_01;
	public Camera Camera_16_02;
	public Camera Camera_16_03;

	public Vector3 Cam01_ZoomedOutRotation;
	public Vector3 Cam01_ZoomedOut;
	public Vector3 Cam01_TweenTo;
	public Vector3 Cam01_Rotation;
	public Vector3 Cam02_TweenTo;
	public Vector3 Cam02_Rotation;
	public Vector3 Cam03_TweenTo;
	public Vector3 Cam03_Rotation;
	
}
