using I2.Loc;

namespace Prirofen.Extensions
{
	public static class StringExtensions
	{
		public static string Translate(this string key)
		{
			return ScriptLocalization.Get(key);
		}
	}
}
