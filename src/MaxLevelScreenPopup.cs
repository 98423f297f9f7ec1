/*
 * Popup shown at most once per instance. Awake registers this instance and hides it. Each Display
 * lowers TimesUntilNextShow, and the first call also sets it to 3 and shows the panel at full
 * alpha.
 */
using UnityEngine;

public class MaxLevelScreenPopup : InstancedMonoBehaviour<MaxLevelScreenPopup>
{
    public int TimesUntilNextShow = 0;
    bool hasShownMaxLevelDialog = false;
    void Awake()
    {
        InstancedMonoBehaviour<MaxLevelScreenPopup>.SetInstance(this);
        Hide();
    }

	[ContextMenu("Show")]
    public void Display()
    {
        TimesUntilNextShow--;
        if (!hasShownMaxLevelDialog)
        {
            TimesUntilNextShow = 3;
            hasShownMaxLevelDialog = true;
            this.gameObject.SetActive(true);            
            GetComponent<UIPanel>().alpha = 1;
        }
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
