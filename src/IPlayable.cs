/// <summary>
/// A node that can be played with the settings handed down by its parents, and stopped.
/// </summary>
public interface IPlayable
{
	void Play(float volume, float pitch, float pan, float delay, RuntimeParameters runtimeParameters);
	void Stop();
}
