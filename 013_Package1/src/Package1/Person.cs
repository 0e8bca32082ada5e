/*
 * A Person stores its FullName, LastName, DateOfBirth, FirstName, OwnedBuildings and Home values
 * in a content object held in eco_Content, and each property reaches that object by a fixed member
 * index. An instance is bound to content in one of two ways. The service-provider constructor has
 * the object content factory create content. The other constructor wraps content that already
 * exists and asserts that nothing else is yet attached as its loopback. SetContent binds content
 * once, and Deinitialize hands failed content back to the factory. FullName is read-only and
 * described by a derivation expression over the two name fields.
 */
#pragma warning disable 1591

namespace Package1
{

	#region class Person

	[Eco.UmlCodeAttributes.UmlElementAttribute(Id = "a95c9fb1-723e-4337-8d9d-bee9262c9882")]
	public partial class Person : 
		Eco.ObjectImplementation.ILoopBack2
		, Eco.ObjectImplementation.ILoopBack
		, Eco.ObjectRepresentation.IObjectProvider
		, Eco.ObjectRepresentation.IEcoObject
		, System.ComponentModel.INotifyPropertyChanged
	{

		/// <summary>
		/// Every property, AsIObject and the PropertyChanged event forward to this field, so it
		/// must be bound before any of them is used.
		/// </summary>
		protected Eco.ObjectImplementation.IContent eco_Content;

		public Person(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			// Binds content before the constructor returns; if the object already has content,
			// Initialize leaves it unchanged.
			Initialize(serviceProvider);
			try
			{
				
			}
			catch (System.Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}

		public Person(Eco.ObjectImplementation.IContent content)
		{
			this.eco_Content = content;
			// The content is checked after this object has already taken it, so a failed assertion
			// leaves the field assigned.
			content.AssertLoopbackUnassigned();
		}

		/// <summary>
		/// Member storage is not kept on the object, so any index throws IndexOutOfRangeException;
		/// values go through eco_Content.
		/// </summary>
		public virtual void set_MemberByIndex(int index, object value)
		{
			throw new System.IndexOutOfRangeException();
		}

		public virtual object get_MemberByIndex(int index)
		{
			throw new System.IndexOutOfRangeException();
		}

		Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject()
		{
			return this.eco_Content.AsIObject();
		}

		void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
		{
			// A second binding is refused with InvalidOperationException, so an object never swaps
			// one content for another.
			if (this.eco_Content != null)
			{
				throw new System.InvalidOperationException();
			}
			this.eco_Content = content;
		}

		public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject()
		{
			return this.eco_Content.AsIObject();
		}

		/// <summary>
		/// Subscriptions go to the content's own event, which requires the content to implement
		/// INotifyPropertyChanged, otherwise the cast throws.
		/// </summary>
		event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
		{
			add
			{
				((System.ComponentModel.INotifyPropertyChanged)this.eco_Content).PropertyChanged += value;
			}
			remove
			{
				((System.ComponentModel.INotifyPropertyChanged)this.eco_Content).PropertyChanged -= value;
			}
		}

		protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			if (this.eco_Content == null)
			{
				Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
				// The factory is expected to bind content back to this object, because the next
				// line calls LoopbackValid on eco_Content without a null check.
				objectContentFactory.CreateContent(this);
				this.eco_Content.LoopbackValid();
			}
		}

		protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			if (this.eco_Content != null)
			{
				Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
				// The content and this object are both reported, then the field is cleared; when
				// no content is bound, nothing happens.
				objectContentFactory.CreateContentFailed(this.eco_Content, this);
				this.eco_Content = null;
			}
		}

		#region Loopback properties

		/// <summary>
		/// Provides access for indices
		/// </summary>
		public partial class Eco_LoopbackIndices
		{
			/// <summary>
			/// These values must match the literal indices in each accessor and the Index of its
			/// attribute; the order is FullName 0, LastName 1, DateOfBirth 2, FirstName 3,
			/// OwnedBuildings 4, Home 5.
			/// </summary>
			public const int Eco_FirstMember = 0;
			public const int FullName = 0;
			public const int LastName = 1;
			public const int DateOfBirth = 2;
			public const int FirstName = 3;
			public const int OwnedBuildings = 4;
			public const int Home = 5;
			/// <summary>
			/// Equals the member count, 6, one past the highest index.
			/// </summary>
			public const int Eco_MemberCount = 6;
		}

		/// <summary>Id = 38ee67c7-0d9b-4b99-9f89-3f85c75877c6</summary>
		/// <MetaDataTag>Eco.Property</MetaDataTag>
		/// <derived>True</derived>
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", @"True")]
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id = "38ee67c7-0d9b-4b99-9f89-3f85c75877c6", Index = 0)]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", @"self.FirstName + ' ' + self.LastName")]
		public string FullName
		{
			// Get-only because the value is derived: with FirstName "X" and LastName "Y", the
			// expression self.FirstName + ' ' + self.LastName gives "X Y".
			get
			{
				return (string)eco_Content.get_MemberByIndex(0);
			}
		}

		/// <summary>Id = 8d02f47b-534b-4d40-aba9-2afa7053f6b3</summary>
		/// <MetaDataTag>Eco.Property</MetaDataTag>
		/// <derived>False</derived>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id = "8d02f47b-534b-4d40-aba9-2afa7053f6b3", Index = 1)]
		public string LastName
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex(1);
			}
			set
			{
				eco_Content.set_MemberByIndex(1, (string )value);
			}
		}

		/// <summary>Id = 8d4851ab-740f-4e87-8066-171f5bed194a</summary>
		/// <MetaDataTag>Eco.Property</MetaDataTag>
		/// <derived>False</derived>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id = "8d4851ab-740f-4e87-8066-171f5bed194a", Index = 2)]
		public System.DateTime DateOfBirth
		{
			get
			{
				// Unboxing a null result to DateTime would throw NullReferenceException, so this
				// cast relies on the content always holding a DateTime at index 2.
				return (System.DateTime)eco_Content.get_MemberByIndex(2);
			}
			set
			{
				// The value is boxed as object without a cast, unlike the string setters.
				eco_Content.set_MemberByIndex(2, value);
			}
		}

		/// <summary>Id = e84020a1-2737-45a4-9feb-2404fc6ad963</summary>
		/// <MetaDataTag>Eco.Property</MetaDataTag>
		/// <derived>False</derived>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id = "e84020a1-2737-45a4-9feb-2404fc6ad963", Index = 3)]
		public string FirstName
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex(3);
			}
			set
			{
				eco_Content.set_MemberByIndex(3, (string )value);
			}
		}

		/// <summary>Id = a5a66b65-945e-4eff-95af-64deedf5192f</summary>
		/// <MetaDataTag>Eco.AssociationEnd</MetaDataTag>
		/// <derived>False</derived>
		/// <Type>Package1.Package1Package.BuildingOwnedBuildingsPersonOwner</Type>
		/// <multiplicity>0..*</multiplicity>
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", @"0..*")]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Package1.Package1Package.BuildingOwnedBuildingsPersonOwner), Index = 1)]
		[Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "a5a66b65-945e-4eff-95af-64deedf5192f", Index = 4)]
		public Eco.ObjectImplementation.IEcoList<Package1.Building> OwnedBuildings
		{
			get
			{
				// Read-only list paired with Building.Owner through
				// BuildingOwnedBuildingsPersonOwner; buildings are added or removed through the
				// list itself.
				return (Eco.ObjectImplementation.IEcoList<Package1.Building>)eco_Content.get_MemberByIndex(4);
			}
		}

		/// <summary>Id = c211bc7b-a528-48fd-ba37-32a7e61e80f4</summary>
		/// <MetaDataTag>Eco.AssociationEnd</MetaDataTag>
		/// <derived>False</derived>
		/// <Type>Package1.Package1Package.BuildingHomePersonResidents</Type>
		/// <multiplicity>0..1</multiplicity>
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", @"0..1")]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Package1.Package1Package.BuildingHomePersonResidents), Index = 1)]
		[Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "c211bc7b-a528-48fd-ba37-32a7e61e80f4", Index = 5)]
		public Package1.Building Home
		{
			get
			{
				// Multiplicity 0..1, so null means no home; this end is paired with
				// Building.Residents.
				return (Package1.Building)eco_Content.get_MemberByIndex(5);
			}
			set
			{
				eco_Content.set_MemberByIndex(5, (Package1.Building )value);
			}
		}
		#endregion

	}
	#endregion

}
