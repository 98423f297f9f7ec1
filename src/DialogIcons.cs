/// <summary>
/// Names the portrait keys passed as speaker icons to SetSpeaker; EMPTY is string.Empty, which
/// SetSpeaker treats as a request to reset that side's portrait.
/// </summary>
public static class DialogIcons
{
    public static readonly string EMPTY = string.Empty;
    public static readonly string NATE_AGREE = "Nate_portrait_1";
    public static readonly string NATE_DETERMINED_POSITIVE = "Nate_portrait_2";
    public static readonly string NATE_DETERMINED_ANGRY = "Nate_portrait_3";
    public static readonly string NATE_CHARGE = "Nate_portrait_4";
    public static readonly string NATE_SMUG = "Nate_portrait_5";
    public static readonly string TLOB_HAPPY = "Tlob_portrait_1";
    public static readonly string TLOB_LAUGH = "Tlob_portrait_2";
    public static readonly string TLOB_SAD = "Tlob_portrait_3";
    public static readonly string TLOB_BLUSHNG = "Tlob_portrait_4";
    public static readonly string TLOB_ATTACKING = "Tlob_portrait_5";
}
