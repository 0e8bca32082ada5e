/*
 * Declares two abstract component bases: PersistenceMapper, whose subclasses hand out an
 * IPersistenceMapper for a type system service and take one back, and EcoSpaceBase, which turns an
 * EcoSpace type name into a Type.
 */
using System;
using System.ComponentModel;    // Component
using System.Security.Cryptography;
using Eco.Handles;
using Eco.Persistence;
using Eco.Support;
using Eco.Services;
using Eco.Interfaces;
using Eco.Globalization;

namespace Eco.Persistence
{
	[LocalizableCategory( typeof(PersistenceMapper), "ComponentCategoryPersistence" )]
	public abstract class PersistenceMapper : Component, IPersistencemapperProvider
	{
		public abstract IPersistenceMapper GetPersistenceMapper( ITypeSystemService typeSystemService );
		public abstract void ReturnPersistenceMapper( IPersistenceMapper persistenceMapper );
	}
}

namespace Eco.Handles
{
	public abstract class EcoSpaceBase : Component
	{
		public const string GetTypeSystemServiceName = "GetTypeSystemService";

		public static Type ResolveTypeName( string ecoSpaceTypeName, ISite site ) {
			// Resolution is delegated to TypeSupport, with the site and typeof(EcoSpaceBase)
			// passed alongside the name.
			return TypeSupport.ResolveType( ecoSpaceTypeName, site, typeof(EcoSpaceBase) );
		}
	}
}
