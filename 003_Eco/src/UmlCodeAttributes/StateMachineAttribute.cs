namespace Eco.UmlCodeAttributes
{
	using System;

	/// <summary>
	/// Marks a class that has a state machine. This runtime does not read state machines from
	/// attributes, so a class that carries it is reported as an error.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class StateMachineAttribute : Attribute
	{
		public StateMachineAttribute()
		{
		}
	}
}
