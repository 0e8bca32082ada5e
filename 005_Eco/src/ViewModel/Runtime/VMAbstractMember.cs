using System;
using System.Linq;

using Eco.ObjectRepresentation;
using Eco.Subscription;
using System.ComponentModel;
using Eco.Handles;

namespace Eco.ViewModel.Runtime
{
    public abstract class VMAbstractMember : INotifyPropertyChanged, INotifyOnIdle
    {
        VMClass _owner;
        string _name;
        /// <summary>
        /// Defines the owning vmClass for this member, ie the vmClass that has a dictionary entry referencing this object.
        /// </summary>
        public VMClass Owner
        {
            get { return _owner; }
            protected set { _owner = value; }
        }

        string _expression;
        /// <summary>
        /// The expression of this member as it would look like from the point of view of the view model - optionally
        /// derived from the column in the viewmodelclass when it is created
        /// </summary>
        public string Expression
        {
            get { return _expression; }
            protected set { _expression = value; }
        }
        protected EventSubscriber Subs
        {
            get { return _subs; }
        }
        protected void InitSubscription()
        {
            // Any change in the subscribed data marks this member out of date.
            _subs.Receive += new EventHandler(subs_Receive);
            MarkOutOfDate();
        }

        private void subs_Receive(object sender, EventArgs e)
        {
            MarkOutOfDate();
        }

        private EventSubscriber _subs = new EventSubscriber();
        protected VMAbstractMember(VMClass owner, string name, string expression)
        {
            Owner = owner;
            Expression = expression;
            Name = name;
        }

        /// <summary>
        /// The flag keeps the member from being queued twice; subscriptions are dropped here and
        /// set up again on the next derive.
        /// </summary>
        internal void MarkOutOfDate()
        {
            if (!_outofdate)
            {
                _outofdate = true;
                DisplayQueue.Add(this);
                _subs.CancelAllSubscriptions();
            }
        }

        public string Name
        {
            get { return _name; }
            protected set
            {
                _name = value;
            }
        }

        private bool _outofdate = false;
        void INotifyOnIdle.NotifyOnIdle()
        {
            EnsureUptoDate();
        }
        internal void EnsureUptoDate()
        {
            // The flag is cleared before deriving, so a change raised during the derive queues the
            // member again.
            if (_outofdate)
            {
                _outofdate = false;
                HandleDeriveAndSubscribe();
            }
        }

        protected abstract void HandleDeriveAndSubscribe();
        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) { if (PropertyChanged != null) PropertyChanged(this, e); }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
