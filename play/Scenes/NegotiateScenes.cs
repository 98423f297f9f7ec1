// Scene of the negotiate job: "NegotiateTest", the combat scene with an orc (endurance 2) in place of the wolf, Nate
// with the 2 spirit his spell NATE_NEGOTIATE costs, and the challenge's NegotiateData: a NegotiateList of one line
// (two entries, the outcome ENDURANCE_LOSS_ENEMY 1). "NegotiateTestWolf" is the same with CombatTest's wolf (an
// animal, whom Nate cannot negotiate with).
using System.Collections.Generic;
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class NegotiateScenes
	{
		public const string Scene = "NegotiateTest";
		public const string WolfScene = "NegotiateTestWolf";
		public const string LineId = "NEGOTIATE_Orc_1";

		public static void Register()
		{
			SceneKit.Register(Scene, () => BuildNegotiateScene(wolf: false));
			SceneKit.Register(WolfScene, () => BuildNegotiateScene(wolf: true));
		}

		public static void BuildNegotiateScene(bool wolf)
		{
			var ui = CombatScenes.Managers(spirit: 2);
			CombatScenes.Party(inParty: new[] { "Nate", "Tlob", "Mya" });
			CombatScenes.Gui(ui);
			var challenge = CombatScenes.Challenge("CombatChallenge", CombatScenes.FightCentre, minGems: 8, maxGems: 8);
			CombatScenes.Entity<UpdatedCombatChallengeEntity_Nate>(challenge, "Nate", new Vector3(-2, 0, 0));
			CombatScenes.Entity<UpdatedCombatChallengeEntity_Mya>(challenge, "Mya", new Vector3(-4, 0, 0));
			if (wolf)
			{
				var animal = CombatScenes.Entity<SolnoVik.V3.Gameplay.CombatChallenge.EntityImplementations.UpdatedCombatChallengeEntity_Wolf>(challenge, "Wolf", new Vector3(3, 0, 0), onPlayerTeam: false);
				CombatScenes.Stats(animal, strength: 4, defense: 2, speed: 3, hp: 20, xp: 25);
				animal.type = UpdatedCombatChallengeEntity.Type.Animal;
			}
			else
			{
				var orc = CombatScenes.Entity<UpdatedCombatChallengeEntity>(challenge, "Orc", new Vector3(3, 0, 0), onPlayerTeam: false);
				CombatScenes.Stats(orc, strength: 4, defense: 2, speed: 3, hp: 30, xp: 30, endurance: 2);
				orc.type = UpdatedCombatChallengeEntity.Type.Orc;
			}
			challenge.NegotiateData = Talk(challenge.gameObject);
			CombatScenes.StartButton(ui, challenge);
		}

		/// <summary>The challenge's negotiation: a list of one line, Nate speaking on the left and the orc on the
		/// right; once played the orc loses one endurance.</summary>
		public static NegotiateList Talk(GameObject challenge)
		{
			var go = Child(challenge, "Negotiate");
			var lineObject = Child(go, "Line1");
			var line = Add<NegotiateLine>(lineObject, l =>
			{
				l.LocalizationID = LineId;
				l.Entries = new List<NegotiateEntry>
				{
					new NegotiateEntry { SpeakerIcon = "Nate_portrait_1", Left = true, LocalizationIndex = 0 },
					new NegotiateEntry { SpeakerIcon = "Orc", Left = false, LocalizationIndex = 1 },
				};
				l.Outcome = Add<NegotiateOutcome>(lineObject, o => { o.Type = NegotiateOutcome.NegotiateOutcomeType.ENDURANCE_LOSS_ENEMY; o.Value = "1"; });
			});
			return Add<NegotiateList>(go, n => n.Lines = new List<NegotiateLine> { line });
		}
	}
}
