/*
 * Gives the TestViewModel root typed access to its entries: editable person fields, FullName,
 * current-row strings, Home, two lists and a long run of bool flags. Each property is a
 * pass-through. It looks up a string key through the VMClass indexer at call time, casts the
 * entry, and reads or writes its Value, so this class keeps no state of its own. Entries come in
 * three cast shapes: VMNativeTypeAttribute for plain values and flags, VMSingleAssociation for
 * Home, and VMManyAssociation<T> for OwnedBuildings and Home_PickList.
 */
namespace EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel
{
    using System;
    using System.Collections.Generic;
    using Eco.ObjectRepresentation;
    using Eco.ViewModel.Runtime;
    
    /// <summary>
    /// Contentseparated ViewModel class : TestViewModel
    /// </summary>
    public class TestViewModel_Impl : VMClass	
	{
      
        /// <summary>
        /// Passes all five arguments to VMClass unchanged and does nothing else, so every property
        /// below depends entirely on what the base holds.
        /// </summary>
        public TestViewModel_Impl(VMClassDescriptor vMClassDescriptor, IEcoServiceProvider sp, VMClass ownedby, IElement content, IExternalVariableList variables) : base(vMClassDescriptor, sp, ownedby, content, variables)
    	{
        }

        
        // Original type : Attribute DateTime DateOfBirth
        public System.DateTime DateOfBirth
        {
            get
            {
	           // DateTime is a value type, so this is an unboxing cast. A null Value throws
	           // NullReferenceException, and a boxed value of any other type throws
	           // InvalidCastException.
	           return (System.DateTime)(this["DateOfBirth"] as VMNativeTypeAttribute).Value;
	        }
            // The value is boxed into Value as a DateTime. No range or kind check is made here.
            set
            {
	          (this["DateOfBirth"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : Attribute string FirstName
        public string FirstName
        {
            get
            {
	           // A null Value reads back as null rather than throwing, since a string cast of null
	           // succeeds.
	           return (string)(this["FirstName"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["FirstName"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : Attribute string LastName
        public string LastName
        {
            get
            {
	           // This is the same lookup shape as FirstName, but under its own key. The two
	           // entries are independent, and nothing in this class combines them.
	           return (string)(this["LastName"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["LastName"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : QueryAttribute string FullName
        public string FullName
        {
            // There is no setter, so FullName's Value cannot be changed through this class.
            get
            {
	           return (string)(this["FullName"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : Attribute Package1.Building Home2
        public Package1.Building Home2
        {
            get
            {
	           // Home2 returns a Package1.Building held as a plain attribute value. Home below
	           // instead returns the view-model Building row from a single association: same short
	           // type name, different namespaces.
	           return (Package1.Building)(this["Home2"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["Home2"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : PresentationAttribute string vCurrent_Building
        public string vCurrent_Building
        {
            get
            {
	           // The current building is carried as a string, not a row reference. Whatever string
	           // the entry holds, null included, is returned.
	           return (string)(this["vCurrent_Building"] as VMNativeTypeAttribute).Value;
	        }
            // If the indexer's entry is not a VMNativeTypeAttribute, the as-cast yields null and
            // assigning Value throws NullReferenceException. The same holds for every setter here.
            set
            {
	          (this["vCurrent_Building"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : PresentationAttribute string vCurrent_Home_PickListPresentation
        public string vCurrent_Home_PickListPresentation
        {
            get
            {
	           // This key differs from the next property's key only by the trailing 2. A slip in
	           // either literal silently targets the other entry.
	           return (string)(this["vCurrent_Home_PickListPresentation"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["vCurrent_Home_PickListPresentation"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : PresentationAttribute string vCurrent_Home_PickListPresentation2
        public string vCurrent_Home_PickListPresentation2
        {
            get
            {
	           // This one backs the SinglePerson pick list, whose rows are
	           // Home_PickListPresentation2.
	           return (string)(this["vCurrent_Home_PickListPresentation2"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["vCurrent_Home_PickListPresentation2"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : PresentationAttribute string vCurrent_OwnedBuilding
        public string vCurrent_OwnedBuilding
        {
            get
            {
	           // This is the fourth and last settable vCurrent_ string, keyed
	           // "vCurrent_OwnedBuilding".
	           return (string)(this["vCurrent_OwnedBuilding"] as VMNativeTypeAttribute).Value;
	        }
            set
            {
	          (this["vCurrent_OwnedBuilding"] as VMNativeTypeAttribute).Value = value;
            }
        }
        
        // Original type : PresentationAttribute string vCurrent_Person
        public string vCurrent_Person
        {
            get
            {
	           // vCurrent_Person, vCurrent_SinglePerson and vCurrent_TestViewModel have getters
	           // only, unlike the four vCurrent_ properties above, so this class offers no way to
	           // assign them.
	           return (string)(this["vCurrent_Person"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : PresentationAttribute string vCurrent_SinglePerson
        public string vCurrent_SinglePerson
        {
            get
            {
	           return (string)(this["vCurrent_SinglePerson"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : PresentationAttribute string vCurrent_TestViewModel
        public string vCurrent_TestViewModel
        {
            get
            {
	           // Read the same way as the other vCurrent_ strings; a null Value comes back as
	           // null.
	           return (string)(this["vCurrent_TestViewModel"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : SingleAssociation TestViewModel -[Home]-> Building
        public global::EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Building Home
        {
	      get
	      {
	        // The as-cast to VMSingleAssociation means a null Value gives a null Building, while a
	        // Value of another class throws InvalidCastException. No setter is offered.
	        return (global::EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Building)(this["Home"] as VMSingleAssociation).Value;
	      }
        }
        
        // Original type : ManyAssociation TestViewModel -<- OwnedBuilding
        // Original type : composite property System.Collections.Generic.IList<OwnedBuilding> OwnedBuildings
        public System.Collections.Generic.IList<global::EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.OwnedBuilding> OwnedBuildings
        {
	      get
	      {
	          // This is a direct cast of the indexer result, not an as-cast. An entry of another
	          // type fails here with InvalidCastException instead of a NullReferenceException
	          // later.
	          return (Eco.ViewModel.Runtime.VMManyAssociation<EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.OwnedBuilding>)this["OwnedBuildings"];
	      }
        }
        
        // Original type : ManyAssociation TestViewModel -<- Home_PickListPresentation
        // Original type : composite property System.Collections.Generic.IList<Home_PickListPresentation> Home_PickList
        public System.Collections.Generic.IList<global::EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Home_PickListPresentation> Home_PickList
        {
	      get
	      {
	          // The element type is Home_PickListPresentation, whereas SinglePerson.Home_PickList
	          // uses Home_PickListPresentation2. The same property name maps to different row
	          // classes in the two types.
	          return (Eco.ViewModel.Runtime.VMManyAssociation<EcoSilverlightDemo.Model.ViewModelCodeGen_TestViewModel.Home_PickListPresentation>)this["Home_PickList"];
	      }
        }
        
        // Original type : AttributeWidget bool TestViewModel_DateOfBirth_ReadOnly
        public bool TestViewModel_DateOfBirth_ReadOnly
        {
            get
            {
	           // From here on, each bool property unboxes its entry's Value. A null Value throws
	           // NullReferenceException and a non-bool Value throws InvalidCastException, so no
	           // flag falls back to false.
	           return (bool)(this["TestViewModel_DateOfBirth_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_DateOfBirth_Visible
        public bool TestViewModel_DateOfBirth_Visible
        {
            get
            {
	           // Flags come in _ReadOnly/_Visible pairs read from two separate keys. The two
	           // values of a pair are independent, and neither is derived from the other here.
	           return (bool)(this["TestViewModel_DateOfBirth_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_FirstName_ReadOnly
        public bool TestViewModel_FirstName_ReadOnly
        {
            get
            {
	           // Flag keys carry the owning type as a prefix, TestViewModel_ here. That keeps this
	           // flag apart from SinglePerson_FirstName_ReadOnly further down.
	           return (bool)(this["TestViewModel_FirstName_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_FirstName_Visible
        public bool TestViewModel_FirstName_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_FirstName_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_LastName_ReadOnly
        public bool TestViewModel_LastName_ReadOnly
        {
            get
            {
	           // This is the LastName pair. As with every flag, the key literal is the only link
	           // between flag and field; the C# name plays no part in the lookup.
	           return (bool)(this["TestViewModel_LastName_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_LastName_Visible
        public bool TestViewModel_LastName_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_LastName_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : SingleAssociationWidget bool TestViewModel_Home_ReadOnly
        public bool TestViewModel_Home_ReadOnly
        {
            get
            {
	           // The entry is described as a single-association widget, yet its flag is still read
	           // through VMNativeTypeAttribute like the attribute flags. Only the key text
	           // differs.
	           return (bool)(this["TestViewModel_Home_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : SingleAssociationWidget bool TestViewModel_Home_Visible
        public bool TestViewModel_Home_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_Home_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_FullName_ReadOnly
        public bool TestViewModel_FullName_ReadOnly
        {
            get
            {
	           // A ReadOnly flag exists for FullName even though the FullName property has no
	           // setter. Nothing in this class consults the flag.
	           return (bool)(this["TestViewModel_FullName_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_FullName_Visible
        public bool TestViewModel_FullName_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_FullName_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ManyAssociationWidget bool TestViewModel_OwnedBuildings_ReadOnly
        public bool TestViewModel_OwnedBuildings_ReadOnly
        {
            get
            {
	           // Nothing in this class checks these flags before OwnedBuildings is returned. They
	           // are only values to be read.
	           return (bool)(this["TestViewModel_OwnedBuildings_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ManyAssociationWidget bool TestViewModel_OwnedBuildings_Visible
        public bool TestViewModel_OwnedBuildings_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_OwnedBuildings_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_Home2_ReadOnly
        public bool TestViewModel_Home2_ReadOnly
        {
            get
            {
	           // This pair belongs to Home2, the Package1.Building attribute, not to the Home
	           // association above.
	           return (bool)(this["TestViewModel_Home2_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_Home2_Visible
        public bool TestViewModel_Home2_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_Home2_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ManyAssociationWidget bool TestViewModel_Home_PickList_ReadOnly
        public bool TestViewModel_Home_PickList_ReadOnly
        {
            get
            {
	           // This pair covers the root's Home_PickList list. SinglePerson's list has its own
	           // pair under SinglePerson_Home_PickList.
	           return (bool)(this["TestViewModel_Home_PickList_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ManyAssociationWidget bool TestViewModel_Home_PickList_Visible
        public bool TestViewModel_Home_PickList_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_Home_PickList_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_Building_ReadOnly
        public bool TestViewModel_vCurrent_Building_ReadOnly
        {
            get
            {
	           // The vCurrent_ flags follow the same pair pattern, one pair per current-row
	           // string, for all seven vCurrent_ properties including the three getter-only ones.
	           return (bool)(this["TestViewModel_vCurrent_Building_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_Building_Visible
        public bool TestViewModel_vCurrent_Building_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_vCurrent_Building_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_Home_PickListPresentation_ReadOnly
        public bool TestViewModel_vCurrent_Home_PickListPresentation_ReadOnly
        {
            get
            {
	           // As with the strings, this key differs from the next pair's keys only by the 2
	           // before _ReadOnly or _Visible.
	           return (bool)(this["TestViewModel_vCurrent_Home_PickListPresentation_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_Home_PickListPresentation_Visible
        public bool TestViewModel_vCurrent_Home_PickListPresentation_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_vCurrent_Home_PickListPresentation_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_Home_PickListPresentation2_ReadOnly
        public bool TestViewModel_vCurrent_Home_PickListPresentation2_ReadOnly
        {
            get
            {
	           return (bool)(this["TestViewModel_vCurrent_Home_PickListPresentation2_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_Home_PickListPresentation2_Visible
        public bool TestViewModel_vCurrent_Home_PickListPresentation2_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_vCurrent_Home_PickListPresentation2_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_OwnedBuilding_ReadOnly
        public bool TestViewModel_vCurrent_OwnedBuilding_ReadOnly
        {
            get
            {
	           // Each flag is fetched afresh on every read, so a result can differ between two
	           // calls if the entry's Value changes in between.
	           return (bool)(this["TestViewModel_vCurrent_OwnedBuilding_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_OwnedBuilding_Visible
        public bool TestViewModel_vCurrent_OwnedBuilding_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_vCurrent_OwnedBuilding_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_Person_ReadOnly
        public bool TestViewModel_vCurrent_Person_ReadOnly
        {
            get
            {
	           // vCurrent_Person has no setter, yet its ReadOnly flag is a separate entry that may
	           // hold either value. This code ties the two together in no way.
	           return (bool)(this["TestViewModel_vCurrent_Person_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_Person_Visible
        public bool TestViewModel_vCurrent_Person_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_vCurrent_Person_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_SinglePerson_ReadOnly
        public bool TestViewModel_vCurrent_SinglePerson_ReadOnly
        {
            get
            {
	           return (bool)(this["TestViewModel_vCurrent_SinglePerson_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_SinglePerson_Visible
        public bool TestViewModel_vCurrent_SinglePerson_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_vCurrent_SinglePerson_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_TestViewModel_ReadOnly
        public bool TestViewModel_vCurrent_TestViewModel_ReadOnly
        {
            get
            {
	           // This is the last vCurrent_ pair, for the root's own current-row string.
	           return (bool)(this["TestViewModel_vCurrent_TestViewModel_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool TestViewModel_vCurrent_TestViewModel_Visible
        public bool TestViewModel_vCurrent_TestViewModel_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_vCurrent_TestViewModel_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ButtonWidget bool TestViewModel_AddownedBuilding_ReadOnly
        public bool TestViewModel_AddownedBuilding_ReadOnly
        {
            get
            {
	           // AddownedBuilding has flags but no matching property in this class, so only its
	           // two bool entries can be reached from here.
	           return (bool)(this["TestViewModel_AddownedBuilding_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ButtonWidget bool TestViewModel_AddownedBuilding_Visible
        public bool TestViewModel_AddownedBuilding_Visible
        {
            get
            {
	           return (bool)(this["TestViewModel_AddownedBuilding_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool Building_AsString_ReadOnly
        public bool Building_AsString_ReadOnly
        {
            get
            {
	           // Flags prefixed with other type names (Building_, OwnedBuilding_,
	           // Home_PickListPresentation_, Person_, SinglePerson_) are held on this root object.
	           // OwnedBuilding, Person and SinglePerson themselves expose no flag properties.
	           return (bool)(this["Building_AsString_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool Building_AsString_Visible
        public bool Building_AsString_Visible
        {
            get
            {
	           return (bool)(this["Building_AsString_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool OwnedBuilding_Address_ReadOnly
        public bool OwnedBuilding_Address_ReadOnly
        {
            get
            {
	           // There is one Address pair on the root rather than one per OwnedBuilding row.
	           return (bool)(this["OwnedBuilding_Address_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool OwnedBuilding_Address_Visible
        public bool OwnedBuilding_Address_Visible
        {
            get
            {
	           return (bool)(this["OwnedBuilding_Address_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ManyAssociationWidget bool OwnedBuilding_Residents_ReadOnly
        public bool OwnedBuilding_Residents_ReadOnly
        {
            get
            {
	           // This pair relates to OwnedBuilding.Residents, the Person list. It is read like
	           // every other flag.
	           return (bool)(this["OwnedBuilding_Residents_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ManyAssociationWidget bool OwnedBuilding_Residents_Visible
        public bool OwnedBuilding_Residents_Visible
        {
            get
            {
	           return (bool)(this["OwnedBuilding_Residents_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool Home_PickListPresentation_Presentation_ReadOnly
        public bool Home_PickListPresentation_Presentation_ReadOnly
        {
            get
            {
	           // The Home_PickListPresentation rows have no typed class shown here, so this pair
	           // is the only typed member for them in this document.
	           return (bool)(this["Home_PickListPresentation_Presentation_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool Home_PickListPresentation_Presentation_Visible
        public bool Home_PickListPresentation_Presentation_Visible
        {
            get
            {
	           return (bool)(this["Home_PickListPresentation_Presentation_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool Person_Fullname_ReadOnly
        public bool Person_Fullname_ReadOnly
        {
            get
            {
	           // The key spells Fullname with a lowercase n, matching Person.Fullname, while the
	           // root's own pair uses FullName. Each literal must be kept exactly as written.
	           return (bool)(this["Person_Fullname_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool Person_Fullname_Visible
        public bool Person_Fullname_Visible
        {
            get
            {
	           return (bool)(this["Person_Fullname_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : SingleAssociationWidget bool Person_NewColumn_ReadOnly
        public bool Person_NewColumn_ReadOnly
        {
            get
            {
	           // This pair goes with Person.NewColumn, the single association to SinglePerson.
	           return (bool)(this["Person_NewColumn_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : SingleAssociationWidget bool Person_NewColumn_Visible
        public bool Person_NewColumn_Visible
        {
            get
            {
	           return (bool)(this["Person_NewColumn_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ButtonWidget bool Person_Home_Address_ReadOnly
        public bool Person_Home_Address_ReadOnly
        {
            get
            {
	           // Read like the other flags, even though Person.Home_Address is a settable
	           // attribute. The bool type and the unboxing rules are unchanged.
	           return (bool)(this["Person_Home_Address_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ButtonWidget bool Person_Home_Address_Visible
        public bool Person_Home_Address_Visible
        {
            get
            {
	           return (bool)(this["Person_Home_Address_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool SinglePerson_FirstName_ReadOnly
        public bool SinglePerson_FirstName_ReadOnly
        {
            get
            {
	           // This is distinct from TestViewModel_FirstName_ReadOnly. The root FirstName and
	           // SinglePerson.FirstName each have their own pair under different prefixes.
	           return (bool)(this["SinglePerson_FirstName_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool SinglePerson_FirstName_Visible
        public bool SinglePerson_FirstName_Visible
        {
            get
            {
	           return (bool)(this["SinglePerson_FirstName_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool SinglePerson_Home_ReadOnly
        public bool SinglePerson_Home_ReadOnly
        {
            get
            {
	           // This pair goes with SinglePerson.Home, the Package1.Building attribute.
	           return (bool)(this["SinglePerson_Home_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool SinglePerson_Home_Visible
        public bool SinglePerson_Home_Visible
        {
            get
            {
	           return (bool)(this["SinglePerson_Home_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ManyAssociationWidget bool SinglePerson_Home_PickList_ReadOnly
        public bool SinglePerson_Home_PickList_ReadOnly
        {
            get
            {
	           // This pair covers SinglePerson.Home_PickList, whose rows are
	           // Home_PickListPresentation2.
	           return (bool)(this["SinglePerson_Home_PickList_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : ManyAssociationWidget bool SinglePerson_Home_PickList_Visible
        public bool SinglePerson_Home_PickList_Visible
        {
            get
            {
	           return (bool)(this["SinglePerson_Home_PickList_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool Home_PickListPresentation2_Presentation_ReadOnly
        public bool Home_PickListPresentation2_Presentation_ReadOnly
        {
            get
            {
	           // This is the Home_PickListPresentation2 counterpart of the
	           // Home_PickListPresentation_Presentation pair above. The keys differ only by the 2.
	           return (bool)(this["Home_PickListPresentation2_Presentation_ReadOnly"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : AttributeWidget bool Home_PickListPresentation2_Presentation_Visible
        public bool Home_PickListPresentation2_Presentation_Visible
        {
            get
            {
	           return (bool)(this["Home_PickListPresentation2_Presentation_Visible"] as VMNativeTypeAttribute).Value;
	        }
        }
        
        // Original type : PropertyGroup bool TestViewModel_CompleteVM_ReadOnly
        public bool TestViewModel_CompleteVM_ReadOnly
        {
            get
            {
	          // This is the only flag with no _Visible partner. Like the rest, it unboxes Value
	          // and throws on null or on a non-bool.
	          return (bool)(this["TestViewModel_CompleteVM_ReadOnly"] as VMNativeTypeAttribute).Value;
            }
        }
   }
}
