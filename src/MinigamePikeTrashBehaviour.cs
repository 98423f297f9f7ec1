/*
 * Moves one spawned trash piece toward the manager's target with a sine bob and random turning, or
 * holds it on the hook after a catch.
 */
using UnityEngine;

public class MinigamePikeTrashBehaviour : MonoBehaviour {
  public MinigamePikeGameManager gM;
  public bool isCaught;
  private Vector3 startPos;
  private float distance;
  private float swimWave;
  private float swimOffset;
  private float swimFrequency = 1.05f;
  private float swimAmplifier = 1.05f;

  private void Start() {
    swimOffset = Random.Range(-5, 5);
    startPos = transform.position;
  }

  private void Update() {
    // The bob follows distance travelled rather than time, and swimOffset shifts the phase so
    // pieces do not bob together.
    distance = Vector3.Distance(startPos, transform.position);

    if (!isCaught) {
      transform.position = Vector3.MoveTowards(transform.position,
        gM.targetForTrash.transform.position, gM.scrapSpeed * Time.deltaTime);
      transform.Translate(Vector3.up * Mathf.Sin((distance + swimOffset) * swimFrequency) * Time.deltaTime, Space.World);
      var step = 0.5f * Time.deltaTime;
      var newRotation = Vector3.RotateTowards(transform.forward,
        transform.position + new Vector3(Random.Range(-1, 1), Random.Range(-1, 1), Random.Range(-1, 1)), step,
        0
      );

      transform.rotation = Quaternion.LookRotation(newRotation);
    } else {
      transform.localPosition = new Vector3(0, 0.15f, 0);
    }
  }

  private void OnTriggerEnter(Collider collision) {
    if (collision.transform.name == "TrashTarget") {
      // Reaching TrashTarget destroys only this component, so the piece stops moving and is
      // removed later by the manager's timed Destroy.
      Destroy(this);
    }
  }

  public void getCaught(Transform hook) {
    isCaught = true;
    transform.SetParent(hook);
    gM.scrapCaught = this.transform;
  }
}
