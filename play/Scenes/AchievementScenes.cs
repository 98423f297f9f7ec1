// Scenes of the achievements job: the last scene of chapter two (its last panel completes the chapter) with the
// achievement manager, the sign-in button and the game menu's achievements button.
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class AchievementScenes
	{
		public static void Register()
		{
			EngineHost.RegisterPrefab("AchievementManager", () =>
			{
				var go = new GameObject("AchievementManager");
				go.AddComponent<AchievementManager>();
				return go;
			});
			SceneKit.Register("Chapter2_Scene6", BuildChapter2Scene6);
		}

		/// <summary>Chapter two's last scene: a glide to the last panel, whose tap sends LoadNextPart.</summary>
		public static void BuildChapter2Scene6()
		{
			Add<AchievementManager>(Root("AchievementManager"));
			Add<LevelScript_Chapter2_Scene6>(Root("LevelScript"));
			StoreScenes.StoreUI();
			var waypoints = ComicScenes.Chapter(2);
			ComicScenes.CustomCode(ComicScenes.Collection(waypoints[1]), "LoadNextPart");

			var ui = AdventureScenes.UIRoot();
			var menu = TutorialScenes.Menu(ui);
			Button(ui, "AchievementsButton", new Vector3(6, 4, 0), menu.ShowGameCenterAchievements);
			var signIn = Button(ui, "SignInButton", new Vector3(6, 2.5f, 0), null);
			var label = Add<UILabel>(Child(signIn, "Label"));
			var button = Add<SignInButton>(signIn, b => b.Label = label);
			EventDelegate.Add(signIn.GetComponent<UIButton>().onClick, button.ToggleSigningInOrOut);
		}

		/// <summary>An NGUI button on the UI layer whose click runs the method wired to it.</summary>
		public static GameObject Button(GameObject ui, string name, Vector3 localPosition, EventDelegate.Callback onClick)
		{
			var go = Child(ui, name, localPosition);
			go.layer = AdventureScenes.UILayer;
			Box(go, 1f);
			var button = Add<UIButton>(go);
			if (onClick != null) EventDelegate.Add(button.onClick, onClick);
			return go;
		}
	}
}
