namespace EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel
{
    using System;
    using Eco.ObjectRepresentation;
    using Eco.ViewModel.Runtime;
    
    /// <summary>
    /// Contentseparated ViewModel class : Home_PickListPresentation
    /// </summary>
    public class Home_PickListPresentation : VMClass	
	{
      
        public Home_PickListPresentation(VMClassDescriptor vMClassDescriptor, IEcoServiceProvider sp, VMClass ownedby, IElement content, IExternalVariableList variables) : base(vMClassDescriptor, sp, ownedby, content, variables)
    	{
        }

        
        // Original type : Attribute string Presentation
        public string Presentation
        {
            get
            {
	           // The member is found by the name "Presentation". If it is missing or of another
	           // kind, the as-cast gives null and reading Value throws.
	           return (string)(this["Presentation"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["Presentation"] as VMNativeTypeAttribute).Value = value;
            }
        }
   }
}
