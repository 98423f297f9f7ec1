// The audio job: named clips on the sound managers, the soundtrack switches, and the audio node tree.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AudioTests : GameTest
	{
		/// <summary>
		/// Finds the child of SoundManager with the given name and returns the first AudioSource on
		/// it, for example "UI" or "MUSIC".
		/// </summary>
		static AudioSource Source(string manager) => GameObject.Find("SoundManager/" + manager).GetComponent<AudioSource>();

		[Fact]
		public void ClicksPlayNamedClipsPanelsSwitchTheTrackAndTheCaveMusicEventReachesTheNodeTree()
		{
			// A single script drives everything: the woodblock click, the battle panel, four
			// seconds for the switch, then the explore panel and one more second.
			Play(AudioScenes.Scene, "wait 0.5", "click WoodblockButton", "click ComicPage/Panel_Battle", "wait 4", "click ComicPage/Panel_Explore", "wait 1");

			// The two node lines carry different volume, pitch, pan and delay for Drums and
			// Melody. This shows that each listener in the tree receives its own settings from the
			// same CaveMusic event.
			Assert.True(Logged("[node] AudioNodes/CaveMusic/Drums/Listener gets volume 0.4 pitch 1.2 pan -0.2 delay 0.25 as CaveMusic(StartCaveMusic)"));
			Assert.True(Logged("[node] AudioNodes/CaveMusic/Melody/Listener gets volume 0.3 pitch 0.6 pan 0.3 delay 0.75 as CaveMusic(StartCaveMusic)"));
			Assert.True(Logged("[audio] UI plays woodblock"));
			Assert.Equal("woodblock", Source("UI").clip.name);
			Assert.True(Logged("[audio] MUSIC plays battle_theme"));

			// after the crossfade, cutting back plays on the current track only: one track is heard, 2 s in
			var music = GameObject.Find("SoundManager/MUSIC").GetComponent<MultiTrackSoundClipMananger>();
			// A track that has been faded out may still be playing at volume 0, so only sources
			// that are both playing and louder than 0 count as heard.
			var heard = GameObject.Find("SoundManager/MUSIC").GetComponents<AudioSource>().Where(s => s.isPlaying && s.volume > 0).ToList();
			Assert.Equal(new[] { "explore_theme" }, heard.Select(s => s.clip.name));
			Assert.Same(music.CurrentMainSource, heard[0]);
			Assert.True(heard[0].time >= 2f);
		}

		[Fact]
		public void TheFightSwitchesToItsTrackPlaysItsHitSoundClipAndSwitchesBack()
		{
			// The fight steps are read from the combat.txt input file instead of being listed
			// inline.
			Play(AudioScenes.CombatScene, InputFile("combat.txt"));

			Assert.True(Logged("fading to soundclip:LAPP2_Battle"));
			Assert.True(Logged("[audio] SoundClipPlayer(Clone) plays hit_generic"));
			Assert.True(Logged("fading to soundclip:Adventure"));
			// After the fight, the main music source must again hold the Adventure clip, not
			// merely have logged the fade back.
			Assert.Equal("Adventure", GameObject.Find("SoundManager/MUSIC").GetComponent<MultiTrackSoundClipMananger>().CurrentMainSource.clip.name);
		}

		[Fact]
		public void AClipNameThatDoesNotExistPlaysNothing()
		{
			// The scene is loaded with no input, so the woodblock clip can be removed from the
			// manager's list before any click looks it up.
			EngineHost.LoadScene(AudioScenes.Scene);
			Object.FindObjectOfType<SoundManager>().Clips.RemoveAll(c => c.name == "woodblock");
			InputScript.Parse(new[] { "click WoodblockButton" }).Play();
			Assert.True(Logged("Could not find clip: woodblock"));
			// A failed lookup leaves the UI source without a clip and not playing, so nothing from
			// an earlier clip is heard.
			Assert.Null(Source("UI").clip);
			Assert.False(Source("UI").isPlaying);
		}
	}
}
