using System;
using Eco;
using Eco.Support;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of classifiers.
	/// </summary>
  public class ClassifierCollectionBase<T> : ModelElementCollectionBaseY<T>, IClassifierCollection 
    where T:IClassifier
	{
		IClassifier IClassifierCollection.GetItemByName(String Name)
		{
      // Explicit implementations so the typed collection can also act as the untyped interface;
      // lookups return null when the name is missing.
      return GetItemByName(Name);
    }

    IClassifier IClassifierCollection.this[int index]
    {
      get
      {
        return this[index];
      }
    }
  }

  /// <summary>
  /// Collection of classifiers.
  /// </summary>
  public sealed class ClassifierCollection : ClassifierCollectionBase<IClassifier>
  {
    /// <summary>
    /// One shared instance; callers must not add to it, or every "empty" result changes.
    /// </summary>
    static ClassifierCollection m_Empty = new ClassifierCollection();
    /// <summary>
    /// Static collection for typesafe empty returns..
    /// </summary>
    static public ClassifierCollection Empty
    {
      get
      {
        return m_Empty;
      }
    }
  }

	/// <summary>
	/// An ordered collection of classes.
	/// </summary>
  public class ClassCollection : ModelElementCollectionBaseY<IClass>, IClassifierCollection, IClassCollection
	{
    IClassifier IClassifierCollection.GetItemByName(String Name)
    {
      return GetItemByName(Name);
    }

    IClassifier IClassifierCollection.this[int index]
    {
      get
      {
        return this[index];
      }
    }

    /// <summary>
    /// Shared instance returned by SuperTypes when there is no super class; adding to it would give
    /// every root class a super type.
    /// </summary>
    static ClassCollection m_Empty = new ClassCollection();
    /// <summary>
    /// Static collection for typesafe empty returns..
    /// </summary>
    static public ClassCollection Empty
    {
      get
      {
        return m_Empty;
      }
		}
	}
}
