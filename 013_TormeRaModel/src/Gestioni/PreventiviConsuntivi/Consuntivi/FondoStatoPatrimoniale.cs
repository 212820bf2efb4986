/*
 * Models a fund that belongs to a StatoPatrimoniale, together with the list of entries
 * (Registrazioni) it owns. The read-only properties filter that list again on every read.
 * SaldoIniziale and SaldoFinale each pick one balance entry. RegistrazioniNormali and
 * RegistrazioniAFondo split the Registrazione-type entries by IsPagamentiAFondo, so balance
 * entries appear in neither list. CreaSaldi adds whichever balance entry is missing: the opening
 * one is numbered first and the closing one after all current entries. New funds start with Stampa
 * set to true.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    [Validator(typeof(FondoStatoPatrimonialeValidator))]
    public class FondoStatoPatrimoniale : TrackedEntity<Guid>
    {
        #region Private fields
        private StatoPatrimoniale _statoPatrimoniale;
        private bool _fondoDiRiserva;
        private string _descrizione;
        private Guid? _FondoId;
        private string _tipologia;
        private int _ordinamento;
        private bool _stampa;
        #endregion

        #region Non Persistent
        public RegistrazioneStatoPatrimoniale SaldoIniziale
        {
            get
            {
                // Returns null when no entry has Tipo SaldoIniziale; if several do, only the first
                // one met while enumerating Registrazioni is returned.
                RegistrazioneStatoPatrimoniale registrazione = Registrazioni.FirstOrDefault(x => x.Tipo == TipoRegistrazioneStatoPatrimoniale.SaldoIniziale);
                if (registrazione != null)
                    return registrazione;
                return null;
            }
        }

        public RegistrazioneStatoPatrimoniale SaldoFinale
        {
            get
            {
                // Same lookup as SaldoIniziale, but for the closing balance entry; null until
                // CreaSaldi or other code has added one.
                RegistrazioneStatoPatrimoniale registrazione = Registrazioni.FirstOrDefault(x => x.Tipo == TipoRegistrazioneStatoPatrimoniale.SaldoFinale);
                if (registrazione != null)
                    return registrazione;
                return null;
            }
        }

        public List<RegistrazioneStatoPatrimoniale> RegistrazioniNormali
        {
            get
            {
                // A new list is built on every read, so adding to or removing from the result
                // leaves Registrazioni unchanged.
                return Registrazioni.Where(r => r.Tipo == TipoRegistrazioneStatoPatrimoniale.Registrazione && !r.IsPagamentiAFondo).ToList();
            }
        }

        public List<RegistrazioneStatoPatrimoniale> RegistrazioniAFondo
        {
            get
            {
                // Together with RegistrazioniNormali this covers every Registrazione-type entry
                // exactly once, since the two filters differ only on IsPagamentiAFondo.
                return Registrazioni.Where(r => r.Tipo == TipoRegistrazioneStatoPatrimoniale.Registrazione && r.IsPagamentiAFondo).ToList();
            }
        }
        #endregion
        /// <summary>
        /// Can be called repeatedly: each balance entry is created only when its lookup returns
        /// null, so existing balances and their amounts are kept. New balance entries start with
        /// Dare and Avere at 0.
        /// </summary>
        public void CreaSaldi()
        {
            if (SaldoIniziale == null)
            {
                var nuovaRegistrazione = new RegistrazioneStatoPatrimoniale(Session);
                nuovaRegistrazione.Descrizione = "Saldo Iniziale";
                nuovaRegistrazione.Tipo = TipoRegistrazioneStatoPatrimoniale.SaldoIniziale;
                nuovaRegistrazione.Avere = 0;
                nuovaRegistrazione.Dare = 0;
                nuovaRegistrazione.Fondo = this;
                // The opening entry always gets 1, however the existing entries are numbered.
                nuovaRegistrazione.Ordinamento = 1;
                Registrazioni.Add(nuovaRegistrazione);
            }

            if (SaldoFinale == null)
            {
                var nuovaRegistrazione = new RegistrazioneStatoPatrimoniale(Session);
                nuovaRegistrazione.Descrizione = "Saldo Finale";
                nuovaRegistrazione.Tipo = TipoRegistrazioneStatoPatrimoniale.SaldoFinale;
                nuovaRegistrazione.Avere = 0;
                nuovaRegistrazione.Dare = 0;
                nuovaRegistrazione.Fondo = this;
                // Count is read after the opening entry may have been added, so the closing entry
                // sorts after everything present. Example: with three ordinary entries and no
                // balances, the opening entry gets 1, Count becomes 4, and the closing entry gets
                // 5.
                nuovaRegistrazione.Ordinamento = Registrazioni.Count + 1;
                Registrazioni.Add(nuovaRegistrazione);
            }
        }

        public FondoStatoPatrimoniale() { }

        public FondoStatoPatrimoniale(Session session) : base(session) { }

        [Association("StatoPatrimoniale-FondoStatoPatrimoniale")]
        [DisplayName("StatoPatrimoniale")]
        public StatoPatrimoniale StatoPatrimoniale
        {
            get { return _statoPatrimoniale; }
            set { SetPropertyValue<StatoPatrimoniale>(nameof(StatoPatrimoniale), ref _statoPatrimoniale, value); }
        }

        public bool FondoDiRiserva
        {
            get { return _fondoDiRiserva; }
            set { SetPropertyValue(nameof(FondoDiRiserva), ref _fondoDiRiserva, value); }
        }

        [Size(500)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        [DisplayName("Identificativo fondo")]
        [Nullable(true)]
        public Guid? FondoId
        {
            get { return _FondoId; }
            set { SetPropertyValue(nameof(FondoId), ref _FondoId, value); }
        }

        [Size(80)]
        [DisplayName("Tipologia")]
        public string Tipologia
        {
            get { return _tipologia; }
            set { SetPropertyValue(nameof(Tipologia), ref _tipologia, value); }
        }

        [DisplayName("Ordinamento")]
        public int Ordinamento
        {
            get { return _ordinamento; }
            set { SetPropertyValue(nameof(Ordinamento), ref _ordinamento, value); }
        }

        [DisplayName("Stampa")]
        public bool Stampa
        {
            get { return _stampa; }
            set { SetPropertyValue(nameof(Stampa), ref _stampa, value); }
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove: entries are deleted together with their fund, and also
        /// when removed from this collection rather than just detached.
        /// </summary>
        [Aggregated, Association("FondoStatoPatrimoniale-RegistrazioneStatoPatrimoniale"), DeleteOnRemove, SortCollection(nameof(Ordinamento))]
        public XPCollection<RegistrazioneStatoPatrimoniale> Registrazioni
        {
            get { return GetCollection<RegistrazioneStatoPatrimoniale>(nameof(Registrazioni)); }
        }

        /// <summary>
        /// XPO calls this only for newly created objects, not when loading stored ones, so Stampa
        /// defaults to true for new funds while saved values are kept.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Stampa = true;
        }
    }

    public class FondoStatoPatrimonialeValidator : AbstractValidator<FondoStatoPatrimoniale>
    {
        public FondoStatoPatrimonialeValidator() { }
    }
}
