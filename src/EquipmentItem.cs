/*
 * Draggable equipment icon used between EquipmentItemSlot cells. On drag start it takes the slot's
 * equipment into _draggedEquipment, empties the slot and disables its button and cloning. While
 * dragging it follows the UI camera hit point. On release it places the item on a compatible other
 * slot, swapping when that slot is occupied and its item fits back. Otherwise the item returns to
 * its own slot.
 */
using UnityEngine;

public class EquipmentItem : UIDragDropItem
{
    private UISprite _icon;

    public EquipmentItemSlot ParentSlot;

    private EquipmentInventory.EquipmentInstance _draggedEquipment;

    protected override void Start()
    {
        base.Start();
        _icon = GetComponent<UISprite>();
    }

    protected override void OnDragDropStart(GameObject clonedFrom)
    {
        // Only a drag cloned from a filled parent slot starts a move; otherwise _draggedEquipment
        // is left as it was.
        if (clonedFrom != null && ParentSlot != null && ParentSlot.HasItem())
        {
            _draggedEquipment = ParentSlot.Equipment;
            ParentSlot.Deselect();
            // Passing true lets a typed slot unequip the item from the selected character.
            ParentSlot.SetItem(null, true);
            ParentSlot.IconSprite.GetComponent<UIButton>().enabled = false;
            ParentSlot.IconSprite.GetComponent<EquipmentItem>().cloneOnDrag = false;
            GetComponent<UISprite>().depth = 10;
            base.OnDragDropStart(clonedFrom);
        }
    }

    protected override void OnDragDropMove(Vector3 delta)
    {
        Vector3 point = UICamera.lastHit.point;
        // The icon only moves when the last UI hit has a nonzero z.
        if (point.z != 0f)
        {
            base.transform.position = point;
            ParentSlot.LevelIndicatorBox.transform.localPosition = new Vector3(25f, -25f, 0f);
        }
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        bool itemPlaced = false;
        if (surface != null && _draggedEquipment != null)
        {
            EquipmentItemSlot equipmentItemSlot = null;
            // A drop on another icon counts as a drop on that icon's slot.
            if (surface.GetComponent<EquipmentItemSlot>() != null)
            {
                equipmentItemSlot = surface.GetComponent<EquipmentItemSlot>();
            }
            else if (surface.GetComponent<EquipmentItem>() != null)
            {
                equipmentItemSlot = surface.GetComponent<EquipmentItem>().ParentSlot;
            }
            // Dropping back on its own slot or on an incompatible slot leaves itemPlaced false, so
            // the item is restored below.
            if (equipmentItemSlot != null && equipmentItemSlot != ParentSlot && equipmentItemSlot.IsEquipmentTypeCompatible(_draggedEquipment))
            {
                // The equip sound is taken from the object named "Stats Menu(Clone)", which must
                // exist in the scene.
                AudioClip equipSound = GameObject.Find("Stats Menu(Clone)").GetComponent<StatsMenuBase>().equipSound;
                GameObject.Find("Stats Menu(Clone)").GetComponent<AudioSource>().PlayOneShot(equipSound);
                if (equipmentItemSlot.HasItem())
                {
                    EquipmentInventory.EquipmentInstance equipment = equipmentItemSlot.Equipment;
                    // A swap only happens when the target's item also fits the origin slot.
                    // Otherwise nothing moves and the dragged item goes back.
                    if (ParentSlot.IsEquipmentTypeCompatible(equipment))
                    {
                        ParentSlot.SetItem(equipment, true);
                        equipmentItemSlot.SetItem(_draggedEquipment, true);
                        equipmentItemSlot.IconSprite.GetComponent<UIButton>().enabled = true;
                        equipmentItemSlot.IconSprite.GetComponent<EquipmentItem>().cloneOnDrag = true;
                        itemPlaced = true;
                    }
                }
                else
                {
                    equipmentItemSlot.SetItem(_draggedEquipment, true);
                    equipmentItemSlot.IconSprite.GetComponent<UIButton>().enabled = true;
                    equipmentItemSlot.IconSprite.GetComponent<EquipmentItem>().cloneOnDrag = true;
                    itemPlaced = true;
                }
            }
        }
        if (!itemPlaced)
        {
            // Restores the item to its origin. SetItem turns cloneOnDrag back on, and a typed
            // origin slot re-equips the item.
            ParentSlot.SetItem(_draggedEquipment, true);
            ParentSlot.IconSprite.GetComponent<UIButton>().enabled = true;
        }
        ParentSlot.LevelIndicatorBox.transform.localPosition = new Vector3(25f, -25f, 0f);
        base.OnDragDropRelease(surface);
    }
}
