using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Eco.Support
{
	/// <summary>
	/// String helpers shared by the framework: name comparison that ignores case, joining strings
	/// into lines or lists, and a hash that does not change between runs.
	/// </summary>
	public static class EcoSupport
	{
		/// <summary>
		/// The instance method of the type, public or not, declared on it or inherited, with the
		/// name and exactly the parameter types; null when there is none.
		/// </summary>
		public static System.Reflection.MethodInfo GetMethod(Type type, string name, Type[] parameterTypes)
		{
			const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			for (Type t = type; t != null; t = t.BaseType)
			{
				System.Reflection.MethodInfo result = t.GetMethod(name, flags | System.Reflection.BindingFlags.DeclaredOnly, null, parameterTypes, null);
				if (result != null)
					return result;
			}
			return null;
		}

		/// <summary>
		/// The line separator used by StringsToLines.
		/// </summary>
		public static string NewLine
		{
			get { return Environment.NewLine; }
		}

		/// <summary>
		/// Ordinal comparison ignoring case, so "Person" equals "PERSON" whatever the culture. Two
		/// nulls are equal; null never equals a string.
		/// </summary>
		public static bool CaseIndependentEqual(string s1, string s2)
		{
			return string.Equals(s1, s2, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Ordinal comparison ignoring case; null sorts before any string.
		/// </summary>
		public static int CaseIndependentCompare(string s1, string s2)
		{
			return string.Compare(s1, s2, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Joins the strings with NewLine between them; no separator follows the last one.
		/// </summary>
		public static string StringsToLines(IEnumerable<string> strings)
		{
			return SeparateStringCollection(strings, NewLine, "", "");
		}

		/// <summary>
		/// Joins the strings with separator between them and wraps the result in prefix and
		/// suffix. For example ("a", "b") with ", ", "(" and ")" gives "(a, b)".
		/// </summary>
		public static string SeparateStringCollection(IEnumerable<string> strings, string separator, string prefix, string suffix)
		{
			if (strings == null)
				throw new ArgumentNullException("strings");
			StringBuilder result = new StringBuilder(prefix);
			bool first = true;
			foreach (string s in strings)
			{
				if (!first)
					result.Append(separator);
				first = false;
				result.Append(s);
			}
			result.Append(suffix);
			return result.ToString();
		}

		/// <summary>
		/// The culture that parsing and formatting of user-facing values follow: the current
		/// thread's culture.
		/// </summary>
		public static CultureInfo CurrentCultureInfo
		{
			get { return CultureInfo.CurrentCulture; }
		}

		/// <summary>
		/// The integer s holds (invariant digits, optional sign and surrounding blanks), or
		/// defaultValue when s is null or not such an integer.
		/// </summary>
		public static int StrToIntDef(string s, int defaultValue)
		{
			int result;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				return result;
			return defaultValue;
		}

		/// <summary>
		/// A hash of the characters of s (FNV-1a) that is the same on every platform and in every
		/// run, unlike string.GetHashCode, so it can be stored and compared later.
		/// </summary>
		public static int GetHashCode(string s)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in s)
				{
					hash = (hash ^ c) * 16777619;
				}
				return (int)hash;
			}
		}
	}
}
