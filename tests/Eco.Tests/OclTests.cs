using System;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Services.Impl;
using Eco.UmlRt;
using Package1;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// The jobs "type an expression" and "evaluate an expression", through OclServicesImpl over the
  /// demo model, wired to the service provider and variable factory as DefaultEcoSpace wires them.
  /// </summary>
  public class OclTests
  {
    readonly IEcoTypeSystem m_TypeSystem = new ReflectionReader.ReflectionReader().Convert(new[] { typeof(Package1Package) }, "Demo");
    readonly IOclService m_Ocl;

    public OclTests()
    {
      EcoServiceProvider sp = new EcoServiceProvider();
      VariableFactoryServiceImpl variableFactory = new VariableFactoryServiceImpl(m_TypeSystem);
      variableFactory.ServiceProvider = sp;
      sp.RegisterEcoService<IVariableFactoryService>(variableFactory);
      OclServicesImpl ocl = new OclServicesImpl(m_TypeSystem, sp);
      sp.RegisterEcoService<IOclService>(ocl.OclService);
      sp.RegisterEcoService<IActionLanguageService>(ocl.ActionLanguageService);
      sp.ActivateEcoSpaceParts();
      m_Ocl = ocl.OclService;
    }

    IClassifier TypeOf(string expression)
    {
      return m_Ocl.ExpressionType(expression, m_TypeSystem.GetClassifierByName("Person"), true, null);
    }

    object Evaluate(string expression)
    {
      return m_Ocl.Evaluate((IElement)null, expression).AsObject;
    }

    [Fact]
    public void ExpressionsOnPersonAreTyped()
    {
      Assert.Equal(typeof(string), TypeOf("self.FirstName + ' ' + self.LastName").ObjectType);
      Assert.Equal(typeof(int), TypeOf("self.OwnedBuildings->size").ObjectType);
      ICollectionType homes = TypeOf("Person.allInstances->collect(p | p.Home)") as ICollectionType;
      Assert.NotNull(homes);
      Assert.Same(m_TypeSystem.GetClassifierByName("Building"), homes.ElementType);
    }

    [Theory]
    [InlineData("1 + 2 * 3", 7)]
    [InlineData("(1 + 2) * 3", 9)]
    [InlineData("'a' + 'b'", "ab")]
    [InlineData("Sequence{1, 2, 3}->select(x | x > 1)->size", 2)]
    [InlineData("Sequence{1..4}->collect(x | x * x)->sum", 30)]
    [InlineData("if 2 < 1 then 'yes' else 'no' endif", "no")]
    [InlineData("let x = 3 in x * x", 9)]
    [InlineData("'it\\'s' + '\\n'", "it's\n")]
    [InlineData("Set{1, 2, 1}->size", 2)]
    [InlineData("1.5 * 2", 3.0)]
    [InlineData("7 div 2 + 7 mod 2", 4)]
    [InlineData("not (1 = 2) and (true implies false) = false", true)]
    public void ExpressionsAreEvaluated(string expression, object expected)
    {
      Assert.Equal(expected, Evaluate(expression));
    }

    [Fact]
    public void DateLiteralIsEvaluated()
    {
      Assert.Equal(new DateTime(2020, 1, 31), Evaluate("#2020-01-31"));
    }

    [Fact]
    public void SyntaxErrorReportsItsPosition()
    {
      EBoldOCLAbort e = Assert.Throws<EBoldOCLAbort>(() => Evaluate("1 + * 2"));
      Assert.StartsWith("4:", e.Message);
      Assert.StartsWith("2:", Assert.Throws<EBoldOCLAbort>(() => Evaluate("1 'open")).Message);
    }

    [Fact]
    public void UnknownMemberIsNamed()
    {
      Exception e = Assert.ThrowsAny<Exception>(() => TypeOf("self.Foo"));
      Assert.Contains("Foo", e.Message);
      Assert.Null(m_Ocl.ExpressionType("self.Foo", m_TypeSystem.GetClassifierByName("Person"), false, null));
    }
  }
}
