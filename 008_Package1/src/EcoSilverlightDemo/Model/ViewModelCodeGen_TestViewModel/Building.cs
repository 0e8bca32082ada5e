namespace EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel
{
	/// <summary>
	/// Generated class information
	/// </summary>
	public partial class Building : Eco.ViewModel.Runtime.VMClass
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="vMClassDescriptor">VM class descriptor</param>
		/// <param name="sp">Service provider</param>
		/// <param name="ownedby">Owned by VM object</param>
		/// <param name="content">Source element</param>
		/// <param name="variables">External variables</param>
		public Building(Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, Eco.ObjectRepresentation.IEcoServiceProvider sp, Eco.ViewModel.Runtime.VMClass ownedby, Eco.ObjectRepresentation.IElement content, Eco.ObjectRepresentation.IExternalVariableList variables) : base(vMClassDescriptor, sp, ownedby, content, variables)
		{
		}
		
		/// <summary>
		/// Gets or sets data for ''
		/// </summary>
		public System.String AsString
		{
			get
			{
				// Column with an empty name in the definition, exposed under the name AsString.
				return (System.String)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["AsString"]).Value;
			}
			set
			{
				((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["AsString"]).Value = (object)value;
			}
		}
	} /* end class Building */
}
