// Stand-in for the hub SDK's logging types (Intel.Unite.Common.Logging).
using System;

namespace Intel.Unite.Common.Logging
{
    public enum LogLevel { Debug, Info, Error }

    public interface IModuleLoggingManager
    {
        void LogMessage(Guid moduleId, LogLevel severity, string source, string message);
        void LogMessage(Guid moduleId, LogLevel severity, string source, string message, DateTime timestamp);
        void LogException(Guid moduleId, string source, string message, Exception ex);
    }
}
