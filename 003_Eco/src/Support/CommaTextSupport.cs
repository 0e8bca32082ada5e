using System;
using System.Collections.Generic;
using System.Text;

namespace Eco.Support
{
	/// <summary>
	/// Reads comma text: a list of items separated by commas, where an item may be put in double
	/// quotes to hold commas, and a doubled quote inside quotes stands for one quote.
	/// </summary>
	public static class CommaTextSupport
	{
		/// <summary>
		/// Splits commaText into its items. Unquoted items are trimmed; quoted items are kept as
		/// written between the quotes. For example
		/// <c>a, "b=x, y", "say ""hi"""</c> gives a, b=x, y and say "hi". Null or blank text gives
		/// an empty list; empty items between commas are kept as empty strings.
		/// </summary>
		public static IList<string> CommaTextToStringCollection(string commaText)
		{
			List<string> result = new List<string>();
			if (commaText == null || commaText.Trim().Length == 0)
				return result;
			StringBuilder item = new StringBuilder();
			bool quoted = false;
			bool inQuotes = false;
			int i = 0;
			while (i < commaText.Length)
			{
				char c = commaText[i];
				if (inQuotes)
				{
					if (c == '"')
					{
						if (i + 1 < commaText.Length && commaText[i + 1] == '"')
						{
							item.Append('"');
							i++;
						}
						else
							inQuotes = false;
					}
					else
						item.Append(c);
				}
				else if (c == ',')
				{
					result.Add(quoted ? item.ToString() : item.ToString().Trim());
					item.Length = 0;
					quoted = false;
				}
				else if (c == '"' && item.ToString().Trim().Length == 0)
				{
					// A quote opens a quoted item only at the item's start; spaces before it are
					// dropped.
					item.Length = 0;
					quoted = true;
					inQuotes = true;
				}
				else if (!quoted || !char.IsWhiteSpace(c))
				{
					// Anything after a quoted item's closing quote is kept, apart from spaces.
					item.Append(c);
				}
				i++;
			}
			result.Add(quoted ? item.ToString() : item.ToString().Trim());
			return result;
		}
	}
}
