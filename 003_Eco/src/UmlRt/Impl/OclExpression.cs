namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// An OCL expression: a derivation, an initial value, a guard, a precondition or the body of a
	/// constraint. A null text is kept as "".
	/// </summary>
	public sealed class OclExpression : IActivity
	{
		readonly string m_Body;

		public OclExpression(string body)
		{
			m_Body = body ?? "";
		}

		public string Language
		{
			get { return "OCL"; }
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
