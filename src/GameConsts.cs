/// <summary>
/// Shared constants. TutorialQTEId holds QTEHandler's keys of the QTE skills.
/// </summary>
public static class GameConsts
{
	public static class TutorialQTEId
	{
		public const string ComboAttack = "ComboAttack";

		public const string CounterDisarm = "CounterDisarm";

		public const string HitWeakSpot = "HitWeakSpot";

		public const string Thorns = "Thorns";
	}
}
