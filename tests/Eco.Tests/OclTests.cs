/*
 * Checks the static typing and the evaluation of OCL expressions in a freshly activated demo
 * EcoSpace, one space per test instance, deactivated again in Dispose. TypeOf types an expression
 * with Person as its context, and Evaluate runs a context-free expression and unwraps its value.
 * Parse errors must report a position, and unknown members must be named or, when raising is
 * turned off, give a null type.
 */
using System;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using EcoSilverlightDemo_ES;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// Typing and evaluating expressions, through the OCL service of the demo EcoSpace.
  /// </summary>
  public class OclTests : IDisposable
  {
    readonly EcoSilverlightDemoEcoSpace m_EcoSpace = new EcoSilverlightDemoEcoSpace();
    readonly IEcoTypeSystem m_TypeSystem;
    readonly IOclService m_Ocl;

    public OclTests()
    {
      m_EcoSpace.Active = true;
      m_TypeSystem = m_EcoSpace.GetEcoService<ITypeSystemService>().TypeSystem;
      m_Ocl = m_EcoSpace.GetEcoService<IOclService>();
    }

    public void Dispose()
    {
      m_EcoSpace.Active = false;
    }

    IClassifier TypeOf(string expression)
    {
      // The third argument makes unknown names throw; UnknownMemberIsNamed shows that with false
      // the same expression yields null instead.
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
      // collect over Person's Home yields a collection type whose element type is the Building
      // classifier itself, which is checked with Same.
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
      // The message begins with the position of the fault and a colon; here that is 4, where '*'
      // stands in '1 + * 2'.
      EBoldOCLAbort e = Assert.Throws<EBoldOCLAbort>(() => Evaluate("1 + * 2"));
      Assert.StartsWith("4:", e.Message);
      // The unterminated string literal is reported at position 2.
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
