using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.ObjectImplementation
{
	/// <summary>
	/// A typed list of objects, such as the value of a multi-valued association end.
	/// </summary>
	public interface IEcoList<T> : IList<T> where T : class, IEcoObject
	{
	}
}
