/// <summary>
/// Side of the dialog box a speaker's portrait is shown on.
/// </summary>
public enum IconPos
{
    LEFT,
    RIGHT
}
