/*
 * Fades a renderer's material alpha in or out over FadeTime seconds from its current value.
 * Execute runs once and starts a coroutine. The coroutine calls Finish before it begins, so the
 * comic can move on while the fade is still playing.
 */
using System;
using System.Collections;
using UnityEngine;

public class FadeEvent : ComicPanelEvent
{
    public enum FadeType
    {
        FADE_IN,
        FADE_OUT,
    }

    public Renderer Renderer;
    public FadeType Type;
    public float FadeTime = 2f;

    public override void Execute()
    {
        if (Started)
            return;

        Started = true;
        switch (Type)
        {
            case FadeType.FADE_IN:
                FadeIn();
                break;
            case FadeType.FADE_OUT:
                FadeOut();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void FadeIn()
    {
        StartCoroutine(fadeIn(2f));
    }

    public void FadeOut()
    {
        StartCoroutine(fadeOut());
    }

    IEnumerator fadeOut()
    {
        Finish();
        while (true)
        {
            // The material and color are read again each frame, so other changes to the alpha
            // between frames are kept.
            var material = Renderer.material;
            var color = material.GetColor("_Color");
            // Each frame lowers alpha by deltaTime/FadeTime; with FadeTime 2 at 60 frames per
            // second that is about 0.0083 per frame, so going from 1 to 0 takes about 2 seconds.
            color.a -= UnityEngine.Time.deltaTime * 1f/FadeTime;
            // Alpha is clamped to 0 before it is written, and the same test then ends the loop, so
            // the last frame lands exactly on 0.
            if (color.a <= 0f)
            {
                color.a = 0f;
            }
            material.SetColor("_Color", color);

            if (color.a <= 0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator fadeIn(float time = 2f)
    {
        Finish();
        while (true)
        {
            var material = Renderer.material;
            var color = material.GetColor("_Color");
            // Raises alpha at the same rate and is clamped at 1, where the loop stops.
            color.a += (UnityEngine.Time.deltaTime * 1f / FadeTime);
            if (color.a >= 1f)
            {
                color.a = 1f;
            }
            material.SetColor("_Color", color);

            if (color.a >= 1f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
