using System;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Thrown when a value of one type is converted to a type that it does not conform to.
	/// </summary>
	[Serializable]
	public class ArgumentNonConformException : ArgumentException
	{
		public ArgumentNonConformException(string typeName, string toTypeName)
			: base(InterfacesStringRes.sDoesNotConform(typeName, toTypeName))
		{
		}
	}
}
