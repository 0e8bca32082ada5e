using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;

namespace Eco.Linq
{
    /// <summary>
    /// A LINQ query over the objects of class T: all of them, or those of a list. Its provider
    /// turns the query into one OCL expression, evaluated in the persistence layer when InPS is set,
    /// else on the objects in memory.
    /// </summary>
    public class EcoQuery<T> : IOrderedQueryable<T>, IEcoQuery
    {
        private readonly EcoQueryProvider m_Provider;
        private readonly Expression m_Expression;

        /// <summary>
        /// A query over all objects of T (T.allInstances) in the space of serviceProvider.
        /// </summary>
        public EcoQuery(IEcoServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");
            m_Provider = new EcoQueryProvider(serviceProvider, null);
            m_Expression = Expression.Constant(this);
        }

        /// <summary>
        /// A query over the objects of the list, in the list's space.
        /// </summary>
        public EcoQuery(IObjectList source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            m_Provider = new EcoQueryProvider(((IElement)source).ServiceProvider, source);
            m_Expression = Expression.Constant(this);
        }

        internal EcoQuery(EcoQueryProvider provider, Expression expression)
        {
            m_Provider = provider;
            m_Expression = expression;
        }

        /// <summary>
        /// True to evaluate in the persistence layer (IOclPsService), false for the objects in
        /// memory (IOclService). The queries made from this one share the setting.
        /// </summary>
        public bool InPS
        {
            get { return m_Provider.InPS; }
            set { m_Provider.InPS = value; }
        }

        public OclNode GetSourceNode()
        {
            return m_Provider.GetSourceNode(m_Expression);
        }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        public Expression Expression
        {
            get { return m_Expression; }
        }

        public IQueryProvider Provider
        {
            get { return m_Provider; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_Provider.Execute<IEnumerable<T>>(m_Expression).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
