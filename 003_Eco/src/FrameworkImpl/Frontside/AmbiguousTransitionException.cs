using System;
using Eco.Exceptions;

namespace Eco.FrameworkImpl.Frontside
{
	/// <summary>
	/// Thrown when more than one transition may be taken for a trigger, because several guards
	/// hold at once.
	/// </summary>
	[Serializable]
	public class AmbiguousTransitionException : EcoException
	{
		public AmbiguousTransitionException(string message)
			: base(message)
		{
		}
	}
}
