namespace Eco.ObjectImplementation
{
	/// <summary>
	/// The service that makes the content of a new object of the model.
	/// </summary>
	public interface IInternalObjectContentFactory
	{
		/// <summary>
		/// Makes the content for dotNetObject and attaches it to the object.
		/// </summary>
		IContent CreateContent(ILoopBack dotNetObject);

		/// <summary>
		/// Undoes CreateContent when making dotNetObject failed.
		/// </summary>
		void CreateContentFailed(IContent content, object dotNetObject);
	}
}
