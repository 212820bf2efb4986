using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using TormeRa.Tasks;
using TormeRa.Tasks.Files;
using static TormeRa.Tests.UI.Finestre;

namespace TormeRa.Tests.UI
{
    /// <summary>
    /// A local FTP server (Debian python3-pyftpdlib, user ftpuser/ftppass, write access) on a free
    /// port over a temp folder, stopped on Dispose.
    /// </summary>
    sealed class FtpLocale : IDisposable
    {
        readonly Process _server;
        public readonly string Cartella = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
        public readonly int Porta;
        public string Host => "127.0.0.1:" + Porta;

        public FtpLocale()
        {
            Directory.CreateDirectory(Cartella);
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            _server = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {Porta} -u ftpuser -P ftppass -d {Cartella} -w")
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            _server.ErrorDataReceived += (s, e) => { };
            _server.BeginErrorReadLine();
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", Porta)) return; }
                catch (SocketException) { System.Threading.Thread.Sleep(100); }
            }
            throw new Exception("pyftpdlib non risponde");
        }

        public void Dispose()
        {
            if (!_server.HasExited) _server.Kill();
            _server.WaitForExit(5000);
        }
    }

    /// <summary>
    /// UI4: tasks run through TaskProgressDialog (shown modally, started, closed with Chiudi when the
    /// Complete event arrives): file copy, FTP upload and postal-document upload against a local FTP
    /// server; Interrompi stops the run.
    /// </summary>
    public class TasksTests : IDisposable
    {
        readonly FtpLocale _ftp = new FtpLocale();
        readonly string _cartella = Path.Combine(Path.GetTempPath(), "task-" + Guid.NewGuid().ToString("N"));

        public TasksTests()
        {
            Directory.CreateDirectory(_cartella);
            SuiteApp.AppTempFolder = _cartella;
            // DocumentiPostaliUploadTask reads its host and account once, into static fields, from
            // appSettings DocumentiPostaliFtpHost/User/Password (Mono hands out a new read-only copy of
            // appSettings on each read, so they cannot be set at run time): the fields are pointed at
            // this test's server.
            foreach (var (campo, valore) in new[] { ("HOST", _ftp.Host), ("USERNAME", "ftpuser"), ("PASSWORD", "ftppass") })
                typeof(DocumentiPostaliUploadTask).GetField(campo, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, valore);
        }

        public void Dispose() => _ftp.Dispose();

        string File(string nome, int byteCount)
        {
            var path = Path.Combine(_cartella, nome);
            var dati = new byte[byteCount];
            new Random(byteCount).NextBytes(dati);
            System.IO.File.WriteAllBytes(path, dati);
            return path;
        }

        /// <summary>Runs the items in the progress dialog; `durante` may act on the dialog while it runs.</summary>
        static TaskProgressCompleteEventArgs Esegui<T>(List<T> elementi, ITaskWithProgress<T> task, Action<Form> durante = null) where T : class
        {
            TaskProgressCompleteEventArgs fine = null;
            var dlg = new TaskProgressDialog<T>(elementi, task, "Invio");
            dlg.Complete += (s, e) => fine = e;
            Apri(dlg, f =>
            {
                durante?.Invoke(f);
                dlg.Start();
                var limite = DateTime.Now.AddSeconds(60);
                while (fine == null && DateTime.Now < limite) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
                Assert.All(f.Controls.Cast<Control>().Where(c => c.Visible), c => Assert.True(f.ClientRectangle.Contains(c.Bounds), c.Name));
                Premi(f, "Chiudi");
            });
            Assert.NotNull(fine);
            return fine;
        }

        /// <summary>The file copy task, joined to the dialog's task contract.</summary>
        class CopiaFile : FileCopyTask, ITaskWithProgress<FileCopyTaskDefinition>
        {
            public void Execute(FileCopyTaskDefinition item) => base.Execute(item);
        }

        [Fact]
        public void UI4_CopiaEInvioFtpConAvanzamento()
        {
            var a = File("a.pdf", 3 * 1024 * 1024 + 17);
            var b = File("b.pdf", 1000);
            var copie = new[] { a, b }.Select(p => new FileCopyTaskDefinition(null) { SourceFile = p, TempFile = Path.Combine(_cartella, "copie", Path.GetFileName(p)) }).ToList();
            var avanzamento = new List<long>();
            var copia = new CopiaFile();
            copia.ReportProgress += (s, e) => { if (e.Status == TaskStatus.Running) avanzamento.Add(e.Progress); };
            var fine = Esegui(copie, copia);
            Assert.False(fine.Interrotto);
            Assert.Equal(0, fine.Errori);
            Assert.All(copie, c => Assert.Equal(System.IO.File.ReadAllBytes(c.SourceFile), System.IO.File.ReadAllBytes(c.TempFile)));
            Assert.Equal(new long[] { 33, 66, 99, 100, 100 }, avanzamento);

            var invio = new FtpUploadTask { Host = _ftp.Host, FtpUsername = "ftpuser", FtpPassword = "ftppass" };
            fine = Esegui(new List<FtpUploadTaskDefinition>
            {
                new FtpUploadTaskDefinition { SourceFile = a, FtpFile = "a.pdf", DescrizioneTask = "Invio a.pdf" },
                new FtpUploadTaskDefinition { SourceFile = b, FtpFile = "b.pdf", DescrizioneTask = "Invio b.pdf" },
            }, invio);
            Assert.Equal(0, fine.Errori);
            Assert.Equal(System.IO.File.ReadAllBytes(a), System.IO.File.ReadAllBytes(Path.Combine(_ftp.Cartella, "a.pdf")));
            Assert.Equal(System.IO.File.ReadAllBytes(b), System.IO.File.ReadAllBytes(Path.Combine(_ftp.Cartella, "b.pdf")));

            // The postal-document service takes the archive as NAME_001.ZH2S followed by an empty NAME_001.T marker.
            var zip = File("lotto42.zip", 5000);
            fine = Esegui(new List<DocumentiPostaliUploadTaskDefinition> { new DocumentiPostaliUploadTaskDefinition { ZipFile = zip, DescrizioneTask = "Lotto 42" } }, new DocumentiPostaliUploadTask());
            Assert.Equal(0, fine.Errori);
            Assert.Equal(System.IO.File.ReadAllBytes(zip), System.IO.File.ReadAllBytes(Path.Combine(_ftp.Cartella, "lotto42_001.ZH2S")));
            Assert.Equal(0, new FileInfo(Path.Combine(_ftp.Cartella, "lotto42_001.T")).Length);
        }

        /// <summary>Interrompi during the first copy: its partial file is removed, it counts as an error and the rest is not run.</summary>
        [Fact]
        public void Interrompi_FermaLaCopiaInCorso()
        {
            var copie = new[] { File("grande.pdf", 4 * 1024 * 1024), File("piccolo.pdf", 10) }
                .Select(p => new FileCopyTaskDefinition(null) { SourceFile = p, TempFile = Path.Combine(_cartella, "copie", Path.GetFileName(p)) }).ToList();
            var copia = new CopiaFile();
            TaskProgressCompleteEventArgs fine = null;
            fine = Esegui(copie, copia, f =>
            {
                bool premuto = false;
                // The first progress report waits (on the worker thread) until Interrompi has been pressed.
                copia.ReportProgress += (s, e) => { if (!premuto && e.Status == TaskStatus.Running) { premuto = true; f.Invoke(new Action(() => Premi(f, "Interrompi"))); } };
            });
            Assert.True(fine.Interrotto);
            Assert.Equal(1, fine.Errori);
            Assert.False(System.IO.File.Exists(copie[0].TempFile));
            Assert.False(System.IO.File.Exists(copie[1].TempFile));
        }

        /// <summary>A wrong password makes the upload end in error, counted by the dialog.</summary>
        [Fact]
        public void FtpUpload_CredenzialiErrateContaErrore()
        {
            var invio = new FtpUploadTask { Host = _ftp.Host, FtpUsername = "ftpuser", FtpPassword = "sbagliata" };
            var esiti = new List<TaskStatus>();
            invio.ReportProgress += (s, e) => esiti.Add(e.Status);
            var fine = Esegui(new List<FtpUploadTaskDefinition> { new FtpUploadTaskDefinition { SourceFile = File("c.pdf", 10), FtpFile = "c.pdf", DescrizioneTask = "Invio c.pdf" } }, invio);
            Assert.Equal(1, fine.Errori);
            Assert.Equal(TaskStatus.Error, esiti.Last());
            Assert.False(System.IO.File.Exists(Path.Combine(_ftp.Cartella, "c.pdf")));
        }
    }
}
