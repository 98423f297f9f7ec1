/*
 * At start, shows the child skinned mesh and plays its child Animation.
 */
using UnityEngine;

public class ShowBoss : MonoBehaviour {
  private void Start() {
    GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
    GetComponentInChildren<Animation>().Play();
  }
}
