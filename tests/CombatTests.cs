// The turn-based combat of scene "CombatTest": Nate and Mya against a wolf.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test loads a CombatScenes scene and plays input lines or calls the challenge directly,
	/// then reads the log, the UI labels and the team.
	/// </summary>
	public class CombatTests : GameTest
	{
		/// <summary>
		/// Start clicks StartCombat and waits for the fight to begin before a test goes on.
		/// </summary>
		static readonly string[] Start = { "wait 0.5", "click StartCombat", "wait 1" };
		static readonly string[] AttackWolf = { "wait 0.5", "click ActionWheel/Attack", "wait 0.3", "click CombatChallenge/Wolf" };

		/// <summary>
		/// FindObjectOfType finds only active objects; the fallback also searches inactive ones, so
		/// Fight still works once the challenge object has been switched off. First throws if there
		/// is no challenge at all.
		/// </summary>
		static UpdatedCombatChallenge Fight => Object.FindObjectOfType<UpdatedCombatChallenge>() ?? Resources.FindObjectsOfTypeAll<UpdatedCombatChallenge>().First();

		[Fact]
		public void TheTappedHitAndTwoTurnsWinTheFightGiveTheWolfsXpAndEightGems()
		{
			var lines = InputFile("combat.txt");
			// The last two lines of combat.txt close the cleared screen, so they are left out, and
			// its labels are read while it is still open.
			Play(CombatScenes.Scene, lines.Take(lines.Length - 2).ToArray());   // up to the cleared screen, before its closing click
			Assert.True(Logged("Mya BaseAttack Damage: 4 TapResult: False"));
			Assert.True(Logged("Nate BaseAttack Damage: 13 TapResult: True"));   // (2 x 5) x 1.5 - 2
			Assert.True(Logged("Nate BaseAttack Damage: 8 TapResult: False"));
			Assert.True(Logged("End challenge: PLAYER_WIN"));
			Assert.Equal("25", InputScript.Find("ChallengeClearedMenuScreen/ExperiencePoints").GetComponent<UILabel>().text);
			Assert.Equal("8", InputScript.Find("ChallengeClearedMenuScreen/GemAmount").GetComponent<UILabel>().text);
			Assert.Equal(8, Soomla.Store.StoreInventory.GetItemBalance("currency_gem"));
			// Nate's level is 2 because the 25 XP shown on the cleared screen is more than the 20
			// needed at level 1.
			Assert.Equal(2, PlayerTeam.Instance.Nate.Level);   // 25 XP, 20 needed at level 1
		}

		[Fact]
		public void AStrongWolfWinsAndRetryOnTheDefeatScreenGoesBackToTheAdventureWithThePartysHealthRestored()
		{
			var lines = InputFile("combat-lose.txt");
			// The script stops before its last two lines, which tap Retry.
			Play(CombatScenes.StrongWolfScene, lines.Take(lines.Length - 2).ToArray());   // up to the Retry tap
			Assert.True(Logged("End challenge: PLAYER_LOSS"));
			Assert.True(InputScript.Find("DefeatScreen/RetryMessageButton").activeInHierarchy);

			Log.Clear();
			// The Log is emptied first, so the ordered check below sees only what the Retry tap
			// caused.
			InputScript.Parse(lines.Skip(lines.Length - 2)).Play();
			Assert.Equal(new[] { "[audio] UI plays woodblock", "Creating fader on AdventureModeChallengeBlackout", "[audio] MUSIC plays Adventure" },
				Log.Where(l => l.StartsWith("[audio]") || l.StartsWith("Creating fader")));
			Assert.False(RetryMessageButton.Instance.gameObject.activeSelf);   // the defeat screen hid its buttons
			Assert.Equal(100, PlayerTeam.Instance.Nate.Hitpoints);
			Assert.Equal(80, PlayerTeam.Instance.Mya.Hitpoints);
		}

		[Fact]
		public void AnAIWithNoNewDecisionForItsDeadTargetIsSkippedAndTheFightEnds()
		{
			var lines = InputFile("combat-lose.txt");
			// The lines run up to, but not including, "wait 12", which leaves the wolf's attack
			// queued.
			Play(CombatScenes.StrongWolfScene, lines.Take(System.Array.IndexOf(lines, "wait 12")).ToArray());   // the wolf's attack is queued
			// Each party member takes damage equal to its full health, so both are dead before the
			// wolf's turn resolves.
			Fight.Nate.TakeDamage(Fight.Nate.Health);
			Fight.Mya.TakeDamage(Fight.Mya.Health);
			Fight.GetEntityByName("Wolf").AttackSkill = "NONE";   // DoTurn has no ability to decide on
			// Three seconds of engine time let the queued turn play out; the fight must end in a
			// loss without logging any error.
			EngineHost.Run(3f);
			Assert.True(Logged("End challenge: PLAYER_LOSS"));
			Assert.DoesNotContain(Log, l => l.StartsWith("[error]"));
		}

		[Fact]
		public void PoisonDamageIsChangedByTheTargetsBuffsAsAHitIs()
		{
			Play(CombatScenes.Scene, Start);
			var wolf = Fight.GetEntityByName("Wolf");
			// This buff makes MAGIC damage against the wolf count double, so the poison damage it
			// then takes shows whether the target's buffs apply to it.
			var weakness = BaseBuff.ApplyBuff<IncreaseDamageTakenByAttackType>(wolf, Fight.Nate);
			weakness.IncreasedType = DamageType.MAGIC;
			weakness.Modifier = 2f;
			var poison = BaseBuff.ApplyBuff<PoisonousAttackBuff>(wolf, Fight.Nate);
			int before = wolf.Health;
			// The poison's start-of-turn routine is started by hand instead of waiting for the
			// wolf's turn, and half a second of engine time lets it finish.
			poison.StartCoroutine(poison.OwnerStartOfTurn());
			EngineHost.Run(0.5f);
			Assert.Equal(4, before - wolf.Health);   // a tenth of 20, doubled by the weakness to magic
		}

		[Fact]
		public void ASmokeBombSlowsTheWolfByItsPotencyUntilItWearsOff()
		{
			Play(CombatScenes.Scene, Start);
			var wolf = Fight.GetEntityByName("Wolf");
			int speed = wolf.EntityStats.TotalSpeed;
			var smoke = BaseBuff.ApplyBuff<SmokeBombAttackBuff>(wolf, Fight.Mya, 0.7f);
			Assert.Equal(speed - 2, wolf.EntityStats.TotalSpeed);   // 70% of 3, cut to a whole point
			// Removing the buff must give back exactly the 2 points it took.
			smoke.Remove();
			Assert.Equal(speed, wolf.EntityStats.TotalSpeed);
		}

		[Fact]
		public void ASpellWithoutSpiritQueuesNothingAndTheDeadWolfCannotBeTargeted()
		{
			Play(CombatScenes.Scene, Start.Concat(new[] { "click CombatChallenge/Nate", "wait 0.5", "click ActionWheel/Spells", "wait 0.5", "click ActionWheel/Spell0", "wait 0.5" }).ToArray());
			Assert.Equal("Not enough spirit!", InputScript.Find("UI Root/InfoBox/Label").GetComponent<UILabel>().text);
			// Without enough spirit, no context is queued and Nate keeps his one action.
			Assert.Null(Fight.getCurrentContext());
			Assert.Equal(1, Fight.Nate.ActionsLeft);

			var wolf = Fight.GetEntityByName("Wolf");
			wolf.TakeDamage(wolf.Health);
			Fight.ActionSelected("ATTACK", Fight.Nate);
			// Once the wolf is dead, a fresh ATTACK context's validator must refuse it as a
			// target.
			Assert.False(Fight.getCurrentContext().NewTargetValidator(Fight.getCurrentContext(), wolf));
		}

		[Fact]
		public void ReturnHidesItselfEvenAfterAnotherButtonsFirstClick()
		{
			// Return is used once for Nate, then Defend, then Attack and Return again for Mya; the
			// second Return must hide itself as the first one did.
			Play(CombatScenes.Scene, Start.Concat(new[] { "click CombatChallenge/Nate", "wait 0.5", "click ActionWheel/Attack", "wait 0.3", "click ActionWheel/Return", "wait 0.5",
				"click ActionWheel/Defend", "wait 0.5", "click CombatChallenge/Mya", "wait 0.5", "click ActionWheel/Attack", "wait 0.3", "click ActionWheel/Return", "wait 0.5" }).ToArray());
			Assert.False(Object.FindObjectOfType<ActionWheel>().ReturnButton.gameObject.activeSelf);   // back on the main actions
		}
	}
}
