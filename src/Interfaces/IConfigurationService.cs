/*
 * Declares a lookup of the configuration properties stored for a given module id.
 */
using Intel.Unite.Common.Configuration;
using System;
using System.Collections.Generic;

namespace ZalreDor.Interfaces
{
    public interface IConfigurationService
    {
        List<ConfigurationProperty> GetModuleProperties(Guid moduleId);
    }
}
