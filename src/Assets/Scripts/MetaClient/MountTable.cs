namespace GA
{
	public class MountTable : MetaTable<MountData>
	{
		protected override int Key(MountData data)
		{
			return data.id;
		}
	}
}
