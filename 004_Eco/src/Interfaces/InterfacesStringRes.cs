/*
 * Exposes named text entries as static members, each fetching its text by a literal string key
 * through one internal helper that hands the key and this class's Type to the inherited GetString.
 * Entries with no placeholders are read-only properties that return the fetched text unchanged.
 * Entries that take values are methods that pass the fetched text to string.Format as the
 * composite format string, using the invariant culture and their object arguments in order. No
 * member caches anything or holds state, so every access does a fresh lookup and members may be
 * used in any order.
 */
using Eco.Globalization;

namespace Eco.Interfaces
{
    /// <summary>
    /// Sealed and made up only of static members, so callers reach it through the type name. No
    /// GetString is declared here, so the unqualified GetString call in InternalGetString resolves
    /// to a member inherited from StringResources.
    /// </summary>
    public sealed class InterfacesStringRes : StringResources {
        /// <summary>
        /// Every property and method below goes through this one helper with a literal key. It
        /// passes typeof(InterfacesStringRes) as the first argument, so the lookup is tied to this
        /// class's Type and not to whoever calls. Because it is internal, other types in the same
        /// assembly can fetch an entry by its key string and bypass the typed members. Whatever
        /// GetString returns comes back unchanged, with no null check, fallback or caching here.
        /// </summary>
        internal static string InternalGetString(string key) { return GetString(typeof(InterfacesStringRes), key); }
        /// <summary>
        /// Parameterless entries are properties whose getter runs the lookup again on each read, so
        /// reading sConnectionNotOpen twice makes two GetString calls. The key is a separate string
        /// literal and is not derived from the property name. Renaming the property therefore
        /// leaves the looked-up key as it was, while editing the literal changes which entry is
        /// fetched.
        /// </summary>
        public static string sConnectionNotOpen { get { return InternalGetString("sConnectionNotOpen"); } }
        /// <summary>
        /// No getter here wraps its call in a try block. Any exception GetString raises for this
        /// key reaches the caller of the property unchanged.
        /// </summary>
        public static string sUMVUseTimeStampRequired { get { return InternalGetString("sUMVUseTimeStampRequired"); } }
        /// <summary>
        /// First of the formatting methods. The fetched text is the composite format string, and
        /// param0 and param1 fill {0} and {1}. Worked case: if the text were "A {0} B {1}" and the
        /// call were sDoesNotConform("x", 5), the result would be "A x B 5". If the text names an
        /// index beyond the supplied arguments, such as {2} here, string.Format throws
        /// FormatException.
        /// </summary>
        public static string sDoesNotConform(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDoesNotConform"), param0, param1); }
        /// <summary>
        /// InvariantCulture controls only how the arguments are rendered into the text, not which
        /// text is fetched; any choice of language happens inside GetString. For example, a double
        /// 1.5 passed as an argument renders as "1.5" even when the thread culture uses a decimal
        /// comma, and an item written {0:N2} applied to 1234.5 yields "1,234.50".
        /// </summary>
        public static string sIsNotA(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sIsNotA"), param0, param1); }
        /// <summary>
        /// param0 is declared as object, so an array passed here binds as a single argument. It is
        /// rendered through its ToString and is not spread across {0}, {1} and so on. Value types
        /// such as int are boxed on the way in.
        /// </summary>
        public static string sArgumentIsNotA(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sArgumentIsNotA"), param0); }
        public static string sElementIsReadOnly { get { return InternalGetString("sElementIsReadOnly"); } }
        /// <summary>
        /// The class holds no fields, so concurrent reads of this or any other member share no
        /// state inside the class. Any coordination depends on GetString alone.
        /// </summary>
        public static string sUseGetAsCollection { get { return InternalGetString("sUseGetAsCollection"); } }
        public static string sReadBeforeSet { get { return InternalGetString("sReadBeforeSet"); } }
        public static string sObjectRefIsNull { get { return InternalGetString("sObjectRefIsNull"); } }
        public static string sMustBeACollectionType { get { return InternalGetString("sMustBeACollectionType"); } }
        public static string sUnknownClassifierTypeForElement { get { return InternalGetString("sUnknownClassifierTypeForElement"); } }
        public static string sUnknownClassifierType { get { return InternalGetString("sUnknownClassifierType"); } }
        /// <summary>
        /// Even single-placeholder entries go through string.Format, so literal braces in the
        /// fetched text must appear doubled as {{ and }}. A lone { that does not form a valid
        /// format item makes string.Format throw FormatException, even though param0 was supplied.
        /// </summary>
        public static string sNotEcoType(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNotEcoType"), param0); }
        public static string sListIsNull { get { return InternalGetString("sListIsNull"); } }
        /// <summary>
        /// Property text is never passed through string.Format. Braces or {0}-style markers in it
        /// are therefore returned literally rather than filled.
        /// </summary>
        public static string sWarning { get { return InternalGetString("sWarning"); } }
        public static string sError { get { return InternalGetString("sError"); } }
        public static string sClassMappingWithNoName { get { return InternalGetString("sClassMappingWithNoName"); } }
        /// <summary>
        /// Each call builds a new string from a fresh lookup and a fresh parse of the format text.
        /// Nothing remembers earlier results for the same argument.
        /// </summary>
        public static string sDuplicateClassDefinitions(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateClassDefinitions"), param0); }
        public static string sDuplicateTableDefinitions(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateTableDefinitions"), param0); }
        /// <summary>
        /// The fetched text need not use every argument. If it mentions only {0}, the supplied
        /// param1 is ignored without error, whereas an index the method does not supply fails at
        /// format time.
        /// </summary>
        public static string sDuplicateColumnDefinitions(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateColumnDefinitions"), param0, param1); }
        /// <summary>
        /// Arguments map to format items by index, not by where the items sit in the text, so {2}
        /// may come before {0}. Worked case: text "{2}:{0}/{1}" with arguments "a", "b", "c" gives
        /// "c:a/b".
        /// </summary>
        public static string sDuplicateColumnsWithDifferentCase(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateColumnsWithDifferentCase"), param0, param1, param2); }
        /// <summary>
        /// Arguments that implement IFormattable, such as numbers and dates, receive the invariant
        /// provider and any format string from the item. Other objects are rendered by their own
        /// ToString, and a format string on their item has no effect on them.
        /// </summary>
        public static string sClassNotInModel(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassNotInModel"), param0); }
        public static string sNoMappingForPersistentClass(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNoMappingForPersistentClass"), param0); }
        /// <summary>
        /// An argument's ToString runs inside string.Format. An exception it throws therefore
        /// surfaces from this method, not from where the caller evaluated the argument.
        /// </summary>
        public static string sClassContainsAliasWithNoName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassContainsAliasWithNoName"), param0); }
        public static string sAliasDoesNotSpecifyTable(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAliasDoesNotSpecifyTable"), param0, param1); }
        /// <summary>
        /// With no format string on the item, a bool argument renders as "True" or "False",
        /// capitalised, and an enum value renders as its member name.
        /// </summary>
        public static string sAliasDoesNotSpecifyKeys(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAliasDoesNotSpecifyKeys"), param0, param1); }
        public static string sAliasContainsKeyWithNoName(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAliasContainsKeyWithNoName"), param0, param1); }
        public static string sKeyImplementationMissingImplementsKey(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sKeyImplementationMissingImplementsKey"), param0, param1, param2); }
        /// <summary>
        /// Format items may carry an alignment. Text containing {1,-10} would left-align param1
        /// within ten characters, so "ab" becomes "ab" followed by eight spaces.
        /// </summary>
        public static string sKeyRefersToNonExistingKey(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sKeyRefersToNonExistingKey"), param0, param1, param2); }
        /// <summary>
        /// The caller's first argument becomes {0} and the fourth becomes {3}. All four parameters
        /// share the type object, so swapping two of them at a call site compiles and runs, and the
        /// error shows only as wrong text.
        /// </summary>
        public static string sKeyColumnCountDiffers(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sKeyColumnCountDiffers"), param0, param1, param2, param3); }
        public static string sKeyImplementationHasUndefinedDiscriminatorColumn(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sKeyImplementationHasUndefinedDiscriminatorColumn"), param0, param1, param2, param3); }
        public static string sKeyHasConstantColumnWithNoName(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sKeyHasConstantColumnWithNoName"), param0, param1, param2); }
        /// <summary>
        /// A string produced by another member of this class can be passed in as an argument
        /// without harm. Braces inside an argument value are copied as they are and are never read
        /// as further format items.
        /// </summary>
        public static string sKeyHasConstantColumnWithNoValue(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sKeyHasConstantColumnWithNoValue"), param0, param1, param2); }
        public static string sTypeConditionRefersToUndefinedDiscriminator(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTypeConditionRefersToUndefinedDiscriminator"), param0, param1); }
        public static string sTypeDiscriminatorImplementationRefersToUnknownDiscriminator(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTypeDiscriminatorImplementationRefersToUnknownDiscriminator"), param0, param1, param2); }
        public static string sTypeDiscriminatorImplementationRefersToUnknownColumn(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTypeDiscriminatorImplementationRefersToUnknownColumn"), param0, param1, param2, param3); }
        /// <summary>
        /// Methods with the same number of arguments have identical signatures, so the compiler
        /// cannot catch a call to sAttributeNotInModel where sAttributeDefinedButNotInModel was
        /// meant. The key literal is the only thing that differs between them.
        /// </summary>
        public static string sAttributeNotInModel(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAttributeNotInModel"), param0, param1); }
        public static string sAttributeDefinedButNotInModel(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAttributeDefinedButNotInModel"), param0, param1); }
        public static string sFeatureHasNoName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sFeatureHasNoName"), param0); }
        public static string sSingleLinkNotInModel(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sSingleLinkNotInModel"), param0, param1); }
        public static string sSingleLinkDefinedButNotInModel(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sSingleLinkDefinedButNotInModel"), param0, param1); }
        public static string sFeatureDoesNotSpecifyAlias(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sFeatureDoesNotSpecifyAlias"), param0, param1); }
        /// <summary>
        /// The fetched text is parsed again on every call; no precompiled format is kept, so each
        /// call pays for both the lookup and the parse.
        /// </summary>
        public static string sInvalidSuperClassReference(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidSuperClassReference"), param0, param1); }
        public static string sFeatureHasInvalidAlias(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sFeatureHasInvalidAlias"), param0, param1, param2); }
        public static string sFeatureDoesNotSpecifyColumns(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sFeatureDoesNotSpecifyColumns"), param0, param1); }
        public static string sSingleLinkDoesNotSpecifyKey(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sSingleLinkDoesNotSpecifyKey"), param0, param1); }
        public static string sSingleLinkKeyRefersToUndefinedClass(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sSingleLinkKeyRefersToUndefinedClass"), param0, param1, param2); }
        public static string sSingleLinkKeyRefersToUndefinedKey(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sSingleLinkKeyRefersToUndefinedKey"), param0, param1, param2, param3); }
        public static string sSingleLinkKeyColumnCountDiffers(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sSingleLinkKeyColumnCountDiffers"), param0, param1, param2, param3); }
        /// <summary>
        /// As elsewhere in the class, the key literal is spelled like the member name. A search for
        /// the key therefore finds the accessor, and an InternalGetString call using the same
        /// literal reaches the same entry.
        /// </summary>
        public static string sKeyHasNoName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sKeyHasNoName"), param0); }
        public static string sInvalidMapping_DuplicateKeyDefs(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidMapping_DuplicateKeyDefs"), param0, param1); }
        public static string sInvalidMapping_DuplicateDiscriminatorDefs(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidMapping_DuplicateDiscriminatorDefs"), param0, param1); }
        public static string sInvalidMapping_DuplicateAutoIncImplForKeyDef(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidMapping_DuplicateAutoIncImplForKeyDef"), param0); }
        public static string sInvalidMapping_AliasDefinesNoKeys(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidMapping_AliasDefinesNoKeys"), param0, param1); }
        public static string sInvalidMapping_TypeCondOverridesFinalValue(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidMapping_TypeCondOverridesFinalValue"), param0, param1); }
        public static string sInvalidMapping_DuplicateAutoIncKeyImpl(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidMapping_DuplicateAutoIncKeyImpl"), param0, param1, param2, param3); }
        public static string sKeyHasEmptySignature(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sKeyHasEmptySignature"), param0, param1); }
        public static string sKeyHasUnknownSignature(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sKeyHasUnknownSignature"), param0, param1, param2); }
        public static string sDiscriminatorDefSignatureEmpty(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDiscriminatorDefSignatureEmpty"), param0, param1); }
        public static string sClassCannotDefineID(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassCannotDefineID"), param0, param1); }
        public static string sClassIDRefersToUndefinedKey(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassIDRefersToUndefinedKey"), param0, param1); }
        public static string sMissingMappingForFeature(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMissingMappingForFeature"), param0, param1); }
        public static string sMultipleDiscriminatorValuesForClass(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultipleDiscriminatorValuesForClass"), param0, param1, param2); }
        public static string sMissingDiscriminatorValuesForClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMissingDiscriminatorValuesForClass"), param0, param1); }
        /// <summary>
        /// A null param0 leaves an empty string where {0} stands, not the word null, and the null
        /// itself raises no exception.
        /// </summary>
        public static string sMissingIdForClass(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMissingIdForClass"), param0); }
        public static string sMissingValueForDiscriminatorValue(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMissingValueForDiscriminatorValue"), param0, param1); }
        public static string sMissingNameForDiscriminatorValue(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMissingNameForDiscriminatorValue"), param0); }
        public static string sMissingDiscriminatorForDiscriminatorImpl(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMissingDiscriminatorForDiscriminatorImpl"), param0, param1); }
        public static string sMissingColumnNameForDiscriminatorImpl(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMissingColumnNameForDiscriminatorImpl"), param0, param1, param2); }
        public static string sAliasKeyRefersToNonExistingKey(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAliasKeyRefersToNonExistingKey"), param0, param1, param2); }
        public static string sUnknownElementInClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownElementInClass"), param0, param1); }
        public static string sUnknownElementInTable(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownElementInTable"), param0, param1); }
        public static string sUnknownElementInAlias(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownElementInAlias"), param0, param1, param2); }
        public static string sUnknownElementInKey(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownElementInKey"), param0, param1, param2, param3); }
        public static string sMultipleIDsForClass(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultipleIDsForClass"), param0); }
        public static string sFeatureAlsoDefinedInSuperclass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sFeatureAlsoDefinedInSuperclass"), param0, param1); }
        public static string sChildMappedConcreteClass(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sChildMappedConcreteClass"), param0); }
        /// <summary>
        /// Members without the s prefix follow the same pattern: a literal key, formatting with the
        /// invariant culture, and arguments in order. The prefix plays no part in the lookup, which
        /// uses only the literal.
        /// </summary>
        public static string ParentMappedClassIsSubclassToChildMappedClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("ParentMappedClassIsSubclassToChildMappedClass"), param0, param1); }
        public static string sUnableToFindMapperForAttribute(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnableToFindMapperForAttribute"), param0, param1, param2, param3); }
        public static string sOtherEndOfOrderedMultiLinkHasNoOrderColumn(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sOtherEndOfOrderedMultiLinkHasNoOrderColumn"), param0, param1, param2); }
        public static string sClassDefinedInMultipleConfigs(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassDefinedInMultipleConfigs"), param0); }
        /// <summary>
        /// Returned exactly as fetched. A caller that wants to embed values must format the result
        /// itself, and if it uses string.Format, any braces in this text become format items.
        /// </summary>
        public static string sNoClassDefinitionsInDocument { get { return InternalGetString("sNoClassDefinitionsInDocument"); } }
        public static string sDuplicateAliasInClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateAliasInClass"), param0, param1); }
        public static string sDuplicateKeysInClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateKeysInClass"), param0, param1); }
        public static string sDuplicateKeysInAlias(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateKeysInAlias"), param0, param1, param2); }
        public static string sMultipleTypeConditionsForClass(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultipleTypeConditionsForClass"), param0); }
        public static string sInvalidSyntaxForKeyInSingleLink(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidSyntaxForKeyInSingleLink"), param0, param1); }
        public static string sDuplicateFeatureDefinitionsInClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateFeatureDefinitionsInClass"), param0, param1); }
        /// <summary>
        /// A DateTime argument with no format string renders in the invariant general pattern,
        /// month/day/year followed by a 24-hour time. With {0:yyyy-MM-dd} it renders with hyphens
        /// and ASCII digits, whatever the thread culture.
        /// </summary>
        public static string sUnknownDatabaseInAlias(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownDatabaseInAlias"), param0, param1, param2); }
        public static string sUnknownDatabaseInClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownDatabaseInClass"), param0, param1); }
        public static string sUnknownTableInAlias(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownTableInAlias"), param0, param1, param2); }
        public static string sUnknownColumnInSingleLink(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownColumnInSingleLink"), param0, param1, param2); }
        public static string sUnknownColumnInAttribute(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownColumnInAttribute"), param0, param1, param2); }
        public static string sMissingTableInAlias(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMissingTableInAlias"), param0, param1); }
        public static string sNoFileNameForXmlMappingFile { get { return InternalGetString("sNoFileNameForXmlMappingFile"); } }
        public static string sUnknownColumnNameInDiscriminatorColumn(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownColumnNameInDiscriminatorColumn"), param0, param1, param2); }
        public static string sUnknownColumnNameInKeyImpl(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownColumnNameInKeyImpl"), param0, param1, param2); }
        /// <summary>
        /// Works only if GetString returns a non-null text: string.Format throws
        /// ArgumentNullException for a null format. So if a lookup ever yields null, the failure
        /// appears here as that exception rather than as empty output.
        /// </summary>
        public static string MissingTypeForColumn(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("MissingTypeForColumn"), param0, param1); }
        /// <summary>
        /// A parameterless entry with no s prefix. Its getter simply forwards its literal key, so
        /// the naming difference has no effect at run time.
        /// </summary>
        public static string PropertyMapperTypeName { get { return InternalGetString("PropertyMapperTypeName"); } }
        public static string PropertyName { get { return InternalGetString("PropertyName"); } }
        public static string sCategoryPersistenceTuning { get { return InternalGetString("sCategoryPersistenceTuning"); } }
        public static string sCategorySQLTweaks { get { return InternalGetString("sCategorySQLTweaks"); } }
        public static string sPropertyKeyMapperTypeName { get { return InternalGetString("sPropertyKeyMapperTypeName"); } }
        public static string sMappingIsNotSingleColumn(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMappingIsNotSingleColumn"), param0, param1); }
        public static string sUnableToFindSingleColumnMapping(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnableToFindSingleColumnMapping"), param0); }
        /// <summary>
        /// The script-piece entries from here through sSqlScriptCommitTransaction are plain
        /// properties, so their text comes back verbatim. This class does not interpret or escape
        /// any braces, quote characters or semicolons in them, and a caller that joins them gets
        /// exactly what GetString returned.
        /// </summary>
        public static string sSqlScriptCommentStart { get { return InternalGetString("sSqlScriptCommentStart"); } }
        public static string sSqlScriptStartTransaction { get { return InternalGetString("sSqlScriptStartTransaction"); } }
        public static string sSqlScriptTerminator { get { return InternalGetString("sSqlScriptTerminator"); } }
        public static string sSqlScriptCommentStop { get { return InternalGetString("sSqlScriptCommentStop"); } }
        public static string sSqlScriptSeparator { get { return InternalGetString("sSqlScriptSeparator"); } }
        public static string sSqlScriptRollBackTransaction { get { return InternalGetString("sSqlScriptRollBackTransaction"); } }
        public static string sSqlScriptCommitTransaction { get { return InternalGetString("sSqlScriptCommitTransaction"); } }
        /// <summary>
        /// The remaining parameterless entries through sPropertyBooleanTrueLiteral return text
        /// only. None of them reads or stores a setting value, and turning the text into a bool,
        /// number or enum is left to whoever uses it.
        /// </summary>
        public static string sForceUpperCase { get { return InternalGetString("sForceUpperCase"); } }
        public static string sIdentifierCharacterMode { get { return InternalGetString("sIdentifierCharacterMode"); } }
        public static string sUpperCaseFunctionName { get { return InternalGetString("sUpperCaseFunctionName"); } }
        public static string sLengthFunctionName { get { return InternalGetString("sLengthFunctionName"); } }
        public static string sPropertyAllowMetadataChangesInTransaction { get { return InternalGetString("sPropertyAllowMetadataChangesInTransaction"); } }
        public static string sPropertyDefaultStringLength { get { return InternalGetString("sPropertyDefaultStringLength"); } }
        public static string sPropertyDropColumnTemplate { get { return InternalGetString("sPropertyDropColumnTemplate"); } }
        public static string sPropertyDropIndexTemplate { get { return InternalGetString("sPropertyDropIndexTemplate"); } }
        public static string sPropertyDropTableTemplate { get { return InternalGetString("sPropertyDropTableTemplate"); } }
        public static string sPropertyFetchBlockSize { get { return InternalGetString("sPropertyFetchBlockSize"); } }
        /// <summary>
        /// Like its neighbours, this getter performs no parsing or validation of what it fetches.
        /// An empty or unexpected text passes straight through to the caller.
        /// </summary>
        public static string sPropertyMaxDbIdentifierLength { get { return InternalGetString("sPropertyMaxDbIdentifierLength"); } }
        public static string sPropertyMaxIndexNameLength { get { return InternalGetString("sPropertyMaxIndexNameLength"); } }
        public static string sPropertyMaxParamsInIdList { get { return InternalGetString("sPropertyMaxParamsInIdList"); } }
        public static string sPropertyPersistenceMappers { get { return InternalGetString("sPropertyPersistenceMappers"); } }
        public static string sPropertyIdMappers { get { return InternalGetString("sPropertyIdMappers"); } }
        public static string sPropertyQuoteSqlNames { get { return InternalGetString("sPropertyQuoteSqlNames"); } }
        public static string sPropertySupportsDefaultColumnValues { get { return InternalGetString("sPropertySupportsDefaultColumnValues"); } }
        public static string sPropertySQLForNotNull { get { return InternalGetString("sPropertySQLForNotNull"); } }
        public static string sPropertySQLForAllowNull { get { return InternalGetString("sPropertySQLForAllowNull"); } }
        public static string sPropertySupportsConstraintsInCreateTable { get { return InternalGetString("sPropertySupportsConstraintsInCreateTable"); } }
        public static string sPropertySystemTablePrefix { get { return InternalGetString("sPropertySystemTablePrefix"); } }
        public static string sPropertyUseClockLog { get { return InternalGetString("sPropertyUseClockLog"); } }
        public static string sPropertyUseGlobalId { get { return InternalGetString("sPropertyUseGlobalId"); } }
        public static string sPropertyUseReadOnly { get { return InternalGetString("sPropertyUseReadOnly"); } }
        public static string sPropertyUseSQL92Joins { get { return InternalGetString("sPropertyUseSQL92Joins"); } }
        public static string sPropertyUseTimestamp { get { return InternalGetString("sPropertyUseTimestamp"); } }
        public static string sPropertyUseXFiles { get { return InternalGetString("sPropertyUseXFiles"); } }
        public static string sPropertyDefaultDateTime { get { return InternalGetString("sPropertyDefaultDateTime"); } }
        public static string sPropertyDateTimeFormat { get { return InternalGetString("sPropertyDateTimeFormat"); } }
        /// <summary>
        /// Returned as one string. Splitting it into separate words is left to the caller, because
        /// this getter does no parsing.
        /// </summary>
        public static string sReservedWords { get { return InternalGetString("sReservedWords"); } }
        public static string sPropertyUpdateIsolationLevel { get { return InternalGetString("sPropertyUpdateIsolationLevel"); } }
        /// <summary>
        /// The quote-character entries return strings, not char values. A caller that needs a
        /// single character must check the length and index the string itself, and text longer than
        /// one character passes through unchanged.
        /// </summary>
        public static string sSqlQuoteChar { get { return InternalGetString("sSqlQuoteChar"); } }
        public static string sSqlPreQuoteChar { get { return InternalGetString("sSqlPreQuoteChar"); } }
        public static string sSqlPostQuoteChar { get { return InternalGetString("sSqlPostQuoteChar"); } }
        public static string sSqlStringQuoteChar { get { return InternalGetString("sSqlStringQuoteChar"); } }
        public static string sSqlQuoteCharInString { get { return InternalGetString("sSqlQuoteCharInString"); } }
        public static string sPropertyUseTimestampColumn { get { return InternalGetString("sPropertyUseTimestampColumn"); } }
        public static string sPropertyUseTimestampTable { get { return InternalGetString("sPropertyUseTimestampTable"); } }
        public static string sPropertyBooleanTrueLiteral { get { return InternalGetString("sPropertyBooleanTrueLiteral"); } }
        /// <summary>
        /// A Type passed as param0 renders through Type.ToString, which gives the
        /// namespace-qualified name, for example System.String for typeof(string).
        /// </summary>
        public static string sUnableToInstantiateMapper(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnableToInstantiateMapper"), param0); }
        public static string sMapperDoesNotSupportMappingInterfaces(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMapperDoesNotSupportMappingInterfaces"), param0, param1); }
        public static string sMapperDefinitionHasNoName { get { return InternalGetString("sMapperDefinitionHasNoName"); } }
        public static string sMapperDefinitionHasNoMapper(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMapperDefinitionHasNoMapper"), param0); }
        /// <summary>
        /// The singular and plural variants are separate entries, each with its own key and number
        /// of arguments (two and three). Choosing between them is the caller's job, since nothing
        /// here looks at the values passed in.
        /// </summary>
        public static string MapperDoesntImplementInterface(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("MapperDoesntImplementInterface"), param0, param1); }
        public static string MapperDoesntImplementInterfaces(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("MapperDoesntImplementInterfaces"), param0, param1, param2); }
        public static string sSQLConfigEmpty { get { return InternalGetString("sSQLConfigEmpty"); } }
        public static string sCannotApplyWithUndecidedAction { get { return InternalGetString("sCannotApplyWithUndecidedAction"); } }
        public static string sKeepOnlyValidForModifiedMembers { get { return InternalGetString("sKeepOnlyValidForModifiedMembers"); } }
        public static string sKeepOnlyValidForDeletedObjects { get { return InternalGetString("sKeepOnlyValidForDeletedObjects"); } }
        public static string sInternalIdEncountered { get { return InternalGetString("sInternalIdEncountered"); } }
        public static string sKeyAttributeHasNoValue { get { return InternalGetString("sKeyAttributeHasNoValue"); } }
        public static string sAutoIncNotSupportingVersionedDBs { get { return InternalGetString("sAutoIncNotSupportingVersionedDBs"); } }
        public static string sUnableToFindImplementor { get { return InternalGetString("sUnableToFindImplementor"); } }
        /// <summary>
        /// The result is a finished string. Later changes to an object passed in do not alter text
        /// that was already returned.
        /// </summary>
        public static string sCantGetID(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sCantGetID"), param0, param1); }
        public static string sOptimisticLockingFailed(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sOptimisticLockingFailed"), param0); }
        /// <summary>
        /// Each of the three values is rendered with the invariant provider. An int argument of
        /// 1000 in an item with no format string appears as "1000", with no group separator,
        /// whatever the thread culture.
        /// </summary>
        public static string sEnumValueNotInRange(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sEnumValueNotInRange"), param0, param1, param2); }
        public static string sBooleanValueMustBe(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sBooleanValueMustBe"), param0, param1, param2); }
        public static string sInvalidIntegerTVValue(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidIntegerTVValue"), param0); }
        public static string sLeftSideMustBeProperty { get { return InternalGetString("sLeftSideMustBeProperty"); } }
        public static string TypeIsNotAValidForOclOperationAttribute(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("TypeIsNotAValidForOclOperationAttribute"), param0); }
        public static string sNameNotUnique(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNameNotUnique"), param0); }
        public static string sNameNotDefined(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNameNotDefined"), param0); }
        public static string sNameAmbiguous(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNameAmbiguous"), param0, param1); }
        public static string sNoValueForTag(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNoValueForTag"), param0); }
        public static string sCannotCompareNullValues { get { return InternalGetString("sCannotCompareNullValues"); } }
        public static string sCantGetEcoSpaceProvider(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sCantGetEcoSpaceProvider"), param0); }
        public static string sDerivedMemberHasNoDerivation(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDerivedMemberHasNoDerivation"), param0, param1); }
        public static string sDeriveAndSubscribeReturnedNull(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDeriveAndSubscribeReturnedNull"), param0, param1); }
        /// <summary>
        /// A string argument is inserted exactly as given, including leading or trailing
        /// whitespace; nothing here trims or quotes it.
        /// </summary>
        public static string sNotActive(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNotActive"), param0); }
        public static string sPropertyNull(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sPropertyNull"), param0); }
        public static string sNoElementType { get { return InternalGetString("sNoElementType"); } }
        public static string sNoLocator { get { return InternalGetString("sNoLocator"); } }
        public static string sUnknownMember(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownMember"), param0, param1); }
        public static string sUnknownClassifier(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownClassifier"), param0); }
        public static string sClassifierIsNotAClass(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassifierIsNotAClass"), param0); }
        public static string sGetKeyNotValidForUnsavedObjects { get { return InternalGetString("sGetKeyNotValidForUnsavedObjects"); } }
        public static string OclHelpTypeMethod { get { return InternalGetString("OclHelpTypeMethod"); } }
        /// <summary>
        /// Argument formatting ignores the thread culture. Two threads with different cultures that
        /// format the same number through this method get identical digits, and only the looked-up
        /// text could differ between them, depending on GetString.
        /// </summary>
        public static string UnknownKeyType(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("UnknownKeyType"), param0); }
        public static string UnknownIdType(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("UnknownIdType"), param0); }
        public static string sCannotSetElementToValue(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sCannotSetElementToValue"), param0, param1); }
        public static string sArgumentNotICollection { get { return InternalGetString("sArgumentNotICollection"); } }
        public static string sMultipleAssociationsSameName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultipleAssociationsSameName"), param0); }
        public static string sAssociationEndAlreadySet(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAssociationEndAlreadySet"), param0, param1); }
        /// <summary>
        /// Five arguments, the most any member here takes: param0 through param4 fill {0} through
        /// {4}. If the fetched text uses fewer items, the extra values are ignored, because
        /// string.Format does not reject unused arguments.
        /// </summary>
        public static string sBothEndsEmbedded(object param0, object param1, object param2, object param3, object param4) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sBothEndsEmbedded"), param0, param1, param2, param3, param4); }
        public static string sMultiplePacakgesSameName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultiplePacakgesSameName"), param0); }
        public static string sModelNotEcoified { get { return InternalGetString("sModelNotEcoified"); } }
        public static string sClassAlreadyBelongsToPackage(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassAlreadyBelongsToPackage"), param0, param1); }
        public static string sPackageAlreadyBelongsToPackage(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sPackageAlreadyBelongsToPackage"), param0, param1); }
        public static string sAssociationAlreadyBelongsToPackage(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAssociationAlreadyBelongsToPackage"), param0, param1); }
        public static string sMultiplePackageElementsSameName(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultiplePackageElementsSameName"), param0, param1); }
        public static string sMultipleClassFeaturesSameName(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultipleClassFeaturesSameName"), param0, param1); }
        public static string sNotValidOclDerivationOverride(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNotValidOclDerivationOverride"), param0); }
        public static string sInvalidLoopbackIndex(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidLoopbackIndex"), param0, param1, param2, param3); }
        public static string sConflictingLoopbackIndexes(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sConflictingLoopbackIndexes"), param0, param1, param2, param3); }
        /// <summary>
        /// param0 fills {0} here. The four-argument description entry that follows orders its
        /// values by index in the same way.
        /// </summary>
        public static string sAutoMultiplicityConstraintModelName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAutoMultiplicityConstraintModelName"), param0); }
        public static string sAutoMultiplicityConstraintDesc(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAutoMultiplicityConstraintDesc"), param0, param1, param2, param3); }
        public static string sAutoMandatoryConstraintDesc(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAutoMandatoryConstraintDesc"), param0); }
        /// <summary>
        /// Short fragments fetched on their own. A caller that builds a sentence from them must
        /// combine them itself, because nothing here joins them with the formatted descriptions
        /// above.
        /// </summary>
        public static string sAtMost { get { return InternalGetString("sAtMost"); } }
        public static string sAtLeast { get { return InternalGetString("sAtLeast"); } }
        public static string sAssociationEndTypeMismatch(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAssociationEndTypeMismatch"), param0, param1, param2); }
        public static string sInvalidInitialValue(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidInitialValue"), param0, param1, param2); }
        public static string sMultipleParametersSameName(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultipleParametersSameName"), param0, param1); }
        public static string sAssociationEndNotAssociation(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAssociationEndNotAssociation"), param0, param1); }
        public static string sNot2Ends(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNot2Ends"), param0); }
        public static string sLinkInherits(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sLinkInherits"), param0); }
        public static string sMemberNameCollision(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMemberNameCollision"), param0, param1); }
        public static string sMultipleClassesSameName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultipleClassesSameName"), param0); }
        public static string sDerivedAssociationWithLinkClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDerivedAssociationWithLinkClass"), param0, param1); }
        public static string sInheritedStateMachinesMustHaveUniqueNames(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInheritedStateMachinesMustHaveUniqueNames"), param0, param1); }
        /// <summary>
        /// A negative int renders with an ASCII hyphen-minus under the invariant culture, so -5
        /// becomes "-5" whatever minus sign the current culture defines. A char argument is
        /// inserted as that single character.
        /// </summary>
        public static string sTypeNotFound(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTypeNotFound"), param0, param1, param2); }
        public static string sTypeIsNotAValidSimpleType(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTypeIsNotAValidSimpleType"), param0); }
        public static string sInvalidAssociation(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidAssociation"), param0, param1); }
        public static string sIsStateAttributeNotSet(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sIsStateAttributeNotSet"), param0, param1); }
        public static string sStateAttributeNotAnAttributeOnClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sStateAttributeNotAnAttributeOnClass"), param0, param1); }
        public static string sTriggerIsNotAMethodOnClass(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTriggerIsNotAMethodOnClass"), param0, param1); }
        public static string sIsTriggerNotSet(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sIsTriggerNotSet"), param0, param1); }
        public static string sErrorInitializingStateMachine(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sErrorInitializingStateMachine"), param0); }
        public static string sRegionHasMultipleInitialStates(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sRegionHasMultipleInitialStates"), param0); }
        public static string sRegionHasNoInitialState(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sRegionHasNoInitialState"), param0); }
        public static string sNoUnguardedExitStateFromRegionToFinal(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNoUnguardedExitStateFromRegionToFinal"), param0, param1); }
        public static string sTransitionCrossesRegionBoundary(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTransitionCrossesRegionBoundary"), param0, param1); }
        public static string sMultipleUnguardedTransitionsForTrigger(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultipleUnguardedTransitionsForTrigger"), param0, param1); }
        public static string sTransitionsWithAndWithoutTriggers(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTransitionsWithAndWithoutTriggers"), param0); }
        /// <summary>
        /// Each call returns a new string built by string.Format. Two results can be compared by
        /// content with ==, but the same instance should not be expected from separate calls.
        /// </summary>
        public static string sInvalidValueForStateVariable(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidValueForStateVariable"), param0, param1, param2); }
        public static string sNoStateAttributeForRegionContainingState(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNoStateAttributeForRegionContainingState"), param0); }
        public static string sTriggersNotAllowedFromInitialState(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTriggersNotAllowedFromInitialState"), param0, param1); }
        public static string sStatemachineMultipleRegionsSameName(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sStatemachineMultipleRegionsSameName"), param0, param1); }
        public static string sStateMultipleRegionsSameName(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sStateMultipleRegionsSameName"), param0, param1); }
        public static string sMultipleVertextesSameName(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sMultipleVertextesSameName"), param0, param1); }
        public static string sNoMethodInfoFound(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNoMethodInfoFound"), param0, param1); }
        public static string sStringTooLong { get { return InternalGetString("sStringTooLong"); } }
        public static string sTriggerlessTransitionsFormLoopFromState(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTriggerlessTransitionsFormLoopFromState"), param0); }
        public static string sInitializationError(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInitializationError"), param0, param1); }
        public static string sIOclOperationNotImplemented(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sIOclOperationNotImplemented"), param0); }
        public static string sAssociationNotMarkedWithAttribute(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAssociationNotMarkedWithAttribute"), param0); }
        public static string sDuplicateAssociationName(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateAssociationName"), param0, param1); }
        public static string sTypenotAnEcoAssociation(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTypenotAnEcoAssociation"), param0); }
        public static string sInvalidOwnedElementAttribute(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidOwnedElementAttribute"), param0); }
        public static string sTypeNotAnEcoClass(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTypeNotAnEcoClass"), param0); }
        public static string sDuplicateClassName(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateClassName"), param0, param1); }
        public static string sDuplicateUmlElementAttribute(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sDuplicateUmlElementAttribute"), param0); }
        public static string sAssociationEndRefersToUnknownAssociation(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAssociationEndRefersToUnknownAssociation"), param0, param1, param2); }
        public static string sClassRefersToUnknownAssociation(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassRefersToUnknownAssociation"), param0, param1); }
        public static string sAssociationHasNoEnds(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAssociationHasNoEnds"), param0); }
        public static string sClassNotInIncludedPackage(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassNotInIncludedPackage"), param0, param1); }
        public static string sAssociationNotInIncludedPackage(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAssociationNotInIncludedPackage"), param0, param1); }
        public static string sAssociationOnlyHasOneNonnavigableEnd(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAssociationOnlyHasOneNonnavigableEnd"), param0); }
        public static string sInvalidAttributeType(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidAttributeType"), param0, param1, param2); }
        public static string sInvalidAttributeTypeDomainClass(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidAttributeTypeDomainClass"), param0, param1, param2); }
        public static string UnknownTypeOfOtherEnd(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("UnknownTypeOfOtherEnd"), param0, param1, param2); }
        public static string sOwnedElementWithNoUmlElementAttribute(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sOwnedElementWithNoUmlElementAttribute"), param0, param1); }
        public static string sSourceIsNotAVertex(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sSourceIsNotAVertex"), param0, param1); }
        public static string sTargetIsNotAVertex(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sTargetIsNotAVertex"), param0, param1); }
        public static string sErrorBuildingStateMachineFromTransportFormat(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sErrorBuildingStateMachineFromTransportFormat"), param0); }
        /// <summary>
        /// Format specifiers in the fetched text are honoured here. An int formatted as {0:D3} is
        /// zero-padded, so 7 becomes "007".
        /// </summary>
        public static string sWrongParamCount(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sWrongParamCount"), param0, param1, param2); }
        public static string sInvalidParamType(object param0, object param1, object param2, object param3, object param4) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sInvalidParamType"), param0, param1, param2, param3, param4); }
        public static string sUnknownStateName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownStateName"), param0); }
        public static string sUnknownRegionName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownRegionName"), param0); }
        public static string sUnknownTriggerName(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sUnknownTriggerName"), param0); }
        public static string sAmbiguousTransitionsForTrigger(object param0, object param1, object param2, object param3) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sAmbiguousTransitionsForTrigger"), param0, param1, param2, param3); }
        public static string sNoValidInitialTransition(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNoValidInitialTransition"), param0, param1); }
        public static string sNoTransition(object param0, object param1, object param2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sNoTransition"), param0, param1, param2); }
        /// <summary>
        /// Fetched again on each access, like every property. A caller holding the returned string
        /// keeps that value even if a later lookup would yield different text.
        /// </summary>
        public static string sInternalIDFromOtherEcoSpace { get { return InternalGetString("sInternalIDFromOtherEcoSpace"); } }
        public static string sClassIsAbstract(object param0) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sClassIsAbstract"), param0); }
        /// <summary>
        /// A new entry follows the same shape: a member that forwards its own literal key to
        /// InternalGetString. Use a property when the text has no placeholders, or a method with
        /// one object parameter for each format item the text uses, formatted with the invariant
        /// culture. The key has to be one that GetString can resolve for this class's Type.
        /// </summary>
        public static string sRootStateAttributeAllowsNull(object param0, object param1) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, InternalGetString("sRootStateAttributeAllowsNull"), param0, param1); }
    }
}
