/*
 * Draws a row of endurance pips for whichever entity the paired health bar currently targets.
 * Start creates a fixed pool of hidden pip sprites under this transform. FixedUpdate polls
 * HealthBar.TargetEntity and compares its CurrentEndurance with the cached _currentEndurance. A
 * new target or a gain in endurance lays the pips out again through SetupEndurancePoints. A drop
 * starts DisplayEnduranceLoss, whose flag pauses polling until the animation ends and the cache is
 * refreshed.
 */
using UnityEngine;

public class ChallengeGUIEnduranceBar : MonoBehaviour
{
    public UIGrid Grid;

    public UISprite EndurancePointSpritePrefab;

    public ChallengeGUIHealthBar HealthBar;

    /// <summary>
    /// Size of the sprite pool; SetupEndurancePoints only walks the pool, so an entity with more
    /// endurance than this shows at most this many pips.
    /// </summary>
    public int NumberOfPointsToInstantiate = 10;

    private System.Collections.Generic.List<UISprite> _pointSprites = new System.Collections.Generic.List<UISprite>();

    /// <summary>
    /// Full width the pips share, the same 165 the health bar uses for a full bar.
    /// </summary>
    private const float cTotalWidth = 165f;

    private UpdatedCombatChallengeEntity _currentTarget;

    /// <summary>
    /// Endurance count currently drawn; it is compared with the live value each FixedUpdate to
    /// detect gains and losses.
    /// </summary>
    private int _currentEndurance;

    private Color _endurancePointColor = new Color(0.88235295f, 0.8f, 0f, 1f);

    /// <summary>
    /// True while DisplayEnduranceLoss runs, and FixedUpdate returns early until it is cleared.
    /// </summary>
    private bool _isShowingEnduranceLoss;

    private void Start()
    {
        // When no prefab is assigned, the shared one on the ChallengeGUI instance is used instead.
        if (EndurancePointSpritePrefab == null && InstancedMonoBehaviour<ChallengeGUI>.Instance != null && InstancedMonoBehaviour<ChallengeGUI>.Instance.EndurancePointSpritePrefab != null)
        {
            EndurancePointSpritePrefab = InstancedMonoBehaviour<ChallengeGUI>.Instance.EndurancePointSpritePrefab;
        }
        for (int i = 0; i < NumberOfPointsToInstantiate; i++)
        {
            UISprite uISprite = Object.Instantiate<UISprite>(EndurancePointSpritePrefab);
            // Pips start invisible and are only shown once SetupEndurancePoints lays them out for
            // a target.
            uISprite.alpha = 0f;
            uISprite.transform.SetParent(base.transform);
            uISprite.transform.localScale = Vector3.one;
            uISprite.gameObject.SetActive(true);
            _pointSprites.Add(uISprite);
        }
    }

    private void FixedUpdate()
    {
        // _currentEndurance is only updated at the end of the loss animation, so without this
        // guard the same loss would start a new coroutine every tick.
        if (_isShowingEnduranceLoss)
        {
            return;
        }
        if (_currentTarget != HealthBar.TargetEntity)
        {
            _currentTarget = HealthBar.TargetEntity;
            // With the target cleared, every pip is hidden and no layout is done.
            if (HealthBar.TargetEntity == null)
            {
                _pointSprites.ForEach(delegate (UISprite t)
                {
                    t.alpha = 0f;
                });
                return;
            }
            SetupEndurancePoints();
        }
        else if (_currentTarget != null && _currentEndurance < _currentTarget.EntityStats.CurrentEndurance)
        {
            SetupEndurancePoints();
        }
        else if (_currentTarget != null && _currentEndurance > _currentTarget.EntityStats.CurrentEndurance)
        {
            // StartCoroutine runs the coroutine up to its first yield right away, so
            // _isShowingEnduranceLoss is already set when the next FixedUpdate arrives.
            StartCoroutine(DisplayEnduranceLoss(_currentEndurance - _currentTarget.EntityStats.CurrentEndurance));
        }
    }

    private void SetupEndurancePoints()
    {
        int currentEndurance = HealthBar.TargetEntity.EntityStats.CurrentEndurance;
        int endurance = HealthBar.TargetEntity.EntityStats.Endurance;
        _currentEndurance = currentEndurance;
        int pointWidth = 0;
        int spacing = 4;
        // Each pip gets an equal share of the width left after the 4-unit gaps, floored. With
        // endurance 5 this is (165 - 16) / 5 = 29.8, giving 29.
        pointWidth = Mathf.FloorToInt((cTotalWidth - (float)(spacing * (endurance - 1))) * (1f / (float)endurance));
        for (int i = 0; i < _pointSprites.Count; i++)
        {
            // Only pips with an index below the current endurance are shown. This also restores
            // the alpha and position of pips that an earlier loss animation faded and moved.
            if (i >= currentEndurance)
            {
                _pointSprites[i].alpha = 0f;
                continue;
            }
            _pointSprites[i].color = _endurancePointColor;
            _pointSprites[i].width = pointWidth;
            _pointSprites[i].height = 7;
            // Pips sit at a stride of gap plus width, so with width 29 the pip at index 2 sits at
            // x = 66.
            _pointSprites[i].transform.localPosition = new Vector3((spacing + pointWidth) * i, 0f, 0f);
            _pointSprites[i].alpha = 1f;
        }
    }

    private System.Collections.IEnumerator DisplayEnduranceLoss(int loss)
    {
        _isShowingEnduranceLoss = true;
        float punchTime = 0.5f;
        float colorFadingTime = 0.1f;
        float moveTime = 0.4f;
        // Index of the last visible pip, clamped to the pool size.
        int firstLit = Mathf.Min(_currentEndurance, _pointSprites.Count) - 1;
        // Walks down from the last lit pip over the lost ones. With current endurance 5 and a loss
        // of 2, i takes the values 4 and 3.
        for (int i = firstLit; i > _currentEndurance - 1 - loss; i--)
        {
            iTween.PunchScale(_pointSprites[i].gameObject, Vector3.one, punchTime);
        }
        for (int i = firstLit; i > _currentEndurance - 1 - loss; i--)
        {
            TweenColor.Begin(_pointSprites[i].gameObject, colorFadingTime, new Color(1f, 1f, 0.8627451f, 1f));
        }
        // The color flash overlaps the punch, and the next stage waits for the punch to end.
        yield return new WaitForSeconds(punchTime);
        for (int i = firstLit; i > _currentEndurance - 1 - loss; i--)
        {
            TweenColor.Begin(_pointSprites[i].gameObject, colorFadingTime, _endurancePointColor);
        }
        yield return new WaitForSeconds(colorFadingTime);
        // Lost pips fade out while dropping 10 units. They stay hidden until a later relayout
        // resets them.
        for (int i = firstLit; i > _currentEndurance - 1 - loss; i--)
        {
            Vector3 downPosition = _pointSprites[i].gameObject.transform.localPosition;
            downPosition.y -= 10f;
            TweenAlpha.Begin(_pointSprites[i].gameObject, moveTime, 0f);
            TweenPosition.Begin(_pointSprites[i].gameObject, moveTime, downPosition);
        }
        yield return new WaitForSeconds(moveTime);
        // The cache is synced to the live value, not to _currentEndurance minus loss, so changes
        // during the animation are picked up here.
        _currentEndurance = _currentTarget.EntityStats.CurrentEndurance;
        _isShowingEnduranceLoss = false;
    }
}
