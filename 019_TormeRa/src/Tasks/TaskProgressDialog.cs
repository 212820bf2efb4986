/*
 * Runs a queue of items through an ITaskWithProgress one at a time and shows an overall bar and a
 * per-item bar. Start resets the counters and runs DoNext on a new thread with a 10 MB stack.
 * DoNext takes the next item and calls Execute. When the task reports a status other than Running
 * or Idle, ReportProgress counts any error and calls DoNext again. So the chain goes on in
 * whatever thread raises that report, and if a task reports its end inside Execute, each item
 * nests one level deeper. All UI changes go through BeginInvoke. When the queue is empty or a
 * cancel was requested, Complete is raised on the UI thread with the cancel flag and the error
 * count.
 */
using TormeRa.Forms;
using TormeRa.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace TormeRa.Tasks
{
    public partial class TaskProgressDialog<T> : ObservableForm where T : class
    {
        readonly Queue<T> _queueDocumenti;
        readonly ITaskWithProgress<T> _task;
        bool _running;
        bool _cancel;
        T _currentDocumento;
        /// <summary>
        /// totDocs is fixed at Start, curDoc is the 1-based position of the item now running, and
        /// errori counts items that ended with an Error report.
        /// </summary>
        int totDocs;
        int curDoc;
        int errori;
        public event EventHandler<TaskProgressCompleteEventArgs> Complete;

        public TaskProgressDialog(List<T> elementi, ITaskWithProgress<T> task, string titolo, bool currentTaskVisible = true)
        {
            InitializeComponent();
            Text = titolo;
            pbarCurrentTask.Visible = currentTaskVisible;
            _queueDocumenti = new Queue<T>(elementi);
            _task = task;
            _task.ReportProgress += ReportProgress;
        }

        void DoNext()
        {
            _running = true;
            if (_queueDocumenti.Count > 0)
            {
                _currentDocumento = _queueDocumenti.Dequeue();
            }
            else
            {
                _currentDocumento = null;
            }
            // A null element in the list ends the run early, the same as an empty queue.
            if (_currentDocumento == null || _cancel)
            {
                _running = false;
                // Read now: the calls below run later on the UI thread, after _cancel is reset.
                bool interrotto = _cancel;
                int erroriFinali = errori;
                BeginInvoke(new MethodInvoker(() =>
                {
                    pbarOverall.Properties.DisplayFormat.FormatString = interrotto ? "Interrotto!" : "Completato!";
                    pbarOverall.EditValue = totDocs;
                }
                ));
                if (Complete != null)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        Complete(this, new TaskProgressCompleteEventArgs(interrotto, erroriFinali));
                    }
                    ));
                }
                // Cleared so a later Start is not stopped at once.
                _cancel = false;
                return;
            }

            // Incremented before the display update, so the third of ten items shows as 3/10 while
            // it runs.
            curDoc++;
            UpdateCurrentStep();
            _task.Execute(_currentDocumento);
        }

        private void UpdateCurrentStep()
        {
            // Items implementing ITaskItem label the overall bar with their DescrizioneTask, e.g.
            // "Upload 3/10"; other items show "Elaborati 3/10".
            if (_currentDocumento is ITaskItem)
            {
                ITaskItem currentDocumento = _currentDocumento as ITaskItem;
                BeginInvoke(new MethodInvoker(() =>
                {
                    pbarOverall.Properties.DisplayFormat.FormatString = string.Format(currentDocumento.DescrizioneTask + " {0}/{1}", curDoc, totDocs);
                    pbarOverall.EditValue = curDoc;
                    if (errori > 0)
                    {
                        lblErrori.Text = string.Format("Errore durante l'elaborazione di {0} documenti", errori);
                        lblErrori.Visible = true;
                    }
                }
                ));
            }
            else
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    pbarOverall.Properties.DisplayFormat.FormatString = string.Format("Elaborati {0}/{1}", curDoc, totDocs);
                    pbarOverall.EditValue = curDoc;
                    if (errori > 0)
                    {
                        lblErrori.Text = string.Format("Errore durante l'elaborazione di {0} documenti", errori);
                        lblErrori.Visible = true;
                    }
                }
                ));
            }
        }

        void ReportProgress(object sender, TaskProgressEventArgs args)
        {
            // In-progress reports only update the item bar: a non-zero progress shows the message
            // plus a percentage, and zero shows the message alone.
            if (args.Status == TaskStatus.Running || args.Status == TaskStatus.Idle)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (args.Progress != 0)
                    {
                        pbarCurrentTask.Properties.DisplayFormat.FormatString = args.Message + " {0}%";
                    }
                    else
                    {
                        pbarCurrentTask.Properties.DisplayFormat.FormatString = args.Message;
                    }
                    pbarCurrentTask.EditValue = args.Progress;
                }));
                return;
            }

            // Any other status, such as Completed or Error, ends the current item and moves to the
            // next one.
            if (args.Status == TaskStatus.Error)
            {
                errori++;
            }
            UpdateCurrentStep();
            DoNext();
        }

        /// <summary>
        /// BeginInvoke needs the form's window handle, so call this only after the dialog has been
        /// created or shown.
        /// </summary>
        public void Start()
        {
            UpdateCurrentStep();

            // The item count is read here, so the overall bar's maximum equals the number of
            // queued items.
            totDocs = _queueDocumenti.Count;
            pbarOverall.Properties.Maximum = totDocs;
            _cancel = false;
            curDoc = 0;
            errori = 0;

            Thread processingThread = new Thread(DoNext, 1024 * 1024 * 10);
            processingThread.Start();
        }

        /// <summary>
        /// The task is asked to stop the current item; the flag stops DoNext before it takes
        /// another, once that item reports its end.
        /// </summary>
        private void bbInterrompi_Click(object sender, EventArgs e)
        {
            if (_task != null)
            {
                _task.Cancel();
            }
            _cancel = true;
        }

        private void bbChiudi_Click(object sender, EventArgs e)
        {
            // _running becomes false only in the final DoNext, so the dialog cannot close while
            // items remain.
            if (_running)
            {
                Msg.Information("Procedura ancora in corso, interrompere per chiudere");
                return;
            }
            Close();
        }
    }
}
