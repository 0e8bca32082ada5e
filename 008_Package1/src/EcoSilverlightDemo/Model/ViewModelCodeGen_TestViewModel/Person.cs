/*
 * Wraps a Person row as typed members. Fullname can only be read, Home_Address can be read and
 * written, and NewColumn resolves a single association to a SinglePerson row. Each one looks up
 * its key through the VMClass base indexer when it is called.
 */
namespace EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel
{
    using System;
    using Eco.ObjectRepresentation;
    using Eco.ViewModel.Runtime;
    
    /// <summary>
    /// Contentseparated ViewModel class : Person
    /// </summary>
    public class Person : VMClass	
	{
      
        public Person(VMClassDescriptor vMClassDescriptor, IEcoServiceProvider sp, VMClass ownedby, IElement content, IExternalVariableList variables) : base(vMClassDescriptor, sp, ownedby, content, variables)
    	{
        }

        
        // Original type : QueryAttribute string Fullname
        public string Fullname
        {
            // No setter, so Fullname cannot be assigned through this type.
            get
            {
	           return (string)(this["Fullname"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : Attribute string Home_Address
        public string Home_Address
        {
            get
            {
	           return (string)(this["Home_Address"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["Home_Address"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : SingleAssociation Person --> SinglePerson
        public global::EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.SinglePerson NewColumn
        {
	      get
	      {
	        // A null association Value yields null, because a reference cast of null succeeds. A
	        // Value of another class throws InvalidCastException.
	        return (global::EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.SinglePerson)(this["NewColumn"] as VMSingleAssociation).Value;
	      }
        }
    }
}
