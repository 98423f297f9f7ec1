/// <summary>
/// Takes volume, pitch, pan and delay relative to the current ones.
/// </summary>
public interface IPlaybackSettings
{
	void ApplyPlaybackSettings(float volume, float pitch, float pan, float delay);
}
