using UnityEngine;

namespace GA
{
	public static class NewTagger
	{
		static string Key(string category, string value)
		{
			return string.Format("newtag_{0}_{1}", category, value);
		}

		public static bool HasTag(string category, string value)
		{
			return PlayerPrefs.GetInt(Key(category, value), 0) == 1;
		}

		public static void SetTag(string category, string value)
		{
			PlayerPrefs.SetInt(Key(category, value), 1);
		}

		public static void ConsumeTag(string category, string value)
		{
			PlayerPrefs.DeleteKey(Key(category, value));
		}
	}
}
