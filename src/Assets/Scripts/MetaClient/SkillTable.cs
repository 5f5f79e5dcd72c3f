namespace GA
{
	public class SkillTable : MetaTable<SkillData>
	{
		protected override int Key(SkillData data)
		{
			return data.id;
		}

		public static SkillData GetData(int id, int level)
		{
			return Find(id);
		}
	}
}
