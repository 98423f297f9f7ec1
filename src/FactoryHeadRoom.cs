/// <summary>
/// Runs a timed sequence when Exec is called, using two coroutines that run side by side. After 2.5
/// seconds, the panel material's alpha is lerped from its current value toward 0 over about 2
/// seconds, with its color forced to white. After 4.5 seconds, every child particle system is
/// stopped, and 7 seconds in, MoveDownTrigger fires.
/// </summary>
public class FactoryHeadRoom : UnityEngine.MonoBehaviour {
    public UnityEngine.Renderer BlackPanelToFade;
    public UnityEngine.GameObject ParticlesParentObject;
    public TriggerBase MoveDownTrigger;

    public void Exec()
    {
        StartCoroutine(FadeTo(0.0f, 2.0f));
        StartCoroutine(StopParticles());
    }

    System.Collections.IEnumerator StopParticles()
    {
        yield return new UnityEngine.WaitForSeconds(4.5f);
        
        foreach (var ps in ParticlesParentObject.GetComponentsInChildren<UnityEngine.ParticleSystem>())
        {
            ps.Stop();
        }

        yield return new UnityEngine.WaitForSeconds(2.5f);
        MoveDownTrigger.Trigger();
    }

    System.Collections.IEnumerator FadeTo(float aValue, float aTime)
    {
        yield return new UnityEngine.WaitForSeconds(2.5f);
        float alpha = BlackPanelToFade.material.color.a;
        for (float t = 0.0f; t < 1.0f; t += UnityEngine.Time.deltaTime / aTime)
        {
            UnityEngine.Color newColor = new UnityEngine.Color(1, 1, 1, UnityEngine.Mathf.Lerp(alpha, aValue, t));
            BlackPanelToFade.material.color = newColor;
            yield return null;
        }
    }
}
