using System;
using System.IO;

namespace TormeRa.Extensions {
   #region Copy file result
   /// <summary>
   /// This enumeration contains the result possibilities of the copy operation.
   /// </summary>
   [Flags]
   public enum CopyResult {
      /// <summary>
      /// The copy process ended successfully
      /// </summary>
      CopyTerminateOk = 0,
      /// <summary>
      /// The copy process was cancelled.
      /// </summary>
      CopyCancel = 1,
      /// <summary>
      /// The copy process was stopped.
      /// </summary>
      CopyStop = 2,
      /// <summary>
      /// The cpy procees was terminated with an error.
      /// </summary>
      CopyError = 3
   }

   /// <summary>
   /// Pairs a success flag with a callback invoked with that outcome when a file finishes.
   /// </summary>
   internal struct Retour {
      public bool Success;
      public Action<bool> FileTerminate;
   }
   #endregion

   #region Copy Options
   /// <summary>
   /// This enumeration contains the options available during the copy
   /// </summary>
   [Flags]
   public enum CopyFileOptions {
      /// <summary>
      /// Nothing.
      /// </summary>
      None = 0,
      /// <summary>
      /// An exception is raised if destination file exists.
      /// </summary>
      FailIfDestinationExists = 1 << 0,
      /// <summary>
      /// The copy can be restarted.
      /// </summary>
      Restartable = 1 << 1,
      /// <summary>
      /// Allow a decrypted destination.
      /// </summary>
      AllowDecryptedDestination = 1 << 3,
      /// <summary>
      /// Add all options.
      /// </summary>
      All =
      FailIfDestinationExists |
      Restartable |
      AllowDecryptedDestination
   }
   #endregion

   #region Progress callback prototype
   /// <summary>
   /// This enumeration contains the actions which will be executed when the callback will be called.
   /// </summary>
   public enum CopyFileCallbackAction {
      /// <summary>
      /// Continue the copy process.
      /// </summary>
      Continue = 0,
      /// <summary>
      /// Cancel the transfer and delete the destination file.
      /// </summary>
      Cancel = 1,
      /// <summary>
      /// Stop the transfetr and keep the destination file for a restart.
      /// </summary>
      Stop = 2,
      /// <summary>
      /// Don't generate an additional CopyProgressRoutine callback message when the current file is complete.
      /// </summary>
      Quiet = 3
   }

   /// <summary>
   /// This delegate is called during the copy operation.
   /// </summary>
   /// <param name="source">File information of source file.</param>
   /// <param name="destination">File information of destination file.</param>
   /// <param name="state">Additionnal information for transfert</param>
   /// <param name="totalFileSize">Totalfile size of these two files.</param>
   /// <param name="totalBytesTransferred">Total transferred bytes.</param>
   /// <returns>An action [<see cref="CopyFileCallbackAction"/>]to affect the copy process.</returns>
   public delegate CopyFileCallbackAction CopyFileCallback(
      FileInfo source,
      FileInfo destination,
      object state,
      long totalFileSize,
      long totalBytesTransferred);
   #endregion

}
