/*
 * Tests drive reference, expression, cursor and variable handles over the demo data built by the
 * base constructor. Handles render their elements as rows, and a row's columns are read through
 * GetRenderedValue or through property descriptors found in the rendering context. Changes to
 * objects do not reach the handles at once. DisplayQueue.DisplayAll is called after each change to
 * flush pending updates before the asserts. Dispose flushes the queue once more before the base
 * deactivates the space.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using EcoSilverlightDemo_ES;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// Handles over the demo EcoSpace, on data like the demo program's CreateDemoData: the rows and
  /// columns they render for binding, and how they follow changes.
  /// </summary>
  public class HandlesTests : DemoDataTests
  {
    /// <summary>
    /// Points at John for the whole test; StaticValueTypeName fixes the type that its columns are
    /// built for.
    /// </summary>
    readonly ReferenceHandle m_JohnHandle;

    public HandlesTests()
    {
      m_JohnHandle = new ReferenceHandle { EcoSpace = m_EcoSpace, StaticValueTypeName = "Person" };
      m_JohnHandle.SetElement(m_John);
    }

    public override void Dispose()
    {
      DisplayQueue.DisplayAll();
      base.Dispose();
    }

    static RenderedTuplePropertyDescriptor Descriptor(IList rows, string name)
    {
      // Rows rendered by a handle carry a context that knows the tuple descriptor; the casts throw
      // for any other list.
      var context = (ITupleRenderingContext)((RenderedList<AbstractRenderedTuple>)rows).Context;
      // Passing false makes the lookup case-sensitive, so the name must match the column exactly.
      return (RenderedTuplePropertyDescriptor)context.TupleDescriptor.Find(name, false);
    }

    ExpressionHandle AllPersons()
    {
      // The root reference handle has only the space and no element; allInstances reads the whole
      // class extent, so no self is needed. Each call makes a new pair of handles.
      return new ExpressionHandle { RootHandle = new ReferenceHandle { EcoSpace = m_EcoSpace }, Expression = "Person.allInstances" };
    }

    /// <summary>
    /// An expression handle whose expression reads the element of the given handle as a variable.
    /// </summary>
    ExpressionHandle WithVariable(string expression, string name, ElementHandle handle)
    {
      var variables = new OclVariables();
      variables.OclVariableCollection.Add(new OclVariable { VariableName = name, ElementHandle = handle });
      ExpressionHandle result = AllPersons();
      result.Variables = variables;
      result.Expression = expression;
      return result;
    }

    static List<string> RecordChanges(ElementHandle handle)
    {
      var changes = new List<string>();
      ((INotifyCollectionChanged)handle).CollectionChanged += (s, e) => changes.Add(e.Action.ToString());
      return changes;
    }

    [Fact]
    public void ReferenceHandleRendersItsElementWithDefaultAndAddedColumns()
    {
      // Default columns follow Person's members, and Full is added on top as an OCL column.
      m_JohnHandle.CreateDefaultColumns();
      m_JohnHandle.Columns.Add(new OclColumn { Name = "Full", Expression = "self.FirstName + ' ' + self.LastName" });
      IList rows = m_JohnHandle;
      Assert.Equal(1, rows.Count);
      // The handle seen as IList and its List expose the same row object.
      Assert.Same(rows[0], m_JohnHandle.List[0]);
      Assert.Equal("John", m_JohnHandle.GetRenderedValue(0, "FirstName"));
      Assert.Equal("John Smith", m_JohnHandle.GetRenderedValue(0, "Full"));
      // A single link renders as its asString value, so the expected value is evaluated with that
      // same OCL.
      Assert.Equal(m_EcoSpace.GetEcoService<IOclService>().Evaluate(m_John.AsIObject(), "self.Home.asString").AsObject,
        m_JohnHandle.GetRenderedValue(0, "Home"));
      // A multi link renders as a nested rendered list, whose own descriptors give each building's
      // Address.
      var buildings = (IList)m_JohnHandle.GetRenderedValue(0, "OwnedBuildings");
      Assert.Equal(new[] { "EasyStreet 1", "EasyStreet 2", "EasyStreet 3" },
        buildings.Cast<object>().Select(b => Descriptor(buildings, "Address").GetValue(b)));
      // RenderElement returns the existing row for John rather than a new one.
      Assert.Same(rows[0], m_JohnHandle.RenderElement(m_John.AsIObject()));

      // Writing through the descriptor sets the attribute on the object at once.
      Descriptor(m_JohnHandle.List, "FirstName").SetValue(rows[0], "Johnny");
      Assert.Equal("Johnny", m_John.FirstName);
      var changed = new List<string>();
      ((System.ComponentModel.INotifyPropertyChanged)rows[0]).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
      m_John.FirstName = "Jo";
      // PropertyChanged and the new rendered value appear only after the queue is flushed.
      DisplayQueue.DisplayAll();
      Assert.Contains("FirstName", changed);
      Assert.Equal("Jo", m_JohnHandle.GetRenderedValue(0, "FirstName"));
    }

    [Fact]
    public void ExpressionHandlesFollowCreatedAndDeletedObjects()
    {
      // self is John through the root handle, so the three owned buildings from the demo data are
      // listed.
      var owned = new ExpressionHandle { RootHandle = m_JohnHandle, Expression = "self.OwnedBuildings" };
      Assert.Equal(3, ((IList)owned).Count);
      List<string> ownedChanges = RecordChanges(owned);
      m_John.OwnedBuildings.Add(new Building(m_EcoSpace) { Address = "EasyStreet 4" });
      DisplayQueue.DisplayAll();
      // One Add event, and the new building becomes row 3, after the three existing rows.
      Assert.Equal(new[] { "Add" }, ownedChanges);
      Assert.Equal("EasyStreet 4", owned.GetRenderedValue(3, "Address"));

      ExpressionHandle all = AllPersons();
      // John and Ann.
      Assert.Equal(2, all.List.Count);
      List<string> changes = RecordChanges(all);
      // Eve joins allInstances without any link; deleting Ann then leaves John and Eve, in that
      // order.
      new Person(m_EcoSpace) { FirstName = "Eve" };
      DisplayQueue.DisplayAll();
      Assert.Equal(3, all.List.Count);
      m_Ann.AsIObject().Delete();
      DisplayQueue.DisplayAll();
      Assert.Equal(new[] { "John", "Eve" }, Enumerable.Range(0, 2).Select(i => all.GetRenderedValue(i, "FirstName")));
      Assert.Equal(new[] { "Add", "Remove" }, changes);
    }

    [Fact]
    public void VariableHandleValueIsUsedByNameInAnotherHandle()
    {
      // InitialValues starts the variable at Lee, so the select finds Ann; after Smith is set and
      // the queue is flushed, only John matches.
      var lastName = new VariableHandle { EcoSpace = m_EcoSpace, EcoSpaceType = m_EcoSpace.GetType(), StaticValueTypeName = "String", InitialValues = "Lee" };
      ExpressionHandle found = WithVariable("Person.allInstances->select(p | p.LastName = wanted)", "wanted", lastName);
      Assert.Equal("Ann", found.GetRenderedValue(0, "FirstName"));
      lastName.SetElementValue("Smith");
      DisplayQueue.DisplayAll();
      Assert.Equal(1, found.List.Count);
      Assert.Equal("John", found.GetRenderedValue(0, "FirstName"));
    }

    [Fact]
    public void VariableOfAReferenceOrCursorHandleFollowsTheElementTheHandleTakes()
    {
      var owner = new ReferenceHandle { EcoSpace = m_EcoSpace, StaticValueTypeName = "Person" };
      owner.SetElement(m_John);
      // Position 1 over all persons is Ann, who owns nothing, so the cursor-based handle starts at
      // 0 and the owner-based one at 3; swapping to Ann and to position 0 turns 3/0 into 0/3.
      var cursor = new CursorHandle { RootHandle = AllPersons(), Position = 1 };
      ExpressionHandle owned = WithVariable("Building.allInstances->select(b | b.Owner = owner)", "owner", owner);
      ExpressionHandle atCursor = WithVariable("Building.allInstances->select(b | b.Owner = owner)", "owner", cursor);
      Assert.Equal(3, owned.List.Count);
      Assert.Equal(0, atCursor.List.Count);
      owner.SetElement(m_Ann);
      cursor.Position = 0;
      DisplayQueue.DisplayAll();
      Assert.Equal(0, owned.List.Count);
      Assert.Equal(3, atCursor.List.Count);
    }

    [Fact]
    public void VariableHandleOfASimpleTypeMadeAfterEcoifyIsFoundByName()
    {
      // The type is given as a CLR type name; the value 3 matches only John, who owns three
      // buildings.
      var size = new VariableHandle { EcoSpace = m_EcoSpace, EcoSpaceType = m_EcoSpace.GetType(), StaticValueTypeName = "System.Int32", InitialValues = "3" };
      ExpressionHandle found = WithVariable("Person.allInstances->select(p | p.OwnedBuildings->size = size)", "size", size);
      Assert.Equal(1, found.List.Count);
      Assert.Equal("John", found.GetRenderedValue(0, "FirstName"));
    }

    [Fact]
    public void CursorHandleFollowsPositionOverTheRowsOfItsRoot()
    {
      var owned = new ExpressionHandle { RootHandle = m_JohnHandle, Expression = "self.OwnedBuildings" };
      var cursor = new CursorHandle { RootHandle = owned };
      // Before a position is set the cursor holds no element; positions 0 to 2 pick the three
      // rows, and 3 is past the end, which gives null again.
      Assert.Null(cursor.Element);
      cursor.Position = 1;
      // The cursor renders a single row, so index 0 is the building at the current position.
      Assert.Equal("EasyStreet 2", cursor.GetRenderedValue(0, "Address"));
      cursor.Position = 2;
      Assert.Equal("EasyStreet 3", ((Building)cursor.Element.AsObject).Address);
      cursor.Position = 3;
      Assert.Null(cursor.Element);
    }

#pragma warning disable 618
    /// <summary>
    /// The Column type and the derive events used here are marked obsolete, so warning 618 is
    /// silenced around this test.
    /// </summary>
    [Fact]
    public void ColumnsComputedByDeriveValueAreWrittenBackByReverseDeriveValue()
    {
      // EventDerivedValue makes the value come from the DeriveValue event, and IsReadOnly false
      // allows writing through the descriptor.
      m_JohnHandle.Columns.Add(new Column { Name = "Shout", EventDerivedValue = true, IsReadOnly = false });
      // EvaluateAndSubscribe registers the subscribers from the event, so the column can be
      // refreshed when LastName changes.
      DeriveEventHandler derive = (s, e) => e.ResultElement = e.ServiceProvider.GetEcoService<IOclService>().EvaluateAndSubscribe(
        e.RootElement, "self.LastName.toUpper", e.ValueChangeSubscriber, e.ResubscribeSubscriber);
      m_JohnHandle.DeriveValue += derive;
      Assert.Equal("SMITH", m_JohnHandle.GetRenderedValue(0, "Shout"));
      RenderedTuplePropertyDescriptor shout = Descriptor(m_JohnHandle.List, "Shout");
      // While no ReverseDeriveValue handler is attached, the write leaves the object untouched.
      shout.SetValue(m_JohnHandle.List[0], "BROWN");
      Assert.Equal("Smith", m_John.LastName);
      // The handler lower-cases the written value, so BROWN is stored as brown and toUpper shows
      // BROWN again.
      m_JohnHandle.ReverseDeriveValue += (s, e) => ((Person)e.RootElement.AsObject).LastName = ((string)e.Value).ToLower();
      shout.SetValue(m_JohnHandle.List[0], "BROWN");
      Assert.Equal("brown", m_John.LastName);
      Assert.Equal("BROWN", m_JohnHandle.GetRenderedValue(0, "Shout"));
    }
#pragma warning restore 618

    [Fact]
    public void HandlesRefuseForeignElementsDuplicateColumnsAndBadExpressions()
    {
      // A second active space owns the foreign person; finally deactivates it even if the assert
      // fails, allowing its dirty new object.
      var other = new EcoSilverlightDemoEcoSpace();
      other.Active = true;
      try
      {
        Assert.Throws<InvalidOperationException>(() => m_JohnHandle.SetElement(new Person(other)));
      }
      finally
      {
        other.AllowDeactivateDirty = true;
        other.Active = false;
      }
      m_JohnHandle.Columns.Add(new OclColumn { Name = "Full", Expression = "self.FirstName" });
      // Column names clash regardless of case: full collides with Full.
      Assert.Throws<InvalidOperationException>(() => m_JohnHandle.Columns.Add(new OclColumn { Name = "full" }));
      Assert.Throws<ArgumentException>(() => m_JohnHandle.Columns[0].Name = "no name");
      var bad = new ExpressionHandle { RootHandle = m_JohnHandle, Expression = "self.NoSuchMember" };
      // The bad member is reported only when the element is read, not when the expression is set.
      Assert.ThrowsAny<Eco.Exceptions.EcoException>(() => bad.Element);
    }
  }
}
