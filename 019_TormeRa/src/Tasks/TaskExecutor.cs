/*
 * Contracts and enums for running tasks: ITaskItem supplies a description, and ITaskLogger offers
 * Log and LogLine taking a message and params arguments. ITaskWithProgress runs an item, can be
 * cancelled and raises progress events.
 */
using System;
using System.ComponentModel;

namespace TormeRa.Tasks
{
   public interface ITaskItem
   {
      string DescrizioneTask { get; }
   }

   public interface ITaskLogger
   {
      void Log(string message, params object[] args);
      void LogLine(string message, params object[] args);
   }

   /// <summary>
   /// T is contravariant, so an ITaskWithProgress&lt;object&gt; can be used where an
   /// ITaskWithProgress&lt;string&gt; is expected.
   /// </summary>
   public interface ITaskWithProgress<in T>
   {
      void Execute(T item);
      void Cancel();
      event EventHandler<TaskProgressEventArgs> ReportProgress;
   }

   public enum MarcaturaVirtuale
   {
      [Description("Applica barcode ed esporta documento")]
      MarcaEdEsporta = 0,
      [Description("Applica solo barcode")]
      Marca = 1,
      [Description("Nessuna operazione (no barcode)")]
      NonMarcare = 2
   }

   public enum TaskStatus
   {
      Idle = 0,
      Completed = 1,
      Warning = 2,
      Error = 3,
      Running = 4
   }
}
