/*
 * Gives a SinglePerson row typed access. FirstName and Home are settable native attributes, and
 * Home_PickList is a many-association of Home_PickListPresentation2 rows. All of them are fetched
 * through the VMClass string indexer on each access, and the class has no fields of its own.
 */
namespace EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel
{
    using System;
    using System.Collections.Generic;
    using Eco.ObjectRepresentation;
    using Eco.ViewModel.Runtime;
    
    /// <summary>
    /// Contentseparated ViewModel class : SinglePerson
    /// </summary>
    public class SinglePerson : VMClass	
	{
      
        public SinglePerson(VMClassDescriptor vMClassDescriptor, IEcoServiceProvider sp, VMClass ownedby, IElement content, IExternalVariableList variables) : base(vMClassDescriptor, sp, ownedby, content, variables)
    	{
        }

        
        // Original type : Attribute string FirstName
        public string FirstName
        {
            get
            {
	           return (string)(this["FirstName"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["FirstName"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : Attribute Package1.Building Home
        public Package1.Building Home
        {
            get
            {
	           // Home holds a Package1.Building object directly as an attribute value, not as a
	           // view-model row reached through an association. A Value of another type throws
	           // InvalidCastException.
	           return (Package1.Building)(this["Home"] as VMNativeTypeAttribute).Value;
	        }
            // The getter and setter must use the same key literal, or writes would land on a
            // different entry than reads.
            set
            {
	          (this["Home"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : ManyAssociation SinglePerson -<- Home_PickListPresentation2
        // Original type : composite property System.Collections.Generic.IList<Home_PickListPresentation2> Home_PickList
        public System.Collections.Generic.IList<global::EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Home_PickListPresentation2> Home_PickList
        {
	      get
	      {
	          // Unlike the as-casts above, this direct cast throws InvalidCastException on a
	          // mismatched entry instead of yielding null.
	          return (Eco.ViewModel.Runtime.VMManyAssociation<EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Home_PickListPresentation2>)this["Home_PickList"];
	      }
        }
   }
}
