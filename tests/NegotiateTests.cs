// Negotiating in a fight: Nate's NATE_NEGOTIATE against an orc (scene NegotiateTest) and a wolf (NegotiateTestWolf).
using System.Collections.Generic;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Orc looks up the entity named "Orc" in the active challenge each time it is read, so it
	/// always reflects the current fight.
	/// </summary>
	public class NegotiateTests : GameTest
	{
		static string Label(string path) => InputScript.Find(path).GetComponent<UILabel>().text;

		static UpdatedCombatChallengeEntity Orc => UpdatedCombatChallenge.ActiveChallenge.GetEntityByName("Orc");

		[Fact]
		public void TheRightAnswerPlaysTheLineAndStunsTheOrcForThreeTurns()
		{
			var lines = InputFile("negotiate.txt");
			// The script is cut at its first "key Space". Before it, the negotiation line is
			// showing and the challenge GUI is hidden.
			int firstSpace = System.Array.IndexOf(lines, "key Space");
			Play(NegotiateScenes.Scene, lines.Take(firstSpace).ToArray());
			Assert.Equal("Why fight? There is enough food for all of us.", Label("NegotiateSystem/Text"));
			Assert.True(NegotiateSystem.Instance.IsShown);
			Assert.False(InputScript.Find("UI Root").transform.Find("ChallengeGUI").gameObject.activeSelf);

			// The remaining lines close the negotiation box and bring back the challenge GUI.
			InputScript.Parse(lines.Skip(firstSpace)).Play();
			Assert.False(NegotiateSystem.Instance.IsShown);
			Assert.True(InputScript.Find("UI Root/ChallengeGUI").activeSelf);
			Assert.Equal(0, Orc.EntityStats.CurrentEndurance);   // 1 from the line's outcome, 1 from the spell
			Assert.True(Orc.Stunned && Orc.IsStunned);
			// Searches every GameObject for an active UILabel reading "Stunned (3)", which shows
			// the three-turn stun.
			Assert.Contains(EngineHost.AllGameObjects, g => g.activeInHierarchy && g.GetComponent<UILabel>() is UILabel l && l.text == "Stunned (3)");
		}

		[Fact]
		public void NegotiatingWithTheWolfShowsOptionsNoValidAndTheTurnGoesOn()
		{
			// The wolf has no valid options, so the test expects the info box message, the wolf's
			// attack and the return to the player's turn.
			Play(NegotiateScenes.WolfScene, InputFile("negotiate-wolf.txt"));
			Assert.True(Logged("Executing context for Wolf with Ability: ATTACK"));
			Assert.True(Logged("PLAYER TURN"));
			Assert.Equal("Nobody here to Negotiate!", Label("UI Root/InfoBox/Label"));
		}

		[Fact]
		public void TheAnswersOfASecondNegotiationAnswerOnce()
		{
			Play(NegotiateScenes.Scene, "wait 0.5", "click StartCombat", "wait 3");   // the QTE handler hides its skills 3 s after it starts
			var results = new List<QTEResult>();
			for (int round = 0; round < 2; round++)
			{
				// Each round creates a QTE on the orc with the same arguments, and its callback
				// records the result.
				QTEHandler.Instance.CreateQTE(Orc, 0, "Negotiate", (qte, result) => results.Add(result), 0, 2f);
				// The right answer is found by its text each round instead of by a fixed option
				// slot.
				var right = Enumerable.Range(0, 3).First(i => InputScript.Find("Negotiate/Option" + i + "/Text").GetComponent<UnityEngine.UI.Text>().text.StartsWith("We could share"));
				InputScript.Parse(new[] { "click Negotiate/Option" + right, "wait 3" }).Play();
			}
			// Exactly two SUCCESS results are expected. If the first negotiation's callback also
			// answered the second QTE, the list would be longer.
			Assert.Equal(new[] { QTEResult.SUCCESS, QTEResult.SUCCESS }, results);
		}
	}
}
