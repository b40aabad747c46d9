/*
 * Answers a configuration lookup by handing the module id to the runtime context it was built with
 * and returning that context's list of properties as it comes, with no caching, filtering or
 * defaults of its own.
 */
using ZalreDor.Interfaces;
using Intel.Unite.Common.Configuration;
using Intel.Unite.Common.Context;
using System;
using System.Collections.Generic;

namespace ZalreDor.Services
{
    /// <summary>
    /// Reads a module's configuration properties from the hub's runtime context.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        private IModuleRuntimeContext _runtimeContext;

        public ConfigurationService(IModuleRuntimeContext runtimeContext)
        {
            _runtimeContext = runtimeContext;
        }

        public List<ConfigurationProperty> GetModuleProperties(Guid moduleId)
        {
            return _runtimeContext.GetModuleProperties(moduleId);
        }
    }
}
