/*
 * Declares an internal query contract that exposes the OCL source node of a query.
 */
using System.Linq.Expressions;
using Eco.Ocl.Impl;
using Eco.Exceptions;

namespace Eco.Linq
{
    interface IEcoQuery
    {
        OclNode GetSourceNode();
    }

}
