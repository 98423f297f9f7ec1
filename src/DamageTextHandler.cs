/*
 * Spawns floating text popups from a prefab under this object. Each Display method sets the text,
 * color and scale, then drifts the popup upward for one second. The label fades over two seconds
 * and the popup is destroyed at 2.2 seconds, just after the fade ends. The methods differ only in
 * placement: over a combat entity's center, at the prefab's own anchor, or at a given relative
 * point. Both debug variants have empty bodies.
 */
using UnityEngine;

public class DamageTextHandler : InstancedMonoBehaviour<DamageTextHandler>
{
    public DamageText DamageTextPrefab;

    public void DisplayText(UpdatedCombatChallengeEntity target, string text, Color color, float scale = 1f, bool randomOffset = false)
    {
        DamageText damageText = LAHelpers.Instantiate(this, DamageTextPrefab, base.gameObject, Vector3.zero);
        damageText.Text.text = text;
        damageText.Text.color = color;
        damageText.transform.localScale *= scale;
        // Anchors the text over the target's center, as a relative offset computed by
        // ChallengeGUI.
        damageText.Anchor.relativeOffset = InstancedMonoBehaviour<ChallengeGUI>.Instance.GetCenterAnchorPosition(target.Center.transform);
        if (randomOffset)
        {
            // Random jitter of up to 0.05 on each axis, so repeated hits on one target do not
            // stack exactly.
            damageText.Anchor.relativeOffset.x += Random.Range(-0.05f, 0.05f);
            damageText.Anchor.relativeOffset.y += Random.Range(-0.05f, 0.05f);
        }
        iTween.MoveBy(damageText.gameObject, iTween.Hash("amount", Vector3.up * 0.1f, "time", 1f, "islocal", true));
        TweenAlpha.Begin(damageText.Text.gameObject, 2f, 0f);
        Object.Destroy(damageText.gameObject, 2.2f);
    }

    public void DisplayTextOutsideChallenge(string text, Color color, float scale = 1f, bool randomOffset = false)
    {
        DamageText damageText = LAHelpers.Instantiate(this, DamageTextPrefab, base.gameObject, Vector3.zero);
        damageText.Text.text = text;
        damageText.Text.color = color;
        // No anchor offset is set here, so the text appears where the prefab's anchor puts it.
        damageText.transform.localScale *= scale;
        iTween.MoveBy(damageText.gameObject, iTween.Hash("amount", Vector3.up * 0.1f, "time", 1f, "islocal", true));
        TweenAlpha.Begin(damageText.Text.gameObject, 2f, 0f);
        Object.Destroy(damageText.gameObject, 2.2f);
    }

    public void DisplayTextOutsideChallengeAtPosition(Vector3 relPos, string text, Color color, float scale = 1f, bool randomOffset = false)
    {
        DamageText damageText = LAHelpers.Instantiate(this, DamageTextPrefab, base.gameObject, Vector3.zero);
        damageText.Text.text = text;
        damageText.Text.color = color;
        damageText.transform.localScale *= scale;
        relPos.z = 0f;
        // relPos is expected in 0 to 1 space and is shifted so the center is 0, then clamped.
        // (0.9, 0.1) becomes (0.4, -0.4), then (0.32, -0.282).
        relPos -= new Vector3(0.5f, 0.5f);
        relPos.x = Mathf.Clamp(relPos.x, -0.32f, 0.32f);
        relPos.y = Mathf.Clamp(relPos.y, -0.282f, 0.23f);
        damageText.Anchor.relativeOffset = new Vector2(relPos.x, relPos.y);
        if (randomOffset)
        {
            damageText.Anchor.relativeOffset.x += Random.Range(-0.05f, 0.05f);
            damageText.Anchor.relativeOffset.y += Random.Range(-0.05f, 0.05f);
        }
        iTween.MoveBy(damageText.gameObject, iTween.Hash("amount", Vector3.up * 0.1f, "time", 1f, "islocal", true));
        TweenAlpha.Begin(damageText.Text.gameObject, 2f, 0f);
        Object.Destroy(damageText.gameObject, 2.2f);
    }

    public void DisplayDebugText(UpdatedCombatChallengeEntity target, string text, Color color, float scale = 1f)
    {
    }

    public void DisplayPermanentDebugText(UpdatedCombatChallengeEntity target, string text, Color color, Vector3 offset, System.Action<PermanentDebugDamageText> action, float scale = 1f)
    {
    }
}
