/*
 * Fades a renderer's material alpha in or out once Set starts it, then fires a one-shot callback.
 * Update finds a child Renderer if none is assigned, stops if none exists, and steps alpha by
 * speed per second. It snaps alpha to exactly 1 or 0 at the end and calls Finish.
 */
using UnityEngine;

public class MaterialAlphaControl : MonoBehaviour
{
    public System.Action finished;
    public float speed;
    public bool Running;
    public Renderer renderer;
    public bool fadeIn;
    public int materialIndex = 0;

    public void Set(System.Action pfinished, float speed, bool fadeIn, int materialIndex)
    {
        this.materialIndex = materialIndex;
        this.fadeIn = fadeIn;
        this.speed = speed;
        this.finished = pfinished;

        this.Running = true;
    }

    void Update()
    {
        if (!this.Running)
        {
            return;
        }

        if(renderer == null)
        {
            renderer = GetComponentInChildren<Renderer>();
         }

        if(renderer == null)
		{
            Running = false;
            return;
        }


        if (this.fadeIn)
        {
            if (this.renderer == null)
            {
                Running = false;
                return;
            }

            // Only alpha changes, by speed × deltaTime: at speed 2 a fade from 0 takes half a
            // second. Reading .material gives this renderer its own material instance.
            this.renderer.material.color += new Color(0, 0, 0, 1) * Time.deltaTime * this.speed;
            if (this.renderer.material.color.a >= 1)
            {
                 this.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g, this.renderer.material.color.b, 1);
                this.Finish();
            }
        }
        else
        {
            this.renderer.material.color -= new Color(0, 0, 0, 1) * Time.deltaTime * this.speed;
            // Fade-out ends once alpha reaches 0.01 or below, then snaps to 0.
            if (this.renderer.material.color.a <= 0.01f)
            {
                this.renderer.material.color = new Color(this.renderer.material.color.r, this.renderer.material.color.g, this.renderer.material.color.b, 0);
                this.Finish();
            }
        }
    }

    private void Finish()
    {
        this.Running = false;
        // The callback is cleared before it is invoked, so a callback that calls Set again keeps
        // its new callback.
        System.Action a = this.finished;
        this.finished = null;
        if (a != null)
        {
            a();
        }
    }
}
