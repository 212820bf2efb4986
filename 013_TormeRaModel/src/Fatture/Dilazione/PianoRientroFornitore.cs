/*
 * Persists a repayment plan (piano di rientro) that ties a Condominio to a Fornitore. It stores
 * scheduling parameters and owns two child collections, one linking existing ScadenzaFattura
 * records through ScadenzaFatturaPianoRientroFornitore and one of ScadenzaPianoRientroFornitore.
 * AfterConstruction seeds defaults for a new plan. Every setter goes through XPO SetPropertyValue,
 * so changes raise notifications and mark the object modified. The association names must match
 * the ones on the child classes, because XPO pairs the two sides by name.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Fatture.Dilazione
{
    [Validator(typeof(PianoRientroFornitoreValidator))]
    public class PianoRientroFornitore : TrackedEntity<Guid>, System.ComponentModel.INotifyPropertyChanged
    {
        private Condominio _condominio;
        private Fornitore _fornitore;
        private StatoPianoRientroFornitore _stato;
        private DateTime _dataRiferimento;
        private DateTime? _dataConferma;
        private string _descrizione;
        private int _numeroScadenzePiano;
        private int _intervalloGiorniScadenze;
        private int _intervalloMesiScadenze;
        private int _giornoScadenze;
        private DateTime _dataPrimaScadenza;

        public PianoRientroFornitore() : base() { }
        public PianoRientroFornitore(Session session) : base(session) { }

        /// <summary>
        /// IntervalloGiorniScadenze must be set before DataPrimaScadenza, because the first date is
        /// computed from it: today plus 60 days. IntervalloMesiScadenze keeps its default of 0. The
        /// base call runs last, after these values are set.
        /// </summary>
        public override void AfterConstruction()
        {
            Stato = StatoPianoRientroFornitore.Preparato;
            DataRiferimento = DateTime.Today;
            Descrizione = "Nuovo piano di rientro";
            NumeroScadenzePiano = 6;
            GiornoScadenze = 0;
            IntervalloGiorniScadenze = 60;
            DataPrimaScadenza = DateTime.Today.AddDays(IntervalloGiorniScadenze);

            base.AfterConstruction();
        }

        [Association("Condominio-PianoRientroFornitore")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
        }

        [Association("Fornitore-PianoRientroFornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue(nameof(Fornitore), ref _fornitore, value); }
        }

        public StatoPianoRientroFornitore Stato
        {
            get { return _stato; }
            set { SetPropertyValue(nameof(Stato), ref _stato, value); }
        }

        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataRiferimento
        {
            get { return _dataRiferimento; }
            set { SetPropertyValue(nameof(DataRiferimento), ref _dataRiferimento, value); }
        }

        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime? DataConferma
        {
            get { return _dataConferma; }
            set { SetPropertyValue(nameof(DataConferma), ref _dataConferma, value); }
        }

        [Size(400)]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        public int NumeroScadenzePiano
        {
            get { return _numeroScadenzePiano; }
            set { SetPropertyValue(nameof(NumeroScadenzePiano), ref _numeroScadenzePiano, value); }
        }

        public int IntervalloGiorniScadenze
        {
            get { return _intervalloGiorniScadenze; }
            set { SetPropertyValue(nameof(IntervalloGiorniScadenze), ref _intervalloGiorniScadenze, value); }
        }

        [Nullable(false)]
        public int IntervalloMesiScadenze
        {
            get { return _intervalloMesiScadenze; }
            set { SetPropertyValue(nameof(IntervalloMesiScadenze), ref _intervalloMesiScadenze, value); }
        }

        public int GiornoScadenze
        {
            get { return _giornoScadenze; }
            set { SetPropertyValue(nameof(GiornoScadenze), ref _giornoScadenze, value); }
        }

        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataPrimaScadenza
        {
            get { return _dataPrimaScadenza; }
            set { SetPropertyValue(nameof(DataPrimaScadenza), ref _dataPrimaScadenza, value); }
        }

        /// <summary>
        /// Aggregated makes XPO delete these links together with the plan. DeleteOnRemove deletes a
        /// link object when it is removed from the collection, instead of only clearing its
        /// PianoRientro.
        /// </summary>
        [Aggregated]
        [Association("PianoRientroFornitore-ScadenzaFatturaPianoRientroFornitore")]
        [DeleteOnRemove]
        public XPCollection<ScadenzaFatturaPianoRientroFornitore> ScadenzeCollegate
        {
            get { return GetCollection<ScadenzaFatturaPianoRientroFornitore>(nameof(ScadenzeCollegate)); }
        }

        /// <summary>
        /// Same ownership rules as ScadenzeCollegate, applied to the ScadenzaPianoRientroFornitore
        /// children.
        /// </summary>
        [Aggregated]
        [Association("PianoRientroFornitore-ScadenzaPianoRientroFornitore")]
        [DeleteOnRemove]
        public XPCollection<ScadenzaPianoRientroFornitore> ScadenzaDaGenerare
        {
            get { return GetCollection<ScadenzaPianoRientroFornitore>(nameof(ScadenzaDaGenerare)); }
        }

        /// <summary>
        /// Counted from the loaded ScadenzaDaGenerare collection on each read. This class does not
        /// keep it equal to the stored NumeroScadenzePiano.
        /// </summary>
        public int NumeroScadenze
        {
            get { return this.ScadenzaDaGenerare.Count; }
        }
    }

    /// <summary>
    /// Holds a message stating that an interval must be entered.
    /// </summary>
    public static class PianoRientroFornitoreValidationErrors
    {
        public static string INTERVALLO => "È necessario inserire un intervallo per procedere.";
    }
}
