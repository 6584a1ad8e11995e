namespace CyteBex
{
	/// <summary>
	/// Lets callers write text.GetParts(delimiter) for UtilSmall.GetParts.
	/// </summary>
	public static class StringExtensions
	{
		public static string[] GetParts(this string delimitedText, string delimiter)
		{
			return UtilSmall.GetParts(delimitedText, delimiter);
		}
	}
}
