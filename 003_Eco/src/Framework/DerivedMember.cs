/*
 * Computes the value of a derived member of a model object. The abstract DerivedMember, built on
 * AbstractDeriver, holds the object, the member and the last value. Value calls EnsureCurrent and
 * then returns _val. Each sealed subclass fills _val in DoDeriveAndSubscribe from a different
 * source: an OCL expression, a derive method given subscribers, a derive method run inside an
 * auto-subscription scope, or a type default. The first three then pass the result to
 * ValidateValue, which checks it against the member's nullability, type and multiplicity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using Eco.Support.Deriver;
using Eco.Support;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Subscription;
using Eco.Services;
using Eco.Interfaces;

namespace Eco.Framework
{
	internal sealed class OclDerivedMember : DerivedMember
	{
		public OclDerivedMember(DerivedMemberManager manager, IObjectInstance obj, IStructuralFeature member)
			: base(manager, obj, member)
		{
		}

		protected override void DoDeriveAndSubscribe(bool subscribe)
		{
			IOclService oclService = _robj.ServiceProvider.GetEcoService(typeof(IOclService)) as IOclService;
			// The derivation OCL is evaluated with both subscribers, so the OCL service can report
			// later changes in what it read.
			IElement res = oclService.EvaluateAndSubscribe(_robj, _robj.UmlClass.GetDerivationOcl(_member), ReevaluateSubscriber, ResubscribeSubscriber);
			if (res != null)
			{
				// Non-null primitive results are converted to the member's declared type. All
				// other results, including object references, are stored as returned.
				if (res.UmlType is IPrimitiveType && res.AsObject != null)
					_val = (res.UmlType as IPrimitiveType).AssignConvertAsObject(res.AsObject, _member.Type_);
				else
					_val = res.AsObject;
			}
			else
				_val = null;
			// A null result from the service reaches this check as a null value. It passes only if
			// the member allows null.
			ValidateValue(_val);
		}
	}

	internal sealed class CodeDerivedMember : DerivedMember
	{
		public CodeDerivedMember(DerivedMemberManager manager, IObjectInstance obj, IStructuralFeature member)
			: base(manager, obj, member)
		{
		}

		protected override void DoDeriveAndSubscribe(bool subscribe)
		{
			MethodInfo methodInfo = _member.DeriveAndSubscribeMethod;
			// With no derive method, _val keeps its previous value and is not validated.
			if (methodInfo != null)
			{
				object[] args = new object[] {
					ReevaluateSubscriber,
					ResubscribeSubscriber
				};
				// The method gets both subscribers explicitly as arguments. The auto-subscription
				// scope opened around the call is given null rather than a subscriber.
				using (Manager.AutoSubscriptionService.StartSubscribe(null))
				{
					// Exceptions from the method arrive as TargetInvocationException and are not
					// wrapped here.
					_val = methodInfo.Invoke(_robj.AsObject, args);
				}
				ValidateValue(_val);
			}
		}
	}

	internal sealed class CodeAutoDerivedMember : DerivedMember
	{
		public CodeAutoDerivedMember(DerivedMemberManager manager, IObjectInstance obj, IStructuralFeature member)
			: base(manager, obj, member)
		{
		}

		protected override void DoDeriveAndSubscribe(bool subscribe)
		{
			MethodInfo methodInfo = _member.DeriveAndSubscribeMethod;
			if (methodInfo != null)
			{
				// Cleared first, so a one-parameter method that does not assign its argument
				// yields null.
				_val = null;
				// The scope is given ResubscribeSubscriber, and the method is given no subscriber.
				using (Manager.AutoSubscriptionService.StartSubscribe(ResubscribeSubscriber))
				{
					try
					{
						if (methodInfo.GetParameters().Length == 0)
							_val = methodInfo.Invoke(_robj.AsObject, null);
						else
						{
							// The value is passed back through a by-ref parameter. Reflection
							// copies the parameter's final value into args[0], which is read after
							// the call.
							object[] args = new object[] { _val };
							methodInfo.Invoke(_robj.AsObject, args);
							_val = args[0];
						}
					}
					catch (TargetInvocationException tie)
					{
						// The failure is rethrown with the owner, member and method names and the
						// inner message. The original exception is kept as the inner exception.
						throw new MemberDeriveException(
							Handles.HandlesStringRes.FailedCodederivedMember(_member.Owner.Name,
							_member.Name, methodInfo.Name, tie.InnerException.Message), tie.InnerException);
					}
				}
				ValidateValue(_val);
			}
		}
	}


	internal sealed class DefaultDerivedMember : DerivedMember
	{
		public DefaultDerivedMember(DerivedMemberManager manager, IObjectInstance obj, IStructuralFeature member)
			: base(manager, obj, member)
		{
		}

		/// <summary>
		/// Without a derive source the value depends only on the member type. Object references
		/// give null, simple types give their default content, and collection types give a new
		/// empty list. No validation runs.
		/// </summary>
		protected override void DoDeriveAndSubscribe(bool subscribe)
		{
			if (_member.Type_ is IClass)
				_val = null;
			else if (_member.Type_ is ISimpleType)
				_val = (_member.Type_ as ISimpleType).DefaultContent;
			else if (_member.Type_ is ICollectionType)
				_val = new List<object>();
			else
				_val = null;
		}
	}

	internal abstract class DerivedMember : AbstractDeriver
	{
		readonly protected IObjectInstance _robj;
		readonly protected IStructuralFeature _member;
		protected object _val;
		private readonly DerivedMemberManager _manager;
		/// <summary>
		/// Set once by the constructor. Attributes use their own AllowNull. Association ends allow
		/// null only when single-valued. Any other member never allows null.
		/// </summary>
		protected readonly bool _memberAllowsNull = false;

		protected DerivedMemberManager Manager { get { return _manager; } }

		/// <summary>
		/// Base handling runs first, then recursion is always turned into a MemberDeriveException
		/// naming the member.
		/// </summary>
		protected override void HandleRecursiveDerive()
		{
			base.HandleRecursiveDerive();
			throw new MemberDeriveException(Handles.HandlesStringRes.RecursivelyDerivedMember(_member.Owner.Name, _member.Name));
		}

		protected override void DoNotifyOutOfDate()
		{
			// Out-of-date news for the member is sent through the manager, keyed by the object's
			// property for that member.
			_manager.SendEvent((_robj as IFeatured).Properties[_member], EventArgs.Empty);
		}

		protected DerivedMember(DerivedMemberManager manager, IObjectInstance obj, IStructuralFeature member)
		{
			this._robj = obj;
			this._member = member;
			this._manager = manager;
			if (member is IAttribute)
				_memberAllowsNull = (member as IAttribute).AllowNull;
			if (member is IAssociationEnd)
				_memberAllowsNull = member.Multiplicity.IsSingle;
		}

		public object Value
		{
			get
			{
				EnsureCurrent();
				return _val;
			}
		}

		/// <summary>
		/// A member that is not an attribute is treated as an association end. A single end needs
		/// an object of a class that IsA the member type. A many end needs an IEnumerable of such
		/// objects. For example, a string returned for a many end is an IEnumerable of chars, so it
		/// fails on its first char as a wrong element type. An empty list passes.
		/// </summary>
		protected void ValidateValue(object val)
		{
			if (val == null)
			{
				if (_memberAllowsNull)
					return;
				else
					throw new InvalidOperationException(InterfacesStringRes.sDeriveAndSubscribeReturnedNull(_member.Owner.Name, _member.Name));
			}
			if (((IFeature)_member).FeatureType == FeatureType.Attribute)
			{
				Type type = _member.Type_.ObjectType;
				// A null ObjectType skips the type check, so any non-null value is accepted.
				if (type != null && !type.IsInstanceOfType(val))
					throw new InvalidOperationException(string.Format("Deriving {0}.{1}, result is a {2}, expected {3}", (_robj as IObjectContainer).UmlClass.Name, _member.Name, val.GetType().Name, _member.Type_.ObjectType.Name));
			}
			else
			{
				IAssociationEnd ae = _member as IAssociationEnd;
				if (ae.Multiplicity.IsSingle)
				{
					IEcoObject element = val as IEcoObject;
					if (element == null)
						throw new InvalidOperationException(string.Format("Deriving {0}.{1}, result is a {2}, expected {3}", (_robj as IObjectContainer).UmlClass.Name, _member.Name, val.GetType().Name, _member.Type_.Name));
					if (!(element.AsIObject() as IObjectContainer).UmlClass.IsA(_member.Type_))
						throw new InvalidOperationException(string.Format("Deriving {0}.{1}, result is a {2}, expected {3}", (_robj as IObjectContainer).UmlClass.Name, _member.Name, (element.AsIObject() as IObjectContainer).UmlClass.Name, _member.Type_.Name));
				}
				else
				{
					IEnumerable lst = val as IEnumerable;
					if (lst == null)
						throw new InvalidOperationException(string.Format("Deriving {0}.{1}, result is a {2}, expected Collection({3})", (_robj as IObjectContainer).UmlClass.Name, _member.Name, val.GetType().Name, _member.Type_.Name));
					foreach (object o in lst)
					{
						if (o == null)
							throw new InvalidOperationException(string.Format("Deriving {0}.{1}, an element in the list is null", (_robj as IObjectContainer).UmlClass.Name, _member.Name));
						IEcoObject element = o as IEcoObject;
						if (element == null)
							throw new InvalidOperationException(string.Format("Deriving {0}.{1}, an element in the list is a {2}, expected {3}", (_robj as IObjectContainer).UmlClass.Name, _member.Name, o.GetType().Name, _member.Type_.Name));
						if (!(element.AsIObject() as IObjectContainer).UmlClass.IsA(_member.Type_))
							throw new InvalidOperationException(string.Format("Deriving {0}.{1}, an element in the list is a {2}, expected {3}", (_robj as IObjectContainer).UmlClass.Name, _member.Name, (element.AsIObject() as IObjectContainer).UmlClass.Name, _member.Type_.Name));
					}
				}
			}
		}
	}
}
