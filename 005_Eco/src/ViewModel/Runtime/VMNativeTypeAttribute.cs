/*
 * Binds an attribute of native type in a view-model class. On each change it raises
 * property-changed twice: on the owner under the member's name, and on itself for Value.
 */
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt.Impl;

namespace Eco.ViewModel.Runtime
{
   public class VMNativeTypeAttribute : VMNativeTypeBase
   {
      public VMNativeTypeAttribute(VMClass owner, string name, string expression, bool readOnly, IClassifier classifierOnAttribute)
         : base(owner, name, expression, readOnly, classifierOnAttribute)
      {
      }

      protected override void NotifyChange(IElement orgvalue, IElement _result)
      {
         Owner.OnPropertyChanged(Name);
         OnPropertyChanged("Value");
      }
   }
}
