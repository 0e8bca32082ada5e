namespace EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel
{
	public partial class TestViewModel : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// The root.
		/// </summary>
		TestViewModel_Impl _root;
		
		/// <summary>
		/// A parameterless instance has a null Root until SetObject is called.
		/// </summary>
		public TestViewModel() 
		{ 
		}

		protected internal TestViewModel(TestViewModel_Impl impl)
		{
			this._root = impl;
		}

		/// <summary>
		/// Returns the ViewModel class type
		/// </summary>
		/// <returns>ViewModel class type</returns>
		protected static System.Type GetVMClassType(Eco.ViewModel.Runtime.VMClassDescriptor desc)
		{
			// Maps each view model class name to the generated type the runtime should
			// instantiate. The names must match the view model definition exactly.
			if (desc.Name == "TestViewModel")
			{
				return typeof(TestViewModel_Impl);
			}
			if (desc.Name == "Building")
			{
				return typeof(Building);
			}
			if (desc.Name == "OwnedBuilding")
			{
				return typeof(OwnedBuilding);
			}
			// A name with no generated type means this file no longer matches the view model
			// definition and must be regenerated.
			throw new System.Exception("Generated ViewModel code out of data");
		}
		
		/// <summary>
		/// Creates a new ViewModel instance (run-time) using generated code and assigns an object to it.
		/// </summary>
		/// <param name="es">Ecospace</param>
		/// <param name="obj">Object to initialize with</param>
		public static TestViewModel CreateTestViewModel(Eco.Handles.EcoSpace es, Package1.Person obj)
		{
			// The runtime builds the whole view model tree for the given person and resolves each
			// class through GetVMClassType. The cast assumes the root class maps to
			// TestViewModel_Impl.
			return new TestViewModel((TestViewModel_Impl)Eco.ViewModel.Runtime.ViewModelHelper.CreateFromViewModel("TestViewModel", es, obj, new Eco.ViewModel.Runtime.GetVMClassTypeDelegate(GetVMClassType)));
		}

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = null;

		/// <summary>
		/// Sets an object as the 'Root' object.
		/// </summary>
		/// <param name="es">Ecospace</param>
		/// <param name="obj">Object to use. Will be passed in as 'Root'</param>
		public virtual void SetObject(Eco.Handles.EcoSpace es, Package1.Person obj)
		{
			// Replaces the entire tree rather than updating it, so bindings to the old Root must
			// be told to re-read.
			this._root = (TestViewModel_Impl)Eco.ViewModel.Runtime.ViewModelHelper.CreateFromViewModel("TestViewModel", es, obj, new Eco.ViewModel.Runtime.GetVMClassTypeDelegate(GetVMClassType));
			// The handler is checked for null first, because raising an event with no subscribers
			// would throw.
			if (PropertyChanged != null) 
			{
				// Only "Root" is announced. Bindings below it refresh because Root is now a
				// different instance.
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Root"));
			}
		}

		/// <summary>
		/// Gets the 'Root'
		/// </summary>
		public TestViewModel_Impl Root
		{
			get
			{
				return _root;
			}
		}
	} /* end partial class TestViewModel */

	/// <summary>
	/// Generated class information
	/// </summary>
	public partial class TestViewModel_Impl : Eco.ViewModel.Runtime.VMClass
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="vMClassDescriptor">VM class descriptor</param>
		/// <param name="sp">Service provider</param>
		/// <param name="ownedby">Owned by VM object</param>
		/// <param name="content">Source element</param>
		/// <param name="variables">External variables</param>
		public TestViewModel_Impl(Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, Eco.ObjectRepresentation.IEcoServiceProvider sp, Eco.ViewModel.Runtime.VMClass ownedby, Eco.ObjectRepresentation.IElement content, Eco.ObjectRepresentation.IExternalVariableList variables) : base(vMClassDescriptor, sp, ownedby, content, variables)
		{
		}
		
		/// <summary>
		/// Gets 'OwnedBuildings'
		/// </summary>
		public System.Collections.Generic.IList<EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.OwnedBuilding> OwnedBuildings
		{
			get
			{
				// A many association column; the list holds OwnedBuilding rows for each owned
				// building.
				return (Eco.ViewModel.Runtime.VMManyAssociation<EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.OwnedBuilding>)this["OwnedBuildings"];
			}
		}

		/// <summary>
		/// Gets 'Home'
		/// </summary>
		public EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Building Home
		{
			get
			{
				// A single association column. Value is null when the person has no home.
				return (EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Building)((Eco.ViewModel.Runtime.VMSingleAssociation)this["Home"]).Value;
			}
		}

		/// <summary>
		/// Gets or sets 'FirstName'
		/// </summary>
		public System.String FirstName
		{
			get
			{
				// Each column is looked up by name in the runtime's table, so the string must
				// match the column name in the view model definition.
				return (System.String)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["FirstName"]).Value;
			}
			set
			{
				((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["FirstName"]).Value = (object)value;
			}
		}

		/// <summary>
		/// Gets or sets 'LastName'
		/// </summary>
		public System.String LastName
		{
			get
			{
				return (System.String)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["LastName"]).Value;
			}
			set
			{
				((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["LastName"]).Value = (object)value;
			}
		}

		/// <summary>
		/// Gets 'FullName'
		/// </summary>
		public System.String FullName
		{
			get
			{
				// Read-only here, because FullName is derived on the person from FirstName and
				// LastName.
				return (System.String)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["FullName"]).Value;
			}
		}

		/// <summary>
		/// Gets or sets 'DateOfBirth'
		/// </summary>
		public System.DateTime DateOfBirth
		{
			get
			{
				// Unboxing to DateTime throws if the column value is null rather than a DateTime.
				return (System.DateTime)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["DateOfBirth"]).Value;
			}
			set
			{
				((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["DateOfBirth"]).Value = (object)value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'OwnedBuildings'
		/// </summary>
		public System.Boolean TestViewModel_OwnedBuildings_Visible
		{
			get
			{
				// Visible and ReadOnly flags are boolean columns that the runtime computes for the
				// user interface. They have no setter.
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_OwnedBuildings_Visible"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'OwnedBuildings'
		/// </summary>
		public System.Boolean TestViewModel_OwnedBuildings_ReadOnly
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_OwnedBuildings_ReadOnly"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'Home'
		/// </summary>
		public System.Boolean TestViewModel_Home_Visible
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_Home_Visible"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'Home'
		/// </summary>
		public System.Boolean TestViewModel_Home_ReadOnly
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_Home_ReadOnly"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'FirstName'
		/// </summary>
		public System.Boolean TestViewModel_FirstName_Visible
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_FirstName_Visible"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'FirstName'
		/// </summary>
		public System.Boolean TestViewModel_FirstName_ReadOnly
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_FirstName_ReadOnly"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'LastName'
		/// </summary>
		public System.Boolean TestViewModel_LastName_Visible
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_LastName_Visible"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'LastName'
		/// </summary>
		public System.Boolean TestViewModel_LastName_ReadOnly
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_LastName_ReadOnly"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'FullName'
		/// </summary>
		public System.Boolean TestViewModel_FullName_Visible
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_FullName_Visible"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'FullName'
		/// </summary>
		public System.Boolean TestViewModel_FullName_ReadOnly
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_FullName_ReadOnly"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'DateOfBirth'
		/// </summary>
		public System.Boolean TestViewModel_DateOfBirth_Visible
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_DateOfBirth_Visible"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'DateOfBirth'
		/// </summary>
		public System.Boolean TestViewModel_DateOfBirth_ReadOnly
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["TestViewModel_DateOfBirth_ReadOnly"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for '' defined in entity type 'Building'
		/// </summary>
		public System.Boolean Building_AsString_Visible
		{
			get
			{
				// Flag column for a Building column that has an empty name, surfaced through the
				// AsString property.
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["Building_AsString_Visible"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for '' defined in entity type 'Building'
		/// </summary>
		public System.Boolean Building_AsString_ReadOnly
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["Building_AsString_ReadOnly"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'Address' defined in entity type 'OwnedBuilding'
		/// </summary>
		public System.Boolean OwnedBuilding_Address_Visible
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["OwnedBuilding_Address_Visible"]).Value;
			}
		}

		/// <summary>
		/// Gets datainfo for 'Address' defined in entity type 'OwnedBuilding'
		/// </summary>
		public System.Boolean OwnedBuilding_Address_ReadOnly
		{
			get
			{
				return (System.Boolean)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["OwnedBuilding_Address_ReadOnly"]).Value;
			}
		}
	} /* end class TestViewModel_Impl */

	/// <summary>
	/// Generated class information
	/// </summary>
	public partial class OwnedBuilding : Eco.ViewModel.Runtime.VMClass
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="vMClassDescriptor">VM class descriptor</param>
		/// <param name="sp">Service provider</param>
		/// <param name="ownedby">Owned by VM object</param>
		/// <param name="content">Source element</param>
		/// <param name="variables">External variables</param>
		public OwnedBuilding(Eco.ViewModel.Runtime.VMClassDescriptor vMClassDescriptor, Eco.ObjectRepresentation.IEcoServiceProvider sp, Eco.ViewModel.Runtime.VMClass ownedby, Eco.ObjectRepresentation.IElement content, Eco.ObjectRepresentation.IExternalVariableList variables) : base(vMClassDescriptor, sp, ownedby, content, variables)
		{
		}
		
		/// <summary>
		/// Gets or sets data for 'Address'
		/// </summary>
		public System.String Address
		{
			get
			{
				// Address of one row in OwnedBuildings.
				return (System.String)((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["Address"]).Value;
			}
			set
			{
				((Eco.ViewModel.Runtime.VMNativeTypeAttribute)this["Address"]).Value = (object)value;
			}
		}
	} /* end class OwnedBuilding */
}
