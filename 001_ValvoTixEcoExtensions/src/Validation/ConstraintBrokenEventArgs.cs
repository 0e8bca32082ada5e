/*
 * Event data that carries the IConstraint a ConstraintBroken notification refers to.
 */
using System;

namespace ValvoTix.EcoExtensions.Validation
{
    public class ConstraintBrokenEventArgs : EventArgs
    {
        public readonly IConstraint Constraint;

        public ConstraintBrokenEventArgs(IConstraint constraint)
        {
            this.Constraint = constraint;
        }
    }
}
