/*
 * Loads the 50-item page around index when obj is not yet loaded; e.g. index 120 in a 130-item
 * list fetches 100 to 129.
 */
using System;
using Eco.ObjectRepresentation;

namespace Eco.Services
{
	public sealed class ObjectListHelper
	{
		public static void EnsureFetchedPage(IObjectList list, IObjectInstance obj, int index)
		{
			IPersistenceService persistence = EcoServiceHelper.GetPersistenceService(obj);
			if (!persistence.IsLoaded(obj))
			{
				int pageSize = 50;
				int page = index / pageSize;
				int start = page * pageSize;
				int end = Math.Min((page + 1) * pageSize - 1, list.Count - 1);
				persistence.EnsureRange(list, start, end);
			}
		}
	}
}
