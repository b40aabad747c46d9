/*
 * Declares module-scoped logging: each call names the module Guid and a source string, with one
 * overload taking an explicit timestamp and one for exceptions.
 */
using Intel.Unite.Common.Logging;
using System;

namespace ZalreDor.Interfaces
{
    public interface ILoggingService
    {
        void LogMessage(Guid moduleId, LogLevel severity, string source, string message);
        void LogMessage(Guid moduleId, LogLevel severity, string source, string message, DateTime timestamp);
        void LogException(Guid moduleId, string source, string message, Exception ex);
    }
}
