/// <summary>
/// A mutable boolean holder, defaulting to false, shared by reference.
/// </summary>
public class BoolValue {
	
	public BoolValue ()
	{
	}
	
	public bool Value = false;
}
