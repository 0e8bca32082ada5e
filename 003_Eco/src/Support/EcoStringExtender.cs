namespace Eco.Support
{
	/// <summary>
	/// String operations that some target platforms lack, written once for all of them.
	/// </summary>
	public static class EcoStringExtender
	{
		/// <summary>
		/// Splits s at the separators into at most count parts; the last part keeps the rest of
		/// the string, separators included. For example "a=b=c" split at '=' into 2 gives "a" and
		/// "b=c".
		/// </summary>
		public static string[] Split(string s, char[] separators, int count)
		{
			return s.Split(separators, count);
		}
	}
}
