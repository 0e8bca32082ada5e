namespace Eco.Handles.Design
{
	/// <summary>Checks one component of a form and reports what it finds.</summary>
	public interface IFormValidator
	{
		void ValidateComponent(FormValidatorArgs args);
	}
}
