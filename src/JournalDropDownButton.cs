/*
 * Toggles the journal's category dropdown: when the press is released, it asks JournalDropDownMenu
 * whether its list is open and closes or opens it. HideButton and CloseButton both just close the
 * list.
 */
using UnityEngine;

public class JournalDropDownButton : MonoBehaviour
{
    public float buttonOpenY;
    public float buttonHiddenY;
    public float buttonClosedY;

    float _buttonMoveProgress;
    float _oldButtonY;
    float _targetButtonY;

    Transform _transform;

    public static JournalDropDownButton Instance;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _transform = transform;
        _buttonMoveProgress = 1;
    }

    /// <summary>
    /// NGUI calls this with true on press and false on release; only the release acts.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (isDown == false)
        {
            if (JournalDropDownMenu.Instance.categoriesOpen == false)
                OpenButton();
            else
                CloseButton();
        }
    }

    public void HideButton()
    {
        Debug.Log("Hide");
        JournalDropDownMenu.Instance.CloseCategoryList();
    }

    public void CloseButton()
    {
        Debug.Log("Close");
        JournalDropDownMenu.Instance.CloseCategoryList();
    }

    public void OpenButton()
    {
        Debug.Log("Open");
        JournalDropDownMenu.Instance.OpenCategoryList();
    }
}
