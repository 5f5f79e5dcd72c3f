/*
 * String constants naming item categories, compared as text wherever item types are checked.
 * Comparison is exact, so Chest's lowercase "chest" differs from the capitalized style of the
 * rest.
 */
namespace GA
{
	public class ItemTypes 
	{
		public const string None = "None";
		public const string Mount = "Mount";
		public const string Crystal = "Crystal";
		public const string Artifact = "Artifact";
		public const string MountXP = "MountXP";
		public const string CrystalXP = "CrystalXP";
		public const string ArtifactXP = "ArtifactXP";
		public const string Item = "Item";
		public const string ItemXP = "ItemXP";
		public const string Currency = "Currency";
		public const string Chest = "chest";	
		public const string ConsumableBattleItem = "ConsumableBattleItem";
	}
}
