// Stand-in for the hub's side of a module's runtime context: logging to the console, a message
// sender that records and prints, the display manager below, and the module properties it is given.
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Configuration;
using Intel.Unite.Common.Context;
using Intel.Unite.Common.Core;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace HubStandIn
{
    public class StandInRuntimeContext : IModuleRuntimeContext
    {
        private readonly Guid _moduleId;
        private readonly IDictionary<string, string> _moduleProperties;

        /// <param name="moduleId">The module that the properties belong to.</param>
        /// <param name="moduleProperties">The module's configuration, key by key.</param>
        public StandInRuntimeContext(Guid moduleId, IDictionary<string, string> moduleProperties)
        {
            _moduleId = moduleId;
            _moduleProperties = moduleProperties;
        }

        public ConsoleLoggingManager Log { get; } = new ConsoleLoggingManager();
        public RecordingMessageSender Sender { get; } = new RecordingMessageSender();
        public StandInDisplayManager Display { get; } = new StandInDisplayManager();

        public IModuleLoggingManager LogManager => Log;
        public IMessageSender MessageSender => Sender;
        public IHubDisplayManager HubDisplayManager => Display;

        public List<ConfigurationProperty> GetModuleProperties(Guid moduleId)
        {
            if (moduleId != _moduleId)
            {
                return new List<ConfigurationProperty>();
            }
            return _moduleProperties
                .Select(p => new ConfigurationProperty { Property = new KeyValuePair { Key = p.Key, Value = p.Value } })
                .ToList();
        }
    }

    /// <summary>
    /// Writes each entry to the console and keeps it.
    /// </summary>
    public class ConsoleLoggingManager : IModuleLoggingManager
    {
        public List<string> Entries { get; } = new List<string>();

        public void LogMessage(Guid moduleId, LogLevel severity, string source, string message)
        {
            LogMessage(moduleId, severity, source, message, DateTime.Now);
        }

        public void LogMessage(Guid moduleId, LogLevel severity, string source, string message, DateTime timestamp)
        {
            Write(string.Format("{0:HH:mm:ss.fff} {1} [{2}] {3}", timestamp, severity, source, message));
        }

        public void LogException(Guid moduleId, string source, string message, Exception ex)
        {
            Write(string.Format("{0:HH:mm:ss.fff} Exception [{1}] {2}: {3}", DateTime.Now, source, message, ex));
        }

        private void Write(string entry)
        {
            Entries.Add(entry);
            Console.WriteLine("log: " + entry);
        }
    }

    /// <summary>
    /// Takes each message that fits in MessageSize, keeps it and prints its data.
    /// </summary>
    public class RecordingMessageSender : IMessageSender
    {
        public List<Message> SentMessages { get; } = new List<Message>();

        public int MessageSize => 64 * 1024;

        public bool TrySendMessage(Message message)
        {
            if (message.Data.Length > MessageSize)
            {
                return false;
            }
            SentMessages.Add(message);
            Console.WriteLine("message, type {0}, to {1}: {2}", message.DataType, message.TargetModuleId, Encoding.UTF8.GetString(message.Data));
            return true;
        }
    }
}
