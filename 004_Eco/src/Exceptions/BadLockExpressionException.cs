/*
 * Serializable EcoException subtype with the three standard constructors, each passing its message
 * and inner exception to the base.
 */
using System;

namespace Eco.Exceptions
{
	[Serializable]
	public class BadLockExpressionException : EcoException
	{
		public BadLockExpressionException()
		{
		}

		public BadLockExpressionException(string message)
			: base(message)
		{
		}

		public BadLockExpressionException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
