/*
 * Builds Eco type systems from attributed C# classes with the ReflectionReader and checks what
 * comes out: the demo model's classes, attributes, derivations, association ends and generated
 * loopback indexes, the service that finds packages through an EcoSpace class, and bad models.
 * Each test makes its own type system, so no test depends on another's. The small nested classes
 * form test models of their own: a package names its classes through
 * UmlMetaAttribute("ownedElement", ...), and members carry UmlElement ids and indexes. Errors in
 * such a model come back in the type system's Errors list rather than as exceptions.
 */
using System;
using System.Linq;
using Eco.ReflectionReader;
using Eco.Services.Impl;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// Building the type system of a model: the ReflectionReader reads the model's attributed
  /// classes and the EcoTypeSystem checks them.
  /// </summary>
  public class TypeSystemTests
  {
    /// <summary>
    /// Reads only Package1Package, under the model name "Demo", and returns a new type system on
    /// every call.
    /// </summary>
    static IEcoTypeSystem Demo()
    {
      return new ReflectionReader.ReflectionReader().Convert(new[] { typeof(Package1Package) }, "Demo");
    }

    /// <summary>
    /// A missing name, or a classifier that is not a class, fails the test here rather than as a
    /// null reference further on.
    /// </summary>
    static IClass Class(IEcoTypeSystem ts, string name)
    {
      IClass c = ts.GetClassifierByName(name) as IClass;
      Assert.NotNull(c);
      return c;
    }

    [Fact]
    public void DemoModelIsRunnableWithItsClassesAndAttributes()
    {
      IEcoTypeSystem ts = Demo();
      // A model read without errors is expected to be runnable as well.
      Assert.Empty(ts.Errors);
      Assert.True(ts.IsRunnable);
      // Round trip for each class: name to class, class to CLR type, and back to the same class
      // instance.
      foreach (string name in new[] { "Person", "Building", "ParentItem", "ChildItem" })
        Assert.Same(Class(ts, name), ts.GetClassByType(Class(ts, name).ObjectType));

      IClass person = Class(ts, "Person");
      Assert.Equal(typeof(Person), person.ObjectType);
      // Type_.ObjectType gives the CLR type behind a model attribute, e.g. string for FirstName.
      Assert.Equal(typeof(string), person.AllStructuralFeatures.GetItemByName("FirstName").Type_.ObjectType);
      Assert.Equal(typeof(DateTime), person.AllStructuralFeatures.GetItemByName("DateOfBirth").Type_.ObjectType);
      IStructuralFeature fullName = person.AllStructuralFeatures.GetItemByName("FullName");
      Assert.True(fullName.IsDerived);
      Assert.False(person.AllStructuralFeatures.GetItemByName("LastName").IsDerived);
      // The derivation expression is asked of the owning class, with the feature as its argument.
      Assert.Equal("self.FirstName + ' ' + self.LastName", person.GetDerivationOcl(fullName));
      Assert.Same(person, ts.GetClassById("a95c9fb1-723e-4337-8d9d-bee9262c9882"));
    }

    /// <summary>
    /// Each row names one end and its opposite with their bounds, int.MaxValue being the upper
    /// bound given for the many ends.
    /// </summary>
    [Theory]
    [InlineData("Person", "Home", 0, 1, "Building", "Residents", 0, int.MaxValue)]
    [InlineData("Person", "OwnedBuildings", 0, int.MaxValue, "Building", "Owner", 0, 1)]
    [InlineData("ChildItem", "Parent", 0, 1, "ParentItem", "Children", 0, int.MaxValue)]
    public void AssociationEndsAreJoinedWithTheirMultiplicities(string cls, string end, int lower, int upper,
      string otherCls, string otherEnd, int otherLower, int otherUpper)
    {
      IEcoTypeSystem ts = Demo();
      IAssociationEnd ae = (IAssociationEnd)Class(ts, cls).AllStructuralFeatures.GetItemByName(end);
      IAssociationEnd opposite = ae.OppositeEnd;
      Assert.Equal(otherEnd, opposite.Name);
      Assert.Same(Class(ts, otherCls), opposite.Owner);
      Assert.Same(Class(ts, otherCls), ae.Type_);
      // The two ends point at each other and share one association, which the type system also
      // lists.
      Assert.Same(ae, opposite.OppositeEnd);
      Assert.Same(ae.Association, opposite.Association);
      Assert.Contains(ae.Association, ts.AllAssociations.Cast<IAssociation>());
      Assert.Equal(new[] { lower, upper, otherLower, otherUpper },
        new[] { ae.Multiplicity.Lower, ae.Multiplicity.Upper, opposite.Multiplicity.Lower, opposite.Multiplicity.Upper });
      // e.g. Home with 0..1 gives IsSingle true, and OwnedBuildings with upper int.MaxValue gives
      // false.
      Assert.Equal(upper == 1, ae.Multiplicity.IsSingle);
    }

    [Theory]
    [InlineData(typeof(Person.Eco_LoopbackIndices), "Person")]
    [InlineData(typeof(Building.Eco_LoopbackIndices), "Building")]
    [InlineData(typeof(ParentItem.Eco_LoopbackIndices), "ParentItem")]
    [InlineData(typeof(ChildItem.Eco_LoopbackIndices), "ChildItem")]
    public void GeneratedLoopbackIndexesMapToTheirFeatures(Type indices, string cls)
    {
      IClass c = Class(Demo(), cls);
      // Fields whose names start with Eco_ are bookkeeping. Each other field is one member's
      // loopback index, read with GetValue(null) because it is static.
      var members = indices.GetFields().Where(f => !f.Name.StartsWith("Eco_")).ToList();
      // Eco_MemberCount must equal the number of member fields, so a member added without its
      // index shows up here.
      Assert.Equal((int)indices.GetField("Eco_MemberCount").GetValue(null), members.Count);
      foreach (var f in members)
      {
        int index = c.GetStructuralFeatureIndexByLoopbackIndex((int)f.GetValue(null));
        Assert.Equal(f.Name, c.AllStructuralFeatures[index].Name);
      }
    }

    [Fact]
    public void TypeSystemServiceReadsTheEcoSpacePackages()
    {
      // The service is given only the EcoSpace type and finds the packages through its fields.
      IEcoTypeSystem ts = new TypeSystemServiceImpl(typeof(DemoSpace)).TypeSystemService.TypeSystem;
      Assert.True(ts.IsRunnable);
      Assert.NotNull(ts.GetClassifierByName("Building"));
      Assert.NotNull(ts.AllPackages.GetItemByName("Package1Package"));
    }

    [EcoSpace(Name = "DemoSpace")]
    class DemoSpace
    {
      /// <summary>
      /// The package is named by the field's type.
      /// </summary>
      protected Package1Package IncludeEcoPackage_Package1_Package1Package;
    }

    /// <summary>
    /// Three faulty models: an attribute of type Stream, two members sharing Index 0, and an owned
    /// element without a UmlElement attribute. The error text must contain the name given.
    /// </summary>
    [Theory]
    [InlineData(typeof(BadAttributePackage), "Stream")]
    [InlineData(typeof(ConflictingIndexPackage), "Second")]
    [InlineData(typeof(NotAClassPackage), "NotAClass")]
    public void BadModelIsReportedNotThrown(Type package, string named)
    {
      IEcoTypeSystem ts = new ReflectionReader.ReflectionReader().Convert(new[] { package }, "Bad");
      Assert.False(ts.IsRunnable);
      Assert.Contains(ts.Errors, e => e.Contains(named));
    }

    [UmlElement("Package", Id = "p1"), UmlMetaAttribute("ownedElement", typeof(WithStream))]
    public abstract class BadAttributePackage { }

    [UmlElement(Id = "c1")]
    public class WithStream
    {
      [UmlElement(Id = "a1", Index = 0)]
      public System.IO.Stream Data { get { return null; } }
    }

    [UmlElement("Package", Id = "p2"), UmlMetaAttribute("ownedElement", typeof(TwoAtOne))]
    public abstract class ConflictingIndexPackage { }

    [UmlElement(Id = "c2")]
    public class TwoAtOne
    {
      [UmlElement(Id = "a2", Index = 0)]
      public string First { get { return null; } }
      /// <summary>
      /// Same index as First, so the error names the second member.
      /// </summary>
      [UmlElement(Id = "a3", Index = 0)]
      public string Second { get { return null; } }
    }

    [UmlElement("Package", Id = "p3"), UmlMetaAttribute("ownedElement", typeof(NotAClass))]
    public abstract class NotAClassPackage { }

    public class NotAClass { }

    [Fact]
    public void GeneratedAndMaintainedMethodsAreNotModelMethods()
    {
      IEcoTypeSystem ts = new ReflectionReader.ReflectionReader().Convert(new[] { typeof(WithHelpersPackage) }, "Helpers");
      // Only m1 counts as a model method, although m2 and m3 also carry UmlElement.
      Assert.Equal(new[] { "Modelled" }, Class(ts, "WithHelpers").AllMethods.Cast<IMethod>().Select(m => m.Name));
    }

    [UmlElement("Package", Id = "p4"), UmlMetaAttribute("ownedElement", typeof(WithHelpers))]
    public abstract class WithHelpersPackage { }

    [UmlElement(Id = "c4")]
    public class WithHelpers
    {
      [UmlElement(Id = "m1")]
      public void Modelled() { }
      [UmlElement(Id = "m2"), EcoAutoGenerated]
      public void Generated() { }
      [UmlElement(Id = "m3"), EcoAutoMaintained]
      public void Maintained() { }
    }
  }
}
