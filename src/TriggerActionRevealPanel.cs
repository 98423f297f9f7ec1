/*
 * Fades out Quad at Speed and enables Collider, either at once or after Delay seconds; either
 * reference may be unset and is then skipped.
 */
using UnityEngine;

public class TriggerActionRevealPanel : GenericTriggerAction
{

    public GameObject Quad;
    public Collider Collider;
    public float Delay;
    public float Speed = 1;

    public override void DoAction(TriggerBase b)
    {

        if (Delay <= 0f)
        {
            if (Quad)
            {
                Quad.FadeOut(null,Speed);
            }
            if (Collider)
            {
                Collider.enabled = true;
            }
        }
        else
        {
            LAHelpers.ExecuteIn(this, Delay, () => {
                if (Quad)
                {
                    Quad.FadeOut(null, Speed);
                }
                if (Collider)
                {
                    Collider.enabled = true;
                }
            });
        }


        // The trigger is marked used immediately, before any delayed reveal runs.
        b.Use();
    }
}
