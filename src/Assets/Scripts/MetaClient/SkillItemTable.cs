namespace GA
{
	public class SkillItemTable : MetaTable<SkillItemData>
	{
		protected override int Key(SkillItemData data)
		{
			return data.id;
		}

		public static SkillItemData GetSkillItemData(int id)
		{
			return Find(id);
		}
	}
}
