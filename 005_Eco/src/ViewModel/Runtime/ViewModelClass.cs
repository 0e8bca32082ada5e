/*
 * Represents one class of a view model and keeps an OCL variable naming its current element up to
 * date. Events arriving through CurrentSubscriber mark that variable stale and hand the class to
 * DisplayQueue; on the idle callback NotifyOnIdle clears the mark and, if FunctionToFindCurrent is
 * set, stores its result under NameOfCurrentVariable. Its classifier is either assigned explicitly
 * or derived from the owning class's type and the RootColumn expression.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Subscription;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    public class ViewModelClass:ViewModelElement, INotifyOnIdle
    {
        internal XElement SpanOrNestingElem;
        internal XElement ColumnsElem;
        public const string vCurrent_ = "vCurrent_";
        ViewModel _vm;

        internal ViewModelClass(ViewModel vm)
        {
            _vm = vm;
            _currentSubscriber = new EventSubscriber();
            _currentSubscriber.Receive += new EventHandler(_currentSubscriber_Receive);
            // Marks the variable stale at once, so the first idle pass fills it before any event
            // arrives.
            CurrentVariableOutOfdate();
        }

        EventSubscriber _currentSubscriber;
        public ISubscriber CurrentSubscriber
        {
          get { return _currentSubscriber.AsISubscriber; }
        }

        void _currentSubscriber_Receive(object sender, EventArgs e)
        {
            CurrentVariableOutOfdate();
        }

        /// <summary>
        /// Stays true from the first stale signal until NotifyOnIdle resets it, so a burst of
        /// events adds the class to DisplayQueue only once.
        /// </summary>
        bool _currentVarOutOfDate = false;
        void CurrentVariableOutOfdate()
        {
            if (!_currentVarOutOfDate)
            {
                _currentVarOutOfDate = true;
                DisplayQueue.Add(this);
            }
        }

        public void NotifyOnIdle()
        {
            // Cleared before evaluating, so a change received while the value is being computed
            // queues the class again instead of being dropped.
            _currentVarOutOfDate = false;
            // With no finder function the variable keeps its previous value.
            if (FunctionToFindCurrent != null)
            {
                ViewModel.SetOclVariableValueFromName(NameOfCurrentVariable(), FunctionToFindCurrent(this));
            }
        }

        public string Identity { get; set; }
		
        public ViewModel ViewModel
        {
          get { return _vm; }
        }

        public string Name { get; set; }
        public IClassifier IClass 
        {
            get
            {
                return GetDerivedType(ViewModel.EcoServiceProvider);
            }
            internal set
            {
                _IClassifier = value;
            }
        }
        IClassifier _IClassifier = null;

        public ViewModelColumn RootColumn { get; set; }

        public RootedHandle Handle { get; set; }
        public object CurrencyHandle { get; set; }

        Func<ViewModelClass, IElement> _FunctionToFindCurrent;
        public Func<ViewModelClass, IElement> FunctionToFindCurrent
        {
          get { return _FunctionToFindCurrent; }
          set { _FunctionToFindCurrent = value; }
        }

        public bool DisplayAsGrid { get; set; }

        List<ViewModelColumn> _Columns = new List<ViewModelColumn>();
        public List<ViewModelColumn> Columns
        {
            get { return _Columns; }
        }
        public bool ClassIsPickList { get; set; }

        /// <summary>
        /// For Name "Person" this gives "vCurrent_Person".
        /// </summary>
        public String NameOfCurrentVariable()
        {
            return vCurrent_ + Name;
        }

        public bool UsedForSeekerColumns { get; set; }

        /// <summary>
        /// An explicitly assigned classifier wins; otherwise the owning class's type is found
        /// recursively and RootColumn.Expression is typed against it, with a collection unwrapped
        /// to its element type. Returns null when neither source exists.
        /// </summary>
        public IClassifier GetDerivedType(IEcoServiceProvider sp)
        {
            if (_IClassifier != null) return _IClassifier;
            else if (RootColumn != null)
            {
                IClassifier receiving = RootColumn.OwningDisplayClass.GetDerivedType(sp);
                IClassifier result = sp.GetEcoService<IOclTypeService>().ExpressionType(RootColumn.Expression, receiving, false, ViewModel.GetIExternalVariableList());
                if (result is ICollectionType) result = (result as ICollectionType).ElementType;
                return result;
            }
            else return null;
        }

        List<string> _optinActionIdentities =new List<string>();
        internal void AddOptInActionIdentity(string identity)
        {
            _optinActionIdentities.Add(identity);
        }

        public List<string> OptinActionIdentities
        {
            get { return _optinActionIdentities; }
        }
    }

}
