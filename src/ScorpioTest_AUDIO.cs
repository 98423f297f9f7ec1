/// <summary>
/// Static event node IDs usable with AudioNodesManager.PostEvent in place of a node reference;
/// SWITCHES is empty.
/// </summary>
public class ScorpioTest_AUDIO
{

    public class EVENTNODES
    {
        public static int stoppo = 939872391;
        public static int Multi_Node = 1776125870;
        public static int Sharkscorpion_Skill_00 = -1090742143;
    }

    public class SWITCHES
    {
    }

}
