/*
 * Holds the OCL variables of an OclVariables component and exposes them as an
 * IExternalVariableList. Every insert sets the variable's owner, fills in a generated name if none
 * is given, and rejects names that clash regardless of case. Each insert then calls Changed.
 * Changed notifies subscribers and resubscribes to the element handle of each variable, so that
 * later changes in those handles call Changed again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.Support;

namespace Eco.Handles
{
	public sealed class OclVariableCollection : Collection<OclVariable>, IExternalVariableList
	{
		/// <summary>
		/// Null for collections built by Merge.
		/// </summary>
		internal readonly OclVariables Owner;
		private ElementSubscriberAdapter subscriber;
		private ElementSubscriberAdapter elementSubscriber;
		private readonly Publisher publisher = new Publisher();

		public OclVariableCollection(OclVariables owner)
		{
			// The adapter wraps this collection so that a change in any linked handle's static
			// context, or in the element of an enabled one, calls Changed again.
			subscriber = new ElementSubscriberAdapter(this, false);
			elementSubscriber = new ElementSubscriberAdapter(this, true);
			Owner = owner;
		}

		#region IExternalVariableList Members

		IExternalVariable IExternalVariableList.this[int index]
		{
			get
			{
				return this[index].Variable;
			}
		}

		/// <summary>
		/// Enumerates a snapshot list, so changes to the collection during enumeration do not
		/// affect it.
		/// </summary>
		IEnumerator IExternalVariableList.GetEnumerator()
		{
			List<IExternalVariable> variables = new List<IExternalVariable>();
			foreach (OclVariable oclVariable in this)
				variables.Add(oclVariable.Variable);
			return variables.GetEnumerator();
		}

		IExternalVariable IExternalVariableList.this[string name]
		{
			get
			{
				// Compares names exactly with ==, unlike NameIsUnique, which ignores case. The
				// first match wins, and null means no match.
				for (int i = 0; i < Count; i++)
				{
					if (this[i].Variable.Name == name)
						return this[i].Variable;
				}
				return null;
			}
		}

		public void Subscribe(ISubscriber subscriber)
		{
			publisher.AddSubscription(subscriber);
		}

		#endregion

		/// <summary>
		/// Subscribers are told first. Then the old adapters are deactivated and replaced, so
		/// handles that have left the collection stop triggering Changed. Variables without an
		/// element handle get no subscription.
		/// </summary>
		internal void Changed()
		{
			publisher.Send(this, EventArgs.Empty);
			subscriber.Deactivate();
			elementSubscriber.Deactivate();
			subscriber = new ElementSubscriberAdapter(this, false);
			elementSubscriber = new ElementSubscriberAdapter(this, true);
			for (int i = 0; i < Count; i++)
			{
				ElementHandle handle = this[i].ElementHandle;
				if (handle != null)
				{
					handle.SubscribeToStaticContext(subscriber);
					handle.SubscribeToElement(elementSubscriber);
				}
			}
		}

		internal bool NameIsUnique(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				if (EcoSupport.CaseIndependentEqual(name, this[i].VariableName))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Counts up from 1 until a free name is found. If root1 and root2 exist, the result is
		/// root3.
		/// </summary>
		private string StringGetUniqueName()
		{
			int counter = 1;
			string name;
			string root = HandlesStringRes.sVariableRoot;
			do
			{
				name = root + counter.ToString(CultureInfo.InvariantCulture);
				counter++;
			}
			while (!NameIsUnique(name));
			return name;
		}

		protected override void InsertItem(int index, OclVariable item)
		{
			// The owner is set before the uniqueness check, so an item rejected as a duplicate is
			// left pointing at this collection without being in it.
			item.SetOwner(this);
			if (string.IsNullOrEmpty(item.VariableName))
				item.VariableName = StringGetUniqueName();
			if (!NameIsUnique(item.VariableName))
				throw new InvalidOperationException(HandlesStringRes.sNameNotUnique(item.VariableName));
			base.InsertItem(index, item);
			Changed();
		}

		/// <summary>
		/// Each item goes through InsertItem, so Changed runs once per item. A duplicate throws
		/// midway and leaves the earlier items added.
		/// </summary>
		public void AddRange(OclVariable[] oclVariables)
		{
			foreach (OclVariable oclVariable in oclVariables)
				Add(oclVariable);
		}

		/// <summary>
		/// Keeps copies of the base variables whose names do not appear in the overrides, then
		/// appends copies of all overrides. For example, base {a, b} merged with overrides {B, c}
		/// gives {a, B, c}.
		/// </summary>
		public static OclVariableCollection Merge(OclVariableCollection baseVars, OclVariableCollection overrideVars)
		{
			if (baseVars == null)
				throw new ArgumentNullException("baseVars");
			if (overrideVars == null)
				throw new ArgumentNullException("overrideVars");
			OclVariableCollection result = new OclVariableCollection(null);
			for (int i = 0; i < baseVars.Count; i++)
			{
				if (overrideVars.NameIsUnique(baseVars[i].VariableName))
					result.Add(new OclVariable(baseVars[i]));
			}
			for (int i = 0; i < overrideVars.Count; i++)
				result.Add(new OclVariable(overrideVars[i]));
			return result;
		}

		/// <summary>
		/// With whileEnabled, a handle's news passes only while the handle is enabled: a disabled
		/// handle gives no element, so its losing one (its space going inactive, say) is no news.
		/// </summary>
		private sealed class ElementSubscriberAdapter : SubscriberAdapterBase
		{
			private readonly bool m_WhileEnabled;

			public ElementSubscriberAdapter(object subscriber, bool whileEnabled)
				: base(subscriber)
			{
				m_WhileEnabled = whileEnabled;
			}

			protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
			{
				if (actualSubscriber == null)
					throw new ArgumentNullException("actualSubscriber");
				if (!m_WhileEnabled || ((ElementHandle)sender).EffectiveEnabled)
					((OclVariableCollection)actualSubscriber).Changed();
			}
		}
	}
}
