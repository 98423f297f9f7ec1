/*
 * Shows the player's spirit from the PlayerInventory singleton as a fill bar, with a number label
 * that moves along it. Update eases DisplayAmount toward the live value and places the label. When
 * the live spirit differs from _previousCurrentSpirit and no animation runs, Update starts
 * LerpSpirit. LerpSpirit animates the fill over about a second, with a particle effect crossing
 * the bar on gains. SetSpirit snaps the bar to the inventory value and resets the shared
 * _previousCurrentSpirit and _isLerping state.
 */
using System.Collections;

using UnityEngine;

public class ChallengeGUISpiritBar : MonoBehaviour
{
    private const string cParticlePath = "Prefabs/Effects/ParticleFill";

    public UISprite Bar;

    public UILabel TextLabel;

    /// <summary>
    /// Left and right ends of the bar in its local space; the particle effect is moved between them
    /// by the fill fraction.
    /// </summary>
    private Vector3 _leftParticleSystemPosition = new Vector3(-61.19f, 15f, 0f);

    private Vector3 _rightParticleSystemPosition = new Vector3(61.19f, 15f, 0f);

    private GameObject _particleSystem;

    private float _previousDisplayAmount;

    /// <summary>
    /// Spirit value the bar last settled on; a difference from the live value starts an animation.
    /// </summary>
    private int _previousCurrentSpirit;

    public float DisplayAmount;

    private bool _isLerping;

    private void Start()
    {
        // SetSpirit uses _particleSystem, so Start must have run before it is called.
        _particleSystem = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Effects/ParticleFill"));
        _particleSystem.transform.SetParent(Bar.transform);
        _particleSystem.transform.localPosition = _leftParticleSystemPosition;
        _particleSystem.SetActive(false);
    }

    public void SetSpirit(int amount, bool instant = false)
    {
        DisplayAmount = amount;
        // The fill comes from the inventory values, not from the amount argument.
        float fillAmount = (float)InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit / (float)InstancedMonoBehaviour<PlayerInventory>.Instance.MaxSpirit;
        Bar.fillAmount = fillAmount;
        _previousCurrentSpirit = InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit;
        _particleSystem.SetActive(false);
        _isLerping = false;
    }

    private void Update()
    {
        if (InstancedMonoBehaviour<PlayerInventory>.Instance == null)
        {
            return;
        }
        DisplayAmount = Mathf.Lerp(DisplayAmount, InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit, Time.deltaTime * 2f);
        // Capped at a full bar. With DisplayAmount 30 and a maximum of 50, this gives 0.6.
        float fillPercent = Mathf.Min(1f, DisplayAmount / (float)InstancedMonoBehaviour<PlayerInventory>.Instance.MaxSpirit);
        if (!_isLerping && InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit != _previousCurrentSpirit)
        {
            float goalPercent = (float)InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit / (float)InstancedMonoBehaviour<PlayerInventory>.Instance.MaxSpirit;
            // Particles show only when spirit went up.
            StartCoroutine(LerpSpirit(fillPercent, goalPercent, InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit - _previousCurrentSpirit > 0));
        }
        // The label runs from x = -60 when empty to x = 60 when full, so at 0.6 it sits at x = 12.
        TextLabel.transform.localPosition = new Vector3(-60f + 120f * fillPercent, -15f, 0f);
        TextLabel.text = InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit.ToString();
    }

    private System.Collections.IEnumerator LerpSpirit(float currentPercent, float goalPercent, bool showParticles)
    {
        _isLerping = true;
        _particleSystem.SetActive(showParticles);
        // Both ends are rounded to two decimals, so 0.456 becomes 0.46.
        float percent = Mathf.Round(currentPercent * 100f) / 100f;
        goalPercent = Mathf.Round(goalPercent * 100f) / 100f;
        float timeToRun = 1f;
        for (float timer = 0f; timer < timeToRun; timer += Time.deltaTime)
        {
            // The lerp factor grows with the timer, so each step closes more of the remaining gap.
            // The line after the loop snaps to the exact goal.
            percent = Mathf.Lerp(percent, goalPercent, timer / timeToRun);
            Bar.fillAmount = percent;
            _particleSystem.transform.localPosition = Vector3.Lerp(_leftParticleSystemPosition, _rightParticleSystemPosition, percent);
            yield return new WaitForEndOfFrame();
        }
        Bar.fillAmount = goalPercent;
        // Records the value at the end, so a change during the animation starts a new one on the
        // next Update.
        _previousCurrentSpirit = InstancedMonoBehaviour<PlayerInventory>.Instance.CurrentSpirit;
        _particleSystem.SetActive(false);
        _isLerping = false;
    }
}
