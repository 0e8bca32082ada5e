using System;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Element that belongs to a type system, and reports its errors to it.
	/// </summary>
	public abstract class UmlRtElementWithSystem : UmlRtElement, IErrorLogger
	{
		readonly IEcoTypeSystem m_TypeSystem;

		protected UmlRtElementWithSystem(string name, IEcoTypeSystem typeSystem)
			: base(name)
		{
			m_TypeSystem = typeSystem;
		}

		public IEcoTypeSystem TypeSystem
		{
			get { return m_TypeSystem; }
		}

		/// <summary>
		/// Records an error in the type system.
		/// </summary>
		public void InitializationError(bool browsable, string message)
		{
			((IErrorLogger)m_TypeSystem).InitializationError(browsable, message);
		}

		/// <summary>
		/// Records an error, formatted from message and args, in the type system.
		/// </summary>
		public void InitializationError(bool browsable, string message, params object[] args)
		{
			((IErrorLogger)m_TypeSystem).InitializationError(browsable, message, args);
		}
	}
}
