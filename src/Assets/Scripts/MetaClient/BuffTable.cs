namespace GA
{
	public class BuffTable : MetaTable<BuffData>
	{
		protected override int Key(BuffData data)
		{
			return data.id;
		}

		public static BuffData GetBuffData(int id)
		{
			return Find(id);
		}
	}
}
