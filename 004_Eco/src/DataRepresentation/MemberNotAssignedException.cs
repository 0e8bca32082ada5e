using System;

namespace Eco.DataRepresentation
{
	/// <summary>
	/// Exception used in getters and when the member is not assigned.
	/// </summary>
	[Serializable]
	public class MemberNotAssignedException : ArgumentException
	{
		public MemberNotAssignedException() { }
		public MemberNotAssignedException(string message) : base(message) { }
		public MemberNotAssignedException(string message, Exception inner) : base(message, inner) { }
	}
}
