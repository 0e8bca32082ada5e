/*
 * Runs the catcher, validator, constraint provider and subscriber from the Eco extensions against
 * real Windows Forms forms and EcoSpaces. NewSpace and NewForm record what they create, and
 * Dispose disposes the forms first, then deactivates the spaces. Catcher activates a catcher on a
 * form, shows the form and pumps, so that work left for idle time is done before the test goes on.
 * Persistent tests tag their Person rows with m_Run as last name, and Stored counts such rows from
 * a newly started space. The assertions depend on where Pump is called, because some changes reach
 * the catcher's events only once idle time has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Package1;
using ValvoTix.EcoExtensions.Core;
using ValvoTix.EcoExtensions.Validation;
using ValvoTix.EcoExtensions.WinForm;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// The Windows Forms components on forms of the test's own, shown on the display that xvfb-run
  /// gives. With no window manager the test raises Activated itself, and Pump raises Idle as a
  /// message loop would, so the work the components leave for idle time runs.
  /// </summary>
  public class WinFormsComponentsTests : IDisposable
  {
    readonly List<DefaultEcoSpace> m_Spaces = new List<DefaultEcoSpace>();
    readonly List<Form> m_Forms = new List<Form>();
    /// <summary>
    /// Eight hex characters of a new GUID. xUnit makes a new instance for each test, so each test's
    /// stored rows can be counted apart from rows left by other tests or runs.
    /// </summary>
    readonly string m_Run = Guid.NewGuid().ToString("N").Substring(0, 8);

    class TestForm : Form
    {
      /// <summary>
      /// OnActivated is protected; calling it here raises Activated just as activating the window
      /// would.
      /// </summary>
      public void RaiseActivated() { OnActivated(EventArgs.Empty); }
    }

    public void Dispose()
    {
      foreach (Form form in m_Forms)
        form.Dispose();
      foreach (DefaultEcoSpace space in m_Spaces)
      {
        // Lets a space that still has unsaved changes be deactivated.
        space.AllowDeactivateDirty = true;
        space.Active = false;
      }
    }

    /// <summary>
    /// DoEvents handles queued window messages; RaiseIdle then runs the Application.Idle handlers.
    /// </summary>
    static void Pump()
    {
      Application.DoEvents();
      Application.RaiseIdle(EventArgs.Empty);
    }

    T NewSpace<T>() where T : DefaultEcoSpace, new()
    {
      T space = new T();
      space.Active = true;
      m_Spaces.Add(space);
      return space;
    }

    TestForm NewForm()
    {
      TestForm form = new TestForm();
      m_Forms.Add(form);
      return form;
    }

    /// <summary>A catcher (new unless given) activated on a form (new unless given), which is then shown.</summary>
    DirtyObjectCatcher Catcher(EcoSpace space, TestForm form = null, DirtyObjectCatcher catcher = null)
    {
      catcher = catcher ?? new DirtyObjectCatcher();
      form = form ?? NewForm();
      // Activated before the form is shown; the pump afterwards runs the idle work that follows
      // showing it.
      catcher.Activate(form, space);
      form.Show();
      Pump();
      return catcher;
    }

    int Stored(string firstName)
    {
      // A new space reads from the database, so only saved rows are counted.
      EcoSpace space = NewSpace<PersistentEcoSpace>();
      // Counts Persons with this test's m_Run last name and the given first name; e.g. after Ann
      // is saved, Stored("Ann") gives 1.
      return (int)space.GetEcoService<IOclService>().Evaluate((IElement)null, "Person.allInstances->select(p | p.LastName = '" + m_Run + "' and p.FirstName = '" + firstName + "')->size").AsObject;
    }

    [Fact]
    public void ChangesWhileTheFormIsActiveAreCaughtUndoneRedoneAndSaved()
    {
      PersistentEcoSpace space = NewSpace<PersistentEcoSpace>();
      TestForm form = NewForm();
      DirtyObjectCatcher catcher = new DirtyObjectCatcher();
      int activated = 0, changed = 0;
      catcher.Activated += delegate { activated++; };
      catcher.DirtyListChanged += delegate { changed++; };
      // Activated a second time on the same form: once closed, the form is still handled once.
      catcher.Activate(form, space);
      Catcher(space, form, catcher);
      // Activating twice on one form raises Activated only once.
      Assert.Equal(1, activated);

      Person ann = new Person(space) { FirstName = "Ann", LastName = m_Run };
      Pump();
      // Creating Ann counts as one change to the dirty list, but only after the pump.
      Assert.Equal(1, changed);
      Assert.Same(ann, catcher.DirtyObjects.Single().AsObject);
      catcher.UndoChanges();
      Pump();
      // Undo removes the new Person from the extent, and the catcher then has no changes.
      Assert.DoesNotContain(ann, space.GetEcoService<IExtentService>().AllInstances<Person>());
      Assert.False(catcher.ContainsChanges);
      catcher.RedoChanges();
      // Redo raises two more DirtyListChanged events without a pump, taking the count from 1 to 3.
      Assert.Equal(3, changed);
      Assert.Equal("Ann", ann.FirstName);
      Assert.False(catcher.CanRedo);
      // An edit after the redo is caught in the redone block.
      new Person(space) { FirstName = "Bea", LastName = m_Run };
      Pump();
      Assert.Equal(4, changed);
      // Saving empties the catcher and puts one Ann row into the database.
      catcher.UpdateDatabase();
      Assert.False(catcher.ContainsChanges);
      Assert.Equal(1, Stored("Ann"));
      ann.FirstName = "Anna";
      int closed = 0;
      form.FormClosed += delegate { closed++; };
      form.Close();
      Assert.Equal(1, closed);
      // Closing the form undoes the rename made after the save, and FormClosed is raised once.
      Assert.Equal("Ann", ann.FirstName);
    }

    [Fact]
    public void ChangesSavedIntoAnotherCatcherAreUpdatedThereUnlessAnotherBlockChangedWhatTheyLinkTo()
    {
      PersistentEcoSpace space = NewSpace<PersistentEcoSpace>();
      TestForm mainForm = NewForm();
      DirtyObjectCatcher main = Catcher(space, mainForm), dialog = Catcher(space);
      Person bob = new Person(space) { FirstName = "Bob", LastName = m_Run };
      // SaveChanges moves the dialog's changes into main, leaving the dialog empty and main
      // holding Bob.
      dialog.SaveChanges(main);
      Assert.False(dialog.ContainsChanges);
      Assert.Same(bob, main.DirtyObjects.Single().AsObject);

      // Home is created before main is activated again, so its change is not in main's block.
      Building home = new Building(space) { Address = m_Run };
      mainForm.RaiseActivated();
      bob.Home = home;
      // Main's change to Bob links to home, whose change is in another block, so the update throws
      // and names home; nothing is stored.
      ConflictingUpdateException conflict = Assert.Throws<ConflictingUpdateException>(() => main.UpdateDatabase());
      Assert.Same(home, conflict.ConflictingObjects.Single().AsObject);
      Assert.Equal(0, Stored("Bob"));
      // Once the dialog's changes, which include home, are moved into main, the update succeeds
      // and stores Bob.
      dialog.SaveChanges(main);
      main.UpdateDatabase();
      Assert.Equal(1, Stored("Bob"));
    }

    [Fact]
    public void CatcherErrorPathsAndBlocksThatCannotBeActivated()
    {
      GuestEcoSpace space = NewSpace<GuestEcoSpace>();
      DirtyObjectCatcher unactivated = new DirtyObjectCatcher();
      // Before any activation, redo throws and a null form is refused.
      Assert.Throws<InvalidOperationException>(() => unactivated.RedoChanges());
      Assert.Throws<ArgumentNullException>(() => unactivated.Activate(null, space));

      TestForm mainForm = NewForm(), dialogForm = NewForm();
      DirtyObjectCatcher main = Catcher(space, mainForm), dialog = Catcher(space, dialogForm);
      // Once activated, the catcher refuses another form or another space.
      Assert.Throws<ArgumentException>(() => main.Activate(dialogForm, space));
      Assert.Throws<ArgumentException>(() => main.Activate(mainForm, NewSpace<GuestEcoSpace>()));
      Assert.Throws<ArgumentNullException>(() => main.SaveChanges((IUndoBlock)null));

      int unableToMove = 0, notFound = 0;
      dialog.UnableToMoveToTop += delegate { unableToMove++; };
      main.UndoblockNotFound += delegate { notFound++; };
      Person eve = new Person(space) { FirstName = "Eve" };
      mainForm.RaiseActivated();
      eve.FirstName = "Eva";
      Assert.True(main.ContainsChanges);
      // With main's block holding Eve's change, activating the dialog raises UnableToMoveToTop
      // once.
      dialogForm.RaiseActivated();
      Assert.Equal(1, unableToMove);

      // Clearing all undo blocks removes main's block, so the next activation raises
      // UndoblockNotFound.
      space.GetEcoService<IUndoService>().ClearAllUndoBlocks();
      mainForm.RaiseActivated();
      Assert.Equal(1, notFound);
      // EnsureUndoblock gives main a block again, so activating once more raises no further event.
      main.EnsureUndoblock();
      mainForm.RaiseActivated();
      Assert.Equal(1, notFound);
    }

    [Fact]
    public void ValidatorReportsTheModeledConstraintsThatDirtyObjectsBreak()
    {
      GuestEcoSpace space = NewSpace<GuestEcoSpace>();
      DirtyObjectCatcher catcher = Catcher(space);
      ObjectValidator validator = new ObjectValidator { ConstraintProvider = new ModeledConstraintProvider(), DirtyObjectCatcher = catcher };
      List<string> broken = new List<string>();
      validator.ConstraintBroken += (sender, e) => broken.Add(e.Constraint.Name);

      Guest guest = new Guest(space) { FirstName = "" };
      new Person(space) { FirstName = "" };
      Pump();
      // Only the Guest breaks Named; the Person with an empty name breaks nothing.
      Assert.Equal(new[] { "Named" }, broken);
      guest.FirstName = "Ann";
      Pump();
      // Fixing the name adds no report, and breaking it again reports Named a second time.
      Assert.Single(broken);
      guest.FirstName = "";
      Pump();
      Assert.Equal(2, broken.Count);

      // A new validator with no constraint provider refuses the same catcher with
      // ObjectValidatorException.
      Assert.Throws<ObjectValidatorException>(() => new ObjectValidator().DirtyObjectCatcher = catcher);
    }

    [Fact]
    public void AfterSaveChangesOneNewDirtyObjectIsAnnouncedAndValidated()
    {
      GuestEcoSpace space = NewSpace<GuestEcoSpace>();
      DirtyObjectCatcher main = Catcher(space), dialog = Catcher(space);
      ObjectValidator validator = new ObjectValidator { ConstraintProvider = new ModeledConstraintProvider(), DirtyObjectCatcher = dialog };
      List<string> broken = new List<string>();
      validator.ConstraintBroken += (sender, e) => broken.Add(e.Constraint.Name);
      new Person(space) { FirstName = "Bob" };
      Pump();
      dialog.SaveChanges(main);
      int changed = 0;
      dialog.DirtyListChanged += delegate { changed++; };

      Guest guest = new Guest(space) { FirstName = "" };
      Pump();
      // After SaveChanges the next new object is reported once, and the dirty list holds only that
      // object, not Bob.
      Assert.Equal(1, changed);
      Assert.Same(guest, dialog.DirtyObjects.Single().AsObject);
      Assert.Equal(new[] { "Named" }, broken);
    }

    [Fact]
    public void ModeledConstraintProviderGivesTheClassConstraintsThroughTheCreateConstraintHook()
    {
      GuestEcoSpace space = NewSpace<GuestEcoSpace>();
      Guest guest = new Guest(space) { FirstName = "" };
      IObjectList objects = space.GetEcoService<IVariableFactoryService>().CreateUntypedObjectList(false);
      objects.Add(guest);
      objects.Add(new Person(space));
      ModeledConstraintProvider provider = new ModeledConstraintProvider();
      ArrayList constraints = new ArrayList();
      // Of the Guest and the Person, only the Guest gives a constraint.
      provider.GetConstraintsForObjects(objects, ref constraints);
      IConstraint named = constraints.Cast<IConstraint>().Single();
      Assert.Equal(new object[] { guest, "Named", "self.FirstName <> ''" }, new object[] { named.Instance.AsObject, named.Name, named.Expression });
      // IsValid is worked out from the object's current value, so it changes with FirstName.
      Assert.False(named.IsValid);
      guest.FirstName = "Ann";
      Assert.True(named.IsValid);

      // The handler replaces each constraint the provider creates; here the name gets a trailing
      // "!".
      provider.CreateConstraint += (sender, e) => e.Constraint = new Constraint { Instance = e.Instance, Name = e.Name + "!", Expression = e.Expression };
      List<IConstraint> hooked = new List<IConstraint>();
      provider.GetConstraintsForObject(guest.AsIObject(), hooked);
      Assert.Equal("Named!", hooked.Single().Name);
      guest.AsIObject().Delete();
      provider.GetConstraintsForObjects(objects, hooked);
      // This overload adds to the list. The deleted guest yields no constraint and the Person
      // none, so the list still holds one entry.
      Assert.Single(hooked);
    }

    [Fact]
    public void SubscriberReceivesTheChangeOfASubscribedValueUntilCancelled()
    {
      GuestEcoSpace space = NewSpace<GuestEcoSpace>();
      Person ann = new Person(space) { FirstName = "Ann" };
      Subscriber subscriber = new Subscriber();
      int received = 0;
      subscriber.Receive += delegate { received++; };
      // The subscriber's ISubscriber is passed for both subscription arguments.
      space.GetEcoService<IOclService>().EvaluateAndSubscribe(ann.AsIObject(), "self.FirstName", subscriber.AsISubscriber(), subscriber.AsISubscriber());
      ann.FirstName = "Anna";
      Assert.Equal(1, received);
      subscriber.CancelAllSubscriptions();
      ann.FirstName = "Anne";
      // After CancelAllSubscriptions a further change is no longer received.
      Assert.Equal(1, received);
    }
  }
}
