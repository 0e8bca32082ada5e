/*
 * Defines a small model, a package with three associations between Shelf and Book, and its own
 * EcoSpace, for testing links whose ends are declared on only one class. Shelf.Books and
 * Shelf.Favourite have no matching member on Book, while Shelf.Stock and Book.Shelves are the two
 * declared ends of one many-to-many association. The model classes read and write their ends
 * through ModelLayerObject's Get and Set by member index, so the Index in each end's attribute
 * must match the number passed to Get or Set. Each test activates a new ShelfEcoSpace and checks
 * both the .NET lists and the OCL sizes after adding, removing and deleting.
 */
using System;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ModlrExtendedModelLayer;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// A package whose associations have one declared end (Shelf.Books, Shelf.Favourite) and one
  /// with both ends declared many (Shelf.Stock and Book.Shelves).
  /// </summary>
  [UmlMetaAttribute("ownedElement", typeof(Shelf))]
  [UmlMetaAttribute("ownedElement", typeof(Book))]
  [UmlElement("Package", Id = "b3e1d6a4-7f20-4c8e-9a13-5d7c2f8e0b61"), UmlTaggedValue("Eco.ModeledName", "ShelfPackage")]
  public abstract class ShelfPackage
  {
    /// <summary>
    /// The empty nested classes exist only to carry association ids; the ends refer to them through
    /// typeof in their association attribute.
    /// </summary>
    [UmlElement("Association", Id = "4d9a7c21-e8b3-4f56-a0d2-91c6e3b7f845")]
    public class ShelfBooks { }

    [UmlElement("Association", Id = "7e2c5b90-1a4f-4d38-b6e7-c08d3f9a2e16")]
    public class ShelfFavourite { }

    /// <summary>
    /// The only association with two declared ends: Shelf.Stock has Index 0 within it and
    /// Book.Shelves has Index 1.
    /// </summary>
    [UmlElement("Association", Id = "a1f8e3d7-6c29-4b05-8e4a-37b9d2c6f0e3")]
    public class ShelfStockBookShelves { }
  }

  [UmlElement(Id = "c6b2a9e4-3d71-4f8a-b5c0-e9d4f1a7c382")]
  public class Shelf : ModelLayerObject
  {
    public Shelf(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Shelf(IContent content) : base(content) { }

    /// <summary>
    /// Member index 0 of Shelf, which matches Get(0) below; Book declares no opposite end for this
    /// association.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "e0d7f3b5-8a26-4c91-9f4e-2b6a8c1d5e70", Index = 0), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ShelfPackage.ShelfBooks), Index = 0)]
    public IEcoList<Book> Books
    {
      get { return Get<IEcoList<Book>>(0); }
    }

    [UmlElement("AssociationEnd", Id = "f5a3c8d1-2e97-4b60-a7d4-6c0e9b3f8a25", Index = 1), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(ShelfPackage.ShelfFavourite), Index = 0)]
    public Book Favourite
    {
      // Member index 1, which is shared by the getter and the setter; assigning null clears the
      // link.
      get { return Get<Book>(1); }
      set { Set(1, value); }
    }

    [UmlElement("AssociationEnd", Id = "2b8e6f4a-9c13-4d75-b0e8-a3f7d5c9e142", Index = 2), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ShelfPackage.ShelfStockBookShelves), Index = 0)]
    public IEcoList<Book> Stock
    {
      get { return Get<IEcoList<Book>>(2); }
    }
  }

  [UmlElement(Id = "9d4f2c7e-b6a1-4e83-8c5f-0e7b3a9d6f14")]
  public class Book : ModelLayerObject
  {
    public Book(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Book(IContent content) : base(content) { }

    /// <summary>
    /// Book's member index 0, the opposite end of Shelf.Stock, so adding on either side shows on
    /// both.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "6f1c9a3e-d4b8-4a27-95e0-c8b2f7d4a6e9", Index = 0), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(ShelfPackage.ShelfStockBookShelves), Index = 1)]
    public IEcoList<Shelf> Shelves
    {
      get { return Get<IEcoList<Shelf>>(0); }
    }
  }

  [EcoSpace]
  public class ShelfEcoSpace : DefaultEcoSpace
  {
    /// <summary>
    /// Shared by every ShelfEcoSpace instance: the type service is built once per process, under
    /// the lock, and reused afterwards.
    /// </summary>
    static ITypeSystemService c_TypeSystemProvider;

    protected ShelfPackage IncludeEcoPackage_ShelfPackage;

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      lock (typeof(ShelfEcoSpace))
      {
        if (c_TypeSystemProvider == null)
          c_TypeSystemProvider = MakeTypeService(typeof(ShelfEcoSpace));
      }
      return c_TypeSystemProvider;
    }
  }

  /// <summary>
  /// Links of ends whose opposite end is the reader's hidden many-valued end, or a declared many.
  /// </summary>
  public class OneWayLinkTests : IDisposable
  {
    readonly ShelfEcoSpace m_EcoSpace = new ShelfEcoSpace();

    public OneWayLinkTests()
    {
      m_EcoSpace.Active = true;
    }

    public void Dispose()
    {
      // The tests leave unsaved objects behind, and this lets the space deactivate with them still
      // dirty.
      m_EcoSpace.AllowDeactivateDirty = true;
      m_EcoSpace.Active = false;
    }

    int OclSize(Shelf shelf, string end)
    {
      // Builds 'self.<end>->size' for the given end so that the OCL view of a link can be compared
      // with the .NET list.
      return (int)m_EcoSpace.GetEcoService<IOclService>().Evaluate(shelf.AsIObject(), "self." + end + "->size").AsObject;
    }

    [Fact]
    public void AOneWayMultiEndKeepsItsLinks()
    {
      Shelf shelf = new Shelf(m_EcoSpace);
      Book a = new Book(m_EcoSpace), b = new Book(m_EcoSpace);
      shelf.Books.Add(a);
      shelf.Books.Add(b);
      Assert.Equal(2, shelf.Books.Count);
      Assert.Equal(2, OclSize(shelf, "Books"));
      shelf.Books.Remove(a);
      Assert.Same(b, Assert.Single(shelf.Books));
      Assert.Equal(1, OclSize(shelf, "Books"));
      // Book has no member for this association, yet deleting the book must still remove it from
      // the shelf's list.
      b.AsIObject().Delete();
      Assert.Empty(shelf.Books);
    }

    [Fact]
    public void AOneWaySingleEndKeepsItsLink()
    {
      Shelf shelf = new Shelf(m_EcoSpace);
      Book a = new Book(m_EcoSpace);
      shelf.Favourite = a;
      Assert.Same(a, shelf.Favourite);
      Assert.Same(a, m_EcoSpace.GetEcoService<IOclService>().Evaluate(shelf.AsIObject(), "self.Favourite").AsObject);
      shelf.Favourite = null;
      Assert.Null(shelf.Favourite);
    }

    [Fact]
    public void ADeclaredManyToManyKeepsBothEnds()
    {
      Shelf shelf = new Shelf(m_EcoSpace);
      Book a = new Book(m_EcoSpace);
      shelf.Stock.Add(a);
      Assert.Same(a, Assert.Single(shelf.Stock));
      Assert.Same(shelf, Assert.Single(a.Shelves));
      Assert.Equal(1, OclSize(shelf, "Stock"));
      // Removing from the Book side must also empty Shelf.Stock, both in the list and in OCL.
      a.Shelves.Remove(shelf);
      Assert.Empty(shelf.Stock);
      Assert.Equal(0, OclSize(shelf, "Stock"));
    }
  }
}
