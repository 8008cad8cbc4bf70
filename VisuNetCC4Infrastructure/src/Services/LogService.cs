/*
 * Instance wrapper over the static Log: each ILogService method forwards its source, message and
 * exception unchanged, so callers of the interface write to the same file with the same logger
 * naming.
 */
using System;
using VisuNetCC4.Shared.Interfaces;

namespace VisuNetCC4.Infrastructure.Services
{
    public class LogService : ILogService
    {
        public void Debug(object source, string message, Exception ex = null) => Log.Debug(source, message, ex);

        public void Info(object source, string message, Exception ex = null) => Log.Info(source, message, ex);

        public void Error(object source, string message, Exception ex = null) => Log.Error(source, message, ex);

        public void Fatal(object source, string message, Exception ex = null) => Log.Fatal(source, message, ex);

        public void Warn(object source, string message, Exception ex = null) => Log.Warn(source, message, ex);
    }
}
