using UnityEngine;




public class LinkObjectState : MonoBehaviour {
	
	public GameObject LinkedTo;
	
	/// <summary>
	/// Copies the active-in-hierarchy state of LinkedTo every frame.
	/// </summary>
	void Update() {
		gameObject.SetActive(LinkedTo.activeInHierarchy);
	}
	
}
