// Replacement for the NGUI UI library's inventory example UIItemSlot, written from the game's callers: shows the
// observed item (label, icon, background) and moves items by click or drag through one static dragged item.
using UnityEngine;

/// <summary>
/// Shows the observed item in the label, icon and background, refreshing only in Update when the
/// observed item changes, and moves items through one static dragged item shared by every slot.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UIWidget background;
	public UILabel label;
	public AudioClip grabSound;
	public AudioClip placeSound;
	public AudioClip errorSound;

	InvGameItem mItem;
	string mText = "";
	static InvGameItem mDraggedItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	protected void OnClick()
	{
		if (mDraggedItem != null) OnDrop(null);
		else if (mItem != null)
		{
			mDraggedItem = Replace(null);
			if (mDraggedItem != null) NGUITools.PlaySound(grabSound);
		}
	}

	protected void OnDrag(Vector2 delta)
	{
		if (mDraggedItem == null && mItem != null)
		{
			mDraggedItem = Replace(null);
			NGUITools.PlaySound(grabSound);
		}
	}

	protected void OnDrop(GameObject go)
	{
		InvGameItem item = Replace(mDraggedItem);
		if (mDraggedItem == item) NGUITools.PlaySound(errorSound);
		else if (item != null) NGUITools.PlaySound(grabSound);
		else NGUITools.PlaySound(placeSound);
		mDraggedItem = item;
	}

	protected void Update()
	{
		InvGameItem i = observedItem;
		if (mItem == i) return;
		mItem = i;
		InvBaseItem baseItem = i != null ? i.baseItem : null;
		if (label != null)
		{
			string itemName = i != null ? i.name : null;
			if (string.IsNullOrEmpty(mText)) mText = label.text;
			label.text = itemName ?? mText;
		}
		if (icon != null)
		{
			if (baseItem == null || string.IsNullOrEmpty(baseItem.iconName)) icon.enabled = false;
			else
			{
				icon.spriteName = baseItem.iconName;
				icon.enabled = true;
				icon.MakePixelPerfect();
			}
		}
		if (background != null) background.color = baseItem != null ? baseItem.color : Color.white;
	}
}
