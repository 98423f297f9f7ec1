/// <summary>
/// NONE means no result yet. FAILURE and PASSED are other names for FAILED and SUCCESS.
/// </summary>
public enum QTEResult
{
	NONE,
	FAILED,
	MIDDLE,
	SUCCESS,
	FAILURE = FAILED,
	PASSED = SUCCESS
}
