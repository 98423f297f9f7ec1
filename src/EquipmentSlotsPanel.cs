/*
 * Builds a 3x3 grid of EquipmentItemSlot instances and fills them from a list of equipment.
 * SetupSlots must run before Populate or Hide, because _slots holds nulls until then.
 */
using System.Collections.Generic;

using UnityEngine;

public class EquipmentSlotsPanel : MonoBehaviour
{
    public EquipmentItemSlot EquipmentItemSlotPrefab;

    public EquipmentItemSlot EquipmentSlotPrefab;

    private EquipmentItemSlot[] _slots = new EquipmentItemSlot[9];

    public void SetupSlots()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Column i gives x values of -110, 0 and 110, and row j gives y values of 0, -110
                // and -220. Slots are stored in row order, so i = 2, j = 1 is index 5 at (110,
                // -110).
                Vector2 vector = new Vector2(i * 110 - 110, j * -110);
                _slots[j * 3 + i] = Object.Instantiate(EquipmentItemSlotPrefab);
                _slots[j * 3 + i].transform.SetParent(base.transform, false);
                _slots[j * 3 + i].transform.localPosition = vector;
            }
        }
        base.transform.localPosition = Vector3.zero;
        base.transform.localScale = Vector3.one;
    }

    public void Populate(List<EquipmentInventory.EquipmentInstance> slots)
    {
        // List entries beyond the nine slots are ignored, and slots past the end of a shorter list
        // are emptied.
        for (int i = 0; i < _slots.Length; i++)
        {
            if (i < slots.Count)
            {
                EquipmentInventory.EquipmentInstance equipment = slots[i];
                // Passing false means filling the grid never unequips an item from the character.
                _slots[i].SetItem(equipment, false);
                _slots[i].Deselect();
            }
            else
            {
                _slots[i].SetItem(null, false);
            }
        }
    }

    public void Show()
    {
        base.gameObject.SetActive(true);
    }

    public void Hide()
    {
        EquipmentItemSlot[] slots = _slots;
        foreach (EquipmentItemSlot equipmentItemSlot in slots)
        {
            // Every slot is deselected first so the shared item info and glow are cleared when the
            // panel hides.
            equipmentItemSlot.Deselect();
        }
        base.gameObject.SetActive(false);
    }
}
