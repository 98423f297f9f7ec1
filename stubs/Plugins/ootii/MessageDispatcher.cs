// Stand-in for the ootii message dispatcher's namespace: the game's one file importing com.ootii.Messages (Quest/QuestSelectionScreen.cs) calls nothing from it, so the namespace holds no API.
namespace com.ootii.Messages
{
	internal static class NamespaceMarker { }
}
