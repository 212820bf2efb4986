/*
 * Describes one copy job: its source, temporary destination, and follow-up and cleanup actions,
 * with a status mirrored from progress events. Each definition creates its own XPO UnitOfWork when
 * it is constructed. Its logging helpers do nothing when no logger was given.
 */
using System;
using DevExpress.Xpo;

using TormeRa.Utils;
using TormeRa.Extensions;

namespace TormeRa.Tasks.Files
{
    public class FileCopyTaskDefinition
    {
        readonly ITaskLogger _taskLogger;

        public FileCopyTaskDefinition(ITaskLogger taskLogger)
        {
            Status = TaskStatus.Idle;
            Uow = new UnitOfWork();
            _taskLogger = taskLogger;
        }

        public TaskStatus Status { get; set; }

        /// <summary>
        /// Only the status is kept; the progress value and message of the event are dropped.
        /// </summary>
        public void Update(TaskProgressEventArgs args)
        {
            Status = args.Status;
        }

        protected void TaskLog(string message, params object[] args)
        {
            if (_taskLogger != null)
            {
                _taskLogger.Log(message, args);
            }
        }
        protected void TaskLogLine(string message, params object[] args)
        {
            if (_taskLogger != null)
            {
                _taskLogger.LogLine(message, args);
            }
        }

        public UnitOfWork Uow { get; private set; }
        public string SourceFile { get; set; }
        public string TempFile { get; set; }
        public Action NextStep { get; set; }
        public Action CleanStep { get; set; }
    }
}
