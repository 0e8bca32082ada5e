using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Subscription;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A list of named variables. Names are unique (case sensitive); adding a name again replaces
	/// the variable. Each change is told to the subscribers.
	/// </summary>
	public sealed class ModifiableVariableListImpl : IModifiableVariableList
	{
		private readonly List<IExternalVariable> m_Variables = new List<IExternalVariable>();
		private readonly Publisher m_Publisher = new Publisher();

		/// <summary />
		public IExternalVariable this[int index]
		{
			get { return m_Variables[index]; }
		}

		/// <summary>
		/// The variable of the name, or null.
		/// </summary>
		public IExternalVariable this[string name]
		{
			get
			{
				int index = IndexOf(name);
				return index < 0 ? null : m_Variables[index];
			}
		}

		/// <summary />
		public IEnumerator GetEnumerator()
		{
			return m_Variables.ToArray().GetEnumerator();
		}

		/// <summary />
		public void Subscribe(ISubscriber subscriber)
		{
			m_Publisher.AddSubscription(subscriber);
		}

		/// <summary />
		public void Add(string name, IElement element)
		{
			Add(new ExternalVariableImpl(name, element));
		}

		/// <summary />
		public void Add(IExternalVariable variable)
		{
			if (variable == null) throw new ArgumentNullException("variable");
			int index = IndexOf(variable.Name);
			if (index < 0)
				m_Variables.Add(variable);
			else
				m_Variables[index] = variable;
			m_Publisher.Send(this, EventArgs.Empty);
		}

		private int IndexOf(string name)
		{
			for (int i = 0; i < m_Variables.Count; i++)
			{
				if (m_Variables[i].Name == name)
					return i;
			}
			return -1;
		}
	}
}
