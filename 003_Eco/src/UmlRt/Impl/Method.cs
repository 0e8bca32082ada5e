using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A method of a class. It is added to the owner's features when it is created; a second
	/// method with the same name becomes an overload of the first.
	/// </summary>
	public class Method : Feature, IMethod
	{
		readonly ParameterCollection m_Parameters = new ParameterCollection();
		readonly List<Method> m_Overloads = new List<Method>();
		MethodInfo m_MethodInfo;
		IClassifier m_ReturnType;
		IActivity m_Precondition;
		bool m_IsQuery;
		bool m_IsTrigger;
		bool m_IsEcoCallable;

		public Method(UmlClass owner, string name)
			: base(owner, name)
		{
			if (owner != null)
				owner.AddFeature(this);
		}

		protected override string GetUmlClassName()
		{
			return "Operation";
		}

		public override FeatureType FeatureType
		{
			get { return FeatureType.Method; }
		}

		/// <summary>
		/// The method that implements the operation.
		/// </summary>
		public MethodInfo MethodInfo
		{
			get { return m_MethodInfo; }
			set { m_MethodInfo = value; }
		}

		public IParameterCollection Parameters
		{
			get { return m_Parameters; }
		}

		/// <summary>
		/// Adds a parameter; a second parameter with the same name is reported.
		/// </summary>
		public void AddParameter(Parameter parameter)
		{
			if (m_Parameters.GetItemByName(parameter.Name) != null)
				InitializationError(true, InterfacesStringRes.sMultipleParametersSameName(Name, parameter.Name));
			m_Parameters.Add(parameter);
		}

		/// <summary>
		/// The return type, or null when the method returns nothing.
		/// </summary>
		public IClassifier ReturnType
		{
			get { return m_ReturnType; }
			set { m_ReturnType = value; }
		}

		public IActivity Precondition
		{
			get { return m_Precondition; }
			set { m_Precondition = value; }
		}

		public bool IsQuery
		{
			get { return m_IsQuery; }
			set { m_IsQuery = value; }
		}

		/// <summary>
		/// Whether a state machine transition is triggered by the method.
		/// </summary>
		public bool IsTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		/// <summary>
		/// Whether every parameter type and the return type are types of the model, so that the
		/// method can be called from OCL.
		/// </summary>
		public bool IsEcoCallable
		{
			get { return m_IsEcoCallable; }
			set { m_IsEcoCallable = value; }
		}

		/// <summary>
		/// Adds another method with the same name.
		/// </summary>
		public void AddOverload(Method method)
		{
			m_Overloads.Add(method);
		}

		/// <summary>
		/// The other methods with the same name.
		/// </summary>
		public IList<Method> Overloads
		{
			get { return m_Overloads.AsReadOnly(); }
		}

		IEnumerable<IMethod> IMethod.Overloads
		{
			get { return m_Overloads.AsReadOnly(); }
		}

		/// <summary>
		/// The trigger of the owner's state machine that has this trigger method's name (a
		/// machine has one trigger for each name); none for other methods.
		/// </summary>
		public IEnumerable<ITrigger> Triggers
		{
			get
			{
				List<ITrigger> result = new List<ITrigger>();
				IClass owner = Owner as IClass;
				StateMachineImpl stateMachine = owner == null ? null : owner.StateMachine as StateMachineImpl;
				if (IsTrigger && stateMachine != null)
				{
					ITrigger trigger = stateMachine.GetTriggerByName(Name);
					if (trigger != null)
						result.Add(trigger);
				}
				return result;
			}
		}

		public override void CollectCheckSumData(StringBuilder sb)
		{
			base.CollectCheckSumData(sb);
			foreach (IParameter parameter in m_Parameters)
				sb.Append(" Parameter " + parameter.Name + ":" + (parameter.Type != null ? parameter.Type.Name : "") + " " + parameter.Kind.ToString());
			if (m_ReturnType != null)
				sb.Append(" ReturnType=" + m_ReturnType.Name);
			sb.Append(" IsQuery=" + m_IsQuery.ToString());
			foreach (Method overload in m_Overloads)
				overload.CollectCheckSumData(sb);
		}
	}
}
