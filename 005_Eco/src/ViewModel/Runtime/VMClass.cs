using System;
using System.Collections.Generic;
using System.Linq;

using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.Services;
using System.ComponentModel;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// Represents a single class in the view model, will hold a content element, and have 
    /// properties that represent the columns and associations in the viewmodelclass
    /// </summary>
    public class VMClass : Dictionary<string, VMAbstractMember>, INotifyPropertyChanged
    {
        /// <summary>
        /// Create a new vmclass from descriptor, service provider, and instance (content) info.
        /// </summary>
        public VMClass(VMClassDescriptor vMClassDescriptor, IEcoServiceProvider sp, VMClass ownedby, IElement content, IExternalVariableList variables)
        {
            // Keep the owner check after these assignments: an owned instance always replaces sp
            // and variables with the owner's.
            _vMClassDescriptor = vMClassDescriptor;
            _sp = sp;
            _content = content;
            _variables = variables;

            if (ownedby != null)
            {
                _ownedBy = ownedby;
                _sp = _ownedBy.Sp;
                _variables = _ownedBy.Variables;
            }

            // Members are built last because their constructors read Sp, Variables and Content
            // from this instance.
            InitVMClassFromDescriptor();
        }

        /// <summary>
        /// Returns the descriptor used to create this VMClass - holds all columns and associations 
        /// in the class
        /// </summary>
        public VMClassDescriptor VMClassDescriptor
        {
            get { return _vMClassDescriptor; }
        }

        /// <summary>
        /// This is resolving the descriptors into actual vmclass members that do the work of connecting 
        /// with the expressions.
        /// </summary>
        private void InitVMClassFromDescriptor()
        {
            if (_vMClassDescriptor == null)
                return;

            // The member kind decides which runtime member is created; any other kind is skipped
            // without a member.
            foreach( var vdesc in _vMClassDescriptor )
            {
                if( vdesc.Value.VMMemberKind == VMMemberKind.ManyAssociation )
                {
                    // A collection of instances where we have to create a new (static) instance of this class
                    // for each of the members calculated by the owner and the expression.
                    // We need to add a new vmclass for each of them
                    VMManyAssociation vm = vdesc.Value.TargetDescriptorForAssociation.CreateInstanceOfVMManyAssociation(
                        this, vdesc.Key, vdesc.Value.Expression, vdesc.Value.NullRowModeIfManyAssociation);
                    base.Add(vm.Name, vm);
                }
                else if (vdesc.Value.VMMemberKind == VMMemberKind.SingleAssociation)
                {
                    // A single association that is defined in the viewmodelclass - we just add a new member
                    // to the list, and then we assign it with one of the created vmclasses defined previously.
                    VMSingleAssociation vmsa = new VMSingleAssociation(this, vdesc.Key, vdesc.Value.Expression, vdesc.Value.ReadOnly, vdesc.Value.TargetDescriptorForAssociation); 
                    base.Add(vmsa.Name, vmsa);
                }
                else if (vdesc.Value.VMMemberKind == VMMemberKind.Attribute)
                {
                    VMNativeTypeBase t;

                    // Create member based on its underlying C# type
                    if (vdesc.Value.MemberType.ClassifierType == ClassifierType.CollectionType)
                    {
                        // For collection attributes, we overcome a C# limitation having to handle the specific type as a collection of object
                        Type collectionObjectTypeCandidate = (((ICollectionType)vdesc.Value.MemberType).ElementType.ObjectType);
                        Type collectionObjectType = collectionObjectTypeCandidate != null ? collectionObjectTypeCandidate : typeof(
                            object);

                        Type theDerivedType = typeof(VMNativeTypeCollection<>).MakeGenericType(
                            new Type[] { collectionObjectType });
                        t = (VMNativeTypeBase)Activator.CreateInstance(theDerivedType, new object[] { this, vdesc.Key, vdesc.Value.Expression, vdesc.Value.MemberType });
                    }
                    else
                    {
                        t = new VMNativeTypeAttribute(this, vdesc.Key, vdesc.Value.Expression, vdesc.Value.ReadOnly, vdesc.Value.MemberType);
                    }
                    base.Add(t.Name, t);
                }
            }
        }

        IEcoServiceProvider _sp;
        /// <summary>
        /// Returns the service provider associated with this instance. If the instance
        /// is a owned instance, this will be thought of as the owner instance.
        /// </summary>
        public IEcoServiceProvider Sp
        {
            // Owned instances always defer to the root owner, so a change at the top is seen by
            // the whole tree.
            get { if (_ownedBy != null) return _ownedBy.Sp; else return _sp; }
        }

        /// <summary>
        /// Returns a non-null value if this instance is owned by another instance.
        /// </summary>
        public VMClass OwnedBy
        {
            get { return _ownedBy; }
        }

        IElement _content;
        /// <summary>
        /// Return the content element currently associated with this instance. Notice that 
        /// the setter will change all elements associated with the instance if you change it.
        /// </summary>
        public IElement Content
        {
            get { return _content; }
            set { UpdateContent(value); }
        }

        private void UpdateContent(IElement value)
        {
            // The service provider is taken from the new content before the ownership check, so it
            // changes even when the check then throws.
            if (value is IEcoObject)
                _sp = (value as IEcoObject).ServiceProvider();

            if (OwnedBy != null)
                throw new Exception("You cannot set the content of a owned VMClass - only of the topmost parent");
            // A null value is replaced with a typed null reference so expressions still have a
            // typed context.
            if (value == null)
                value = this.Sp.GetEcoService<IVariableFactoryService>().CreateTypedNullReference(this.VMClassDescriptor.ViewModelClass.IClass as IClass);

            _content = value;
            _variables = this.VMClassDescriptor.ViewModelClass.ViewModel.GetIExternalVariableList();

            // Every member is invalidated and re-derives later from the display queue instead of
            // right away.
            foreach (VMAbstractMember m in base.Values)
            {
                m.MarkOutOfDate();
            }

            OnPropertyChanged("Content");
        }

        IExternalVariableList _variables;
        /// <summary>
        /// Returns the set of external variables active for this instance or the owning instance (if this instance
        /// is a owned instance)
        /// </summary>
        public IExternalVariableList Variables
        {
            get { if (_ownedBy != null) return _ownedBy.Variables; else return _variables; }
        }

        /// <summary>
        /// Determines equality from the content object and the descriptor of the other vmclass
        /// </summary>
        public override bool Equals(object obj)
        {
            VMClass o = obj as VMClass;
            if (o == null) return false;
            // Two instances with null content are equal no matter which descriptor they have.
            if (_content == null) return (o._content == null);
            // The descriptor must be the same object, not just an equal one.
            return (_content.IsEqual(o._content) && this._vMClassDescriptor == o._vMClassDescriptor);
        }

        /// <summary>
        /// Returns a hash code based solely on the content object
        /// </summary>
        public override int GetHashCode()
        {
            // Hashing only on content keeps equal instances on equal hashes, since Equals also
            // requires equal content.
            if (_content == null) return 0;
            return _content.GetIsEqualHashCode();
        }

        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private readonly VMClass _ownedBy;
        private readonly VMClassDescriptor _vMClassDescriptor;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) { if (PropertyChanged != null) PropertyChanged(this, e); }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
