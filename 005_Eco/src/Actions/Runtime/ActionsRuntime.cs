/*
 * Holds the parsed actions by kind, the menu groups keyed by Id, and an index of all actions by
 * Id. The index and the menu group names on actions are derived data: FixUpAfterLoad rebuilds them
 * and has to run again after the lists or groups change, which Merge does itself.
 */
namespace Eco.Actions.Runtime
{
	using System.Collections.Generic;
	
	using Eco.Services;
	using Eco.UmlRt;
	using Eco.ObjectRepresentation;
	using Eco.ViewModel.Runtime;

	public class ActionsRuntime
	{
		#region Properties
		
		private List<GlobalActionRuntime> _GlobalActions = new List<GlobalActionRuntime>();
		public List<GlobalActionRuntime> GlobalActions
		{
			get
			{
				return _GlobalActions;
			}
		}
		
		private List<ContextActionRuntime> _ContextActions = new List<ContextActionRuntime>();
		public List<ContextActionRuntime> ContextActions
		{
			get
			{
				return _ContextActions;
			}
		}
		
		private List<ClassActionRuntime> _ClassActions = new List<ClassActionRuntime>();
		public List<ClassActionRuntime> ClassActions
		{
			get
			{
				return _ClassActions;
			}
		}
		
		
		private Dictionary<string, MenuGroupRuntime> _MenuGroups = new Dictionary<string, MenuGroupRuntime>();
		public Dictionary<string, MenuGroupRuntime> MenuGroups
		{
			get
			{
				return _MenuGroups;
			}
		}
		
		/// <summary>
		/// Derived data, filled only by FixUpAfterLoad and cleared at its start.
		/// </summary>
		private Dictionary<string, AbstractActionRuntime> _AllActionsByIdentity = new Dictionary<string, AbstractActionRuntime>();
		public Dictionary<string, AbstractActionRuntime> AllActionsByIdentity
		{
			get
			{
				return _AllActionsByIdentity;
			}
		}
		
		#endregion Properties
		
		#region Methods for Later Use
		/// <summary>
		/// Lists are walked global, then context, then class, so when two actions share an Id the
		/// index keeps the first met; e.g. a global and a class action both with Id "a" leave the
		/// global one under "a".
		/// </summary>
		internal void FixUpAfterLoad()
		{
			_AllActionsByIdentity.Clear();
			
			foreach (GlobalActionRuntime aa in GlobalActions)
			{
				ResolveMenuGroupForOneAction(aa);
				if (!_AllActionsByIdentity.ContainsKey(aa.Id))
					_AllActionsByIdentity.Add(aa.Id, aa);
			}
			foreach (ContextActionRuntime aa in ContextActions)
			{
				ResolveMenuGroupForOneAction(aa);
				if (!_AllActionsByIdentity.ContainsKey(aa.Id))
					_AllActionsByIdentity.Add(aa.Id, aa);
			}
			foreach (ClassActionRuntime aa in ClassActions)
			{
				ResolveMenuGroupForOneAction(aa);
				if (!_AllActionsByIdentity.ContainsKey(aa.Id))
					_AllActionsByIdentity.Add(aa.Id, aa);
			}
		}
		/// <summary>
		/// Actions from both sides are appended even if Ids repeat, while a menu group Id already
		/// present here keeps this instance's group; the fix-up afterwards lets actions from either
		/// side use groups from either.
		/// </summary>
		public void Merge(ActionsRuntime other)
		{
			GlobalActions.AddRange(other.GlobalActions);
			ContextActions.AddRange(other.ContextActions);
			ClassActions.AddRange(other.ClassActions);
			foreach (KeyValuePair<string, MenuGroupRuntime> kvp in other.MenuGroups)
			{
				if (!MenuGroups.ContainsKey(kvp.Key))
				{
					MenuGroups.Add(kvp.Key, kvp.Value);
				}
			}
			FixUpAfterLoad();
		}
		
		/// <summary>
		/// Leaves SubMenuGroup and its sort key untouched when the action names no group or the Id
		/// is unknown.
		/// </summary>
		private void ResolveMenuGroupForOneAction(AbstractActionRuntime aa)
		{
			MenuGroupRuntime mg;
			if ((aa.MenuGroup_Identity != null) && _MenuGroups.TryGetValue(aa.MenuGroup_Identity, out mg))
			{
				aa.SubMenuGroup = mg.Name;
				aa.SubMenuGroupSortKey = mg.SortKey;
			}				
		}
		#endregion Methods for Later Use
	}
}
