using UnityEngine;

/// <summary>
/// Switches the music track once, either faded or cut in, and finishes at once.
/// </summary>
public class SwitchSoundtrack : ComicPanelEvent
{
	public AudioClip Clip;
	public bool Fade;
	public float Volume = 0.3f;
	public float StartTime = 0;

	public override void Execute ()
	{
		if(Started) return;
		Started = true;

		MultiTrackSoundClipMananger music = SoundManager.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC");
		//fade
		if(Fade)
		{
			music.FadeToClip(Clip,Volume);
		}
		else //just play it, on the track that plays now (after a crossfade that is not ActiveSource)
		{
			music.ActiveSource = music.CurrentMainSource;
			music.PlayClip(Clip,Volume);
		}

		//set the time of the track that plays now
		if(StartTime > 0)
		{
			music.ActiveSource = music.CurrentMainSource;
			music.SkipToTime(StartTime);
		}

		//instant script
		Finish();
	}
}
