using System;
using System.Globalization;

using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using ExistenceState = Eco.Cache.ExistenceState;

namespace Eco.Services.Impl
{
	/// <summary>
	/// Makes external ids of the form "classId!key", where the class part is what the subclass
	/// makes of the object's class, and reads them back. The key part is the key of the object's id;
	/// an object not yet saved has a key of its own in the EcoSpace, marked by a leading '*', which
	/// is valid as long as the object is not saved. The null reference has the id NullId.
	/// </summary>
	public abstract class ExternalIdServiceBase : EcoSpacePartWithTypeSystem, IExternalIdService
	{
		/// <summary>
		/// The external id of the null reference.
		/// </summary>
		public const string NullId = "$null$";
		private const char c_Separator = '!';
		private const char c_InternalMark = '*';

		private IObjectRepresentationProvider m_ObjectRepresentationProvider;
		private ICache m_Cache;
		private IPersistenceHandler m_PersistenceHandler;
		private IAsyncSupportService m_AsyncSupportService;

		protected ExternalIdServiceBase(IEcoTypeSystem typeSystem)
			: base(typeSystem)
		{
		}

		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get { return m_ObjectRepresentationProvider; }
			set { m_ObjectRepresentationProvider = value; }
		}

		public ICache Cache
		{
			get { return m_Cache; }
			set { m_Cache = value; }
		}

		public IPersistenceHandler PersistenceHandler
		{
			get { return m_PersistenceHandler; }
			set { m_PersistenceHandler = value; }
		}

		public IAsyncSupportService AsyncSupportService
		{
			get { return m_AsyncSupportService; }
			set { m_AsyncSupportService = value; }
		}

		/// <summary>
		/// The class part of the external id of obj, whose locator and id are given too.
		/// </summary>
		protected abstract string GetExternalClassId(IObject obj, Locator loc, ObjectId id);

		/// <summary>
		/// The InternalIndex of the class that the class part of an external id names; throws
		/// ArgumentException for a class part that names no class.
		/// </summary>
		protected abstract int GetTopSortedIndex(string externalClassId);

		protected override void DoActivate()
		{
			EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
			EnsurePropertySet(Cache, "Cache");
		}

		public string IdForObject(IObject obj)
		{
			EnsureActive();
			if (obj == null || obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance)
				return NullId;
			Locator loc = ObjectRepresentationProvider.LocatorForIObject(obj.ObjectInstance);
			ObjectId id = Cache.GetIdByLocator(loc);
			string key = Convert.ToString(id.Key, CultureInfo.InvariantCulture);
			if (!(id is DefaultId))
				key = c_InternalMark + key;
			return GetExternalClassId(obj, loc, id) + c_Separator + key;
		}

		public IObject ObjectForId(string id)
		{
			EnsureActive();
			if (id == null || id == NullId)
				return null;
			int sep = id.IndexOf(c_Separator);
			if (sep <= 0 || sep == id.Length - 1)
				throw new ArgumentException(HandlesStringRes.sInvalidClassId(id), "id");
			int classIndex = GetTopSortedIndex(id.Substring(0, sep));
			if (classIndex < 0 || classIndex >= TypeSystem.AllClasses.Count)
				throw new ArgumentException(HandlesStringRes.sInvalidClassId(id), "id");
			string keyText = id.Substring(sep + 1);
			Locator loc;
			if (keyText[0] == c_InternalMark)
			{
				// An object not saved yet is only found while the EcoSpace still holds it.
				loc = FindUnsaved(keyText.Substring(1), classIndex);
				if (loc == null)
					return null;
			}
			else
			{
				// A persistent EcoSpace makes the object known and fetches it when it is used; one
				// without persistence knows all its objects already.
				ObjectId objectId = new DefaultId(KeyFromText(keyText), classIndex);
				if (PersistenceHandler != null && PersistenceHandler.IsPersistent)
					loc = Cache.GetEnsuredLocatorById(objectId);
				else
					loc = Cache.GetLocatorById(objectId);
				if (loc == null)
					return null;
			}
			if (Cache.GetExistenceState(loc) == ExistenceState.Deleted)
				return null;
			return ObjectRepresentationProvider.IObjectForLocator(loc);
		}

		/// <summary>
		/// The keys that the persistence layer gives are integers where the text is one, and Guids
		/// where the text is one; any other text is kept as it is.
		/// </summary>
		private static object KeyFromText(string keyText)
		{
			int intKey;
			if (int.TryParse(keyText, NumberStyles.Integer, CultureInfo.InvariantCulture, out intKey))
				return intKey;
			Guid guidKey;
			if (Guid.TryParse(keyText, out guidKey))
				return guidKey;
			return keyText;
		}

		private Locator FindUnsaved(string keyText, int classIndex)
		{
			foreach (Locator loc in Cache.GetAllLocators())
			{
				ObjectId objectId = Cache.GetIdByLocator(loc);
				if (!(objectId is DefaultId) && objectId.ClassId == classIndex &&
					Convert.ToString(objectId.Key, CultureInfo.InvariantCulture) == keyText)
					return loc;
			}
			return null;
		}
	}
}
