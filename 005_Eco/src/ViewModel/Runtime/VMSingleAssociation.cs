using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ObjectImplementation;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
	public class VMSingleAssociation : VMAbstractMember
	{
		#region Privates

      
      private readonly VMClassDescriptor _descriptorofitem;
		private bool _readOnly;

		private IElement _result = null;
		private VMClass _vMClassResult;

		#endregion

		#region Constructor

		public VMSingleAssociation(VMClass owner, string name, string expression, bool readOnly, VMClassDescriptor descriptorofitem)
			: base(owner, name, expression)
		{
            _descriptorofitem = descriptorofitem;
			_readOnly = readOnly;

            InitSubscription(); // Mark this member as waiting for validation - it will be validated when accessed (pull data)
      }

		#endregion


		public VMClass Value
		{
         get
         {
            EnsureUptoDate();
            return _vMClassResult;
         }
		}

		protected override void HandleDeriveAndSubscribe()
		{
			// With no owner content (or a null row) or no OCL service the result is null, and the descriptor still
			// gets called with null.
			IOclService ocl = EcoServiceHelper.GetOclService(Owner.Sp);
			if(Owner.Content != null && ocl != null && !(Owner.Content is NullElement))
				_result = ocl.EvaluateAndSubscribe(Owner.Content, Owner.Variables, Expression, Subs.AsISubscriber ,Subs.AsISubscriber);
			else
			{
				_result = null;
			}

          // A new VMClass is created on every re-derive, so bindings to Value see a fresh instance
          // rather than an updated one.
          _vMClassResult = _descriptorofitem.CreateInstance(Owner, _result);

         Owner.OnPropertyChanged(Name);
         OnPropertyChanged("Value");
		}
   }
}
