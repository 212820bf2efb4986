/*
 * One progress report from a task: a value, a message and a TaskStatus. The dialog treats Running
 * and Idle as in progress and any other status as the end of an item.
 */
using System;

namespace TormeRa.Tasks
{
    public class TaskProgressEventArgs : EventArgs
    {
        public TaskProgressEventArgs(long progress, string message, TaskStatus status)
        {
            Progress = progress;
            Message = message;
            Status = status;
        }

        public long Progress { get; set; }
        public TaskStatus Status { get; set; }
        public string Message { get; set; }
    }
}
