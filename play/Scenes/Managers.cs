// The managers many scenes hold, built the same way everywhere.
using UnityEngine;
using static Play.SceneKit;

namespace Play
{
	public static class Managers
	{
		public static LocalizationData Localization() => Add<LocalizationData>(Root("LocalizationData"));

		/// <summary>The party: Nate and Tlob, with Mya and Ixvanix out of it until their chapters are done.</summary>
		public static PlayerTeam Party()
		{
			var go = Root("PlayerTeam");
			var team = Add<PlayerTeam>(go);
			Hero(go, "Nate", false);
			Hero(go, "Tlob", false);
			Hero(go, "Mya", true);
			Hero(go, "Ixvanix", true);
			return team;
		}

		static readonly string[] HeroNames = { "Nate", "Tlob", "Mya", "Ixvanix" };

		/// <summary>A party member with his two traits at 0, paired in TraitType's order (Nate WARRIOR and PACIFIST,
		/// Tlob CARETAKER and SORCERER, Mya DANCER and AMAZON, Ixvanix HUMAN and MONSTER), as the scenes give them.</summary>
		public static PlayerCharacter Hero(GameObject team, string name, bool outOfParty) =>
			Add<PlayerCharacter>(team, c =>
			{
				c.Name = name;
				c.IsNotInParty = outOfParty;
				int i = System.Array.IndexOf(HeroNames, name);
				c.Traits.Add(new Trait { traitName = (Trait.TraitType)(2 * i) });
				c.Traits.Add(new Trait { traitName = (Trait.TraitType)(2 * i + 1) });
			});
	}
}
