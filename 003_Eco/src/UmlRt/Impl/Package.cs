using System;
using System.Collections.Generic;
using System.Text;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A package of the model: its classes, associations and nested packages.
	/// </summary>
	public class Package : UmlRtElementWithSystem, IPackage
	{
		readonly ClassCollection m_Classes = new ClassCollection();
		readonly AssociationCollection m_Associations = new AssociationCollection();
		readonly PackageCollection m_Packages = new PackageCollection();
		UmlClass m_DefaultSuperClass;

		public Package(string name, EcoTypeSystem typeSystem)
			: base(name, typeSystem)
		{
		}

		protected override string GetUmlClassName()
		{
			return "Package";
		}

		public IClassCollection Classes
		{
			get { return m_Classes; }
		}

		public IAssociationCollection Associations
		{
			get { return m_Associations; }
		}

		public IPackageCollection Packages
		{
			get { return m_Packages; }
		}

		/// <summary>
		/// The class that the link classes of the package's associations inherit from, from the
		/// Eco.DefaultSuperClass tagged value; null when not given.
		/// </summary>
		public UmlClass DefaultSuperClass
		{
			get { return m_DefaultSuperClass; }
			set { m_DefaultSuperClass = value; }
		}

		/// <summary>
		/// Adds a class to the package. A class of another package, or a second element with the
		/// same name, is reported and not added.
		/// </summary>
		public void AddClass(UmlClass class_)
		{
			if (class_.Package != null && class_.Package != this)
				InitializationError(true, InterfacesStringRes.sClassAlreadyBelongsToPackage(class_.Name, class_.Package.Name));
			else if (m_Classes.GetItemByName(class_.Name) != null)
			{
				if (m_Classes.GetItemByName(class_.Name) != class_)
					InitializationError(true, InterfacesStringRes.sMultiplePackageElementsSameName(Name, class_.Name));
			}
			else
			{
				m_Classes.Add(class_);
				class_.Package = this;
			}
		}

		/// <summary>
		/// Adds an association to the package. An association of another package, or a second
		/// association with the same name, is reported and not added.
		/// </summary>
		public void AddAssociation(UmlAssociation association)
		{
			if (association.Package != null && association.Package != this)
				InitializationError(true, InterfacesStringRes.sAssociationAlreadyBelongsToPackage(association.Name, association.Package.Name));
			else if (m_Associations.GetItemByName(association.Name) != null)
			{
				if (m_Associations.GetItemByName(association.Name) != association)
					InitializationError(true, InterfacesStringRes.sMultiplePackageElementsSameName(Name, association.Name));
			}
			else
			{
				m_Associations.Add(association);
				association.Package = this;
			}
		}

		/// <summary>
		/// Adds a nested package, which also joins the type system's AllPackages. A package nested
		/// in another package is reported and not added.
		/// </summary>
		public void AddPackage(Package package)
		{
			if (package.Package != null && package.Package != this)
				InitializationError(true, InterfacesStringRes.sPackageAlreadyBelongsToPackage(package.Name, package.Package.Name));
			else if (m_Packages.GetItemByName(package.Name) != null)
			{
				if (m_Packages.GetItemByName(package.Name) != package)
					InitializationError(true, InterfacesStringRes.sMultiplePackageElementsSameName(Name, package.Name));
			}
			else
			{
				m_Packages.Add(package);
				package.Package = this;
				((EcoTypeSystem)TypeSystem).AddToAllPackages(package);
			}
		}

		/// <summary>
		/// Adds the package's own data, then its classes, associations and nested packages, each
		/// in name order.
		/// </summary>
		public override void CollectCheckSumData(StringBuilder sb)
		{
			base.CollectCheckSumData(sb);
			List<IClass> classes = new List<IClass>(m_Classes);
			classes.Sort(new ClassNameComparer());
			foreach (IClass class_ in classes)
				((UmlClass)class_).CollectCheckSumData(sb);
			List<IAssociation> associations = new List<IAssociation>(m_Associations);
			associations.Sort(delegate(IAssociation x, IAssociation y) { return string.CompareOrdinal(x.Name, y.Name); });
			foreach (IAssociation association in associations)
				((UmlAssociation)association).CollectCheckSumData(sb);
			foreach (IPackage package in m_Packages.OrderedByName())
				((Package)package).CollectCheckSumData(sb);
		}
	}
}
