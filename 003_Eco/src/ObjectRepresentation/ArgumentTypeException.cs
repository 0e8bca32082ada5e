using System;
using Eco.Interfaces;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Thrown when a value given to an element is not of the element's .NET type.
	/// </summary>
	public class ArgumentTypeException : ArgumentException
	{
		/// <summary />
		public ArgumentTypeException(Type actualType, Type expectedType)
			: base(InterfacesStringRes.sDoesNotConform(actualType, expectedType))
		{
		}
	}
}
