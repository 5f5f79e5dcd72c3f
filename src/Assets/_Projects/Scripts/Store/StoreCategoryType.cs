namespace GA
{
	public enum StoreCategoryType
	{
		kGold,
		kGem,
		kChest,
		kPotion,
	}
}
