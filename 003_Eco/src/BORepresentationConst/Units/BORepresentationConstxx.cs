/*
 * Holds the fixed texts for error and log messages as public constants of one class, covering
 * object lists, persistence, caching, regions, region-definition parsing, object lifecycle and
 * state machines. Texts with numbered placeholders such as {0} are format strings, and the caller
 * supplies the values in placeholder order, for example through string.Format. The class has no
 * state and no methods, so any constant can be read at any time and in any order.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using Eco.Services;

namespace BORepresentationConst.Units
{
  /// <summary>
  /// Every member is a const, so C# copies each value into the code that uses it at compile time;
  /// an edited text reaches other assemblies only once they are rebuilt.
  /// </summary>
  public class BORepresentationConstxx
  {
    public const string sRoleNotQualified = "object list does not have a member index or role is not qualified";
    public const string sNoCommonSuperClass = "FetchLinksWithObjects: Objects have no common superClass";
    /// <summary>
    /// {0} is the class and {1} the role name: "Order" and "Lines" give "FetchLinksWithObjects:
    /// class Order has no role called Lines".
    /// </summary>
    public const string sNoSuchRoleInClass = "FetchLinksWithObjects: class {0} has no role called {1}";
    public const string sNoPersistenceControllerAvailable = "Unable to fetch object IDs. No PersistenceController...";
    public const string sForeignObjectsInUpdateDatabase = "UpdateDatabase called with object that does not belong to the same EcoSpace";
    public const string sSupportsSyncIsNotEnabled = "Either your PersistenceMapper does not support synchronization, or it is currently disabled";
    public const string sOptimisticLockingConflict = "Optimistic locking conflict on update";
    public const string sListContainsNullLocator = "List Containes null locator";
    public const string sCantUpdateTransientObject = "Can't update transient object";
    public const string sCantAccessVersionInfoWithoutAPersistenceMapper = "Can't access version-info on a transient system";
    /// <summary>
    /// The placeholders take the region name, then the class; if this is passed to string.Format
    /// with fewer than two values, it throws a FormatException.
    /// </summary>
    public const string sRegionHasWrongRootClass = "Erroneous region definitions. The region {0} does not have {1} as root class.";
    /// <summary>
    /// Takes three values: {0} and {1} are joined by a dot and {2} follows the label, so "A", "B",
    /// "x" give "A.B Added Regions: x".
    /// </summary>
    public const string sRegionLogAddedRegions = "{0}.{1} Added Regions: {2}";
    public const string sRegionLogExpandingParents = "Expanding parent regions";
    public const string sRegionLogExpandingSubregions = "Expanding sub-regions";
    /// <summary>
    /// Quotes the first value, puts the second in parentheses and ends in a colon and a space so
    /// more text can follow; "Foo" and 12 give "Foo" (12): with the quotes kept.
    /// </summary>
    public const string sParseErrorMessage = "\"{0}\" ({1}): ";
    public const string sParseWrongToken = "Expected '{0}'";
    public const string sParseClassNameExpected = "Class name expected";
    public const string sParseMemberNameExpected = "Member name expected";
    public const string sParseRegionNameExpected = "Region name expected";
    public const string sParseXNotaMemberOfY = "{0} is not a member of {1}";
    public const string sParseMemberNotARole = "Member {0}.{1} is not a role, unable to navigate";
    /// <summary>
    /// The second value is printed in square brackets after the first, so "Person" and "Main" give
    /// "Multiple definitions of Person[Main]".
    /// </summary>
    public const string sParseMultipleDefinitions = "Multiple definitions of {0}[{1}]";
    public const string sParseUnknownClassName = "Unknown class name: '{0}'";
    /// <summary>
    /// Needs four values in order: the missing region, the user written as {1}[{2}], and the role.
    /// </summary>
    public const string sParseUndefinedReference = "Referenced region ({0}) not defined. Used by {1}[{2}], role {3}";
    public const string sMultiLinksNotModifiableInICache = "Multi-end links are not modifiable in ICache";
    public const string sCannotSetLinkObjectReference = "Cannot set a link object reference directly";
    /// <summary>
    /// Carries the same text as the next constant, so the message alone does not show which of the
    /// two was used.
    /// </summary>
    public const string sCannotLinkLinkedSingleLink = "Cannot link this single link. It is already assigned.";
    public const string sCannotLinkAssignedSingleLink = "Cannot link this single link. It is already assigned.";
    public const string sCannotSetOrderNumOnUnassignedLink = "Cannot set the order number when the link is not assigned";
    public const string sCannotSetValueOfNonembeddedLinkInCache = "Cannot set value of non-embedded link in cache";
    public const string sCacheContentMismatch = "Cache contents do not match";
    public const string sIllegalArrayDimension = "The dimensionality of the array is not valid";
    public const string sAllowObjectDestructionMatchingCallMissing = "AllowObjectDestruction called without a previous matching call to DelayObjectDestruction";
    public const string sObjectNotDestroyable = "object is not destroyable. It is either modified or existing.";
    public const string sCantInstansiateAbstract = "{0}.InitializeObject: Can't instantiate abstract class";
    public const string sCannotDestroyDirectly = "Cannot destroy a BoldObject directly. Call Id.Unload to unload from memory or Delete to delete object";
    public const string sNoMemberWithName = "{0}: No member named {1}";
    public const string sCannotMakePersistent = "{0}: Can't make object persistent";
    public const string sCannotMakeLinkPersistent = "{0}: Can't make link object persistent. Linked object is transient.";
    public const string sObjectIDIsInternal = "Internal error {0}.{1} ({2}): Owning object has internal ID";
    public const string sObjectNotAssigned = "The referenced object is null";
    public const string sElementNotObject = "Element is not an object";
    public const string sNoSuitableConstructorFound = "No suitable constructor found";
    public const string sElementIsReadOnly = "Element is ReadOnly";
    public const string sListIsReadOnly = "list is read only";
    public const string sPreDeleteFailed = "object cannot be deleted because PreDelete raised an exception";
    public const string sParameterNotReferingAnEcoObject = "Does not refer to a Eco object";
    public const string sCannotDeleteDeletedObject = "Cannot delete an object that is already deleted";
    public const string sCannotDeleteObject = "Cannot delete object, the relation \"{0}.{1}\" is not empty";
    public const string sCannotSetAssociationEndDirectly = "Cannot set this association end directly";
    public const string sCannotSetOrderNo_NotAReference = "Cannot set order number. Member is not an object reference.";
    /// <summary>
    /// {0}.{1} names the member, {2} is what was assigned and {3} is what the model expects; all
    /// four values must be supplied.
    /// </summary>
    public const string sIncompatibleAssignment = "Tried to assign a value to {0}.{1} that is not compatible with the model (was: {2}, expected {3})";
    public const string sNoObjectsInParameter = "No objects in parameter";
    public const string sClassNotVersioned = "Class {0} is not versioned";
    public const string sListOfLinkObjectsIsReadOnly = "List of link objects is read-only";
    public const string sEndOfLinkObjectIsReadOnly = "End of link object is read-only";
    public const string sMemberIsDerived = "Member is derived";
    public const string sDerivedAssociationIsReadOnly = "derived association is read-only";
    public const string sEnumeratorIsPositionedBeforeFirstElement = "Enumerator is positioned before first element";
    public const string sEnumeratorIsPositionedAfterLastElement = "Enumerator is positioned after last element";
    public const string sClassIsNotInModel = "Class {0} is not a part of the runtime model. Check your packages";
    public const string sStringTooLong = "String length exceeds maximum value";
    /// <summary>
    /// Member form of the next text: {0} is the operation and {1}.{2} the member, while the class
    /// form keeps only {0} and {1}.
    /// </summary>
    public const string sMemberFailureMessage = "Operation {0} failed for {1}.{2}";
    public const string sClassFailureMessage = "Operation {0} failed for {1}";
    public const string sObjectsBelongToDifferentEcoSpace = "Objects belong to different EcoSpaces";
    public const string sEcoTypeLacksNetClass = "Eco type {0} lacks corresponding .NET class";
    public const string sInvalidCallToInternalConstructor = "Invalid call to internal constructor. Call Create(ServiceProvider) instead";
    public const string sUnknownMethodOnClass = "Class {0} has no method called {1}";
    public const string sCannotSetStateAttributeDirectly = "Cannot set State attribute directly";
    public const string sAttributeDoesNotAllowNull = "Attribute {0}.{1} does not allow NULL values";
    public const string CacheNotActive = "The cache is not active";
    /// <summary>
    /// Takes five values: the member as {0}.{1}, the given type and value as {2} and {3}, and the
    /// declared type as {4}.
    /// </summary>
    public const string sIncompatibleTypesInSetAsObject = "Trying to set {0}.{1} to a {2} (value: {3}), but it is declared as a {4}";

    /// <summary>
    /// "Approve", 1, 2 give "Trigger Approve: found 1 parameters, expected 2"; the found count
    /// comes before the expected count.
    /// </summary>
    public const string sWrongParamCount = "Trigger {0}: found {1} parameters, expected {2}";
    /// <summary>
    /// Takes five values: {1}[{2}] prints two values side by side with brackets, then the expected
    /// value and then the found one.
    /// </summary>
    public const string sInvalidParamType = "Trigger {0} Parameter {1}[{2}], Expected {3}, found {4}";
    public const string sUnknownStateName = "Statemachine contains no state named {0}";
    public const string sUnknownRegionName = "Statemachine contains no region named {0}";
    public const string sUnknownTriggerName = "Statemachine contains no trigger named {0}";
    /// <summary>
    /// {0} is the state and {1} the trigger, and the two guard texts each appear inside double
    /// quotes.
    /// </summary>
    public const string sAmbiguousTransitionsForTrigger = "State {0} has ambiguous transitions for trigger {1}, guards \"{2}\", \"{3}\" both valid";
    public const string sNoValidInitialTransition = "No valid initial transition from State {0} in class {1}";
    /// <summary>
    /// The order is trigger, state, class: "Ship", "Open", "Order" give "Unable to find a
    /// transition for trigger Ship from state Open in class Order".
    /// </summary>
    public const string sNoTransition = "Unable to find a transition for trigger {0} from state {1} in class {2}";
  }
}
