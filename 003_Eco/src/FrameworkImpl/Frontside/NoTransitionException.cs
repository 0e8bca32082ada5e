using System;
using Eco.Exceptions;

namespace Eco.FrameworkImpl.Frontside
{
	/// <summary>
	/// Thrown when a trigger makes no transition from the states the object is in, or when an
	/// initial state has no transition that may be taken.
	/// </summary>
	[Serializable]
	public class NoTransitionException : EcoException
	{
		public NoTransitionException(string message)
			: base(message)
		{
		}
	}
}
