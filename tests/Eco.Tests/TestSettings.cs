using Xunit;

// The demo EcoSpaces of all test classes share one type system, and each EcoSpace's OCL services
// set it up as they start; the program starts its spaces one at a time, so the tests do too.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
