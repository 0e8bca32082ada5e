/*
 * Evaluates a view model attribute's expression against the owning VMClass's content through the
 * OCL service and exposes the result for UI binding. The subscriber inherited from
 * VMAbstractMember is passed into each evaluation, so a change in any input marks the member out
 * of date and the next idle notification or Value access derives it again. Subclasses implement
 * NotifyChange to react to each new result, and Value writes back through the current result
 * element unless the member is read-only.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    // Contains the code for the underlying type - ie the type of the expression.
    public abstract class VMNativeTypeBase : VMAbstractMember
    {
        private bool _readOnly;
        private IClassifier _classifierOnAttribute;
        private IElement _result;

        public VMNativeTypeBase(VMClass owner, string name, string expression, bool readOnly, IClassifier classifierOnAttribute)
            : base(owner, name, expression)
        {
            _readOnly = readOnly;
            _classifierOnAttribute = classifierOnAttribute;


            // Wires the subscriber and marks the member out of date, so the first evaluation
            // happens later, on idle or on the first Value access, not in the constructor.
            InitSubscription();
        }

        public IClassifier ClassifierOnAttribute
        {
            get { return _classifierOnAttribute; }
        }
        public IElement IElement
        {
            get { return _result; }
        }

        protected abstract void NotifyChange(IElement orgvalue, IElement _result);
        /// <summary>
        /// Runs only from EnsureUptoDate after the subscriptions were cancelled in MarkOutOfDate;
        /// the old result is kept so NotifyChange can compare it with the new one.
        /// </summary>
        protected override void HandleDeriveAndSubscribe()
        {
            IElement orgvalue = _result;
            _result = null;

            IOclService ocl = EcoServiceHelper.GetOclService(Owner.Sp);

            // With no OCL service, no content, or a NullElement as content, the result stays null;
            // the subscriber is passed as both subscriber arguments so that changes in any input
            // raise Receive.
            if (ocl != null && Owner.Content != null && !(Owner.Content is NullElement))
                _result = ocl.EvaluateAndSubscribe(Owner.Content, Owner.Variables, Expression, Subs.AsISubscriber, Subs.AsISubscriber);
            else
                _result = null;

            NotifyChange(orgvalue, _result);
        }

        public object Value
        {
            get
            {
                // Re-derives only when the member was marked out of date, so repeated reads cost
                // one evaluation.
                EnsureUptoDate();
                // pre: this value is going to be used by the UI binding directly. We cannot thus 
                // assume that it's possible to overload "true" and "false" since the binding will
                // simply test it with an if, thus it prefers "Raw" objects when possible
                if (_result != null)
                {
                    // Native values and object reference adapters are returned as raw objects; any
                    // other result is unwrapped to its element.
                    if (_result.ContentType == ContentType.Native)
                        return _result.AsObject;
                    else if (_result is Eco.Framework.Impl.Frontside.ObjectReferencePropertyAdapter)
                        return _result.AsObject;
                    else if (_result != null)
                        return ((IElementProvider)_result).Element;
                    else 
                        return _result;
                }
                else return null;
            }
            set
            {
                EnsureUptoDate();
                // A write is silently ignored when the member is read-only, the owner has no
                // content object, or there is no result to assign into.
                if (!_readOnly && Owner.Content != null &&
                    Owner.Content.AsObject != null &&
                    _result != null)
                {
                    // Element-like values are unwrapped and assigned as elements, a VMClass is
                    // assigned as its Content, and anything else is stored as a raw object.
                    if (value is IElement)
                    {
                        _result.Assign(value as IElement);
                    }
                    else if (value is IElementProvider)
                    {
                        _result.Assign((value as IElementProvider).Element);
                    }
                    else if (value is VMClass)
                    {
                        _result.Assign((value as VMClass).Content);
                    }
                    else
                        _result.AsObject = value;
                }
            }
        }
    }
}
