/*
 * Helpers that turn a front-end object back into its DefaultFrontsideLocator and check that two
 * locators may be linked: both must come from the same frontside policy, and neither may be
 * deleted.
 */
using System;
using Eco.ObjectImplementation;
using Eco.Services;
using Eco.UmlRt;
using Eco.Cache;
using Eco.ObjectRepresentation;

namespace Eco.Framework.Impl.Frontside
{
    public class FrontsideUtils
    {
        public static DefaultFrontsideLocator GetLocatorFromFrontendObject(object obj)
        {
            // Any object that is not an ILoopBack, null included, gives null instead of an
            // exception.
            var loopback = obj as ILoopBack;
            if (loopback == null)
                return null;

            // Throws InvalidCastException if the loopback is not also an IObjectProvider or its
            // object is not a DefaultFrontsideLocator.
            return (DefaultFrontsideLocator)((IObjectProvider)loopback).AsIObject();
        }

        public static void EnsureLocatorsCanBeLinked(Locator locator1, Locator locator2, ICache cache)
        {
            // Locators can be null
            if (locator1 != null && locator2 != null)
            {
                DefaultFrontsideLocator l1 = locator1 as DefaultFrontsideLocator;
                DefaultFrontsideLocator l2 = locator2 as DefaultFrontsideLocator;
                // Two non-null locators must share the same policy instance; a locator of any
                // other type counts as belonging to a different EcoSpace.
                if (l1 == null || l2 == null || !object.ReferenceEquals(l1.FrontsidePolicy, l2.FrontsidePolicy))
                    throw new ArgumentException("Objects belong to different EcoSpaces");
            }

            // The deleted check still applies when only one locator is given.
            if ((locator1 != null && cache.GetExistenceState(locator1) == ExistenceState.Deleted)
                || (locator2 != null && cache.GetExistenceState(locator2) == ExistenceState.Deleted))
                throw new ArgumentException("Object is already deleted");
        }
    }
}
