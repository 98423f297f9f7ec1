/*
 * Toggles between the skills and equipment tabs, scrolling the view 400 units in opposite
 * directions and recording the choice in static LastOpenedMenu.
 */
using UnityEngine;

public class StatsSubMenuTabs : StatsMenuBase.StatsSubMenu
{
    public GameObject EquipmentTab;
    public GameObject SkillsTab;
    public UIScrollView Mover;
    private float _skillsXPosition = -80;
    private float _equipmentXPosition = -229;

    /// <summary>
    /// 0 means skills and 1 means equipment; the equipment sub-menu reads it to decide whether to
    /// show itself.
    /// </summary>
    public static int LastOpenedMenu = 0;

    public void SwitchToSkills()
    {
        if(SkillsTab)
            SkillsTab.SetActive(true);
        if(EquipmentTab)
            EquipmentTab.SetActive(false);
        Mover.Scroll(-400);
        LastOpenedMenu = 0;
    }

    public void SwitchToEquipment()
    {
        if(SkillsTab)
            SkillsTab.SetActive(false);
        if(EquipmentTab)
            EquipmentTab.SetActive(true);
        Mover.Scroll(400);
        LastOpenedMenu = 1;
    }
}
