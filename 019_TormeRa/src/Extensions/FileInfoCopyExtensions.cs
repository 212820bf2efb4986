/*
 * Copies a file through a 1 MiB buffer, reporting progress to a callback whose return value
 * controls the rest of the copy, and turns the outcome into a CopyResult. As long as only IO or
 * access errors occur, fileTerminate is invoked once at the end, whatever the outcome, with
 * whether the copy completed.
 */
using System;
using System.IO;

namespace TormeRa.Extensions
{
    public static class FileInfoCopyExtensions
    {
        private const int BufferSize = 1024 * 1024;

        /// <summary>
        /// Copies the file in blocks, calling back after each block with the bytes copied so far.
        /// The callback may cancel (the partial destination is deleted) or stop (it is kept);
        /// fileTerminate gets true only when the whole file was copied.
        /// </summary>
        public static CopyResult CopyFile(this FileInfo source, FileInfo destination, CopyFileOptions options,
            CopyFileCallback callback, Action<bool> fileTerminate = null, object state = null)
        {
            var retour = new Retour { Success = false, FileTerminate = fileTerminate };
            var result = CopyResult.CopyError;
            try
            {
                // With the flag set, an existing destination raises an IOException that the catch
                // below turns into CopyError; without the flag, FileMode.Create overwrites the
                // destination.
                if (options.HasFlag(CopyFileOptions.FailIfDestinationExists) && destination.Exists)
                    throw new IOException($"Il file {destination.FullName} esiste già");

                var total = source.Length;
                long copied = 0;
                var action = CopyFileCallbackAction.Continue;
                using (var input = source.OpenRead())
                using (var output = new FileStream(destination.FullName, FileMode.Create, FileAccess.Write))
                {
                    var buffer = new byte[BufferSize];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        copied += read;
                        // Once the callback returns Quiet, it is not called again and the copy
                        // runs to the end.
                        if (callback != null && action != CopyFileCallbackAction.Quiet)
                            action = callback(source, destination, state, total, copied);
                        if (action == CopyFileCallbackAction.Cancel || action == CopyFileCallbackAction.Stop)
                            break;
                    }
                }

                if (action == CopyFileCallbackAction.Cancel)
                {
                    // The streams are already closed here; Refresh makes Exists reflect the disk
                    // rather than the cached state before the file is deleted.
                    destination.Refresh();
                    if (destination.Exists) destination.Delete();
                    result = CopyResult.CopyCancel;
                }
                else if (action == CopyFileCallbackAction.Stop)
                {
                    result = CopyResult.CopyStop;
                }
                else
                {
                    retour.Success = true;
                    result = CopyResult.CopyTerminateOk;
                }
            }
            catch (IOException)
            {
                result = CopyResult.CopyError;
            }
            catch (UnauthorizedAccessException)
            {
                result = CopyResult.CopyError;
            }
            retour.FileTerminate?.Invoke(retour.Success);
            return result;
        }
    }
}
