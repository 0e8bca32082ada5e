/*
 * Action bound to a model class: adds the idref and name of the class the action works on, read
 * from ClassToPerformActionOn/Class and null when that element is absent.
 */
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation;

namespace Eco.Actions.Runtime
{	
	public class ClassActionRuntime: AbstractActionRuntime
	{
		#region Properties
		private string _ClassToPerformActionOn_Identity_DEC;
		public string ClassToPerformActionOn_Identity {	
			get
			{
				return _ClassToPerformActionOn_Identity_DEC;
			}
			
			internal set
			{
				_ClassToPerformActionOn_Identity_DEC = value;
			}
		}
		
		private string _ClassToPerformActionOn_Name_DEC;
		public string ClassToPerformActionOn_Name {	
			get
			{
				return _ClassToPerformActionOn_Name_DEC;
			}
			
			internal set
			{
				_ClassToPerformActionOn_Name_DEC = value;
			}
		}
		
		#endregion Properties
	}		
}
