/*
 * Turns resource keys into display and error text for the handles code: each public member passes
 * a fixed key, identical to its own name, to InternalGetString, which hands it with this class's
 * Type to the StringResources.GetString helper. Members without parameters are read-only static
 * properties that return the looked-up text as it is. Members with parameters use the looked-up
 * text as a composite format pattern for string.Format with the invariant culture, filling
 * placeholders {0}, {1} and so on from the arguments in order. No state is kept here, and no call
 * order is needed.
 */
namespace Eco.Handles {
  using System.Resources;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;

  using Eco.Globalization;

  /// <summary>
  /// This only tells code analysis to skip its rule on type names that match namespace names for
  /// this type; it has no effect at run time.
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Scope = "type", Target = "Eco.Handles.HandlesStringRes")]
  public sealed class HandlesStringRes : StringResources {
    /// <summary>
    /// This is the single path to the lookup for every member below: it passes this class's Type
    /// together with the key, so a change here affects all of them at once. Being internal, it is
    /// reachable only from the same assembly; other code goes through the public wrappers.
    /// </summary>
    internal static string InternalGetString(string key) {
      return StringResources.GetString(typeof(HandlesStringRes), key);
    }

    /// <summary>
    /// No field in this class keeps the looked-up text, so each read of this property, like every
    /// other here, repeats the GetString call.
    /// </summary>
    public static string sCircularReference {
      get {
        return InternalGetString("sCircularReference");
      }
    }
    
    /// <summary>
    /// The looked-up text serves as a format pattern with one argument, and string.Format writes a
    /// null param0 as an empty string. Example: a pattern containing "{0}" with param0 = "Customer"
    /// puts "Customer" in that spot.
    /// </summary>
    public static string sNameNotUnique(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sNameNotUnique"), param0);
    }

    /// <summary>
    /// The key is a string literal, so renaming the property does not rename the key, and a
    /// mistyped literal still compiles and fails only when the lookup runs. Keys here need not
    /// start with "s".
    /// </summary>
    public static string ComponentCategoryHandles {
      get {
        return InternalGetString("ComponentCategoryHandles");
      }
    }
    
    public static string ComponentCategoryPersistence {
      get {
        return InternalGetString("ComponentCategoryPersistence");
      }
    }
    
    /// <summary>
    /// Because CultureInfo.InvariantCulture is passed, a number or date given as param0 is written
    /// the same way whatever culture the process runs under. For example, 1234.5 becomes "1234.5"
    /// and never "1234,5".
    /// </summary>
    public static string sInvalidName(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sInvalidName"), param0);
    }
    
    public static string sPropertyPersistenceMapper {
      get {
        return InternalGetString("sPropertyPersistenceMapper");
      }
    }
    
    public static string sPropertyDefaultLinkFetchStrategy {
      get {
        return InternalGetString("sPropertyDefaultLinkFetchStrategy");
      }
    }
    
    public static string sPropertyOptimisticLocking {
      get {
        return InternalGetString("sPropertyOptimisticLocking");
      }
    }
    
    public static string sPropertyUpdateWholeObjects {
      get {
        return InternalGetString("sPropertyUpdateWholeObjects");
      }
    }
    
    /// <summary>
    /// Text from members without parameters never passes through string.Format, so braces in the
    /// resource text come out as written. In the members with parameters a literal brace must be
    /// doubled as {{ or }}, or string.Format throws a FormatException.
    /// </summary>
    public static string sDeactivatingWithDirtyObjects {
      get {
        return InternalGetString("sDeactivatingWithDirtyObjects");
      }
    }

    public static string PropertyEnforceStringLength {
      get {
        return InternalGetString("PropertyEnforceStringLength");
      }
    }

    public static string sDeserializingActive {
      get {
        return InternalGetString("sDeserializingActive");
      }
    }

    public static string PropertyAllowDeactivateDirty {
      get {
        return InternalGetString("PropertyAllowDeactivateDirty");
      }
    }

    public static string CantChangePMapperOnActiveSystem {
      get {
        return InternalGetString("CantChangePMapperOnActiveSystem");
      }
    }

    public static string DeserializationStreamEmpty {
      get {
        return InternalGetString("DeserializationStreamEmpty");
      }
    }

    public static string DeserializationEndOfStream {
      get {
        return InternalGetString("DeserializationEndOfStream");
      }
    }

    public static string DeserializationNoEcoSpace {
      get {
        return InternalGetString("DeserializationNoEcoSpace");
      }
    }
    
    /// <summary>
    /// Two arguments fill {0} and {1} in that order, and the resource text decides where each
    /// appears, so swapping param0 and param1 at a call site changes the message without any
    /// compile error.
    /// </summary>
    public static string DeserializationIncompatibleVersions(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("DeserializationIncompatibleVersions"), param0, param1);
    }
    
    public static string DeserializationIncompatibleModels(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("DeserializationIncompatibleModels"), param0, param1);
    }
    
    public static string DeserializationError(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("DeserializationError"), param0);
    }
    
    /// <summary>
    /// An int passed as param0 is boxed to object and formatted with the invariant culture's
    /// defaults. For example, 5000 gives "5000" with no group separator, unless the pattern asks
    /// for one with {0:N0}, which gives "5,000".
    /// </summary>
    public static string ClassLimitReached(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("ClassLimitReached"), param0);
    }

    /// <summary>
    /// If the resource text refers to a placeholder index beyond the arguments supplied, such as
    /// {2} where only two are passed, string.Format throws a FormatException. Unused arguments, by
    /// contrast, are silently ignored.
    /// </summary>
    public static string sTypeMismatchInHandle(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sTypeMismatchInHandle"), param0, param1);
    }
    
    public static string sStaticTypeNotMatching(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sStaticTypeNotMatching"), param0, param1);
    }
    
    public static string sPropertyColumns {
      get {
        return InternalGetString("sPropertyColumns");
      }
    }
    
    public static string sPropertyDeriveValue {
      get {
        return InternalGetString("sPropertyDeriveValue");
      }
    }
    
    public static string sPropertyReverseDeriveValue {
      get {
        return InternalGetString("sPropertyReverseDeriveValue");
      }
    }
    
    public static string sPropertyEnabled {
      get {
        return InternalGetString("sPropertyEnabled");
      }
    }
    
    public static string sPropertyVariables {
      get {
        return InternalGetString("sPropertyVariables");
      }
    }
    
    public static string sPropertyAddDefaultProperties {
      get {
        return InternalGetString("sPropertyAddDefaultProperties");
      }
    }
    
    public static string sNullRowMode {
      get {
        return InternalGetString("sNullRowMode");
      }
    }
    
    public static string sPropertyAddDefaultNestings {
      get {
        return InternalGetString("sPropertyAddDefaultNestings");
      }
    }
    
    public static string sPropertyAddExternalId {
      get {
        return InternalGetString("sPropertyAddExternalId");
      }
    }
    
    public static string sPropertyNestings {
      get {
        return InternalGetString("sPropertyNestings");
      }
    }
    
    public static string sPropertyMemberVisibility {
      get {
        return InternalGetString("sPropertyMemberVisibility");
      }
    }
    
    public static string sPropertyAddSelfColumn {
      get {
        return InternalGetString("sPropertyAddSelfColumn");
      }
    }
    
    public static string sPropertyFilterMode {
      get {
        return InternalGetString("sPropertyFilterMode");
      }
    }
    
    public static string sPropertyAllowNew {
      get {
        return InternalGetString("sPropertyAllowNew");
      }
    }
    
    public static string sPropertySupportSorting {
      get {
        return InternalGetString("sPropertySupportSorting");
      }
    }
    
    public static string sPropertyFilter {
      get {
        return InternalGetString("sPropertyFilter");
      }
    }
    
    public static string HandleHasNoPropertyNamedSo(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("HandleHasNoPropertyNamedSo"), param0);
    }
    
    /// <summary>
    /// With ints as arguments, for example param0 = 7 and param1 = 3, the pattern's {0} and {1}
    /// become "7" and "3". A negative value uses the invariant minus sign, so -1 gives "-1".
    /// </summary>
    public static string ParameterRowIsOutOfRange(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("ParameterRowIsOutOfRange"), param0, param1);
    }
    
    public static string sPropertyColumnName {
      get {
        return InternalGetString("sPropertyColumnName");
      }
    }
    
    public static string sPropertyIsReadOnly {
      get {
        return InternalGetString("sPropertyIsReadOnly");
      }
    }
    
    public static string sPropertyAsExternalId {
      get {
        return InternalGetString("sPropertyAsExternalId");
      }
    }
    
    public static string sPropertyNesting {
      get {
        return InternalGetString("sPropertyNesting");
      }
    }
    
    public static string sPropertyNested {
      get {
        return InternalGetString("sPropertyNested");
      }
    }
    
    public static string sPropertyDerivationExpression {
      get {
        return InternalGetString("sPropertyDerivationExpression");
      }
    }
    
    public static string sPropertyNullElementRepresentation {
      get {
        return InternalGetString("sPropertyNullElementRepresentation");
      }
    }
    
    public static string sPropertyTypeName {
      get {
        return InternalGetString("sPropertyTypeName");
      }
    }
    
    public static string sVariableRoot {
      get {
        return InternalGetString("sVariableRoot");
      }
    }
    
    public static string sNotConnected {
      get {
        return InternalGetString("sNotConnected");
      }
    }
    
    public static string sNotATypeSystemProvider(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sNotATypeSystemProvider"), param0);
    }
    
    public static string sGetTypeSystemServiceMissing(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sGetTypeSystemServiceMissing"), param0);
    }
    
    public static string sTypeSystemProblems {
      get {
        return InternalGetString("sTypeSystemProblems");
      }
    }
    
    public static string sPropertyStaticValueTypeName {
      get {
        return InternalGetString("sPropertyStaticValueTypeName");
      }
    }
    
    public static string sPropertyEcoSpaceTypeName {
      get {
        return InternalGetString("sPropertyEcoSpaceTypeName");
      }
    }
    
    /// <summary>
    /// If a System.Type is passed, string.Format calls its ToString, which gives the full type name
    /// including its namespace; other objects supply whatever their own ToString returns.
    /// </summary>
    public static string UnknownTypeName(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("UnknownTypeName"), param0);
    }
    
    public static string sHandleHasNoStaticValueTypeName {
      get {
        return InternalGetString("sHandleHasNoStaticValueTypeName");
      }
    }
    
    public static string sHandleHasNoEcoSpaceTypeName {
      get {
        return InternalGetString("sHandleHasNoEcoSpaceTypeName");
      }
    }
    
    public static string sUnableToResolveEcoSpaceTypeName(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sUnableToResolveEcoSpaceTypeName"), param0);
    }
    
    public static string sHandleHasNoEcoSpace {
      get {
        return InternalGetString("sHandleHasNoEcoSpace");
      }
    }
    
    public static string sPropertyExpression {
      get {
        return InternalGetString("sPropertyExpression");
      }
    }
    
    public static string sPropertyInitialValues {
      get {
        return InternalGetString("sPropertyInitialValues");
      }
    }
    
    public static string sPropertyMaxAnswers {
      get {
        return InternalGetString("sPropertyMaxAnswers");
      }
    }
    
    public static string sPropertyOffset {
      get {
        return InternalGetString("sPropertyOffset");
      }
    }
    
    public static string sOclPSHandleNotConnected {
      get {
        return InternalGetString("sOclPSHandleNotConnected");
      }
    }
    
    public static string sOclPSHandleUnableToFindService {
      get {
        return InternalGetString("sOclPSHandleUnableToFindService");
      }
    }
    
    public static string sPropertyVariableName {
      get {
        return InternalGetString("sPropertyVariableName");
      }
    }

    public static string sPropertyElementHandle {
      get {
      return InternalGetString("sPropertyElementHandle");
      }
    }
    
    public static string sPropertyOclVariableCollection {
      get {
        return InternalGetString("sPropertyOclVariableCollection");
      }
    }
    
    public static string sEcoSpaceNotSet {
      get {
        return InternalGetString("sEcoSpaceNotSet");
      }
    }
    
    public static string sTypeOfValueUnknown {
      get {
        return InternalGetString("sTypeOfValueUnknown");
      }
    }
    
    public static string sElementBelongsToAnotherEcoSpace {
      get {
        return InternalGetString("sElementBelongsToAnotherEcoSpace");
      }
    }

    public static string sPropertyRootHandle {
      get {
        return InternalGetString("sPropertyRootHandle");
      }
    }
    
    public static string HandleNotEnabled {
      get {
        return InternalGetString("HandleNotEnabled");
      }
    }
    
    public static string sPropertyAddRootVariables {
      get {
        return InternalGetString("sPropertyAddRootVariables");
      }
    }
    
    /// <summary>
    /// Like the other members without parameters, this is a property and not a const. It cannot be
    /// used as an attribute argument, a case label or a const initializer, so code that needs this
    /// text must read it at run time.
    /// </summary>
    public static string sCategoryPresentation {
      get {
        return InternalGetString("sCategoryPresentation");
      }
    }
    
    public static string sCategoryPersistence {
      get {
        return InternalGetString("sCategoryPersistence");
      }
    }
    
    public static string sCategoryOCL {
      get {
        return InternalGetString("sCategoryOCL");
      }
    }
    
    public static string sCategoryConnections {
      get {
        return InternalGetString("sCategoryConnections");
      }
    }
    
    public static string sCategoryTypes {
      get {
        return InternalGetString("sCategoryTypes");
      }
    }
    
    public static string sCategoryBinding {
      get {
        return InternalGetString("sCategoryBinding");
      }
    }
    
    public static string sCategoryNesting {
      get {
        return InternalGetString("sCategoryNesting");
      }
    }
    
    public static string sCategoryDerivation {
      get {
        return InternalGetString("sCategoryDerivation");
      }
    }
    
    public static string sCategoryBehaviour {
      get {
        return InternalGetString("sCategoryBehaviour");
      }
    }

    public static string sDescriptorIsNotAProperty {
      get {
        return InternalGetString("sDescriptorIsNotAProperty");
      }
    }
    
    public static string sOwnerNotSet {
      get {
        return InternalGetString("sOwnerNotSet");
      }
    }
    
    public static string sRootContextNotSet {
      get {
        return InternalGetString("sRootContextNotSet");
      }
    }
    
    public static string sNoObjectsInParameter {
      get {
        return InternalGetString("sNoObjectsInParameter");
      }
    }
    
    public static string sClassNotVersioned(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sClassNotVersioned"), param0);
    }
    
    public static string sNoMemberWithName(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sNoMemberWithName"), param0);
    }
    
    public static string sInternalIDFromOtherEcoSpace {
      get {
        return InternalGetString("sInternalIDFromOtherEcoSpace");
      }
    }
    
    public static string sInvalidClassId(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sInvalidClassId"), param0);
    }
    
    public static string sClassIsAbstract(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sClassIsAbstract"), param0);
    }
    
    public static string sClassHasNoModelId(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sClassHasNoModelId"), param0);
    }
    
    public static string sObjectIsDirtyOrTransient {
      get {
        return InternalGetString("sObjectIsDirtyOrTransient");
      }
    }
    
    public static string sObjectIsTransient {
      get {
        return InternalGetString("sObjectIsTransient");
      }
    }
    
    public static string sMemberIsDerived {
      get {
        return InternalGetString("sMemberIsDerived");
      }
    }
    
    public static string sNoPersistenceControllerAvailable {
      get {
        return InternalGetString("sNoPersistenceControllerAvailable");
      }
    }
    
    public static string sListContainsNullLocator {
      get {
        return InternalGetString("sListContainsNullLocator");
      }
    }
    
    public static string sCantUpdateTransientObject {
      get {
        return InternalGetString("sCantUpdateTransientObject");
      }
    }
    
    public static string sForeignObjectsInUpdateDatabase {
      get {
        return InternalGetString("sForeignObjectsInUpdateDatabase");
      }
    }
    
    public static string sCantAccessVersionInfoWithoutAPersistenceMapper {
      get {
        return InternalGetString("sCantAccessVersionInfoWithoutAPersistenceMapper");
      }
    }
    
    public static string sSupportsSyncIsNotEnabled {
      get {
        return InternalGetString("sSupportsSyncIsNotEnabled");
      }
    }
    
    public static string sNoRuntimeLicense {
      get {
        return InternalGetString("sNoRuntimeLicense");
      }
    }
    
    public static string sWrongIDE {
      get {
        return InternalGetString("sWrongIDE");
      }
    }
    
    public static string sWrongIDEShort {
      get {
        return InternalGetString("sWrongIDEShort");
      }
    }
    
    public static string sNoLicense {
      get {
        return InternalGetString("sNoLicense");
      }
    }

    /// <summary>
    /// Each call returns a newly formatted string. If the lookup ever gave null, string.Format
    /// would throw ArgumentNullException, because it rejects a null format.
    /// </summary>
    public static string sTrialLicense(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sTrialLicense"), param0);
    }
    
    public static string sFreeVersion(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sFreeVersion"), param0);
    }
    
    public static string sExpired {
      get {
        return InternalGetString("sExpired");
      }
    }
    
    public static string sLicensedForDifferentIDE {
      get {
        return InternalGetString("sLicensedForDifferentIDE");
      }
    }
    
    public static string s4pack {
      get {
        return InternalGetString("s4pack");
      }
    }
    
    public static string s8pack {
      get {
        return InternalGetString("s8pack");
      }
    }
    
    public static string sSiteLicense {
      get {
        return InternalGetString("sSiteLicense");
      }
    }
    
    public static string sSingleUserLicense {
      get {
        return InternalGetString("sSingleUserLicense");
      }
    }
    
    public static string sNotLicensed {
      get {
        return InternalGetString("sNotLicensed");
      }
    }
    
    public static string sLicenseHasExpired {
      get {
        return InternalGetString("sLicenseHasExpired");
      }
    }
    
    public static string sExpiredShort {
      get {
        return InternalGetString("sExpiredShort");
      }
    }
    
    public static string LicenseStatus {
      get {
        return InternalGetString("LicenseStatus");
      }
    }
    
    public static string sListIsReadOnly {
      get {
        return InternalGetString("sListIsReadOnly");
      }
    }
    
    public static string sCannotSetAssociationEndDirectly {
      get {
        return InternalGetString("sCannotSetAssociationEndDirectly");
      }
    }
    
    public static string sCannotSetOrderNo_NotAReference {
      get {
        return InternalGetString("sCannotSetOrderNo_NotAReference");
      }
    }
    
    public static string sMultiLinksNotModifiableInICache {
      get {
        return InternalGetString("sMultiLinksNotModifiableInICache");
      }
    }
    
    public static string sCannotSetLinkObjectReference {
      get {
        return InternalGetString("sCannotSetLinkObjectReference");
      }
    }
    
    public static string sCannotLinkLinkedSingleLink {
      get {
        return InternalGetString("sCannotLinkLinkedSingleLink");
      }
    }
    
    public static string sCannotLinkAssignedSingleLink {
      get {
        return InternalGetString("sCannotLinkAssignedSingleLink");
      }
    }
    
    public static string sCannotSetOrderNumOnUnassignedLink {
      get {
        return InternalGetString("sCannotSetOrderNumOnUnassignedLink");
      }
    }
    
    public static string sCannotSetValueOfNonembeddedLinkInCache {
      get {
        return InternalGetString("sCannotSetValueOfNonembeddedLinkInCache");
      }
    }
    
    public static string sCacheContentMismatch {
      get {
        return InternalGetString("sCacheContentMismatch");
      }
    }
    
    public static string sObjectNotDestroyable {
      get {
        return InternalGetString("sObjectNotDestroyable");
      }
    }
    
    /// <summary>
    /// The key literal matches the member name exactly as written, and that match is what ties this
    /// wrapper to its resource entry; changing either one alone breaks the lookup.
    /// </summary>
    public static string sCantInstansiateAbstract(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sCantInstansiateAbstract"), param0);
    }
    
    /// <summary>
    /// Four arguments are more than string.Format's fixed-arity overloads take, so this call binds
    /// to the params object[] overload and builds an array on each call. The pattern may use {0} to
    /// {3}.
    /// </summary>
    public static string sIncompatibleAssignment(object param0, object param1, object param2, object param3) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sIncompatibleAssignment"), param0, param1, param2, param3);
    }
    
    public static string ComponentCategoryValvoTix {
      get {
        return InternalGetString("ComponentCategoryValvoTix");
      }
    }
    
    public static string sPropertyFileName {
      get {
        return InternalGetString("sPropertyFileName");
      }
    }
    
    public static string sPropertyCacheData {
      get {
        return InternalGetString("sPropertyCacheData");
      }
    }
    
    public static string sWrongPMapperReturned {
      get {
        return InternalGetString("sWrongPMapperReturned");
      }
    }
    
    public static string sObjectNotFoundInFile {
      get {
        return InternalGetString("sObjectNotFoundInFile");
      }
    }
    
    public static string sPersistenceHandleIsActive {
      get {
        return InternalGetString("sPersistenceHandleIsActive");
      }
    }
    
    public static string sInconsistentUmlRtModel {
      get {
        return InternalGetString("sInconsistentUmlRtModel");
      }
    }
    
    public static string sFileIsInconsistent {
      get {
        return InternalGetString("sFileIsInconsistent");
      }
    }
    
    public static string sFileWrittenSinceLastAccess {
      get {
        return InternalGetString("sFileWrittenSinceLastAccess");
      }
    }
    
    public static string sPreconditionsNotAllowed {
      get {
        return InternalGetString("sPreconditionsNotAllowed");
      }
    }
    
    public static string sUnsupportedCondition(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sUnsupportedCondition"), param0);
    }
    
    public static string sPropertySyncHandler {
      get {
        return InternalGetString("sPropertySyncHandler");
      }
    }
    
    public static string sSyncNotActive {
      get {
        return InternalGetString("sSyncNotActive");
      }
    }
    
    public static string sFailedToLoadXmlFile(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("sFailedToLoadXmlFile"), param0, param1);
    }
    
    public static string UnknownAutoincKey {
      get {
        return InternalGetString("UnknownAutoincKey");
      }
    }
    
    public static string sHelpSetFilename {
      get {
        return InternalGetString("sHelpSetFilename");
      }
    }
    
    public static string sSpecifyXmlFile {
      get {
        return InternalGetString("sSpecifyXmlFile");
      }
    }
    
    public static string sXmlFileFilter {
      get {
        return InternalGetString("sXmlFileFilter");
      }
    }
    
    public static string FilenameNotSet(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("FilenameNotSet"), param0, param1);
    }
    
    /// <summary>
    /// This is the only member here that takes five arguments, filling {0} through {4}. Like the
    /// other members with four or more arguments, it goes through the params array overload.
    /// </summary>
    public static string UnableToHandleAttribute(object param0, object param1, object param2, object param3, object param4) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("UnableToHandleAttribute"), param0, param1, param2, param3, param4);
    }
    
    public static string InvalidAssociatedType(object param0, object param1, object param2, object param3) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("InvalidAssociatedType"), param0, param1, param2, param3);
    }
    
    public static string UnknownAssociatedType(object param0, object param1, object param2) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("UnknownAssociatedType"), param0, param1, param2);
    }
    
    public static string UnknownAttribute(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("UnknownAttribute"), param0, param1);
    }
    
    public static string UnknownLink(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("UnknownLink"), param0, param1);
    }
    
    public static string ObjectWithNoId(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("ObjectWithNoId"), param0);
    }
    
    public static string UnknownClass(object param0) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("UnknownClass"), param0);
    }
    
    public static string XmlDocumentContainsNoDatablock {
      get {
        return InternalGetString("XmlDocumentContainsNoDatablock");
      }
    }
    
    public static string FailedCodederivedMember(object param0, object param1, object param2, object param3) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("FailedCodederivedMember"), param0, param1, param2, param3);
    }
    
    public static string RecursivelyDerivedMember(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("RecursivelyDerivedMember"), param0, param1);
    }
    
    /// <summary>
    /// This member has the same two-argument shape as TriedToInsertNullIntoMultilink below; the two
    /// differ only in key, so each message's wording lives only in its resource entry.
    /// </summary>
    public static string TriedToAddNullToMultilink(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("TriedToAddNullToMultilink"), param0, param1);
    }
    
    public static string TriedToInsertNullIntoMultilink(object param0, object param1) {
      return string.Format(CultureInfo.InvariantCulture, InternalGetString("TriedToInsertNullIntoMultilink"), param0, param1);
    }
  }
}
