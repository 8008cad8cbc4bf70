using System;
using System.ComponentModel.Composition;


namespace VisuNetCC4.Shared.Interfaces
{
    /// <summary>
    /// InheritedExport makes every implementation exported through MEF under this contract without
    /// its own Export attribute.
    /// </summary>
    [InheritedExport]
    public interface ILogService
    {
        void Debug(object o, string message, Exception ex = null);
        void Info(object o, string message, Exception ex = null);
        void Error(object o, string message, Exception ex = null);
        void Fatal(object o, string message, Exception ex = null);

        void Warn(object o, string message, Exception ex = null);
    }
}
