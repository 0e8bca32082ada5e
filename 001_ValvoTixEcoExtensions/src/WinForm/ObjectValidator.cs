/*
 * Watches the dirty objects of a DirtyObjectCatcher and raises ConstraintBroken for each
 * constraint that is not valid after evaluation. Each pass gets the constraints from
 * ConstraintProvider, evaluates them through the OCL service and subscribes to the results. A pass
 * always raises BeginValidation first and EndValidation last. Assigning DirtyObjectCatcher starts
 * a pass and hooks its DirtyListChanged event, which starts a new pass at once. It also hooks the
 * catcher's Disposed event, which disposes this validator. Value or expression changes come back
 * through the shared subscriber and start a new pass on the next Application.Idle.
 */
namespace ValvoTix.EcoExtensions.WinForm
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using ValvoTix.EcoExtensions.Core;
    using ValvoTix.EcoExtensions.Validation;
    using Eco.Globalization;
    using Eco.Handles;

    using Eco.ObjectRepresentation;
    using Eco.Services;

    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(ObjectValidator), "ValvoTix.EcoExtensions.WinForm.ObjectValidator.bmp")]
    [LocalizableCategory(typeof(HandlesStringRes), "ComponentCategoryValvoTix")]
    public class ObjectValidator : Component
    {
        /// <summary>
        /// Source of constraints, read through EnsuredConstraintProvider. It must be set before any
        /// pass that finds dirty objects.
        /// </summary>
        private IConstraintProvider constraintProvider;
        private DirtyObjectCatcher dirtyObjectCatcher;
        /// <summary>
        /// One subscriber holds every object and expression subscription made in a pass. It is
        /// cleared at the start of each pass, so only the current dirty set can trigger the next
        /// one.
        /// </summary>
        private Subscriber constraintSubscriber;

        private EventHandler beginValidationEvent;
        private ConstraintBrokenEventHandler constraintBrokenEvent;
        private EventHandler endValidationEvent;

        /// <summary>
        /// Set at the start of Dispose so that a pass requested afterwards, for example by a
        /// pending idle callback or a catcher reassignment, returns at once.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// Construct an instance of ObjectValidator.
        /// </summary>
        public ObjectValidator()
        {
            // The subscriber is created and wired here, so every change it receives is routed to
            // ConstraintValidityChanged for the whole life of the component.
            this.constraintSubscriber = new Subscriber();
            this.constraintSubscriber.Receive += this.ConstraintValidityChanged;
        }
        /// <summary>
        /// Event raised when constraint validation is initiated.
        /// </summary>
        public event EventHandler BeginValidation
        {
            add
            {
                // Lock-free add: it combines the handler with a snapshot of the field and stores
                // the result only if no other thread changed the field meanwhile. Otherwise it
                // retries, so concurrent subscriptions are not lost. The other accessors below use
                // the same loop.
                while (true)
                {
                    EventHandler handler = this.beginValidationEvent;
                    EventHandler handler2 = (EventHandler)Delegate.Combine(handler, value);
                    if (handler == System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.beginValidationEvent, handler2, handler))
                    {
                        break;
                    }
                }
            }
            remove
            {
                while (true)
                {
                    EventHandler handler = this.beginValidationEvent;
                    // Delegate.Remove returns the list unchanged when the handler is not in it, so
                    // removing an unknown handler still exits the loop.
                    EventHandler handler2 = (EventHandler)Delegate.Remove(handler, value);
                    if (handler == System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.beginValidationEvent, handler2, handler))
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Event raised when a constraint is broken.
        /// </summary>
        public event ConstraintBrokenEventHandler ConstraintBroken
        {
            add
            {
                while (true)
                {
                    ConstraintBrokenEventHandler handler = this.constraintBrokenEvent;
                    ConstraintBrokenEventHandler handler2 = (ConstraintBrokenEventHandler)Delegate.Combine(handler, value);
                    if (handler == System.Threading.Interlocked.CompareExchange<ConstraintBrokenEventHandler>(ref this.constraintBrokenEvent, handler2, handler))
                    {
                        break;
                    }
                }
            }
            remove
            {
                while (true)
                {
                    ConstraintBrokenEventHandler handler = this.constraintBrokenEvent;
                    ConstraintBrokenEventHandler handler2 = (ConstraintBrokenEventHandler)Delegate.Remove(handler, value);

                    if (handler == System.Threading.Interlocked.CompareExchange<ConstraintBrokenEventHandler>(ref this.constraintBrokenEvent, handler2, handler))
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Event raised when constraint validation terminates.
        /// </summary>
        public event EventHandler EndValidation
        {
            add
            {
                while (true)
                {
                    EventHandler handler = this.endValidationEvent;
                    EventHandler handler2 = (EventHandler)Delegate.Combine(handler, value);
                    if (handler == System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.endValidationEvent, handler2, handler))
                    {
                        break;
                    }
                }
            }
            remove
            {
                while (true)
                {
                    EventHandler handler = this.endValidationEvent;
                    EventHandler handler2 = (EventHandler)Delegate.Remove(handler, value);
                    if (handler == System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.endValidationEvent, handler2, handler))
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Evaluate all dirty objects for the DirtyObjectCatcher object, and subscribe to those constraints
        /// that are affected by changes.
        /// </summary>
        private void SubscribeToObjectConstraints()
        {
            if (isDisposed) return;

            IOclService service = null;
            // Dropping the previous pass's subscriptions keeps them from piling up. Objects that
            // are no longer dirty stop triggering passes.
            this.constraintSubscriber.CancelAllSubscriptions();
            // Raised even when there is no catcher or no dirty object. The finally block pairs it
            // with EndValidation, even when the pass throws, for example with a missing provider.
            this.OnBeginValidation();
            try
            {
                if (this.DirtyObjectCatcher != null && this.DirtyObjectCatcher.DirtyObjects != null)
                {
                    IObjectList dirtyObjects = this.DirtyObjectCatcher.DirtyObjects;
                    // With an empty dirty list the provider is never consulted, so a missing
                    // provider throws only when something is dirty.
                    if (dirtyObjects.Count > 0)
                    {
                        foreach (IObject iobj in this.DirtyObjectCatcher.DirtyObjects)
                        {
                            // Subscribing to each dirty object's value means any edit to it
                            // triggers ConstraintValidityChanged.
                            iobj.SubscribeToValue(constraintSubscriber.AsISubscriber());
                        }
                        ArrayList constraints = new ArrayList();
                        // The provider fills the list passed by reference. Any entry it holds must
                        // be an IConstraint, or the foreach cast fails.
                        this.EnsuredConstraintProvider.GetConstraintsForObjects(dirtyObjects, ref constraints);
                        foreach (IConstraint constraint in constraints)
                        {
                            if (constraint.Instance == null) throw new NullReferenceException("constraint.Instance cannot be null");
                            // The service is looked up once, from the first constraint's instance,
                            // and reused for all later constraints in this pass.
                            if (service == null)
                            {
                                service = (IOclService)constraint.Instance.ServiceProvider.GetEcoService(typeof(IOclService));
                                if (service == null) throw new NullReferenceException("Instance.OclService cannot be null");
                            }
                            // Deleted objects are skipped, they are not evaluated.
                            // DO NOT evaluate in a using statement. If we have broken constraints, the evaluation (and
                            // its value must stick around for the UI code to display the constraint."
                            if (!constraint.Instance.Deleted)
                            {
                                // The same subscriber is passed as both subscriber arguments, so a
                                // change to the expression's result starts a new pass. IsValid is
                                // read only after this call.
                                service.EvaluateAndSubscribe(constraint.Instance, constraint.Expression, constraintSubscriber.AsISubscriber(), constraintSubscriber.AsISubscriber());
                                if (constraint.IsValid == false)
                                {
                                    this.OnConstraintBroken(constraint);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                this.OnEndValidation();
            }
        }
        private void SubscribeToObjectConstratinsOnIdle(object sender, EventArgs e)
        {
            // Removing this registration first means the pass runs on this idle only. A later idle
            // repeats it only if another change registers it again.
            Application.Idle -= this.SubscribeToObjectConstratinsOnIdle;
            SubscribeToObjectConstraints();
        }
        /// <summary>
        /// Callback for constraint value changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConstraintValidityChanged(Object sender, EventArgs e)
        {
            // Re-evaluation is deferred to the next idle rather than run inside the change
            // notification.
            Application.Idle += this.SubscribeToObjectConstratinsOnIdle;
        }
        /// <summary>
        /// Callback for dirty list changed in observed object. Re-implements evaluation of constraints
        /// for dirty objects.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DirtyListChanged(Object sender, EventArgs e)
        {
            // Unlike value changes, a change to the dirty list starts a pass immediately.
            this.SubscribeToObjectConstraints();
        }
        /// <summary>
        /// Callback for DirtyObjectCatcher.Disposed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DirtyObjectCatcher_Disposed(object sender, EventArgs e)
        {
            // The catcher's lifetime bounds the validator's: disposing the catcher disposes this
            // component.
            this.Dispose();
        }
        /// <summary>
        /// Raise the BeginValidation event.
        /// </summary>
        protected virtual void OnBeginValidation()
        {
            // Copying to a local means a handler removed on another thread between the null check
            // and the call cannot leave a null to invoke. The other raisers do the same.
            EventHandler handler = this.beginValidationEvent;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
        /// <summary>
        /// Raise the ConstraintBroken event. 
        /// </summary>
        /// <param name="constraint"></param>
        protected virtual void OnConstraintBroken(IConstraint constraint)
        {
            ConstraintBrokenEventHandler handler = this.constraintBrokenEvent;
            if (handler != null)
            {
                handler(this, new ConstraintBrokenEventArgs(constraint));
            }
        }
        /// <summary>
        /// Raised the EndValidation event.
        /// </summary>
        protected virtual void OnEndValidation()
        {
            EventHandler handler = this.endValidationEvent;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
        /// <summary>
        /// Release allocated resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Set before anything else and whatever the value of disposing. The reassignment below
            // then triggers a pass that returns at once.
            isDisposed = true;
            // The null check on the subscriber makes a second Dispose skip the cleanup, because
            // the subscriber is cleared at the end of the block.
            if (disposing && this.constraintSubscriber != null)
            {
                // Going through the property unhooks DirtyListChanged and Disposed from the old
                // catcher.
                this.DirtyObjectCatcher = null;
                this.constraintSubscriber.CancelAllSubscriptions();
                this.constraintSubscriber.Receive -= this.ConstraintValidityChanged;
                this.constraintSubscriber = null;
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Get or set the IConstraintProvider used by this instance of ObjectValidator.
        /// </summary>
        [Category("ECO")]
        [Description("Specify a provider for object constraints")]
        public IConstraintProvider ConstraintProvider
        {
            get
            {
                return this.constraintProvider;
            }
            set
            {
                this.constraintProvider = value;
            }
        }
        /// <summary>
        /// Get or set the DirtyObjectCatcher instance used by this instance of the ObjectValidator class.
        /// </summary>
        [Category("ECO")]
        public DirtyObjectCatcher DirtyObjectCatcher
        {
            get
            {
                return this.dirtyObjectCatcher;
            }
            set
            {
                // The old catcher is unhooked before replacement, so it no longer drives this
                // validator. Assigning the same catcher again unhooks and rehooks it without
                // doubling the handlers.
                if (this.dirtyObjectCatcher != null)
                {
                    this.dirtyObjectCatcher.DirtyListChanged -= this.DirtyListChanged;
                    this.dirtyObjectCatcher.Disposed -= this.DirtyObjectCatcher_Disposed;
                }
                this.dirtyObjectCatcher = value;
                if (this.dirtyObjectCatcher != null)
                {
                    this.dirtyObjectCatcher.DirtyListChanged += this.DirtyListChanged;
                    this.dirtyObjectCatcher.Disposed += this.DirtyObjectCatcher_Disposed;
                }
                // A pass runs on every assignment, including null. With null it only cancels the
                // subscriptions and raises BeginValidation and EndValidation.
                SubscribeToObjectConstraints();
            }
        }
        private IConstraintProvider EnsuredConstraintProvider
        {
            get
            {
                // Turns a missing provider into a descriptive ObjectValidatorException instead of
                // a null dereference during a pass.
                if (this.ConstraintProvider == null) throw new ObjectValidatorException("No constraint provider specified");
                return this.ConstraintProvider;
            }
        }

        /// <summary>
        /// Nested delegate type, referenced outside the class as
        /// ObjectValidator.ConstraintBrokenEventHandler.
        /// </summary>
        public delegate void ConstraintBrokenEventHandler(Object sender, ConstraintBrokenEventArgs e);
    }
}
