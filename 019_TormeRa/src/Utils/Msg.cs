using System.Windows.Forms;
using TormeRa.Core.Logging;

namespace TormeRa.Utils
{
    /// <summary>
    /// The suite's message boxes. Messages with arguments are composite format strings.
    /// </summary>
    public static class Msg
    {
        private static readonly ILog Log = LogProvider.GetCurrentClassLogger();

        private const string Titolo = "TormeRa";

        private static string Testo(string format, object[] args) =>
            args == null || args.Length == 0 ? format : string.Format(format, args);

        public static void Error(string message, IWin32Window owner = null)
        {
            MessageBox.Show(owner, message, Titolo, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Error(string format, params object[] args) => Error(Testo(format, args), (IWin32Window)null);

        public static void Information(string message, IWin32Window owner = null)
        {
            MessageBox.Show(owner, message, Titolo, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Information(string format, params object[] args) => Information(Testo(format, args), (IWin32Window)null);

        /// <summary>Asks a yes/no question; true when the user answers yes.</summary>
        public static bool Confirm(string format, params object[] args)
        {
            return MessageBox.Show(Testo(format, args), Titolo, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>Shows the message when the condition holds, and returns the condition.</summary>
        public static bool MsgIfTrue(bool condition, string message)
        {
            if (condition)
                Information(message);
            return condition;
        }

        /// <summary>A save or delete failed: the error is logged and the user is told.</summary>
        public static void CommitChangesGenericError(string className, string methodName, Exception exc)
        {
            Log.ErrorException("{0}.{1}: errore durante il salvataggio dei dati", exc, className, methodName);
            Error("Errore durante il salvataggio dei dati:\n{0}", exc?.Message);
        }

        public static void NoPermission()
        {
            Information("Non si dispone delle autorizzazioni necessarie per questa operazione");
        }
    }
}
