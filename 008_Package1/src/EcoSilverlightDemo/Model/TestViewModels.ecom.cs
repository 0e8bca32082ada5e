/*
 * Exposes a Person-based view model for binding. CreateTestViewModel and SetObject both ask
 * ViewModelHelper.CreateFromViewModel to build the "TestViewModel" root for an EcoSpace and a
 * Package1.Person, passing GetVMClassType so each view-model class descriptor is matched to a .NET
 * type. The root is kept in _root and read through Root. SetObject raises PropertyChanged for
 * "Root" after replacing it. Subscriptions to PropertyChanged live in one delegate field that is
 * updated without locks.
 */
using System;
using Eco.Handles;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;

namespace EcoSilverlightDemo.Model
{
    namespace ViewModelCodeGen_TestViewModel
    {
        public class TestViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Leaves _root null, so Root returns null until SetObject is called.
            /// </summary>
            public TestViewModel()
            {
            }
        
            #region INotifyPropertyChanged Members
            /// <summary>
            /// Holds the combined delegate of every PropertyChanged subscriber; it is null while
            /// nobody is subscribed.
            /// </summary>
            private PropertyChangedEventHandler propertyChangedEventHandlers;
            public event PropertyChangedEventHandler PropertyChanged
            {
	            add
	            {
		            // This is a lock-free update. It combines the handler with a snapshot of the
		            // field, and CompareExchange writes the result only if the field still holds
		            // that snapshot. If another thread changed the field first, the loop retries
		            // with the newer value, so concurrent subscriptions are not lost.
		            PropertyChangedEventHandler original, combined, check;
		            original = propertyChangedEventHandlers;
		            do
		            {
			            check = original;
			            combined = (PropertyChangedEventHandler)Delegate.Combine(check, value);
			            original = Interlocked.CompareExchange(ref propertyChangedEventHandlers, combined, check);
		            } while (original != check);
	            }
	            remove
	            {
		            // Uses the same compare-and-retry loop as add, but with Delegate.Remove.
		            // Removing a handler that was never subscribed leaves the list unchanged.
		            PropertyChangedEventHandler original, removed, check;
		            original = propertyChangedEventHandlers;
		            do
		            {
			            check = original;
			            removed = (PropertyChangedEventHandler)Delegate.Remove(check, value);
			            original = Interlocked.CompareExchange(ref propertyChangedEventHandlers, removed, check);
		            } while (original != check);
	            }
            }
            #endregion
        
            #region ViewModel Class Types
            /// <summary>
            /// Maps a descriptor name to its class by exact, case-sensitive string comparison; any
            /// name not listed here throws.
            /// </summary>
            protected static Type GetVMClassType(VMClassDescriptor desc)
            {
	            if (desc.Name == "TestViewModel")
		            return typeof(TestViewModel_Impl);
	            if (desc.Name == "Building")
		            return typeof(Building);
	            if (desc.Name == "OwnedBuilding")
		            return typeof(OwnedBuilding);
	            if (desc.Name == "Person")
		            return typeof(Person);
	            if (desc.Name == "SinglePerson")
		            return typeof(SinglePerson);
	            if (desc.Name == "Home_PickListPresentation2")
		            return typeof(Home_PickListPresentation2);
	            if (desc.Name == "Home_PickListPresentation")
		            return typeof(Home_PickListPresentation);
                throw new Exception("Generated ViewModel code out of data");
            }
            #endregion
        
            #region Create
            /// <summary>
            /// Builds a root for obj in es and wraps it through the protected internal constructor,
            /// so the returned instance already has Root set.
            /// </summary>
            public static TestViewModel CreateTestViewModel(EcoSpace es, Package1.Person obj)
            {
	            return new TestViewModel((TestViewModel_Impl)ViewModelHelper.CreateFromViewModel("TestViewModel", es, obj, GetVMClassType));
            }
            #endregion
            
            #region SetObject and Root
            /// <summary>
            /// Replaces the root with a newly built one for obj and then notifies listeners of
            /// "Root" so bound views read it again; the previous root is overwritten.
            /// </summary>
            public virtual void SetObject(EcoSpace es, Package1.Person obj)
            {
	            _root = (TestViewModel_Impl)ViewModelHelper.CreateFromViewModel("TestViewModel", es, obj, GetVMClassType);
	            // Invokes the handlers only when at least one is subscribed, since invoking a null
	            // delegate would throw.
	            if (propertyChangedEventHandlers != null)
		            propertyChangedEventHandlers(this, new PropertyChangedEventArgs("Root"));
            }

            private TestViewModel_Impl _root;
            public TestViewModel_Impl Root
            {
	            get
	            {
		            return _root;
	            }
            }
            #endregion

            #region Implementation
            
            /// <summary>
            /// Wraps an existing root instead of building one.
            /// </summary>
            protected internal TestViewModel(TestViewModel_Impl impl)
            {
	            _root = impl;
            }

            #endregion
        }
    }

}
