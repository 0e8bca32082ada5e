using System;

namespace Eco.Exceptions
{
	/// <summary>
	/// An internal programming error has occured in Eco, such as that some precondition or invariant has not been fulfilled.
	/// </summary>
	[Serializable]
	public class EcoInternalErrorException : EcoException
	{
		/// <summary>
		/// Put in front of every message, including the empty one from the parameterless
		/// constructor.
		/// </summary>
		private const string InternalError = "Internal Error: ";
		
		public EcoInternalErrorException()
			: base(InternalError)
		{
		}

		public EcoInternalErrorException(string message)
			: base(InternalError + message)
		{
		}

		public EcoInternalErrorException(string message, Exception inner)
			: base(InternalError + message, inner)
		{
		}
	}
}
