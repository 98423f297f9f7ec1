// Every scene the game's code loads, registered under its name; the first is the boot scene.
using System.Linq;
using System.Reflection;

namespace Play
{
	public static class SceneRegistry
	{
		public static void RegisterAll()
		{
			SceneKit.Register(Program.BootScene, BuildStartScreen);
			// Each job's builders sit in a static class named *Scenes with a static Register().
			foreach (var type in typeof(SceneRegistry).Assembly.GetTypes().Where(t => t.Name.EndsWith("Scenes")).OrderBy(t => t.Name))
				type.GetMethod("Register", BindingFlags.Public | BindingFlags.Static)?.Invoke(null, null);
		}

		/// <summary>The boot scene: the start screen moves on to the chapter selection.</summary>
		static void BuildStartScreen()
		{
			var go = SceneKit.Root("StartScreen");
			SceneKit.Add<StartScreenHandler>(go, h =>
			{
				h.ChapterSelectionScreen = "ChapterSelectionMenu";
				h.LanguageScreen = "LanguageScreen";
			});
		}
	}
}
