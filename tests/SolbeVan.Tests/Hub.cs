using HubStandIn;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZalreDor.Constants;
using ZalreDor.Static;

// The module keeps one kernel for its view models, so the tests that register one run in turn.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolbeVan.Tests
{
    /// <summary>
    /// Does what the module's Load does before its views exist: registers the services over a
    /// hub stand-in holding the given module properties.
    /// </summary>
    internal static class Hub
    {
        public static StandInRuntimeContext Load(params string[] keysAndValues)
        {
            var properties = Enumerable.Range(0, keysAndValues.Length / 2)
                .ToDictionary(i => keysAndValues[2 * i], i => keysAndValues[2 * i + 1]);
            var context = new StandInRuntimeContext(Guid.Parse(ModuleConstants.ModuleId), properties);
            NinjectConfig.RegisterDependencies(context);
            return context;
        }
    }
}
