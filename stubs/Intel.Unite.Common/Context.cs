// Stand-in for the hub SDK's runtime context (Intel.Unite.Common.Context) and the plain data types
// that the hub hands to a module (Intel.Unite.Common.Core, Intel.Unite.Common.Configuration).
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Configuration;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Logging;
using System;
using System.Collections.Generic;

namespace Intel.Unite.Common.Context
{
    /// <summary>
    /// What the hub gives a module when it creates it.
    /// </summary>
    public interface IModuleRuntimeContext
    {
        IModuleLoggingManager LogManager { get; }
        IMessageSender MessageSender { get; }
        IHubDisplayManager HubDisplayManager { get; }

        /// <summary>
        /// The configuration properties that the hub holds for the module with this id.
        /// </summary>
        List<ConfigurationProperty> GetModuleProperties(Guid moduleId);
    }
}

namespace Intel.Unite.Common.Core
{
    public class KeyValuePair
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class UserInfo
    {
    }

    public class HubInfo
    {
    }
}

namespace Intel.Unite.Common.Configuration
{
    /// <summary>
    /// One configured setting of a module: its key and its value.
    /// </summary>
    public class ConfigurationProperty
    {
        public Core.KeyValuePair Property { get; set; }
    }
}
