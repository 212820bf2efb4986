/*
 * Observable base for objects that report long-running work to listeners. The protected Raise
 * methods fire the matching event, passing the message and, for errors, the exception, and keep
 * WorkInProgress in step. Begin and Message set the flag before raising their event. Complete and
 * Error raise their event first and clear the flag afterwards, so their handlers still see work in
 * progress. Each event is raised only when it has subscribers.
 */
using TormeRa.Common.EventArgs;
using TormeRa.Common.Interfaces;

using System;

namespace TormeRa.Common {
    public class WorkingObservable : Observable, IWorkingStatusManager {
        bool _workInProgress;

        public event EventHandler<GenericEventArgs<string>> OnWorkBegin;
        public event EventHandler<GenericEventArgs<string>> OnWorkComplete;
        public event EventHandler<GenericEventArgs<string>> OnWorkMessage;
        public event EventHandler<GenericEventArgs<string, Exception>> OnWorkError;

        public bool WorkInProgress {
            get => _workInProgress;
            set {
                // SetProperty from Observable stores the value and is the path for change
                // notification to bound views.
                SetProperty(ref _workInProgress, value);
            }
        }

        protected void RaiseWorkBegin( string message ) {
            WorkInProgress = true;

            if ( OnWorkBegin != null ) {
                OnWorkBegin( this, new GenericEventArgs<string>( message ) );
            }
        }
        protected void RaiseWorkComplete( string message ) {
            if ( OnWorkComplete != null ) {
                OnWorkComplete( this, new GenericEventArgs<string>( message ) );
            }

            WorkInProgress = false;
        }

        protected void RaiseWorkMessage( string message ) {
            WorkInProgress = true;

            if ( OnWorkMessage != null ) {
                OnWorkMessage( this, new GenericEventArgs<string>( message ) );
            }
        }

        protected void RaiseWorkError( string message, Exception ex ) {
            if ( OnWorkError != null ) {
                OnWorkError( this, new GenericEventArgs<string, Exception>( message, ex ) );
            }

            WorkInProgress = false;
        }
    }  
}
