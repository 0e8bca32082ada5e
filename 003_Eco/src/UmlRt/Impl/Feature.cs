using System;
using System.Text;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Base of the members of a classifier. It belongs to the package of its owner.
	/// </summary>
	public abstract class Feature : UmlRtElement, IFeature
	{
		readonly IClassifier m_Owner;
		VisibilityKind m_Visibility = VisibilityKind.VISIBILITY_PUBLIC;

		protected Feature(IClassifier owner, string name)
			: base(name)
		{
			m_Owner = owner;
		}

		public abstract FeatureType FeatureType { get; }

		public IClassifier Owner
		{
			get { return m_Owner; }
		}

		public VisibilityKind Visibility
		{
			get { return m_Visibility; }
			set { m_Visibility = value; }
		}

		public override IPackage Package
		{
			get { return m_Owner != null ? m_Owner.Package : base.Package; }
			set { base.Package = value; }
		}

		/// <summary>
		/// Reports an error to the type system of the owner.
		/// </summary>
		protected void InitializationError(bool browsable, string message)
		{
			IErrorLogger logger = m_Owner as IErrorLogger;
			if (logger == null && m_Owner != null)
				logger = m_Owner.TypeSystem as IErrorLogger;
			if (logger == null)
				throw new InvalidOperationException(message);
			logger.InitializationError(browsable, message);
		}

		public override void CollectCheckSumData(StringBuilder sb)
		{
			base.CollectCheckSumData(sb);
			sb.Append(" Visibility=" + Visibility.ToString());
		}
	}
}
