/*
 * Serializable EcoException subtype; the parameterless constructor passes nothing to the base,
 * while the others forward message and inner exception unchanged.
 */
using System;

namespace Eco.Exceptions
{
	/// <summary>
	/// Exception thrown for invalid mappings.
	/// </summary>
	[Serializable]
	public class InvalidMappingException : EcoException
	{
		public InvalidMappingException()
		{
		}

		public InvalidMappingException(string message)
			: base(message)
		{
		}

		public InvalidMappingException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
