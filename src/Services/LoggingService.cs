/*
 * Forwards module logging to the platform's IModuleLoggingManager supplied at construction, with
 * no filtering, formatting or buffering. Each overload maps one-to-one onto the manager call of
 * the same shape.
 */
using ZalreDor.Interfaces;
using Intel.Unite.Common.Logging;
using System;

namespace ZalreDor.Services
{
    public class LoggingService : ILoggingService
    {
        private IModuleLoggingManager _logManager;

        public LoggingService(IModuleLoggingManager logManager)
        {
            _logManager = logManager;
        }

        public void LogMessage(Guid moduleId, LogLevel severity, string source, string message)
        {
            _logManager.LogMessage(moduleId, severity, source, message);
        }

        /// <summary>
        /// The caller's timestamp is handed over as is; the other overload leaves the time to the
        /// manager.
        /// </summary>
        public void LogMessage(Guid moduleId, LogLevel severity, string source, string message, DateTime timestamp)
        {
            _logManager.LogMessage(moduleId, severity, source, message, timestamp);
        }

        public void LogException(Guid moduleId, string source, string message, Exception ex)
        {
            _logManager.LogException(moduleId, source, message, ex);
        }
    }
}
