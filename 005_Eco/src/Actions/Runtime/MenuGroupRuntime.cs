/*
 * Named, sortable menu group read from a MenuGroup element; actions that reference its Identity
 * get its Name and SortKey copied in as their submenu group.
 */
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation;

namespace Eco.Actions.Runtime
{
	public class MenuGroupRuntime
	{
		#region Properties
		private string _Identity_DEC;
		public string Identity {	
			get
			{
				return _Identity_DEC;
			}
			
			internal set
			{
				_Identity_DEC = value;
			}
		}
		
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
		
		private string _SortKey_DEC;
		public string SortKey {	
			get
			{
				return _SortKey_DEC;
			}
			
			internal set
			{
				_SortKey_DEC = value;
			}
		}
		
		#endregion Properties
	}
}
