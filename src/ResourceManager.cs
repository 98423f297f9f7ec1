/// <summary>
/// Groups resource-relative prefab paths in nested static classes. Each room path is built once
/// from ROOMS_RESOURCES_PATH, which is not readonly, so changing it later leaves room paths
/// computed before the change untouched.
/// </summary>
public static class ResourceManager
{
    public static class ChapterFourResources
    {
        public static class NightSceneResources
        {
            public static string ROOMS_RESOURCES_PATH = "Prefabs/Environments/";

            public static class RoomsPath
            {
                public static readonly string ROOM19 = ROOMS_RESOURCES_PATH + "Ch4NightRoom_19";
                public static readonly string ROOM20 = ROOMS_RESOURCES_PATH + "Ch4NightRoom_20";
                public static readonly string ROOM21 = ROOMS_RESOURCES_PATH + "Ch4NightRoom_21";
            }
        }
    }
}
