/// <summary>
/// Holds named integer identifiers as public static int fields, grouped into nested classes by
/// category: ambience, music, props, event nodes and switches, where each switch group is its own
/// nested class holding an ON and an OFF value. No method here reads or sends them, so other code
/// refers to them by qualified name, such as AUDIO_Chp3_AdvMode.SWITCHES.LAVA_ROOM_2.ON. The fields
/// are static and not const, so each value is read at run time, and a reassignment by any caller
/// changes it for every later reader.
/// </summary>
public class AUDIO_Chp3_AdvMode 
{

    /// <summary>
    /// Ambience identifiers, mostly one per WP_ name. Suffixes such as _01 and _02 give separate
    /// entries under the same room name, and StopAmbience sits in the same group as the room
    /// entries.
    /// </summary>
    public class AMBIENCE
    {
        public static int WP_Room_18_02 = -1555185020;
        public static int WP_Room_5 = 932505737;
        public static int WP_Pipe_1 = -1253642422;
        public static int WP_Room_13 = -140030824;
        public static int WP_Room_2 = 1715823094;
        public static int WP_Room_19 = 1478478785;
        public static int WP_Room_14_02 = -892397537;
        public static int WP_Room_14_01 = 2110556806;
        public static int WP_Room_16_01 = 768733819;
        public static int WP_Room_15 = 695637097;
        public static int WP_Room_16_03 = -1463748951;
        public static int WP_Room_17_01 = 58871707;
        public static int WP_Room_12 = -978180565;
        public static int WP_Room_4 = -43726094;
        public static int WP_Room_3 = -1325416261;
        public static int WP_Pipe_3 = 912909272;
        public static int WP_Room_1_01 = 35690049;
        public static int WP_Room_1_02 = 1321398074;
        public static int WP_BEFORE = -419421299;
        public static int WP_Room_17_03 = 983191646;
        public static int WP_HeadOfFactory = 433919010;
        public static int WP_Elevator = -434655792;
        public static int WP_Room_6 = 836266221;
        public static int WP_Room_8 = 353708527;
        public static int WP_Room_9 = 1961884066;
        public static int WP_Room_10 = 329497537;
        public static int WP_Room_16_02 = 1258969614;
        public static int WP_Room_17_02 = -323176601;
        public static int StopAmbience = -1323763880;
        public static int WP_Pipe_2 = -504994327;
        public static int WP_Room_18_01 = 2133562140;
        public static int WP_Room_7 = -971572358;
        public static int WP_Room_11 = -950780780;
    }

    /// <summary>
    /// Music identifiers. StopMusic is listed with the start entries, so a caller picks the stop
    /// value from the same group as the one it started.
    /// </summary>
    public class MUSIC
    {
        public static int StartExploreMusic = 1347168328;
        public static int GameOver = 202663573;
        public static int StopMusic = -1614987040;
        public static int StartBattleMusic = 1658131391;
        public static int StartMysteryMusic = 2002135490;
        public static int StartCaveMusic = 103143872;
        public static int ChrystalPrison = 1292182798;
        public static int MysteriousMusic = -1820972848;
        public static int WhatsInThere = 1632483912;
        public static int BossMusicChallenge = 1020946564;
    }

    /// <summary>
    /// Prop identifiers. The _L and _R suffixes give separate entries under one prop name, as with
    /// DoorOpen_L and DoorOpen_R.
    /// </summary>
    public class PROPS
    {
        public static int PullChain = 1038824115;
        public static int HugeDoor_Open = -1725396211;
        public static int MetalCoverRemove_L = 1651505598;
        public static int SteamLoop_R = -466699773;
        public static int DoorOpen_L = -1407686014;
        public static int LavaValve = 2099220019;
        public static int Elevator = 1608576748;
        public static int Factory_ShutDown = 1075266592;
        public static int SteamLoop_L = 1470556337;
        public static int SteamValve_R = -1407015925;
        public static int MetalCoverRemove_R = 316575501;
        public static int DoorOpen_R = -1626413252;

    }

    /// <summary>
    /// Holds a single identifier, StopAll, apart from the other groups.
    /// </summary>
    public class EVENTNODES
    {
        public static int StopAll = -1666913659;
    }

    /// <summary>
    /// Each nested class here holds exactly two values, ON and OFF, so a caller names the group and
    /// then picks one state, as in SWITCHES.ROOM_11_VALVE.OFF.
    /// </summary>
    public class SWITCHES
    {
        public class LAVA_ROOM_2
        {
            public static int ON = 1828071601;
            public static int OFF = 403406670;
        }

        public class ROOM_16_LAVACHAINS
        {
            /// <summary>
            /// Negative values like this one occur across the groups, so the identifiers span the
            /// full signed int range and must be kept as int rather than treated as unsigned.
            /// </summary>
            public static int ON = -956849563;
            public static int OFF = 1906456564;
        }

        public class ROOM_18_02_STEAM
        {
            public static int ON = -1923456499;
            public static int OFF = 1329863533;
        }

        public class EGGSACK_ROOM_3
        {
            public static int ON = 1503580621;
            public static int OFF = -179278175;
        }

        public class EGGSACK_ROOM_13
        {
            public static int ON = 1917426576;
            public static int OFF = 421402700;
        }

        public class ROOM_11_VALVE
        {
            public static int ON = -107338913;
            public static int OFF = -1495731230;
        }

        public class ROOM_11_EGGSACK
        {
            public static int ON = 20950194;
            public static int OFF = -1559294956;
        }

        public class EGGSACK_ROOM_14_01
        {
            public static int ON = 1276100079;
            public static int OFF = 945714455;
        }

        public class ROOM_15_STEAM
        {
            public static int ON = -1546121645;
            public static int OFF = 1920842703;
        }

        public class EGGSACK_ROOM_5
        {
            public static int ON = 1235761510;
            public static int OFF = 1729906906;
        }

        /// <summary>
        /// This group has the same ON/OFF shape as the other switch groups. Nothing in this class
        /// ties its values to the ambience or music entries above.
        /// </summary>
        public class ROOM_19_FACTORYACTIVE
        {
            public static int ON = 262306158;
            public static int OFF = 380079881;

        }
    }

}
