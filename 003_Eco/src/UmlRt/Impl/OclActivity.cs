namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// An action written in the action language: the entry or exit action of a state or the effect
	/// of a transition. A null text is kept as "".
	/// </summary>
	public sealed class OclActivity : IActivity
	{
		readonly string m_Body;

		public OclActivity(string body)
		{
			m_Body = body ?? "";
		}

		public string Language
		{
			get { return "EAL"; }
		}

		public string Body
		{
			get { return m_Body; }
		}

		public override string ToString()
		{
			return m_Body;
		}
	}
}
