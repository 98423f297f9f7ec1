// Stand-in for the HOTween tween library's namespaces: the game's files only import Holoville.HOTween and Holoville.HOTween.Plugins (8 `using` lines) and call nothing from them, so the namespaces hold no API.
namespace Holoville.HOTween
{
	internal static class NamespaceMarker { }
}

namespace Holoville.HOTween.Plugins
{
	internal static class NamespaceMarker { }
}
