using UnityEngine;

/// <summary>
/// Will play an audioclip upon launching a trigger..
/// </summary>
public class TriggerActionPlayAudioClip : GenericTriggerAction
{
    #region Public Types & Members

    /// <summary>
    /// A reference to our Audio source that we want to play our clip on 
    /// </summary>
	public AudioSource UsedAudioSource;

    /// <summary>
    /// The clip that we will be playing...
    /// </summary>
	public AudioClip AudioClipToPlay;


    #endregion

    #region UnityScript Methods


    /// <summary>
    /// Our function upon firing a trigger, 
    /// </summary>
    public override void DoAction(TriggerBase b)
    {
        // Replaces whatever clip the source held before playing.
        UsedAudioSource.clip = AudioClipToPlay;
        UsedAudioSource.Play();	
        base.DoAction(b);
    }

    #endregion


}
