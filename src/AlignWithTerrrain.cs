/*
 * Start and Update are empty, so the component does nothing at runtime.
 */
using UnityEngine;

public class AlignWithTerrrain : MonoBehaviour {
  private Transform terrain;

  private void Start() { }

  private void Update() { }
}
