using UnityEngine;

/// <summary>
/// Gear attachment point for InvEquipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Create a new child object, destroying the previous one.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the same prefab again keeps the current child instead of respawning it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// The old child is destroyed before any new one is made, so at most one stays
			// attached.
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;
				// After reparenting, the local transform is reset so the child sits exactly on the
				// point.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
