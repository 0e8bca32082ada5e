namespace Eco.Cache
{
	/// <summary>
	/// Passed to the CanRelease handlers, any of which may set Result to false to keep an object
	/// in the cache. It starts true.
	/// </summary>
	public class CanReleaseResult
	{
		private bool m_Result = true;

		public bool Result
		{
			get { return m_Result; }
			set { m_Result = value; }
		}
	}
}
