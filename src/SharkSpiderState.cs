/// <summary>
/// Two states; NORMAL is value 0, so it is the default.
/// </summary>
public enum SharkSpiderState
{
	NORMAL,
	BURIED
}
