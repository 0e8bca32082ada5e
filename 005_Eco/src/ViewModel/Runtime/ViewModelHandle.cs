/*
 * Describes a view model class at runtime before any instance exists. VMMemberDescriptor holds the
 * name, expression, kind and kind-specific settings of one member; VMClassDescriptor is a
 * name-keyed dictionary of them filled by its Add methods, which VMClass later turns into live
 * members. VMClassDescriptor also creates VMClass and VMManyAssociation instances, letting an
 * optional delegate choose the VMClass type to build. The Add methods use Dictionary.Add, so
 * adding a second member with an existing name throws an ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Eco.Handles;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// Holds the descriptors for expressions in the runtime that
    /// makes the viewmodelclass having the names, expressions, types etc.
    /// </summary>
    public class VMMemberDescriptor
    {
        private string _name;
        public string Name 
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _expression;
        public string Expression
        {
            get { return _expression; }
            set { _expression = value; }
        }

        /// <summary>
        /// Only AddManyAssociation sets this; other kinds keep the default value.
        /// </summary>
        private NullRowMode _nullRowMode;
        public NullRowMode NullRowModeIfManyAssociation
        {
            get { return _nullRowMode; }
            set { _nullRowMode = value; }
        }

        private VMMemberKind _vmMemberKind;
        public VMMemberKind VMMemberKind
        {
            get { return _vmMemberKind; }
            set { _vmMemberKind = value; }
        }

        /// <summary>
        /// Set by both association Add methods and left null for attributes; VMClass uses it to
        /// build the nested instances.
        /// </summary>
        private VMClassDescriptor _targetDescriptorForAssociation;
        public VMClassDescriptor TargetDescriptorForAssociation
        {
            get { return _targetDescriptorForAssociation; }
            set { _targetDescriptorForAssociation = value; }
        }

        /// <summary>
        /// Only AddAttribute sets this, so single associations are created with false.
        /// </summary>
        private bool _readOnly;
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// Set only for attributes; VMClass checks whether it is a collection type to choose
        /// between VMNativeTypeCollection and VMNativeTypeAttribute.
        /// </summary>
        private IClassifier _memberType;
        public IClassifier MemberType
        {
            get { return _memberType; }
            set { _memberType = value; }
        }
    }

    /// <summary>
    /// This is the runtime description of a view model class.
    /// This has descriptors of each of the members of the class which are resolved in the 
    /// method InitVMClassFromDescriptor also in the runtime
    /// </summary>
    public class VMClassDescriptor : Dictionary<string,VMMemberDescriptor>
    {
        /// <summary>
        /// When non-null, called with this descriptor to get the type instantiated in place of
        /// VMClass; that type needs a constructor taking the same five arguments as VMClass.
        /// </summary>
        private GetVMClassTypeDelegate _creator;

        public VMClassDescriptor(string name, GetVMClassTypeDelegate creator)
        { 
            _creator = creator; 
            _name = name;
        }

        private string _name;
        public string Name
        {
            get { return _name; }
        }

        public void AddManyAssociation(string name, string expression, NullRowMode nullrowmode, VMClassDescriptor targetDescriptorForAssociation)
        {
            base.Add(name, new VMMemberDescriptor
            {
                Name = name,
                Expression = expression, 
                NullRowModeIfManyAssociation = nullrowmode, 
                VMMemberKind = VMMemberKind.ManyAssociation, 
                TargetDescriptorForAssociation = targetDescriptorForAssociation
            });
        }

        public void AddAttribute(string name, string expression, bool readOnly, IClassifier iclassifier)
        {
            base.Add(name, new VMMemberDescriptor
            {
                Name = name,
                Expression = expression, 
                VMMemberKind = VMMemberKind.Attribute, 
                ReadOnly = readOnly, 
                MemberType = iclassifier
            });
        }

        public void AddSingleAssociation(string name, string expression, VMClassDescriptor targetDescriptorForAssociation)
        {
            base.Add(name, new VMMemberDescriptor
            {
                Name = name, Expression = expression, 
                VMMemberKind = VMMemberKind.SingleAssociation, 
                TargetDescriptorForAssociation = targetDescriptorForAssociation
            });
        }

        /// <summary>
        /// Creates a nested instance that takes the service provider and variables from its owner;
        /// VMClass also reads these from the owner whenever one is set.
        /// </summary>
        internal VMClass CreateInstance(VMClass owner, IElement content)
        {
            if (_creator != null)
            {
                Type t = _creator(this);
                return (VMClass)Activator.CreateInstance(t, new object[] {
                    this, owner.Sp, owner, content, owner.Variables });
            }
            else
                return new VMClass(this, owner.Sp, owner, content, owner.Variables);
        }

        /// <summary>
        /// Creates a topmost instance with no owner, using the given service provider and variable
        /// list.
        /// </summary>
        internal VMClass CreateInstance(IEcoServiceProvider sp, IEcoObject iEcoObject, IExternalVariableList iExternalVariableList)
        {
            if (_creator != null)
            {
                Type t = _creator(this);
                return (VMClass)Activator.CreateInstance(t, this, sp, null, iEcoObject.AsIObject(), iExternalVariableList);
            }
            else
                return new VMClass(this, sp, null, iEcoObject.AsIObject(), iExternalVariableList);
        }

        /// <summary>
        /// The delegate's type becomes the generic argument, so the association's elements are of
        /// that type; without a delegate they are plain VMClass.
        /// </summary>
        internal VMManyAssociation CreateInstanceOfVMManyAssociation(VMClass vMClass, string name, string expression, NullRowMode nullRowMode)
        {
            if (_creator != null)
            {
                Type t = typeof(VMManyAssociation<>).MakeGenericType(_creator(this));
                return (VMManyAssociation)Activator.CreateInstance(t,
                    new object[] { vMClass, name, expression, nullRowMode, this });
            }
            else
                return new VMManyAssociation<VMClass>(vMClass, name, expression, nullRowMode, this);
        }

        /// <summary>
        /// Set during view model assembly by the creator each time a column or master-detail link
        /// for this class is processed.
        /// </summary>
        private ViewModelClass _viewModelClass;
        public ViewModelClass ViewModelClass
        {
            get { return _viewModelClass; }
            internal set { _viewModelClass = value; }
        }
    }
}
