/*
 * A Building keeps none of its own data: its Address, Residents and Owner values live in a content
 * object held in eco_Content, and each property reads or writes that object by a fixed member
 * index. An instance is bound to content in one of two ways. The service-provider constructor asks
 * the object content factory to create content for it. The content constructor takes content that
 * already exists. The INotifyPropertyChanged event and AsIObject also forward to the same content,
 * so every member except SetContent needs eco_Content to be set first.
 */
#pragma warning disable 1591

namespace Package1
{

	#region class Building

	[Eco.UmlCodeAttributes.UmlElementAttribute(Id = "11cd4a72-ea3c-48a1-9721-a754dccf3ef2")]
	public partial class Building : 
		Eco.ObjectImplementation.ILoopBack2
		, Eco.ObjectImplementation.ILoopBack
		, Eco.ObjectRepresentation.IObjectProvider
		, Eco.ObjectRepresentation.IEcoObject
		, System.ComponentModel.INotifyPropertyChanged
	{

		/// <summary>
		/// The single store for this object's state; SetContent lets it be assigned only once, and
		/// Deinitialize clears it.
		/// </summary>
		protected Eco.ObjectImplementation.IContent eco_Content;

		public Building(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			// Runs before anything else, so eco_Content is bound by the time the constructor
			// returns.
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

		public Building(Eco.ObjectImplementation.IContent content)
		{
			// The field is assigned before the assertion, so the content is checked while this
			// object already refers to it.
			this.eco_Content = content;
			content.AssertLoopbackUnassigned();
		}

		/// <summary>
		/// The object holds no indexed members of its own, so every index throws; member values are
		/// reached through eco_Content instead.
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

		/// <summary>
		/// Binds content only once: a second call while eco_Content is set throws
		/// InvalidOperationException rather than replacing it.
		/// </summary>
		void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
		{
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
		/// Handlers are attached to the content's event, not to a local one; the cast throws
		/// InvalidCastException if the content does not implement INotifyPropertyChanged.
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
			// Does nothing if content is already bound, for example when SetContent was called
			// before the constructor.
			if (this.eco_Content == null)
			{
				Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
				// The next line dereferences eco_Content, so CreateContent must have bound content
				// to this object, or a NullReferenceException follows.
				objectContentFactory.CreateContent(this);
				this.eco_Content.LoopbackValid();
			}
		}

		protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			if (this.eco_Content != null)
			{
				Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
				// Hands the content back to the factory as failed, then clears the field so this
				// object no longer points at it; it does nothing when no content is bound.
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
			/// These constants must match the literal indices in the accessors below and the Index
			/// values in their attributes: Address 0, Residents 1, Owner 2.
			/// </summary>
			public const int Eco_FirstMember = 0;
			public const int Address = 0;
			public const int Residents = 1;
			public const int Owner = 2;
			/// <summary>
			/// One past the last index, which equals the number of members (3).
			/// </summary>
			public const int Eco_MemberCount = 3;
		}

		/// <summary>Id = c34c97d0-2b69-4102-a77a-96bd8a8904de</summary>
		/// <MetaDataTag>Eco.Property</MetaDataTag>
		/// <derived>False</derived>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id = "c34c97d0-2b69-4102-a77a-96bd8a8904de", Index = 0)]
		public string Address
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex(0);
			}
			set
			{
				eco_Content.set_MemberByIndex(0, (string )value);
			}
		}

		/// <summary>Id = 4259fb7b-c8bf-4470-ba46-5d07615455f8</summary>
		/// <MetaDataTag>Eco.AssociationEnd</MetaDataTag>
		/// <derived>False</derived>
		/// <Type>Package1.Package1Package.BuildingHomePersonResidents</Type>
		/// <multiplicity>0..*</multiplicity>
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", @"0..*")]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Package1.Package1Package.BuildingHomePersonResidents), Index = 0)]
		[Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "4259fb7b-c8bf-4470-ba46-5d07615455f8", Index = 1)]
		public Eco.ObjectImplementation.IEcoList<Package1.Person> Residents
		{
			get
			{
				// Read-only: callers change residents through the returned list, which is paired
				// with Person.Home by the BuildingHomePersonResidents association.
				return (Eco.ObjectImplementation.IEcoList<Package1.Person>)eco_Content.get_MemberByIndex(1);
			}
		}

		/// <summary>Id = 8e0884be-24b8-4495-81d2-d5344cc221db</summary>
		/// <MetaDataTag>Eco.AssociationEnd</MetaDataTag>
		/// <derived>False</derived>
		/// <Type>Package1.Package1Package.BuildingOwnedBuildingsPersonOwner</Type>
		/// <multiplicity>0..1</multiplicity>
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", @"0..1")]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Package1.Package1Package.BuildingOwnedBuildingsPersonOwner), Index = 0)]
		[Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "8e0884be-24b8-4495-81d2-d5344cc221db", Index = 2)]
		public Package1.Person Owner
		{
			get
			{
				// Multiplicity 0..1, so null means no owner; this end is paired with
				// Person.OwnedBuildings.
				return (Package1.Person)eco_Content.get_MemberByIndex(2);
			}
			set
			{
				eco_Content.set_MemberByIndex(2, (Package1.Person )value);
			}
		}
		#endregion

	}
	#endregion

}
