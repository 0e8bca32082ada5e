/*
 * Flag values where All combines the other two: NonQuery 1 plus IsQuery 2 gives 3.
 */
using System;

namespace Eco.Ocl.Support
{
  [Flags]
  public enum OclMethodsFilter
  {
    NonQuery = 1, IsQuery = 2, All = NonQuery + IsQuery
  }

}
