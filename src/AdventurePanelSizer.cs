using System;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif


public class AdventurePanelSizer : MonoBehaviour
{

#region Data
    public List<Entry> Entries;
#endregion


#region DepthSetting
    public float MaxWidth = 13.5f;
    public float MaxHeight = 6.32f;
#endregion


#region Serialized
    [ContextMenu("Size")]
    private void Size( )
    {
        foreach (Entry entry in Entries)
        {
            float width = this.MaxWidth * ( entry.WidthPercent / 100f );
            float height = this.MaxHeight * ( entry.HeightPercent / 100f );

            entry.Panel.transform.localScale = new Vector3( width, height, 1f );
        }
    }
#endregion

    [Serializable]
    public class Entry
    {
        public GameObject Panel;
        public float WidthPercent = 1f;
        public float HeightPercent = 1f;
    }
}
