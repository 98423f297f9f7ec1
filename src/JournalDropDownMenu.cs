/*
 * Builds and slides the journal's category dropdown. Initialize creates one CategoryButton per
 * category, stacks them under buttonsParent and snaps the stack to its closed Y. OpenCategoryList
 * and CloseCategoryList set a new target, and Update eases toward it. Awake must run before
 * Initialize, and Initialize before any open or close, since both of those read _buttons.
 */
using UnityEngine;

public class JournalDropDownMenu : MonoBehaviour
{
    public GameObject categoryButtonPrefab;

    public Transform buttonsParent;

    public float ButtonYOffset;
    public float BaseDownOffset;

    public bool categoriesOpen {get; private set;}

    private float _categoriesMoveProgress;
    private float _oldCategoryY;
    private float _targetCategoryY;

    Transform _transform;

    public static JournalDropDownMenu Instance;

    private CategoryButton[] _buttons;

    private float _heightPerCategory = 41;

    public bool showEmptyCategories = true;
    // Use this for initialization
    void Awake()
    {
        _transform = transform;
        Instance = this;
        categoriesOpen = false;

        _categoriesMoveProgress = 1;
    }

    public void Initialize(JournalCategory[] categories)
    {
        _buttons = new CategoryButton[categories.Length];

        for (int i = 0; i < categories.Length; i++)
        {
            Transform newButton = ((GameObject)Instantiate(categoryButtonPrefab)).transform;

            newButton.parent = buttonsParent;
            // Each button sits ButtonYOffset below the previous one: with an offset of 40, button
            // 2 is at -80.
            newButton.localPosition = Vector3.zero + Vector3.down * ButtonYOffset * i;
            newButton.localScale = Vector3.one;

            CategoryButton btn = newButton.GetComponentInChildren<CategoryButton>();

            btn.label.text = categories[i].categoryName;
            btn.category = categories[i];

            _buttons[i] = btn;
        }

        _oldCategoryY = 0f;
        // The closed position pushes the stack up by 1.5 offsets per button, 240 for 4 buttons at
        // 40. Because progress is still 1 from Awake, the Lerp below lands on this target at once.
        _targetCategoryY = 0f + ButtonYOffset * 1.5f * _buttons.Length;
        buttonsParent.localPosition = new Vector3(buttonsParent.localPosition.x, 
            Mathf.Lerp(_oldCategoryY, _targetCategoryY, _categoriesMoveProgress), 
            buttonsParent.localPosition.z);
    }

    void Update()
    {
        if (_categoriesMoveProgress < 1)
        {
            // The step grows with the button count, so a longer list, which also travels farther,
            // takes about as long as a short one. The added 0.05 keeps the ease-out from stalling
            // before 1.
            _categoriesMoveProgress += (Time.deltaTime*2*_buttons.Length)*(1f - _categoriesMoveProgress + 0.05f);

            buttonsParent.localPosition = new Vector3(buttonsParent.localPosition.x, 
                Mathf.Lerp(_oldCategoryY, _targetCategoryY, _categoriesMoveProgress), 
                buttonsParent.localPosition.z);
        }
    }

    public void CloseCategoryList()
    {
        _categoriesMoveProgress = 0;
        _targetCategoryY = 0f + ButtonYOffset * 1.5f * _buttons.Length;
        _oldCategoryY = buttonsParent.localPosition.y;

        categoriesOpen = false;
    }

    public void OpenCategoryList()
    {
        _categoriesMoveProgress = 0;
        _targetCategoryY = 0 - BaseDownOffset;
        _oldCategoryY = buttonsParent.localPosition.y;

        categoriesOpen = true;
    }
}
