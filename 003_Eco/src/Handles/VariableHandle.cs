/*
 * Serves as a root handle whose element is a variable created by IVariableFactoryService for the
 * handle's static UML type. The variable is created again whenever that type changes, and is
 * dropped when the handle is disabled or has no service or type. InitialValues seeds a new
 * variable: a simple type parses the text, and a collection of simple types gets one element per
 * line.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.DataRepresentation;
using Eco.Globalization;
using Eco.Interfaces;
using Eco.Subscription;
using Eco.Services;
using System.Drawing.Design;

namespace Eco.Handles
{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(VariableHandle))]
	public sealed class VariableHandle : RootHandle
	{
		private string m_InitialValues = "";
		public VariableHandle()
			: base()
		{
		}

		/// <summary>
		/// A variable whose type matches the static type is kept as is, with its current value.
		/// Only a type change creates a new variable and applies InitialValues.
		/// </summary>
		private void EnsureVariable()
		{
			IVariableFactoryService varFactory = base.GetEcoService<IVariableFactoryService>();
			IClassifier staticCompatibleType = GetStaticUmlType();
			IClassifier internalType = null;
			if (this.InternalElement != null)
			{
				if (this.InternalElement is IVariable)
					internalType = (this.InternalElement as IVariable).StaticUmlType;
				else
					internalType = this.InternalElement.UmlType;
			}
			if (varFactory == null || staticCompatibleType == null)
				this.InternalElement = null;
			else if (!staticCompatibleType.IsSame(internalType))
			{
				this.InternalElement = varFactory.CreateVariable(staticCompatibleType);
				InitializeInternalElement();
			}
		}

		private void InitializeInternalElement()
		{
			IClassifier uml = this.InternalElement.UmlType;
			// An empty InitialValues gives the type's default content instead of a parsed value.
			if (uml is ISimpleType)
			{
				if (!string.IsNullOrEmpty(InitialValues))
					this.InternalElement.AsObject = (uml as ISimpleType).AsObjectFromString(this.InitialValues);
				else
					this.InternalElement.AsObject = (uml as ISimpleType).DefaultContent;
			}
			else if (uml is ICollectionType)
			{
				ICollectionType collType = uml as ICollectionType;
				// Collections of non-simple elements are left untouched.
				if (!(collType.ElementType is ISimpleType))
					return;
				IVariableFactoryService varFactory = base.GetEcoService<IVariableFactoryService>();
				ISimpleType elementType = collType.ElementType as ISimpleType;
				IElementCollection coll = this.InternalElement as IElementCollection;
				coll.Clear();
				if (!string.IsNullOrEmpty(InitialValues))
				{
					// Lines split on Environment.NewLine and empty entries are kept, so a trailing
					// newline adds one more element parsed from an empty string.
					string[] initVal = this.InitialValues.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
					foreach (string str in initVal)
					{
						IElement elem = varFactory.CreateVariable(elementType);
						elem.AsObject = elementType.AsObjectFromString(str);
						coll.Add(elem);
					}
				}
			}
		}

		protected override void StaticContextChanged()
		{
			// Runs before the base call, so the element is already rebuilt by the time the base
			// handling runs.
			EnsureVariable();
			base.StaticContextChanged();
		}

		/// <summary>
		/// Configuration and the variable are ensured first, so a value can be set before the
		/// element was ever read.
		/// </summary>
		public void SetElementValue<T>(T value)
		{
			this.EnsureConfigured();
			this.EnsureVariable();
			this.Element.SetValue<T>(value);
		}

		protected override void EnsureInternalElement()
		{
			EnsureVariable();
		}

		protected override void EffectiveEnabledChanged()
		{
			// Disabling drops the variable. Enabling builds a new one, which resets it to
			// InitialValues.
			if (this.EffectiveEnabled)
				this.EnsureVariable();
			else
				this.InternalElement = null;
			base.EffectiveEnabledChanged();
		}

		[DefaultValue("")]
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof ( UITypeEditor ))]
		[LocalizableCategory(typeof ( HandlesStringRes ), "sCategoryBehaviour")]
		[LocalizableDescription(typeof ( HandlesStringRes ),"sPropertyInitialValues")]
		public String InitialValues
		{

			get
			{
				return m_InitialValues;
			}
			set
			{
				m_InitialValues = value;
				// An existing variable is reinitialized right away, which overwrites its current
				// value with the new initial values.
				if (this.InternalElement != null)
				{
					InitializeInternalElement();
				}
				ElementChanged();
			}
		}
	}
}
