using UnityEngine;




public class LinkObjectState : MonoBehaviour {
	
	public GameObject LinkedTo;
	
	/// <summary>
	/// Copies the active-in-hierarchy state of LinkedTo every frame.
	/// </summary>
	void Update() {
		gameObject.SetActive(LinkedTo.activeInHierarchy);
	}
	
	// Update stops while this object is inactive, so LinkedTo also hands on its own enabling and
	// disabling.
	void Awake() {
		LinkedTo.AddComponent<LinkObjectStateSource>().Target = gameObject;
	}
	
}

public class LinkObjectStateSource : MonoBehaviour {
	
	public GameObject Target;
	
	void OnEnable() {
		if (Target) Target.SetActive(true);
	}
	
	void OnDisable() {
		if (Target) Target.SetActive(false);
	}
	
}
