/*
 * Holds message texts as string constants in one class, so the object representation code can
 * share them when it builds exception messages. Templates with {0}, {1} and more placeholders are
 * filled by the caller with string.Format. For example, AttributePropertyAdapter passes the owner
 * class name, member name, value type, value text and declared type to
 * sIncompatibleTypesInSetAsObject.
 */
namespace BORepresentationConst.Units
{
    public class BORepresentationConst
    {
        /// <summary>
        /// Placeholders: {0} is the class name and {1} is the role name that was not found.
        /// </summary>
        public const string sNoSuchRoleInClass = "FetchLinksWithObjects: class {0} has no role called {1}";
        public const string sIllegalArrayDimension = "The dimensionality of the array is not valid";
        public const string sNoMemberWithName = "{0}: No member named {1}";
        public const string sObjectNotAssigned = "The referenced object is null";

        public const string sElementNotObject = "Element is not an object";
        public const string sNoSuitableConstructorFound = "No suitable constructor found";
        public const string sElementIsReadOnly = "Element is ReadOnly";
        public const string sListIsReadOnly = "list is read only";
        public const string sPreDeleteRaisedException = "object cannot be deleted because PreDelete raised an exception";
        public const string sPreDeleteFailed = "object cannot be deleted because PreDelete failed";
        public const string sParameterNotReferingAnEcoObject = "Does not refer to a Eco object";
        public const string sCannotDeleteDeletedObject = "Cannot delete an object that is already deleted";
        /// <summary>
        /// {0} and {1} are the owner and member of the relation that blocks the delete, printed as
        /// Owner.Member.
        /// </summary>
        public const string sCannotDeleteObject = "Cannot delete object, the relation \"{0}.{1}\" is not empty";

        public const string sCannotSetOrderNo_NotAReference = "Cannot set order number. Member is not an object reference.";
        /// <summary>
        /// Placeholders in order: owner class, member, the value's type and the expected type.
        /// </summary>
        public const string sIncompatibleAssignment = "Tried to assign a value to {0}.{1} that is not compatible with the model (was: {2}, expected {3})";
        public const string sListOfLinkObjectsIsReadOnly = "List of link objects is read-only";
        public const string sEndOfLinkObjectIsReadOnly = "End of link object is read-only";
        public const string sMemberIsDerived = "Member is derived";
        public const string sDerivedAssociationIsReadOnly = "derived association is read-only";
        public const string sEnumeratorIsPositionedBeforeFirstElement = "Enumerator is positioned before first element";
        public const string sEnumeratorIsPositionedAfterLastElement = "Enumerator is positioned after last element";
        public const string sClassIsNotInModel = "Class {0} is not a part of the runtime model. Check your packages";
        public const string sStringTooLong = "String length exceeds maximum value";
        /// <summary>
        /// MemberPropertyAdapter fills this with the operation name set_AsObject, then the owner
        /// class name and the member name, when a read-only member is written.
        /// </summary>
        public const string sMemberFailureMessage = "Operation {0} failed for {1}.{2}";
        public const string sClassFailureMessage = "Operation {0} failed for {1}";
        public const string sObjectsBelongToDifferentEcoSpace = "Objects belong to different EcoSpaces";
        public const string ObjectIsAlreadyDeleted = "Object is already deleted";
        public const string sEcoTypeLacksNetClass = "Eco type {0} lacks corresponding .NET class";
        public const string sInvalidCallToInternalConstructor = "Invalid call to internal constructor. Call Create(ServiceProvider) instead";
        public const string sUnknownMethodOnClass = "Class {0} has no method called {1}";
        public const string sCannotSetStateAttributeDirectly = "Cannot set State attribute directly";
        public const string sAttributeDoesNotAllowNull = "Attribute {0}.{1} does not allow NULL values";
        public const string CacheNotActive = "The cache is not active";
        /// <summary>
        /// Five placeholders: {0}.{1} is the member, {2} is the value's runtime type, {3} is its
        /// ToString text and {4} is the member's declared .NET type.
        /// </summary>
        public const string sIncompatibleTypesInSetAsObject = "Trying to set {0}.{1} to a {2} (value: {3}), but it is declared as a {4}";
    }
}
