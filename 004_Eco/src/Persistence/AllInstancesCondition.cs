using System;
using System.Runtime.Serialization;

namespace Eco.Persistence
{
	/// <summary>
	/// Selects every stored object of a class, subclasses included, up to MaxAnswers of them.
	/// </summary>
	[Serializable, DataContract]
	public sealed class AllInstancesCondition : AbstractCondition
	{
		[DataMember]
		private int m_ClassId;

		[DataMember]
		private int m_MaxAnswers;

		/// <param name="classId">The class's InternalIndex.</param>
		/// <param name="maxAnswers">The most objects to select; Int32.MaxValue for all.</param>
		public AllInstancesCondition(int classId, int maxAnswers)
		{
			m_ClassId = classId;
			m_MaxAnswers = maxAnswers;
		}

		public int ClassId
		{
			get { return m_ClassId; }
		}

		public int MaxAnswers
		{
			get { return m_MaxAnswers; }
		}
	}
}
