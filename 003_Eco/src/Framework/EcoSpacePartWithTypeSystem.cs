using System;

using Eco.UmlRt;

namespace Eco.Framework
{
	/// <summary>
	/// An EcoSpace part that works on the model of its EcoSpace: the type system is given when the
	/// part is made and does not change afterwards.
	/// </summary>
	public class EcoSpacePartWithTypeSystem : EcoSpacePart
	{
		private readonly IEcoTypeSystem m_TypeSystem;

		public EcoSpacePartWithTypeSystem(IEcoTypeSystem typeSystem)
		{
			if (typeSystem == null)
				throw new ArgumentNullException("typeSystem");
			m_TypeSystem = typeSystem;
		}

		public IEcoTypeSystem TypeSystem
		{
			get { return m_TypeSystem; }
		}
	}
}
