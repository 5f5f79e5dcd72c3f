namespace GA
{
	[System.Serializable]
	public class MountLevelRange
	{
	}
}
