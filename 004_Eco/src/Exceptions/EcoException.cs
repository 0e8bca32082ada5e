using System;

namespace Eco.Exceptions
{
	/// <summary>
	/// Base of the framework's own exceptions, so that callers can catch them apart from system
	/// exceptions.
	/// </summary>
	[Serializable]
	public class EcoException : Exception
	{
		/// <summary>
		/// Creates the exception without a message.
		/// </summary>
		public EcoException()
		{
		}

		public EcoException(string message)
			: base(message)
		{
		}

		public EcoException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
