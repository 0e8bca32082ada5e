/*
 * Signals a failed member derivation, such as recursion or a throwing derive method.
 */
using System;

namespace Eco.Framework
{
	public class MemberDeriveException : InvalidOperationException
	{
		public MemberDeriveException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public MemberDeriveException(string message)
			: base(message)
		{
		}
	}
}
