/*
 * Tracks the changes one WinForms form makes to Eco objects by giving that form its own uniquely
 * named undo block. Whenever the form is shown or activated, either directly or as an MDI child,
 * the block is moved to the top of the undo list. Change notifications from the block reach a
 * Subscriber, which defers a count of changed objects to Application.Idle and raises
 * DirtyListChanged when the count differs from the last one. UndoChanges, SaveChanges and
 * UpdateDatabase end by starting a fresh block, while RedoChanges makes the redone block the live
 * one. Activate must run before the other public members, because the undo service is only
 * obtained there.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Eco.ObjectRepresentation;
using Eco.Services;
using ValvoTix.EcoExtensions.Core;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace ValvoTix.EcoExtensions.WinForm
{
    [ToolboxBitmap(typeof(DirtyObjectCatcher), "ValvoTix.EcoExtensions.WinForm.DirtyObjectCatcher.bmp")]
    public class DirtyObjectCatcher : Component
    {
        /// <summary>
        /// Set by the first Activate; every later Activate must pass this same instance. Dispose
        /// sets it back to null.
        /// </summary>
        private IEcoServiceProvider ServiceProvider;
        /// <summary>
        /// Held weakly, so TryGetOwnerForm reports false once the form has been collected.
        /// </summary>
        private WeakReference OwnerForm;
        /// <summary>
        /// Its Receive event is routed to Subscriber_Receive; it is re-subscribed to the current
        /// undo block after each block change and after each idle check.
        /// </summary>
        private Subscriber Subscriber;
        /// <summary>
        /// Changed-object count seen by the last idle check; UndoChanges and SaveChanges reset it
        /// to 0 because their new block starts empty.
        /// </summary>
        private int LastDirtyObjectCount = 0;
        /// <summary>
        /// Name of the live undo block: "DirtyObjectCatcher_" plus a new Guid, so each block name
        /// is unique. It is null after KillUndoBlock until CreateUndoBlock runs.
        /// </summary>
        private string UndoBlockName;
        /// <summary>
        /// Name of the block reverted by the last UndoChanges; null when there is nothing to redo.
        /// </summary>
        private string RedoBlockName;
        private IUndoService UndoService;
        /// <summary>
        /// One-shot 1 ms timer used to retry Owner_Activated while the undo service is in a
        /// transaction.
        /// </summary>
        private Timer ActivatedTimer;
        /// <summary>
        /// Set by RedoChanges so that the next idle check does not call KillRedoBlock even if the
        /// count rose; that check clears it again.
        /// </summary>
        private bool RedoingChanges = false;
        /// <summary>
        /// Stops Dispose from running twice and makes a pending idle check return early.
        /// </summary>
        private bool IsDisposed = false;
        private bool checkForConflictOnUpdate = true;
        private bool undoChangesOnFormClose = true;
        private IContainer components;
        
        /// <summary>
        /// No undo block exists yet; it is created by Activate, once a service provider is known.
        /// </summary>
        public DirtyObjectCatcher()
        {
            this.Subscriber = new Subscriber();
            this.Subscriber.Receive += Subscriber_Receive;

            InitializeComponent();
        }

        /// <summary>
        /// Returns false both before the first Activate and after the owner form has been
        /// collected.
        /// </summary>
        private bool TryGetOwnerForm(out Form form)
        {
            form = null;
            if (this.OwnerForm != null)
                form = ((Form)this.OwnerForm.Target);

            return form != null;
        }

        /// <summary>
        /// The first call binds the form and the provider and raises Activated. Later calls must
        /// pass the same pair, otherwise an ArgumentException is thrown, and they only re-create a
        /// missing block and re-hook the events.
        /// </summary>
        public void Activate(Form owner, IEcoServiceProvider serviceProvider)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");

            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");

            bool isFirstActivation = false;
            if (this.ServiceProvider == null)
            {
                this.OwnerForm = new WeakReference(owner);
                this.ServiceProvider = serviceProvider;
                this.UndoService = this.ServiceProvider.GetEcoService<IUndoService>();
                isFirstActivation = true;
            }
            else
            {
                Form existingOwner;
                // The owner is compared only while the first form is still alive.
                if (this.TryGetOwnerForm(out existingOwner) && (owner != existingOwner))
                    throw new ArgumentException("Cannot change Owner");

                if (serviceProvider != this.ServiceProvider)
                    throw new ArgumentException("Cannot change ServiceProvider");
            }

            // The block is missing on the first call and again after Owner_FormClosed has killed
            // it, so activating again after a close starts a new block.
            if (string.IsNullOrEmpty(this.UndoBlockName))
                this.CreateUndoBlock();

            // Removed first, so repeated activation on one form does not subscribe them again.
            owner.Shown -= Owner_Shown;
            owner.Disposed -= Owner_Disposed;
            owner.FormClosed -= Owner_FormClosed;
            owner.Shown += Owner_Shown;
            owner.Disposed += Owner_Disposed;
            owner.FormClosed += Owner_FormClosed;

            // Activated fires only on the call that bound the form and provider.
            if ((isFirstActivation == true) && (this.Activated != null))
                this.Activated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Old subscriptions are cancelled before subscribing, so notifications come only from the
        /// new block. This requires UndoService, so it must not run before Activate.
        /// </summary>
        private void CreateUndoBlock()
        {
            this.UndoBlockName = "DirtyObjectCatcher_" + Guid.NewGuid().ToString();
            this.UndoService.StartUndoBlock(this.UndoBlockName);

            this.Subscriber.CancelAllSubscriptions();
            this.SubscribeToUndoblock();
        }

        /// <summary>
        /// The Idle handler is removed even when called without disposing, so a pending check
        /// cannot run on a finalized instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.IsDisposed == true)
                return;

            this.IsDisposed = true;

            Application.Idle -= this.CheckDirtyListChanged;

            if (disposing)
            {
                this.UnHookFormEvents();                
                this.Subscriber.CancelAllSubscriptions();

                // The blocks are killed before UndoService is cleared, because both kill methods
                // go through it.
                this.KillUndoBlock();
                this.KillRedoBlock();

                this.Subscriber.Receive -= Subscriber_Receive;
                this.ServiceProvider = null;
                this.UndoService = null;
            }
            
            base.Dispose(disposing);   
        }

        /// <summary>
        /// Example: UndoChanges reverted block A, stored A in RedoBlockName and started empty block
        /// B. Here B is removed, A is redone, and A becomes the live block again with no redo
        /// target left. CanRedo requires B to hold no changes, so removing it loses nothing.
        /// </summary>
        public void RedoChanges()
        {
            if (this.CanRedo == false)
                throw new InvalidOperationException("Cannot redo changes");

            this.RedoingChanges = true;
            this.UndoService.UndoList.RemoveBlock(this.UndoBlockName);
            this.UndoService.RedoBlock(this.RedoBlockName);
            this.UndoBlockName = this.RedoBlockName;
            this.RedoBlockName = null;
            this.Subscriber.CancelAllSubscriptions();
            this.SubscribeToUndoblock();
            
            if (this.DirtyListChanged != null)
                this.DirtyListChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// This catcher's block is merged into targetUndoBlock, so its changes now belong there.
        /// The redo target is dropped and an empty block is started.
        /// </summary>
        public void SaveChanges(IUndoBlock targetUndoBlock)
        {
            if (targetUndoBlock == null)
                throw new ArgumentNullException("targetUndoBlock");

            this.UndoService.UndoList.MergeBlocks(targetUndoBlock.Name, this.UndoBlockName);

            this.KillRedoBlock();
            this.KillUndoBlock();
            this.CreateUndoBlock();

            // Reset as in UndoChanges, so the next idle check compares the new block against zero.
            this.LastDirtyObjectCount = 0;
            if (this.DirtyListChanged != null)
                this.DirtyListChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The other catcher's live block is looked up by its name in the undo list.
        /// </summary>
        public void SaveChanges(DirtyObjectCatcher targetDirtyObjectCatcher)
        {
            if (targetDirtyObjectCatcher == null)
                throw new ArgumentNullException("targetDirtyObjectCatcher");
            
            this.SaveChanges(this.UndoService.UndoList[targetDirtyObjectCatcher.UndoBlockName]);
            
            this.KillRedoBlock();
            this.KillUndoBlock();
            this.CreateUndoBlock();
        }

        /// <summary>
        /// The old redo block is removed first, so at most one redo block per catcher exists. The
        /// current block is undone and its name kept for RedoChanges, and a new empty block takes
        /// its place.
        /// </summary>
        public void UndoChanges()
        {
            this.KillRedoBlock();

            this.UndoService.UndoBlock(this.UndoBlockName);
            this.RedoBlockName = this.UndoBlockName;
            this.CreateUndoBlock();

            // The new block starts empty, so the count drops to 0 and the next change raises
            // DirtyListChanged.
            this.LastDirtyObjectCount = 0;
            if (this.DirtyListChanged != null)
                this.DirtyListChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Saves the objects that are still dirty in this catcher's block and, if one is given, in
        /// additionalUndoBlock. Conflict checking and saving happen only when the list is not
        /// empty. If CheckForInconsistency throws, the kill and create steps are never reached, so
        /// the block and its changes stay in place.
        /// </summary>
        public void UpdateDatabase(IUndoBlock additionalUndoBlock)
        {
            IPersistenceService persistenceService = this.ServiceProvider.GetEcoService<IPersistenceService>();
            IObjectList enclosedList = this.ServiceProvider.GetEcoService<IVariableFactoryService>().CreateUntypedObjectList(true);

            // Used only as a set, so an object changed in both blocks is added once; the values
            // are unused.
            Dictionary<IObject, object> itemsAlreadyEnclosed = new Dictionary<IObject, object>();
            IObjectList dirtyObjectList = this.DirtyObjects;
            IStateService state = this.ServiceProvider.GetEcoService<IStateService>();

            if (dirtyObjectList != null)
            {
                foreach (IObject containedObject in dirtyObjectList)
                {
                    // Objects the block lists as changed but that are no longer dirty are left
                    // out.
                    if (state.IsDirty(containedObject))
                    {
                        enclosedList.Add(containedObject);
                        itemsAlreadyEnclosed.Add(containedObject, null);
                    }
                }
            }
            if (additionalUndoBlock != null)
            {
                foreach (IObject containedObject in additionalUndoBlock.GetChangedObjects())
                {
                    // Example: if X is in both blocks, it was enclosed in the first loop and is
                    // skipped here, so it appears once.
                    if ((itemsAlreadyEnclosed.ContainsKey(containedObject) == false) && (state.IsDirty(containedObject)))
                    {
                        enclosedList.Add(containedObject);
                        itemsAlreadyEnclosed.Add(containedObject, null);
                    }
                }
            }

            itemsAlreadyEnclosed.Clear();
            // EnsureEnclosure runs on the collected list before the count check, so the check sees
            // the list as it left it.
            persistenceService.EnsureEnclosure(enclosedList);
            if (enclosedList.Count > 0)
            {
                if (this.CheckForConflictOnUpdate == true)
                    this.CheckForInconsistency(enclosedList, additionalUndoBlock);

                persistenceService.UpdateDatabaseWithList(enclosedList);
            }

            this.KillRedoBlock();
            this.KillUndoBlock();

            this.CreateUndoBlock();
        }

        public void UpdateDatabase()
        {
            this.UpdateDatabase(null);
        }

        /// <summary>
        /// Raised by the idle check when the changed-object count differs from the last one, and
        /// after UndoChanges, the block-based SaveChanges and RedoChanges.
        /// </summary>
        public event EventHandler DirtyListChanged;
        /// <summary>
        /// Raised when activation finds the live block missing from the undo list; a handler can
        /// call EnsureUndoblock to start a new one.
        /// </summary>
        public event EventHandler UndoblockNotFound;
        /// <summary>
        /// Raised when the undo list refuses to move this catcher's block to the top.
        /// </summary>
        public event EventHandler UnableToMoveToTop;
        
        public event EventHandler Activated;

        /// <summary>
        /// The owner form is validated first, so an edit still held in a control can reach the
        /// objects before the block is read. Returns false when there is no live block.
        /// </summary>
        [Browsable(false)]
        public bool ContainsChanges
        {
            get
            {
                Form owner;
                if (this.TryGetOwnerForm(out owner))
                    owner.Validate(false);

                if (this.UndoBlock == null)
                    return false;
                else
                    return this.UndoBlock.ContainsChanges;
            }
        }

        /// <summary>
        /// Short-circuits on a missing redo name, so it returns false before Activate without
        /// touching ServiceProvider. Reading ContainsChanges also validates the owner form.
        /// </summary>
        [Browsable(false)]
        public bool CanRedo
        {
            get
            {
                return ((string.IsNullOrEmpty(this.RedoBlockName) == false) &&
                    (this.ContainsChanges == false) &&
                    (this.ServiceProvider.GetEcoService<IUndoService>().CanRedoBlock(this.RedoBlockName)));
            }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool CheckForConflictOnUpdate
        {
            get { return this.checkForConflictOnUpdate; }
            set { this.checkForConflictOnUpdate = value; }
        }

        /// <summary>
        /// Null when there is no live block. The list can include objects that are no longer dirty;
        /// UpdateDatabase filters these with IsStateService.IsDirty.
        /// </summary>
        [Browsable(false)]
        public IObjectList DirtyObjects
        {
            get
            {
                if (this.UndoBlock == null)
                    return null;

                return this.UndoBlock.GetChangedObjects();
            }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        public bool UndoChangesOnFormClose
        {
            get { return this.undoChangesOnFormClose; }
            set { this.undoChangesOnFormClose = value; }
        }

        /// <summary>
        /// Nothing happens when the block is already on top. Otherwise it is moved to the last
        /// index. Example: with three blocks and this one at index 0, CanMoveBlock(0, 2) is asked
        /// first. A missing block raises UndoblockNotFound, and a refused move raises
        /// UnableToMoveToTop.
        /// </summary>
        private void ActivateUndoBlock()
        {
            if (this.OwnerForm.IsAlive)
                Trace.WriteLine("ACTIVATE " + (this.OwnerForm.Target as Form).Text);
            else
                Trace.WriteLine("ACTIVATE NO OWNER FORM");

            if ((this.UndoService.UndoList.TopBlock == null) || (this.UndoService.UndoList.TopBlock.Name != this.UndoBlockName))
            {
                int blockIndex = this.UndoService.UndoList.IndexOf(this.UndoBlockName);
                if (blockIndex == -1)
                {
                    if (this.UndoblockNotFound != null)
                        this.UndoblockNotFound(this, new EventArgs());
                }
                else
                {
                    if (this.UndoService.UndoList.CanMoveBlock(blockIndex, this.UndoService.UndoList.Count - 1) == true)
                        this.UndoService.UndoList.MoveToTop(this.UndoBlockName);
                    else
                        if (this.UnableToMoveToTop != null)
                            this.UnableToMoveToTop(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Starts a new block only when the named block is absent from the undo list; the existing
        /// name is otherwise kept.
        /// </summary>
        public void EnsureUndoblock()
        {
            int blockIndex = this.UndoService.UndoList.IndexOf(this.UndoBlockName);
            if (blockIndex == -1)
                this.CreateUndoBlock();
        }

        /// <summary>
        /// Null when no name is set or the name is absent from the undo list; callers treat null as
        /// having no changes.
        /// </summary>
        private IUndoBlock UndoBlock
        {
            get
            {
                if (string.IsNullOrEmpty(this.UndoBlockName) || (this.UndoService.UndoList.IndexOf(this.UndoBlockName) <= -1))
                    return null;
                
                return this.UndoService.UndoList[this.UndoBlockName];
            }
        }

        /// <summary>
        /// Same lookup as UndoBlock but in the redo list, and null in the same cases.
        /// </summary>
        private IUndoBlock RedoBlock
        {
            get
            {
                if (string.IsNullOrEmpty(this.RedoBlockName) || (this.UndoService.RedoList.IndexOf(this.RedoBlockName) <= -1))
                    return null;

                return this.UndoService.RedoList[this.RedoBlockName];
            }
        }

        /// <summary>
        /// Existing handlers are unhooked first, so repeated Shown events cannot subscribe them
        /// twice. The MDI parent is read when hooking, so switching between MDI children or back to
        /// the parent also reactivates the block.
        /// </summary>
        private void HookFormEvents()
        {
            this.UnHookFormEvents();

            Form owner;
            if (this.TryGetOwnerForm(out owner) == false)
                return;

            owner.Activated += Owner_Activated;
            if (owner.MdiParent != null)
            {
                owner.MdiParent.MdiChildActivate += MdiParent_MdiChildActivate;
                owner.MdiParent.Activated += MdiParent_Activated;
            }
        }

        private void UnHookFormEvents()
        {
            Form owner;
            if (this.TryGetOwnerForm(out owner) == false)
                return;

            owner.Activated -= Owner_Activated;
            if (owner.MdiParent != null)
            {
                owner.MdiParent.MdiChildActivate -= MdiParent_MdiChildActivate;
                owner.MdiParent.Activated -= MdiParent_Activated;
            }
        }

        /// <summary>
        /// Disposal of the catcher follows disposal of its form.
        /// </summary>
        private void Owner_Disposed(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// The sender is the MDI parent; the block is activated only when its active child is this
        /// catcher's owner.
        /// </summary>
        private void MdiParent_MdiChildActivate(object sender, EventArgs e)
        {
            Form owner;
            if (this.TryGetOwnerForm(out owner) == false)
                return;

            Form activeChild = (Form)sender;
            if (activeChild.ActiveMdiChild == owner)
                this.ActivateUndoBlock();
        }

        private void MdiParent_Activated(object sender, EventArgs e)
        {
            Form owner;
            if (this.TryGetOwnerForm(out owner) == false)
                return;

            Form activeChild = (Form)sender;
            if (activeChild.ActiveMdiChild == owner)
                this.ActivateUndoBlock();
        }

        /// <summary>
        /// Form-activation handlers are hooked only once the form is shown; until then, Shown is
        /// what puts the block on top.
        /// </summary>
        void Owner_Shown(object sender, EventArgs e)
        {
            this.ActivateUndoBlock();
            this.HookFormEvents();
        }

        void ActivatedTimer_Tick(object sender, EventArgs e)
        {
            this.ActivatedTimer.Enabled = false;
            this.Owner_Activated(sender, e);
        }

        /// <summary>
        /// While the undo service is in a transaction, activation is postponed. The 1 ms timer
        /// calls back here and waits again as long as the transaction lasts.
        /// </summary>
        void Owner_Activated(object sender, EventArgs e)
        {
            if (this.UndoService.IsInTransaction == true)
            {
                this.ActivatedTimer.Enabled = true;
                return;
            }

            this.ActivateUndoBlock();
        }

        /// <summary>
        /// UndoChanges reverts unsaved edits and starts a new block; both that block and the redo
        /// block are then removed, so nothing remains to redo after close.
        /// </summary>
        void Owner_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.UndoChangesOnFormClose == true)
                this.UndoChanges();

            this.KillRedoBlock();
            this.KillUndoBlock();
            this.UnHookFormEvents();
        }

        /// <summary>
        /// The count check is deferred to Application.Idle instead of running inside the change
        /// notification.
        /// </summary>
        void Subscriber_Receive(object sender, EventArgs e)
        {
            Application.Idle += this.CheckDirtyListChanged;
        }

        void CheckDirtyListChanged(object sender, EventArgs e)
        {
            // The handler removes itself, so each scheduled check runs once.
            Application.Idle -= this.CheckDirtyListChanged;

            if (this.IsDisposed)
                return;

            if (this.UndoBlock != null)
            {
                int dirtyObjectCount = this.UndoBlock.GetChangedObjects().Count;
                // Example: last count 2, now 3; the redo block is dropped unless a redo is in
                // progress, and DirtyListChanged fires. A drop from 3 to 0 also fires the event
                // but keeps the redo block.
                if (dirtyObjectCount != this.LastDirtyObjectCount)
                {
                    if (dirtyObjectCount > 0)
                    {
                        if(this.RedoingChanges == false)
                            this.KillRedoBlock();
                    }

                    this.LastDirtyObjectCount = dirtyObjectCount;
                    if (this.DirtyListChanged != null)
                        this.DirtyListChanged(this, EventArgs.Empty);
                }
            }

            this.RedoingChanges = false;
            // The subscription is renewed after every check, including checks where nothing
            // changed.
            this.SubscribeToUndoblock();
        }
        
        /// <summary>
        /// This does nothing after Dispose has cleared UndoService; otherwise the block is looked
        /// up by its current name.
        /// </summary>
        private void SubscribeToUndoblock()
        {
            if (this.UndoService == null)
                return;

            IUndoBlock undoBlock = this.UndoService.UndoList[this.UndoBlockName];
            if (undoBlock != null)
                undoBlock.Subscribe(this.Subscriber.AsISubscriber());
        }

        /// <summary>
        /// The block is removed only if it is still in the redo list, but the name is always
        /// cleared.
        /// </summary>
        private void KillRedoBlock()
        {
            if ((string.IsNullOrEmpty(this.RedoBlockName) == false) && (this.UndoService.RedoList.IndexOf(this.RedoBlockName) > -1))
                this.UndoService.RedoList.RemoveBlock(this.RedoBlockName);
            this.RedoBlockName = null;
        }

        /// <summary>
        /// The block is removed only if it is still found, but the name is always cleared.
        /// </summary>
        private void KillUndoBlock()
        {
            if (this.UndoBlock != null)
            {
                this.UndoService.UndoList.RemoveBlock(this.UndoBlockName);
            }
            this.UndoBlockName = null;
        }

        /// <summary>
        /// Marks every object changed in any block of the list, except the blocks in
        /// blocksToIgnore; the dictionary serves as a set.
        /// </summary>
        private void AddObjectsFromUndoList(Dictionary<IObject, bool> objectsInOtherUndoBlocks, IUndoBlockList undoBlockList, List<IUndoBlock> blocksToIgnore)
        {
            foreach (IUndoBlock undoBlock in undoBlockList)
            {
                if (blocksToIgnore.IndexOf(undoBlock) == -1)
                {
                    foreach (IObject changedObject in undoBlock.GetChangedObjects())
                        objectsInOtherUndoBlocks[changedObject] = true;
                }
            }
        }

        /// <summary>
        /// Throws when an object about to be saved is also changed in some other undo or redo
        /// block, because saving it would also store those changes. Example: if X and Y are being
        /// saved and another block changed Y, the exception lists only Y.
        /// </summary>
        private void CheckForInconsistency(IObjectList objectsToUpdate, IUndoBlock additionalUndoBlock)
        {
            IUndoService undoService = this.ServiceProvider.GetEcoService<IUndoService>();
            // The check works on a clone, so removing entries does not shrink the list that
            // UpdateDatabase goes on to save.
            IObjectList clone = (IObjectList)objectsToUpdate.CloneValue(false);
            List<IUndoBlock> blocksToIgnore = new List<IUndoBlock>(3);
            if(additionalUndoBlock != null)
                blocksToIgnore.Add(additionalUndoBlock);
            if(this.UndoBlock != null)
                blocksToIgnore.Add(this.UndoBlock);
            if(this.RedoBlock != null)
                blocksToIgnore.Add(this.RedoBlock);
            
            Dictionary<IObject, bool> objectsInOtherUndoBlocks = new Dictionary<IObject, bool>();
            this.AddObjectsFromUndoList(objectsInOtherUndoBlocks, undoService.UndoList, blocksToIgnore);
            this.AddObjectsFromUndoList(objectsInOtherUndoBlocks, undoService.RedoList, blocksToIgnore);
            
            // The loop runs backwards, so RemoveAt never shifts an index that has not been visited
            // yet.
            for (int i = clone.Count - 1; i >= 0; i--)
            {
                IObject objectToUpdate = clone[i];
                if (objectsInOtherUndoBlocks.ContainsKey(objectToUpdate) == false)
                    clone.RemoveAt(i);
            }

            if (clone.Count > 0)
                throw new ConflictingUpdateException("Conflicting update detected", clone);
        }

        /// <summary>
        /// The timer is created inside the components container with a 1 ms interval and is only
        /// enabled by Owner_Activated.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ActivatedTimer = new System.Windows.Forms.Timer(this.components);
            this.ActivatedTimer.Interval = 1;
            this.ActivatedTimer.Tick += ActivatedTimer_Tick;
        }
    }
}
