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

		//fade
		if(Fade)
		{
			SoundManager.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC").FadeToClip(Clip,Volume);
		}
		else //just play it
		{
			SoundManager.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC").PlayClip(Clip,Volume);
		}

		//set the time
		if(StartTime > 0)
		{
			SoundManager.Instance.GetManager<MultiTrackSoundClipMananger>("MUSIC").SkipToTime(StartTime);
		}

		//instant script
		Finish();
	}
}
