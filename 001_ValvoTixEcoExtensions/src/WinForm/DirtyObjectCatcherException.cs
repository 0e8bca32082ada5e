/*
 * Exceptions raised by DirtyObjectCatcher: a base type carrying a message, and
 * ConflictingUpdateException, which also carries the objects CheckForInconsistency found changed
 * in other undo or redo blocks.
 */
using System;
using Eco.ObjectRepresentation;

namespace ValvoTix.EcoExtensions.WinForm
{
    public class DirtyObjectCatcherException : Exception
    {
        public DirtyObjectCatcherException(string message)
            : base(message)
        {
        }
    }

    public class ConflictingUpdateException : DirtyObjectCatcherException
    {
        private readonly IObjectList conflictingObjects;

        public ConflictingUpdateException(string message, IObjectList conflictingObjects)
            : base(message)
        {
            // Null is rejected here, so ConflictingObjects never returns null.
            if (conflictingObjects == null)
                throw new ArgumentNullException("conflictingObjects");

            this.conflictingObjects = (IObjectList)conflictingObjects.CloneValue(true); 
        }

        public IObjectList ConflictingObjects
        {
            get { return this.conflictingObjects; }
        }
    }
}
