using Eco.UmlRt;

namespace Eco.ObjectImplementation
{
	/// <summary>
	/// The full name of a state
	/// </summary>
	public class StateName : IStateName
	{
    /// <summary>
    /// The value is stored as given, null included; this class does no validation.
    /// </summary>
    private readonly string name;
		/// <summary>
		/// The full name of the state
		/// </summary>
    /// <param name="name">The full name of the state</param>
    public StateName(string name)
    {
      this.name = name;
    }

		/// <summary>
		/// The full name of the state
		/// </summary>
		public string Name
		{
			get {
			  return name;
			}
		}
    /// <inheritdoc />
    /// The <c>ToString()</c> returns the full name.
		public override string ToString()
		{
			return name;
		}
	}
}
