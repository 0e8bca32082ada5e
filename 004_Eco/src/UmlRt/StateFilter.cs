namespace Eco.UmlRt
{
	using System;

	/// <summary>
	/// Which states a state query returns: the kinds of state, and with All the states nested
	/// at any depth as well (All includes every kind).
	/// </summary>
	[Flags]
	public enum StateFilter
	{
		/// <summary>States without regions.</summary>
		Simple = 1,

		/// <summary>States with more than one region.</summary>
		Orthogonal = 2,

		/// <summary>States with one region.</summary>
		Composite = 4,

		/// <summary>States of every kind, nested ones included.</summary>
		All = Simple | Orthogonal | Composite | 8
	}
}
