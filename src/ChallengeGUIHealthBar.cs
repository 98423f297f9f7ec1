/*
 * Shows one combat entity's name, current and maximum health, and a colored health bar. Assigning
 * TargetEntity fills all of these at once. Update then polls the entity's health and runs
 * ChangeHealth, which flashes the bar and eases its width and color toward the new value. A
 * cleared target fades the panel out, and a click selects the entity for the player when it is
 * allowed to act.
 */
using System.Collections;

using UnityEngine;

public class ChallengeGUIHealthBar : MonoBehaviour
{
    public UISprite HealthBar;

    public UILabel Name;

    public UILabel CurHealth;

    public UILabel MaxHealth;

    public UIPanel Panel;

    private UpdatedCombatChallengeEntity _entity;

    private static readonly Color HealthyColor = new Color(0f, 0.671f, 0.114f);

    private static readonly Color MedColor = new Color(0.671f, 0.671f, 0f);

    private static Color HurtColor = new Color(0.671f, 0f, 0f);

    /// <summary>
    /// Health value the labels last showed; Update compares it with the live value to detect
    /// changes.
    /// </summary>
    private float _currentHealth;

    public bool EndurancePointsEnabled;

    public UpdatedCombatChallengeEntity TargetEntity
    {
        get
        {
            return _entity;
        }
        set
        {
            // A null target skips the label setup, so the panel keeps its last text while Update
            // fades it out.
            if (value != null)
            {
                _currentHealth = value.Health;
                CurHealth.text = value.Health.ToString();
                MaxHealth.text = value.MaxHealth.ToString();
                Name.text = value.LocalizedName;
                _currentHealth = value.Health;
                HealthBar.color = GetAppropriateColor(value.HealthInPercent);
                // The bar's full width is 165, so an entity at 0.5 health gets a bar 82 units
                // wide.
                HealthBar.width = (int)(value.HealthInPercent * 165f);
                Panel.alpha = 1f;
            }
            _entity = value;
        }
    }

    private void Update()
    {
        if (TargetEntity == null)
        {
            Panel.alpha = Mathf.Lerp(Panel.alpha, 0f, Time.deltaTime * 10f);
            return;
        }
        if (TargetEntity.Health != _currentHealth)
        {
            StartCoroutine(ChangeHealth());
        }
        // Only player-team entities dim when out of actions; any entity with actions left
        // brightens again.
        if (TargetEntity.ActionsLeft > 0)
        {
            Name.alpha = Mathf.Lerp(Name.alpha, 1f, Time.deltaTime);
        }
        else if (TargetEntity.OnPlayerTeam)
        {
            Name.alpha = Mathf.Lerp(Name.alpha, 0.25f, Time.deltaTime * 2f);
        }
    }

    private System.Collections.IEnumerator ChangeHealth()
    {
        // Counts frames' deltaTime so the easing loop runs for about one second.
        float hurtTimer = 0f;
        float fadeTime = 0.08f;
        // Flashes the bar pale yellow before the new value is shown.
        TweenColor.Begin(HealthBar.gameObject, fadeTime, new Color(1f, 1f, 0.6f));
        yield return new WaitForSeconds(0.15f);
        // The target may have been cleared during the wait.
        if (TargetEntity == null)
        {
            yield break;
        }
        _currentHealth = TargetEntity.Health;
        CurHealth.text = TargetEntity.Health.ToString();
        while (hurtTimer <= 1f && TargetEntity != null)
        {
            // Eases toward the target width by a frame-rate scaled step; the int cast truncates
            // each step.
            HealthBar.width = (int)Mathf.Lerp(HealthBar.width, TargetEntity.HealthInPercent * 165f, Time.deltaTime * 10f);
            Color usedColor = GetAppropriateColor(TargetEntity.HealthInPercent);
            HealthBar.color = Color.Lerp(HealthBar.color, usedColor, Time.deltaTime * 2f);
            hurtTimer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    private void OnPressUp()
    {
        if (TargetEntity == null || TargetEntity.Challenge == null)
        {
            return;
        }
        // Selection goes through the entity's Challenge, and only for player-team entities with
        // actions left.
        if (TargetEntity.ActionsLeft > 0 && TargetEntity.OnPlayerTeam)
        {
            TargetEntity.Challenge.SelectActiveEntity(TargetEntity);
        }
    }

    private Color GetAppropriateColor(float healthInPercent)
    {
        // Above 0.4 is healthy and 0.4 or below is medium. The next line turns 0.15 or below to
        // hurt, so 0.3 gives MedColor and 0.1 gives HurtColor.
        Color result = ((!(healthInPercent <= 0.4f)) ? HealthyColor : MedColor);
        result = ((!(healthInPercent <= 0.15f)) ? result : HurtColor);
        return result;
    }

    public void Initialize(UpdatedCombatChallengeEntity updatedCombatChallengeEntity, bool enableEndurancePoints)
    {
        EndurancePointsEnabled = enableEndurancePoints;
        HealthBar.color = HealthyColor;
        // The TargetEntity setter fills the labels and bar. The entity must be non-null here
        // because the next line reads its Health.
        TargetEntity = updatedCombatChallengeEntity;
        _currentHealth = updatedCombatChallengeEntity.Health;
    }
}
