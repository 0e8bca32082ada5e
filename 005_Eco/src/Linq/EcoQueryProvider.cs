using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Services;

namespace Eco.Linq
{
    /// <summary>
    /// The query provider of EcoQuery: EcoQueryTranslator turns the expression into OCL, which is
    /// evaluated through IOclPsService when InPS (Skip and Take as offset and maxAnswers, and
    /// Count, Any and First on the objects it gives), else through IOclService on the objects in
    /// memory, as one expression unless Skip or Take cut its answer.
    /// </summary>
    public class EcoQueryProvider : IQueryProvider
    {
        private readonly IEcoServiceProvider m_ServiceProvider;
        private readonly IObjectList m_Source;
        private bool m_InPS;

        /// <param name="source">The objects queried; null for all objects of the query's class.</param>
        public EcoQueryProvider(IEcoServiceProvider serviceProvider, IObjectList source)
        {
            m_ServiceProvider = serviceProvider;
            m_Source = source;
        }

        public bool InPS
        {
            get { return m_InPS; }
            set { m_InPS = value; }
        }

        /// <summary>
        /// The OCL expression of the query, parsed.
        /// </summary>
        public OclNode GetSourceNode(Expression expression)
        {
            EcoQueryTranslator translator = new EcoQueryTranslator(m_ServiceProvider, m_Source);
            return new OclParser(translator.TypeSystem).Parse(translator.TranslateQuery(expression));
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new EcoQuery<TElement>(this, expression);
        }

        public IQueryable CreateQuery(Expression expression)
        {
            Type queryType = typeof(EcoQuery<>).MakeGenericType(EcoQueryTranslator.ElementTypeOf(expression.Type));
            return (IQueryable)Activator.CreateInstance(queryType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this, expression }, null);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            return (TResult)Execute(expression);
        }

        /// <summary>
        /// Runs the query; an OCL error (a member the model does not have) is a ProviderException.
        /// </summary>
        public object Execute(Expression expression)
        {
            try
            {
                return DoExecute(expression);
            }
            catch (EBoldOCLError ex)
            {
                throw new ProviderException(ex.Message, ex);
            }
        }

        private object DoExecute(Expression expression)
        {
            EcoQueryTranslator translator = new EcoQueryTranslator(m_ServiceProvider, m_Source);
            string ocl = translator.TranslateQuery(expression);
            string terminal = translator.Terminal;
            IOclService oclService = m_ServiceProvider.GetEcoService<IOclService>();
            if (!InPS && translator.Offset == 0 && translator.MaxAnswers < 0)
            {
                IElement value = oclService.Evaluate((IElement)null, ocl + OclOfTerminal(terminal), translator.Variables);
                if (terminal == null)
                    return ToArray(value.GetAsCollection().Cast<IElement>().ToList(), EcoQueryTranslator.ElementTypeOf(expression.Type));
                return ResultOfTerminal(terminal, value == null ? null : value.AsObject, expression.Type);
            }
            List<IElement> items;
            if (InPS)
            {
                int maxAnswers = translator.MaxAnswers;
                if (terminal != null && terminal.StartsWith("First"))
                    maxAnswers = 1;
                IOclPsService psService = m_ServiceProvider.GetEcoService<IOclPsService>();
                items = psService.Execute(null, translator.Variables, ocl, maxAnswers, translator.Offset).Cast<IElement>().ToList();
            }
            else
            {
                IEnumerable<IElement> all = oclService.Evaluate((IElement)null, ocl, translator.Variables).GetAsCollection().Cast<IElement>().Skip(translator.Offset);
                items = (translator.MaxAnswers < 0 ? all : all.Take(translator.MaxAnswers)).ToList();
            }
            if (terminal == null)
                return ToArray(items, EcoQueryTranslator.ElementTypeOf(expression.Type));
            if (terminal == "Count")
                return items.Count;
            if (terminal == "Any")
                return items.Count > 0;
            return ResultOfTerminal(terminal, items.Count == 0 ? null : items[0].AsObject, expression.Type);
        }

        private static string OclOfTerminal(string terminal)
        {
            switch (terminal)
            {
                case null: return "";
                case "Count": return "->size";
                case "Any": return "->notEmpty";
                default: return "->first";
            }
        }

        /// <summary>
        /// The value of Count, Any, First or FirstOrDefault; First of no element throws as LINQ
        /// does, FirstOrDefault gives the type's default.
        /// </summary>
        private static object ResultOfTerminal(string terminal, object value, Type type)
        {
            if (value != null)
                return value;
            if (terminal == "First")
                throw new InvalidOperationException("Sequence contains no elements");
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static Array ToArray(List<IElement> items, Type elementType)
        {
            Array result = Array.CreateInstance(elementType, items.Count);
            for (int i = 0; i < items.Count; i++)
                result.SetValue(items[i].AsObject, i);
            return result;
        }
    }
}
