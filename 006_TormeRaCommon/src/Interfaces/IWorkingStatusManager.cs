/*
 * Exposes a settable WorkInProgress flag and four events. Three events pass GenericEventArgs typed
 * on string, and the error event also carries an Exception.
 */
using TormeRa.Common.EventArgs;
using System;

namespace TormeRa.Common.Interfaces
{
    public interface IWorkingStatusManager
    {
        bool WorkInProgress { get; set; }

        event EventHandler<GenericEventArgs<string>> OnWorkBegin;
        event EventHandler<GenericEventArgs<string>> OnWorkComplete;
        event EventHandler<GenericEventArgs<string>> OnWorkMessage;
        event EventHandler<GenericEventArgs<string, Exception>> OnWorkError;
    }
}
