/*
 * Serializable InvalidOperationException subtype with the standard constructors, each forwarding
 * message and inner exception to the base.
 */
using System;

namespace Eco.Services
{
	[Serializable]
	public class OptimisticLockException : InvalidOperationException
	{
		public OptimisticLockException() : base() { }
		public OptimisticLockException(string message) : base(message) { }
		public OptimisticLockException(string message, Exception inner) : base(message, inner) { }
	}
}
