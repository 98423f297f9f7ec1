/*
 * Every frame, turns the listed colliders off while the store UI is showing and back on otherwise.
 */
using UnityEngine;

public class ToggleButtonCollider : MonoBehaviour
{
	[SerializeField]
	private Collider[] _colliders;

	void Update()
	{
		if(StoreUIState.Instance.IsStoreShowing)
		{
			foreach(Collider col in _colliders)
			{
				col.enabled = false;
			}
		}
		else
		{
			foreach(Collider col in _colliders)
			{
				col.enabled = true;
			}
		}
	}
}
