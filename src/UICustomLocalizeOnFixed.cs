using UnityEngine;

/// <summary>
/// Sits on an NGUI UILabel and shows line Index of a localization key on it. Changing the key or
/// the index sets the label's text again.
/// </summary>
public class UICustomLocalizeOnFixed : MonoBehaviour
{
    private string _key;
    private int _index;

    public int Index
    {
        get { return _index; }
        set
        {
            _index = value;
            Apply();
        }
    }

    public void ChangeKey(string key)
    {
        _key = key;
        Apply();
    }

    private void Apply()
    {
        if (_key == null)
        {
            return;
        }
        GetComponent<UILabel>().text = LocalizationData.GetIndexData(_key, _index);
    }
}
