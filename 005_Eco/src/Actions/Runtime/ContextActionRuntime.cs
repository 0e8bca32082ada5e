/*
 * Action bound to a view model: adds the idref and name of the ViewModelContext Span it belongs
 * to, left null when the definition has no such element.
 */
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation;

namespace Eco.Actions.Runtime
{	
	public class ContextActionRuntime: AbstractActionRuntime
	{
		#region Properties
		private string _ViewModelContext_Identity_DEC;
		public string ViewModelContext_Identity {	
			get
			{
				return _ViewModelContext_Identity_DEC;
			}
			
			internal set
			{
				_ViewModelContext_Identity_DEC = value;
			}
		}
		
		private string _ViewModelContext_Name_DEC;
		public string ViewModelContext_Name {	
			get
			{
				return _ViewModelContext_Name_DEC;
			}
			
			internal set
			{
				_ViewModelContext_Name_DEC = value;
			}
		}
		
		#endregion Properties
	}
}
