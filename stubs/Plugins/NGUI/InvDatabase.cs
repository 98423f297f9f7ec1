// Replacement for the NGUI UI library's inventory example InvDatabase, written from the game's callers: item
// templates; a full item ID is databaseID << 16 | id16.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> mActive = new List<InvDatabase>();

	/// <summary>Enabled databases, in the order they were enabled.</summary>
	public static InvDatabase[] list
	{
		get
		{
			mActive.RemoveAll(db => db == null);
			return mActive.ToArray();
		}
	}

	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	protected void OnEnable() { if (!mActive.Contains(this)) mActive.Add(this); }
	protected void OnDisable() { mActive.Remove(this); }

	InvBaseItem GetItem(int id16)
	{
		foreach (InvBaseItem item in items) if (item != null && item.id16 == id16) return item;
		return null;
	}

	public static InvBaseItem FindByID(int id32)
	{
		int dbID = id32 >> 16;
		foreach (InvDatabase db in list)
			if (db.databaseID == dbID) return db.GetItem(id32 & 0xFFFF);
		return null;
	}
}
