using System;
using EcoSilverlightDemo_ES;
using Package1;

namespace Eco.Tests
{
  /// <summary>
  /// The demo EcoSpace, active, with data like the demo program's CreateDemoData: John lives in
  /// EasyStreet 1 and owns it, EasyStreet 2 and 3; Ann has no buildings.
  /// </summary>
  public abstract class DemoDataTests : IDisposable
  {
    protected readonly EcoSilverlightDemoEcoSpace m_EcoSpace = new EcoSilverlightDemoEcoSpace();
    protected readonly Person m_John;
    protected readonly Person m_Ann;

    protected DemoDataTests()
    {
      m_EcoSpace.Active = true;
      m_John = new Person(m_EcoSpace) { FirstName = "John", LastName = "Smith" };
      m_John.Home = new Building(m_EcoSpace) { Address = "EasyStreet 1" };
      m_John.OwnedBuildings.Add(m_John.Home);
      m_John.OwnedBuildings.Add(new Building(m_EcoSpace) { Address = "EasyStreet 2" });
      m_John.OwnedBuildings.Add(new Building(m_EcoSpace) { Address = "EasyStreet 3" });
      m_Ann = new Person(m_EcoSpace) { FirstName = "Ann", LastName = "Lee" };
    }

    public virtual void Dispose()
    {
      m_EcoSpace.AllowDeactivateDirty = true;
      m_EcoSpace.Active = false;
    }
  }
}
