/*
 * Parses multiplicity text into lower and upper bounds, with int.MaxValue marking an unbounded
 * upper bound, and prints them back as "lower..upper". GetMultiplicity trims the text, splits it
 * at the first "..", reads each side through ParseBound, checks the pair, and then returns the
 * shared static instance for 0..*, 0..1 or 1..1, or a new instance for any other pair.
 */
using System;
using System.Globalization;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Lower and upper bounds, read from texts such as "0..1", "1", "0..*" or "*". An unbounded
	/// upper bound is int.MaxValue.
	/// </summary>
	public sealed class MultiplicityImpl : IMultiplicity
	{
		readonly int m_Lower;
		readonly int m_Upper;

		static readonly MultiplicityImpl m_Multi = new MultiplicityImpl(0, int.MaxValue);
		static readonly MultiplicityImpl m_ZeroToOne = new MultiplicityImpl(0, 1);
		static readonly MultiplicityImpl m_One = new MultiplicityImpl(1, 1);

		public MultiplicityImpl(int lower, int upper)
		{
			m_Lower = lower;
			m_Upper = upper;
		}

		/// <summary>
		/// 0..*
		/// </summary>
		public static MultiplicityImpl Multi
		{
			get { return m_Multi; }
		}

		/// <summary>
		/// 0..1
		/// </summary>
		public static MultiplicityImpl ZeroToOne
		{
			get { return m_ZeroToOne; }
		}

		/// <summary>
		/// 1..1
		/// </summary>
		public static MultiplicityImpl One
		{
			get { return m_One; }
		}

		/// <summary>
		/// Reads a multiplicity text: "n", "n..m", "n..*" or "*". Text that is not one of these
		/// throws FormatException.
		/// </summary>
		public static MultiplicityImpl GetMultiplicity(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			string s = text.Trim();
			int sep = s.IndexOf("..", StringComparison.Ordinal);
			int lower;
			int upper;
			if (sep == -1)
			{
				upper = ParseBound(s, text);
				// A single bound means exactly that many, so "3" gives 3..3, but a lone "*" gives
				// 0..* because the lower bound becomes 0 when the upper is unbounded.
				lower = upper == int.MaxValue ? 0 : upper;
			}
			else
			{
				lower = ParseBound(s.Substring(0, sep), text);
				upper = ParseBound(s.Substring(sep + 2), text);
			}
			// Rejects an unbounded lower bound such as "*..2", reversed bounds such as "3..1", and
			// an upper bound of zero such as "0" or "0..0".
			if (lower == int.MaxValue || lower > upper || upper == 0)
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid multiplicity \"{0}\"", text));
			if (lower == 0 && upper == int.MaxValue)
				return m_Multi;
			if (lower == 0 && upper == 1)
				return m_ZeroToOne;
			if (lower == 1 && upper == 1)
				return m_One;
			return new MultiplicityImpl(lower, upper);
		}

		private static int ParseBound(string bound, string text)
		{
			bound = bound.Trim();
			// Both "*" and "n" stand for an unbounded bound.
			if (bound == "*" || bound == "n")
				return int.MaxValue;
			int result;
			// NumberStyles.None allows digits only, so "-1", "+1" and values that overflow int
			// fail and throw FormatException.
			if (!int.TryParse(bound, NumberStyles.None, CultureInfo.InvariantCulture, out result))
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid multiplicity \"{0}\"", text));
			return result;
		}

		public int Lower
		{
			get { return m_Lower; }
		}

		public int Upper
		{
			get { return m_Upper; }
		}

		public bool IsSingle
		{
			get { return m_Upper == 1; }
		}

		public bool IsUnbounded
		{
			get { return m_Upper == int.MaxValue; }
		}

		public override string ToString()
		{
			// The lower bound is always written, so text read from "*" prints as "0..*".
			string upper = IsUnbounded ? "*" : m_Upper.ToString(CultureInfo.InvariantCulture);
			return m_Lower.ToString(CultureInfo.InvariantCulture) + ".." + upper;
		}
	}
}
