using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Base of all elements of the runtime model: name, id, tagged values, constraints and the
	/// owning package.
	/// </summary>
	public abstract class UmlRtElement : IModelElement
	{
		readonly string m_Name;
		string m_Id;
		IPackage m_Package;
		readonly TaggedValueCollection m_TaggedValues = new TaggedValueCollection();
		readonly ConstraintCollection m_Constraints = new ConstraintCollection();

		protected UmlRtElement(string name)
		{
			m_Name = name;
		}

		/// <summary>
		/// Gets the name of the UML meta class that this element stands for.
		/// </summary>
		protected abstract string GetUmlClassName();

		public string Name
		{
			get { return m_Name; }
		}

		/// <summary>
		/// The id of the element in the model, or null.
		/// </summary>
		public string Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		/// <summary>
		/// The package that owns the element, or null.
		/// </summary>
		public virtual IPackage Package
		{
			get { return m_Package; }
			set { m_Package = value; }
		}

		public ITaggedValueCollection TaggedValues
		{
			get { return m_TaggedValues; }
		}

		/// <summary>
		/// The tagged values, writable.
		/// </summary>
		public TaggedValueCollection TaggedValueImpl
		{
			get { return m_TaggedValues; }
		}

		public IConstraintCollection Constraints
		{
			get { return m_Constraints; }
		}

		/// <summary>
		/// The name the element had in the model, from the Eco.ModeledName tagged value, falling
		/// back to its name.
		/// </summary>
		public string ModeledName
		{
			get
			{
				string result = EcoTaggedValues.ModeledName.GetValue(TaggedValues, "");
				if (string.IsNullOrEmpty(result))
					result = Name;
				return result;
			}
		}

		/// <summary>
		/// Adds a constraint; a second constraint with the same name is reported and not added.
		/// </summary>
		public void AddConstraint(Constraint constraint, IErrorLogger errorLogger)
		{
			if (m_Constraints.GetItemByName(constraint.Name) != null)
				errorLogger.InitializationError(true, InterfacesStringRes.sNameNotUnique(Name + "." + constraint.Name));
			else
				m_Constraints.Add(constraint);
		}

		/// <summary>
		/// Elements are the same only when they are the same object; types that are built more
		/// than once override this.
		/// </summary>
		public virtual bool IsSame(IModelElement element)
		{
			return ReferenceEquals(this, element);
		}

		public virtual int GetIsSameHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Appends a line with the meta class, the name and the tagged values sorted by tag, then
		/// the constraints. Ids are left out.
		/// </summary>
		public virtual void CollectCheckSumData(StringBuilder sb)
		{
			sb.AppendLine();
			sb.Append(GetUmlClassName());
			sb.Append(" ");
			sb.Append(Name);
			List<ITaggedValue> values = new List<ITaggedValue>(m_TaggedValues);
			values.Sort(delegate(ITaggedValue x, ITaggedValue y) { return string.CompareOrdinal(x.Tag, y.Tag); });
			foreach (ITaggedValue tv in values)
				sb.Append(" " + tv.Tag + "=" + tv.Value);
			foreach (IConstraint constraint in m_Constraints)
				sb.Append(" Constraint " + constraint.Name + "=" + constraint.Body.Body);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
