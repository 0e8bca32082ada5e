/*
 * Builds the list of known types: four association end types and NullValue, then whatever callers
 * placed in AdditionalTypes.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Eco.Wcf.Common
{
	public static class KnownTypesHelper
    {
		/// <summary>
		/// Shared static list; anything added before GetKnownTypes runs is included, and the list
		/// is returned directly so callers can change it.
		/// </summary>
		private static List<Type> _additionalTypes = new List<Type>();

		public static List<Type> AdditionalTypes
		{
			get
			{
				return _additionalTypes;
			}
		}

		public static IEnumerable<Type> GetKnownTypes(System.Reflection.ICustomAttributeProvider provider)
	    {
		    List<Type> types = new List<Type>();
		    types.Add(typeof(Eco.DataRepresentation.MultiAssociationEnd));
		    types.Add(typeof(Eco.DataRepresentation.SingleAssociationEnd));
		    types.Add(typeof(Eco.DataRepresentation.IndirectMultiAssociationEnd));
		    types.Add(typeof(Eco.DataRepresentation.IndirectSingleAssociationEnd));
            types.Add(typeof(Eco.DataRepresentation.ObjectContents.NullValue));
		    foreach (Type additionalType in AdditionalTypes)
			    types.Add(additionalType);
		    return types;
	    }
    }
}
