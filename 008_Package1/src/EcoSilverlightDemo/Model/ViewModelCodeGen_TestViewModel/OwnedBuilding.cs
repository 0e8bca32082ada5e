/*
 * Exposes an OwnedBuilding view-model row as typed members over string-keyed entries held by its
 * VMClass base. Address reads and writes a native attribute's Value, and Residents returns the
 * many-association of Person rows. Nothing is cached, so each access calls the base indexer again.
 */
namespace EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel
{
    using System;
    using System.Collections.Generic;
    using Eco.ObjectRepresentation;
    using Eco.ViewModel.Runtime;
    
    /// <summary>
    /// Contentseparated ViewModel class : OwnedBuilding
    /// </summary>
    public class OwnedBuilding : VMClass	
	{
      
        public OwnedBuilding(VMClassDescriptor vMClassDescriptor, IEcoServiceProvider sp, VMClass ownedby, IElement content, IExternalVariableList variables) : base(vMClassDescriptor, sp, ownedby, content, variables)
    	{
        }

        
        // Original type : Attribute string Address
        public string Address
        {
            get
            {
	           // A string cast of a null Value returns null, while a Value of any other type
	           // throws InvalidCastException.
	           return (string)(this["Address"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["Address"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : ManyAssociation OwnedBuilding --> Person
        // Original type : composite property System.Collections.Generic.IList<Person> Residents
        public System.Collections.Generic.IList<global::EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Person> Residents
        {
	      get
	      {
	          // A direct cast, so an entry of another type throws InvalidCastException right here.
	          return (Eco.ViewModel.Runtime.VMManyAssociation<EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Person>)this["Residents"];
	      }
        }
   }
}
