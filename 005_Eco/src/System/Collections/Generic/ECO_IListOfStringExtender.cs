/*
 * Lets AddRange append every string of one IList to another, keeping their order.
 */
using System.Collections;
using System.Collections.Generic;

namespace System.Collections.Generic
{
	public static class ECO_IListOfStringExtender
	{
		public static void AddRange(this IList<string> list, IList<string> range)
		{
			foreach(string s in range)
				list.Add(s);
		}

	}
}
