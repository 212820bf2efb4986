/*
 * Gives importers two channels. Step forwards progress text to an optional reporter, while
 * AddSegnalazione collects notices in an in-memory list that derived classes show or read at the
 * end.
 */
using System.Collections.Generic;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Segnalazioni;

namespace TormeRa.Utils.ProgressManager
{
    /// <summary>
    /// Base of the importers and exporters: progress messages go to the reporter (the log window),
    /// notices are collected in _segnalazioni and shown at the end.
    /// </summary>
    public abstract class ProgressManager : IProgressManager
    {
        protected readonly IProgressReporter _progress;
        protected readonly List<Segnalazione> _segnalazioni = new List<Segnalazione>();

        protected ProgressManager(IProgressReporter progress)
        {
            _progress = progress;
        }

        public IReadOnlyList<Segnalazione> Segnalazioni => _segnalazioni;

        /// <summary>
        /// A null sequence makes AddRange throw ArgumentNullException.
        /// </summary>
        public void AddSegnalazione(IEnumerable<Segnalazione> segnalazioni) => _segnalazioni.AddRange(segnalazioni);

        public void AddSegnalazione(LivelloSegnalazione livello, string categoria, string message) =>
            _segnalazioni.Add(new Segnalazione(livello, categoria, message));

        /// <summary>
        /// With no arguments, the format text is stored as is, so a message containing braces never
        /// reaches string.Format and cannot throw FormatException.
        /// </summary>
        public void AddSegnalazione(LivelloSegnalazione livello, string categoria, string format, params object[] args) =>
            AddSegnalazione(livello, categoria, args == null || args.Length == 0 ? format : string.Format(format, args));

        /// <summary>
        /// A null reporter is allowed; every forwarding call then does nothing.
        /// </summary>
        public void Step(string message) => _progress?.Step(message);

        public void Step(string format, params object[] args) => _progress?.Step(format, args);

        public void BeginExecution() => _progress?.BeginExecution();

        public void EndExecution() => _progress?.EndExecution();

        public void MostraSegnalazioni() => SegnalazioniUtils.ShowSegnalazioni(_segnalazioni);
    }
}
