using System;

namespace TormeRa.Tasks
{
    /// <summary>
    /// Base of the tasks run by TaskProgressDialog: progress reported through ReportProgress and
    /// log lines written to the optional logger.
    /// </summary>
    public abstract class BaseTask
    {
        private readonly ITaskLogger _logger;

        protected BaseTask(ITaskLogger logger = null)
        {
            _logger = logger;
        }

        public event EventHandler<TaskProgressEventArgs> ReportProgress;

        /// <summary>A new execution starts: the progress goes back to 0.</summary>
        protected virtual void ResetProgress()
        {
            DoProgress(0, "", TaskStatus.Idle);
        }

        protected void DoProgress(long progress, string message, TaskStatus status)
        {
            ReportProgress?.Invoke(this, new TaskProgressEventArgs(progress, message, status));
        }

        protected void TaskLog(string message, params object[] args) => _logger?.Log(message, args);

        protected void TaskLogLine(string message, params object[] args) => _logger?.LogLine(message, args);
    }

    public class TaskProgressCompleteEventArgs : EventArgs
    {
        public TaskProgressCompleteEventArgs(bool interrotto, int errori)
        {
            Interrotto = interrotto;
            Errori = errori;
        }

        /// <summary>The user stopped the run before the last item.</summary>
        public bool Interrotto { get; }

        /// <summary>Items whose task ended in error.</summary>
        public int Errori { get; }
    }
}
