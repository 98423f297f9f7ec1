/// <summary>
/// Built-in dialog trees that DialogSystem lists by name. A tree with a KeyLock plays once; an
/// empty KeyLock repeats.
/// </summary>
public static class Dialogs
{
    /// <summary>
    /// In every tree here the first argument is the tree's own name, except Igor_IfAttack; every
    /// line passes the same 0.03f, Tlob's lines use IconPos.LEFT and Nate's IconPos.RIGHT.
    /// </summary>
    public static readonly DialogTree CrystalDialog01 = new DialogTree("CrystalDialog01"
        , new DialogActionText(DialogIcons.TLOB_HAPPY, "Nate, look! A crystal!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.NATE_DETERMINED_POSITIVE, "It's glowing...\nI think it wants me to take it.", IconPos.RIGHT, 0.03f)
        , new DialogActionText(DialogIcons.TLOB_SAD, "Be careful, Nate!", IconPos.LEFT, 0.03f)
    );

    /// <summary>
    /// Three lines, two from Tlob and one from Nate; "\n" breaks a line's text in two.
    /// </summary>
    public static readonly DialogTree Igor_AttackIntro = new DialogTree("Igor_AttackIntro"
        , new DialogActionText(DialogIcons.TLOB_SAD, "Nate, Igor is coming at us!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.TLOB_HAPPY, "Pick Attack on the wheel,\nthen tap Igor to hit him!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.NATE_CHARGE, "Leave it to me!", IconPos.RIGHT, 0.03f)
    );

    /// <summary>
    /// Paired with Igor_AvoidIntro2, which repeats the same advice more briefly.
    /// </summary>
    public static readonly DialogTree Igor_AvoidIntro = new DialogTree("Igor_AvoidIntro"
        , new DialogActionText(DialogIcons.TLOB_SAD, "Watch out, Igor is attacking!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.TLOB_HAPPY, "Tap the circles in time\nto avoid his blow!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.NATE_AGREE, "Gotcha!", IconPos.RIGHT, 0.03f)
    );

    /// <summary>
    /// A two-line tree: Tlob's hint, then Nate's answer.
    /// </summary>
    public static readonly DialogTree Igor_TapIntro = new DialogTree("Igor_TapIntro"
        , new DialogActionText(DialogIcons.TLOB_HAPPY, "Tap the circle when it lights up,\nand you hit harder!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.NATE_SMUG, "Easy!", IconPos.RIGHT, 0.03f)
    );

    /// <summary>
    /// Same speakers and sides as the other trees, with two lines instead of three.
    /// </summary>
    public static readonly DialogTree Igor_AvoidIntro2 = new DialogTree("Igor_AvoidIntro2"
        , new DialogActionText(DialogIcons.TLOB_SAD, "He is attacking again!\nAvoid him like before!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.NATE_DETERMINED_POSITIVE, "Not this time, Igor!", IconPos.RIGHT, 0.03f)
    );

    /// <summary>
    /// Two Tlob lines in a row, both on the left, before Nate answers on the right.
    /// </summary>
    public static readonly DialogTree Igor_StunFleeIntro = new DialogTree("Igor_StunFleeIntro"
        , new DialogActionText(DialogIcons.TLOB_HAPPY, "Igor is stunned!\nThis is our chance!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.TLOB_LAUGH, "Pick Flee and let's\nget out of here, Nate!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.NATE_AGREE, "Right behind you!", IconPos.RIGHT, 0.03f)
    );

    /// <summary>
    /// Unlike the other trees, this one passes string.Empty where the others pass their own name.
    /// </summary>
    public static readonly DialogTree Igor_IfAttack = new DialogTree(string.Empty
        , new DialogActionText(DialogIcons.TLOB_SAD, "Ouch! Nate, don't let\nhim hit you!", IconPos.LEFT, 0.03f)
        , new DialogActionText(DialogIcons.NATE_DETERMINED_ANGRY, "I'm fine, Tlob!", IconPos.RIGHT, 0.03f)
    );
}
