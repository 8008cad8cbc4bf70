using System;
using VisuNetCC4.Shared.Interfaces;

namespace VisuNetCC4.Infrastructure.Services
{
    public class LogService : ILogService
    {
        public void Debug(object o, string message, Exception ex = null) => Log.Debug(o, message, ex);

        public void Info(object o, string message, Exception ex = null) => Log.Info(o, message, ex);

        public void Error(object o, string message, Exception ex = null) => Log.Error(o, message, ex);

        public void Fatal(object o, string message, Exception ex = null) => Log.Fatal(o, message, ex);

        public void Warn(object o, string message, Exception ex = null) => Log.Warn(o, message, ex);
    }
}
