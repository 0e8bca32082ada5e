using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Linq
{
    /// <summary>
    /// Turns a LINQ expression over an EcoQuery into one OCL expression: the query's root is
    /// T.allInstances (or a variable holding the queried list), Where, Select, OrderBy and
    /// OrderByDescending become select, collect, orderBy and orderDescending, Count, Any and First
    /// become size, notEmpty and first, members are read by their names, and the values the query
    /// captures are passed as variables. A final Skip and Take give Offset and MaxAnswers, and a
    /// final Count, Any, First or FirstOrDefault is left in Terminal. What has no OCL form throws
    /// ProviderException.
    /// </summary>
    public class EcoQueryTranslator
    {
        private readonly IEcoServiceProvider m_ServiceProvider;
        private readonly IObjectList m_Source;
        private readonly IModifiableVariableList m_Variables;
        private readonly Dictionary<ParameterExpression, string> m_LoopVariables = new Dictionary<ParameterExpression, string>();
        private int m_VariableCount;
        private int m_Offset;
        private int m_MaxAnswers = -1;
        private string m_Terminal;

        private static readonly Dictionary<ExpressionType, string> c_Operators = new Dictionary<ExpressionType, string>
        {
            { ExpressionType.Equal, "=" }, { ExpressionType.NotEqual, "<>" },
            { ExpressionType.LessThan, "<" }, { ExpressionType.LessThanOrEqual, "<=" },
            { ExpressionType.GreaterThan, ">" }, { ExpressionType.GreaterThanOrEqual, ">=" },
            { ExpressionType.AndAlso, "and" }, { ExpressionType.OrElse, "or" },
            { ExpressionType.Add, "+" }, { ExpressionType.Subtract, "-" }, { ExpressionType.Multiply, "*" },
            { ExpressionType.Divide, "/" }, { ExpressionType.Modulo, "mod" }
        };

        public EcoQueryTranslator(IEcoServiceProvider serviceProvider, IObjectList source)
        {
            m_ServiceProvider = serviceProvider;
            m_Source = source;
            m_Variables = serviceProvider.GetEcoService<IVariableFactoryService>().CreateVariableList();
        }

        public IEcoTypeSystem TypeSystem
        {
            get { return m_ServiceProvider.GetEcoService<ITypeSystemService>().TypeSystem; }
        }

        /// <summary>
        /// The variables the OCL expression reads: the queried list and the captured values.
        /// </summary>
        public IExternalVariableList Variables
        {
            get { return m_Variables; }
        }

        public int Offset
        {
            get { return m_Offset; }
        }

        /// <summary>
        /// The number of answers a final Take asks for; -1 for all.
        /// </summary>
        public int MaxAnswers
        {
            get { return m_MaxAnswers; }
        }

        /// <summary>
        /// The name of the final Count, Any, First or FirstOrDefault; null when the query gives a
        /// sequence.
        /// </summary>
        public string Terminal
        {
            get { return m_Terminal; }
        }

        /// <summary>
        /// The OCL expression of the query's collection, without its final Skip, Take and terminal
        /// operation, which set Offset, MaxAnswers and Terminal.
        /// </summary>
        public string TranslateQuery(Expression expression)
        {
            Expression predicate = null;
            MethodCallExpression call = expression as MethodCallExpression;
            if (IsQueryOperator(call, "Count", "Any", "First", "FirstOrDefault"))
            {
                m_Terminal = call.Method.Name;
                predicate = call.Arguments.Count > 1 ? call.Arguments[1] : null;
                expression = call.Arguments[0];
            }
            List<MethodCallExpression> cuts = new List<MethodCallExpression>();
            while (IsQueryOperator(call = expression as MethodCallExpression, "Skip", "Take"))
            {
                cuts.Insert(0, call);
                expression = call.Arguments[0];
            }
            string ocl = Translate(expression);
            if (predicate != null)
            {
                if (cuts.Count > 0)
                    throw new ProviderException(string.Format(CultureInfo.InvariantCulture, "{0} with a condition after Skip or Take has no OCL form", m_Terminal));
                ocl += Iteration("select", predicate);
            }
            foreach (MethodCallExpression cut in cuts)
            {
                int count = (int)CapturedValue(cut.Arguments[1]);
                if (cut.Method.Name == "Take")
                    m_MaxAnswers = m_MaxAnswers < 0 ? count : Math.Min(m_MaxAnswers, count);
                else
                {
                    m_Offset += count;
                    if (m_MaxAnswers >= 0)
                        m_MaxAnswers = Math.Max(0, m_MaxAnswers - count);
                }
            }
            return ocl;
        }

        /// <summary>
        /// The element type of a sequence type (IQueryable, IEnumerable or a type implementing it).
        /// </summary>
        public static Type ElementTypeOf(Type sequenceType)
        {
            foreach (Type type in new Type[] { sequenceType }.Concat(sequenceType.GetInterfaces()))
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    return type.GetGenericArguments()[0];
            throw new ProviderException(string.Format(CultureInfo.InvariantCulture, "{0} is not a sequence", sequenceType));
        }

        private static bool IsQueryOperator(MethodCallExpression call, params string[] names)
        {
            return call != null && (call.Method.DeclaringType == typeof(Queryable) || call.Method.DeclaringType == typeof(Enumerable))
                && names.Contains(call.Method.Name);
        }

        private string Translate(Expression expression)
        {
            switch (expression.NodeType)
            {
                case ExpressionType.Constant:
                    if (((ConstantExpression)expression).Value is IEcoQuery)
                        return SourceOf(ElementTypeOf(expression.Type));
                    return ValueOf(expression);
                case ExpressionType.Parameter:
                    string name;
                    if (m_LoopVariables.TryGetValue((ParameterExpression)expression, out name))
                        return name;
                    break;
                case ExpressionType.MemberAccess:
                    MemberExpression member = (MemberExpression)expression;
                    if (IsCaptured(member))
                        return ValueOf(member);
                    if (member.Member.Name == "Count" && typeof(IEnumerable).IsAssignableFrom(member.Member.DeclaringType))
                        return Translate(member.Expression) + "->size";
                    return Translate(member.Expression) + "." + member.Member.Name;
                case ExpressionType.Convert:
                case ExpressionType.ConvertChecked:
                case ExpressionType.Quote:
                    return Translate(((UnaryExpression)expression).Operand);
                case ExpressionType.Not:
                    return "(not " + Translate(((UnaryExpression)expression).Operand) + ")";
                case ExpressionType.Call:
                    return TranslateCall((MethodCallExpression)expression);
            }
            BinaryExpression binary = expression as BinaryExpression;
            string op;
            if (binary != null && c_Operators.TryGetValue(expression.NodeType, out op))
            {
                if (op == "/" && IsInteger(binary.Type))
                    op = "div";
                return "(" + Translate(binary.Left) + " " + op + " " + Translate(binary.Right) + ")";
            }
            throw new ProviderException(string.Format(CultureInfo.InvariantCulture, "The expression {0} has no OCL form", expression));
        }

        private string TranslateCall(MethodCallExpression call)
        {
            string method = call.Method.Name;
            if (call.Method.DeclaringType == typeof(EcoLinqExtender) && method.StartsWith("SqlLike"))
                return Translate(call.Arguments[0]) + "." + char.ToLowerInvariant(method[0]) + method.Substring(1) + "(" + Translate(call.Arguments[1]) + ")";
            if (IsQueryOperator(call, "Where", "Select", "OrderBy", "OrderByDescending", "Count", "Any", "First", "FirstOrDefault"))
            {
                string source = Translate(call.Arguments[0]);
                if (method == "Select")
                {
                    LambdaExpression selector = (LambdaExpression)StripQuotes(call.Arguments[1]);
                    return selector.Body == selector.Parameters[0] ? source : source + Iteration("collect", selector);
                }
                if (method.StartsWith("OrderBy"))
                    return source + Iteration(method == "OrderBy" ? "orderBy" : "orderDescending", call.Arguments[1]);
                if (call.Arguments.Count > 1)
                    source += Iteration("select", call.Arguments[1]);
                if (method == "Where")
                    return source;
                return source + (method == "Count" ? "->size" : method == "Any" ? "->notEmpty" : "->first");
            }
            throw new ProviderException(string.Format(CultureInfo.InvariantCulture, "The call {0} has no OCL form", call));
        }

        /// <summary>
        /// An iterator over the collection before it: the lambda's parameter becomes the loop
        /// variable.
        /// </summary>
        private string Iteration(string operation, Expression lambdaExpression)
        {
            LambdaExpression lambda = (LambdaExpression)StripQuotes(lambdaExpression);
            string name = "linqVar" + m_LoopVariables.Count.ToString(CultureInfo.InvariantCulture);
            m_LoopVariables.Add(lambda.Parameters[0], name);
            return "->" + operation + "(" + name + " | " + Translate(lambda.Body) + ")";
        }

        private static Expression StripQuotes(Expression expression)
        {
            while (expression.NodeType == ExpressionType.Quote)
                expression = ((UnaryExpression)expression).Operand;
            return expression;
        }

        /// <summary>
        /// All objects of the class, or the queried list as a variable.
        /// </summary>
        private string SourceOf(Type elementType)
        {
            if (m_Source != null)
                return AddVariable((IElement)m_Source);
            IClass umlClass = TypeSystem.GetClassByType(elementType);
            if (umlClass == null)
                throw new ProviderException(string.Format(CultureInfo.InvariantCulture, "{0} is not a class of the model", elementType));
            return umlClass.Name + ".allInstances";
        }

        /// <summary>
        /// True for a value the query captures (a constant, or a field or property of one), which is
        /// read now rather than translated.
        /// </summary>
        private static bool IsCaptured(Expression expression)
        {
            if (expression == null)
                return true;
            if (expression.NodeType == ExpressionType.Constant)
                return !(((ConstantExpression)expression).Value is IEcoQuery);
            MemberExpression member = expression as MemberExpression;
            return member != null && IsCaptured(member.Expression);
        }

        /// <summary>
        /// A captured value: null is nil, other values are passed as variables.
        /// </summary>
        private string ValueOf(Expression expression)
        {
            object value = CapturedValue(expression);
            if (value == null)
                return "nil";
            IObjectProvider obj = value as IObjectProvider;
            IVariableFactoryService factory = m_ServiceProvider.GetEcoService<IVariableFactoryService>();
            return AddVariable(factory.CreateConstant(obj != null ? obj.AsIObject() : value));
        }

        private static object CapturedValue(Expression expression)
        {
            if (expression.NodeType == ExpressionType.Constant)
                return ((ConstantExpression)expression).Value;
            return Expression.Lambda(expression).Compile().DynamicInvoke();
        }

        private string AddVariable(IElement element)
        {
            string name = "linqValue" + (m_VariableCount++).ToString(CultureInfo.InvariantCulture);
            m_Variables.Add(name, element);
            return name;
        }

        private static bool IsInteger(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte);
        }
    }
}
