/*
 * Holds the settings shared by every kind of user action read from an action definition: display
 * name, keyboard shortcut and modifier flags, expressions to execute and to enable, menu
 * placement, and references to a view model or report to bring up. Setters are internal, so the
 * values are filled in within this assembly by ActionsRTCreator while parsing and later adjusted
 * by ActionsRuntime, and outside code can only read them. Presentation is the only property with
 * logic: a placeholder value makes it return Name instead.
 */
namespace Eco.Actions.Runtime
{
	using Eco.Services;
	using Eco.UmlRt;
	using Eco.ObjectRepresentation;
	using Eco.ViewModel.Runtime;

	/// <summary>
	/// Base for GlobalActionRuntime, ContextActionRuntime and ClassActionRuntime; the parser fills
	/// these shared fields the same way whatever the subclass.
	/// </summary>
	public class AbstractActionRuntime
	{
		#region Properties
		/// <summary>
		/// Raw presentation text as read, which may be the placeholder that Presentation swaps for
		/// Name.
		/// </summary>
		private string _Presentation;
		
		private string _Name_DEC;
		public string Name {	
			get
			{
				return _Name_DEC;
			}
			
			internal set
			{
				_Name_DEC = value;
			}
		}
		
		private bool _ShortcutKeyModifierWindows_DEC;
		public bool ShortcutKeyModifierWindows {	
			get
			{
				return _ShortcutKeyModifierWindows_DEC;
			}
			
			internal set
			{
				_ShortcutKeyModifierWindows_DEC = value;
			}
		}
		
		private string _ShortcutKey_DEC;
		public string ShortcutKey {	
			get
			{
				return _ShortcutKey_DEC;
			}
			
			internal set
			{
				_ShortcutKey_DEC = value;
			}
		}
		
		private string _ExecuteExpression_DEC;
		public string ExecuteExpression {	
			get
			{
				return _ExecuteExpression_DEC;
			}
			
			internal set
			{
				_ExecuteExpression_DEC = value;
			}
		}
		
		/// <summary>
		/// Returns Name when the stored text is exactly "&lt;Name&gt;" (case-sensitive), so the
		/// label follows the action's name; e.g. Name "Save" with Presentation "&lt;Name&gt;"
		/// yields "Save", while "Save all" is returned as is.
		/// </summary>
		public string Presentation {	
			get
			{
				if (_Presentation == "<Name>")
					return Name;
				else
					return _Presentation;
			}
			internal set
			{	
				_Presentation = value;
			}
		}
		
		private string _EnableExpression_DEC;
		public string EnableExpression {	
			get
			{
				return _EnableExpression_DEC;
			}
			
			internal set
			{
				_EnableExpression_DEC = value;
			}
		}
		
		private string _DividerGroupTagSortKey_DEC;
		public string DividerGroupTagSortKey {	
			get
			{
				return _DividerGroupTagSortKey_DEC;
			}
			
			internal set
			{
				_DividerGroupTagSortKey_DEC = value;
			}
		}
		
		private string _Id_DEC;
		public string Id {	
			get
			{
				return _Id_DEC;
			}
			
			internal set
			{
				_Id_DEC = value;
			}
		}
		
		private bool _ShortcutKeyModifierControl_DEC;
		public bool ShortcutKeyModifierControl {	
			get
			{
				return _ShortcutKeyModifierControl_DEC;
			}
			
			internal set
			{
				_ShortcutKeyModifierControl_DEC = value;
			}
		}
		
		/// <summary>
		/// Stays null when the definition has no ViewModelRootObjectExpression attribute, because
		/// the parser only sets it when present.
		/// </summary>
		private string _ViewModelRootObjectExpression_DEC;
		public string ViewModelRootObjectExpression {	
			get
			{
				return _ViewModelRootObjectExpression_DEC;
			}
			
			internal set
			{
				_ViewModelRootObjectExpression_DEC = value;
			}
		}
		
		/// <summary>
		/// Starts as the SubMenuGroup attribute text; ActionsRuntime overwrites it and
		/// SubMenuGroupSortKey with the referenced menu group's Name and SortKey when
		/// MenuGroup_Identity resolves.
		/// </summary>
		private string _SubMenuGroup_DEC;
		public string SubMenuGroup {	
			get
			{
				return _SubMenuGroup_DEC;
			}
			
			internal set
			{
				_SubMenuGroup_DEC = value;
			}
		}
		
		private string _DividerGroupTag_DEC;
		public string DividerGroupTag {	
			get
			{
				return _DividerGroupTag_DEC;
			}
			
			internal set
			{
				_DividerGroupTag_DEC = value;
			}
		}
		
		private bool _ShortcutKeyModifierAlt_DEC;
		public bool ShortcutKeyModifierAlt {	
			get
			{
				return _ShortcutKeyModifierAlt_DEC;
			}
			
			internal set
			{
				_ShortcutKeyModifierAlt_DEC = value;
			}
		}
		
		private string _SubMenuGroupSortKey_DEC;
		public string SubMenuGroupSortKey {	
			get
			{
				return _SubMenuGroupSortKey_DEC;
			}
			
			internal set
			{
				_SubMenuGroupSortKey_DEC = value;
			}
		}
		
		private bool _ShortcutKeyModifierShift_DEC;
		public bool ShortcutKeyModifierShift {	
			get
			{
				return _ShortcutKeyModifierShift_DEC;
			}
			
			internal set
			{
				_ShortcutKeyModifierShift_DEC = value;
			}
		}
		
		/// <summary>
		/// This and BringUpViewModel_Name stay null unless the definition nests a Span under
		/// BringUpViewModel; the report pair below works the same way with a Report element.
		/// </summary>
		private string _BringUpViewModel_Identity_DEC;
		public string BringUpViewModel_Identity {	
			get
			{
				return _BringUpViewModel_Identity_DEC;
			}
			
			internal set
			{
				_BringUpViewModel_Identity_DEC = value;
			}
		}
		
		private string _BringUpViewModel_Name_DEC;
		public string BringUpViewModel_Name {	
			get
			{
				return _BringUpViewModel_Name_DEC;
			}
			
			internal set
			{
				_BringUpViewModel_Name_DEC = value;
			}
		}
		
		private string _BringUpReport_Identity_DEC;
		public string BringUpReport_Identity {	
			get
			{
				return _BringUpReport_Identity_DEC;
			}
			
			internal set
			{
				_BringUpReport_Identity_DEC = value;
			}
		}
		
		private string _BringUpReport_Name_DEC;
		public string BringUpReport_Name {	
			get
			{
				return _BringUpReport_Name_DEC;
			}
			
			internal set
			{
				_BringUpReport_Name_DEC = value;
			}
		}
		
		private ITaggedValueCollection _TaggedValues_DEC;
		public ITaggedValueCollection TaggedValues {	
			get
			{
				return _TaggedValues_DEC;
			}
			
			internal set
			{
				_TaggedValues_DEC = value;
			}
		}
		
		/// <summary>
		/// Set, with the next two properties, only when the ViewModelIsModal attribute exists;
		/// otherwise all three keep their defaults.
		/// </summary>
		private bool _ViewModelIsModal_DEC;
		public bool ViewModelIsModal {	
			get
			{
				return _ViewModelIsModal_DEC;
			}
			
			internal set
			{
				_ViewModelIsModal_DEC = value;
			}
		}
		
		private string _ViewModelExecuteExpressionAfterModalOk_DEC;
		public string ViewModelExecuteExpressionAfterModalOk {	
			get
			{
				return _ViewModelExecuteExpressionAfterModalOk_DEC;
			}
			
			internal set
			{
				_ViewModelExecuteExpressionAfterModalOk_DEC = value;
			}
		}
		
		/// <summary>
		/// Keeps the enum's default value if the attribute text matches none of save, refresh,
		/// undo, redo, exit or none.
		/// </summary>
		private ExecuteFrameworkRuntimeActionRT _ExecuteFrameworkRuntimeAction_DEC;
		public ExecuteFrameworkRuntimeActionRT ExecuteFrameworkRuntimeAction {	
			get
			{
				return _ExecuteFrameworkRuntimeAction_DEC;
			}
			
			internal set
			{
				_ExecuteFrameworkRuntimeAction_DEC = value;
			}
		}
		
		/// <summary>
		/// Id of a group in ActionsRuntime.MenuGroups; null when no nested MenuGroup reference was
		/// given, so the raw SubMenuGroup text is kept.
		/// </summary>
		private string _MenuGroup_Identity_DEC;
		public string MenuGroup_Identity {	
			get
			{
				return _MenuGroup_Identity_DEC;
			}
			
			internal set
			{
				_MenuGroup_Identity_DEC = value;
			}
		}
		
		#endregion Properties
		
	}
}
