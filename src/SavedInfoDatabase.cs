/*
 * Lazily creates one GameObject named "Info Database" carrying this component on the first Get
 * call and returns that instance afterwards.
 */
using UnityEngine;

public class SavedInfoDatabase : MonoBehaviour {
	private static SavedInfoDatabase _infoDatabase;
	public static SavedInfoDatabase Get() {
		// Unity's null check also holds after the object is destroyed, so Get then builds a new
		// one.
		if (_infoDatabase == null) {
			GameObject newDatabase = new GameObject("Info Database");
			_infoDatabase = newDatabase.AddComponent<SavedInfoDatabase>();
		}
		return _infoDatabase;
	}
	
	void Awake() {
		Debug.Log ("Loading Saved Info Database");
	}
}
