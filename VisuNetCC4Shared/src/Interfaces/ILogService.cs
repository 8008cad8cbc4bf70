/*
 * Logging contract: each method records one message at one severity, together with its source
 * object and an optional exception.
 */
using System;
using System.ComponentModel.Composition;

namespace VisuNetCC4.Shared.Interfaces
{
    /// <summary>
    /// Makes every class that implements this interface a MEF export of ILogService.
    /// </summary>
    [InheritedExport]
    public interface ILogService
    {
        void Debug(Object source, String message, Exception ex = null);
        void Info(Object source, String message, Exception ex = null);
        void Error(Object source, String message, Exception ex = null);
        void Fatal(Object source, String message, Exception ex = null);
        void Warn(Object source, String message, Exception ex = null);
    }
}
