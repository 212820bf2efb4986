/*
 * Models a Consuntivo tied to a Gestione as a persisted XPO object. It owns its mastri,
 * distribution tables, per-intestatario prospetti, balance transfers and a StatoPatrimoniale.
 * Inizializza sets Gestione first, then prepares the StatoPatrimoniale from the Gestione dates,
 * then copies the distribution tables; the later steps read Gestione, so that order matters.
 * Confermato and Approvato together yield Stato. Whether approval is a separate step depends on a
 * setting reached through Gestione, Condominio and Studio. The rounding helpers compare stored
 * totals with the sum of per-intestatario shares rounded to cents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi.Validation;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    [ValidatorAttribute(typeof(ConsuntivoValidator))]
    public class Consuntivo : TrackedEntity<Guid>, IElaborazionePreventivoConsuntivo
    {
        private Gestione _gestione;
        private string _descrizione;
        private bool _confermato;
        private bool _approvato;
        private DateTime? _elaborazioneData;
        private string _elaborazioneUtente;
        private DateTime? _confermaData;
        private string _confermaUtente;
        private DateTime? _approvatoData;
        private string _approvatoUtente;
        private DateTime? _dataUltimaSpesaElaborata;
        private DateTime? _dataUltimoVersamentoElaborato;
        private bool _utilizzaPerDetrazioneFiscale;
        private string _note;
        private StatoPatrimoniale _statoPatrimoniale;
        private bool _saldoAccorpato;
        private Gestione _gestioneAccorpamentoSaldo;

        /// <summary>
        /// Deletion is allowed only while IsOpen holds, that is while Confermato is false. A
        /// consuntivo that is confirmed, or waiting for approval, throws ModelException before the
        /// base deletion logic runs.
        /// </summary>
        protected override void OnDeleting()
        {
            if (!IsOpen)
                throw new ModelException(this, "Eliminazione CONSUNTIVO non consentita nello stato attuale");

            base.OnDeleting();
        }

        public TipoElaborato Tipo => TipoElaborato.Consuntivo;

        /// <summary>
        /// Gestione must be assigned before the next two calls: CreaStatoPatrimoniale throws when
        /// Gestione is null, and AggiornaTabelle hands Gestione on to the table copier.
        /// </summary>
        public void Inizializza(Gestione gestione)
        {
            Gestione = gestione;

            CreaStatoPatrimoniale();
            AggiornaTabelle();
        }

        public void CreaStatoPatrimoniale()
        {
            // Fails when no Gestione is set, since the period below is read from it; this happens
            // if the method is called before Gestione is assigned.
            if(Gestione == null)
                throw new Exception("Gestione consuntivo non individuata!!!");

            // AfterConstruction already creates a StatoPatrimoniale for new objects, so a new one
            // is made here only when none is assigned; otherwise the existing one is reused.
            if(StatoPatrimoniale == null)
                StatoPatrimoniale = new StatoPatrimoniale(Session);

            // The period is copied on every call, so calling again after the Gestione dates change
            // realigns the StatoPatrimoniale with them.
            StatoPatrimoniale.Inizio = Gestione.Inizio;
            StatoPatrimoniale.Fine = Gestione.Fine;
        }

        public void AggiornaTabelle()
        {
            // GestioneTabelleRiparto.CopiaTabelle receives this consuntivo, null as second
            // argument and the current Gestione, so Gestione must already be set, as Inizializza
            // ensures.
            GestioneTabelleRiparto.CopiaTabelle(this, null, Gestione);
        }

        /// <summary>
        /// Links a distribution table to this consuntivo by setting the table's side of the
        /// Consuntivo-TabellaRiparto association, the side TabelleRiparto is built from.
        /// </summary>
        public void AssociaTabellaRiparto(TabellaRiparto tabella)
        {
            tabella.Consuntivo = this;
        }

        public IEnumerable<IMastroElaborazione> MastriElaborazione => Mastri;

        public IEnumerable<IProspettoIntestatario> Prospetti => ProspettiIntestatari;

        /// <summary>
        /// Returns the cent difference between a mastro's stored Importo and what its intestatari
        /// receive once each share is rounded to 2 decimals. Example: Importo 100.00 split into
        /// three shares of 33.3333 rounds to 33.33 each, summing to 99.99, so 0.01 is returned.
        /// Math.Round uses banker's rounding by default, so a share of 10.125 becomes 10.12. A
        /// mastro not found by Mastro.Id gives 0.
        /// </summary>
        public decimal GetArrotondamentoMastro(IMastroElaborazione mastro)
        {
            var mc = Mastri.FirstOrDefault(x => x.Mastro.Id == mastro.Mastro.Id);
            if(mc == null)
                return 0;

            var totale = mc.Importo;
            // Only intestatari that have a prospetto in this consuntivo are summed; any share
            // belonging to someone without a prospetto is left out and ends up in the returned
            // difference.
            var totalePerIntestatari = ProspettiIntestatari.Sum(x => Math.Round(mc.GetRipartizioneIntestatario(x.Intestatario), 2));

            return totale - totalePerIntestatari;
        }

        /// <summary>
        /// Same computation as GetArrotondamentoMastro at conto level. The conto is searched across
        /// the ContiConsuntivo of every mastro by Conto.Id, and the first match is used.
        /// </summary>
        public decimal GetArrotondamentoConto(IContoElaborazione conto)
        {
            var cc = Mastri.SelectMany(x => x.ContiConsuntivo).FirstOrDefault(x => x.Conto.Id == conto.Conto.Id);
            if(cc == null)
                return 0;

            var totale = cc.Importo;
            var totalePerIntestatari = ProspettiIntestatari.Sum(x => Math.Round(cc.GetRipartizioneIntestatario(x.Intestatario), 2));

            return totale - totalePerIntestatari;
        }

        /// <summary>
        /// Reads the final balance stored on the intestatario's prospetto, matched by Id; an
        /// intestatario without a prospetto gets 0 rather than an error.
        /// </summary>
        public decimal GetSaldoFinaleIntestatario(IntestatarioUnitaImmobiliare src)
        {
            var ip = ProspettiIntestatari.FirstOrDefault(x => x.Intestatario.Id == src.Id);
            if(ip == null)
                return 0;

            return ip.SaldoFinaleConsuntivo;
        }

        /// <summary>
        /// The tabular print is refused as soon as any mastro is split by one of the three criteria
        /// listed below. With no mastri, or none using them, it is allowed.
        /// </summary>
        public bool IsValidStampaTabellare()
        {
            var criteriBloccanti = new List<CriterioRiparto> {CriterioRiparto.ProIntestatario, CriterioRiparto.ComponentiNucleoFamiliare, CriterioRiparto.ComponentiNucleoFamiliarePerPiano};
            return Mastri == null || !Mastri.Any(m => criteriBloccanti.Contains(m.Mastro.CriterioRiparto));
        }

        public Consuntivo()
        {

        }

        public Consuntivo(Session session)
            : base(session) 
        {

        }

        /// <summary>
        /// XPO runs this only when a new object is created, not when one is loaded. Each new
        /// consuntivo therefore starts with its own StatoPatrimoniale, whose dates are filled later
        /// by CreaStatoPatrimoniale.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            StatoPatrimoniale = new StatoPatrimoniale(Session);
        }

        [DisplayName("Gestione")]
        [Association("Gestione-Consuntivo")]
        public Gestione Gestione {
            get { return _gestione; }
            set { SetPropertyValue("Gestione", ref _gestione, value); }
        }

        [DisplayName("Descrizione")]
        [Size(400)]
        public string Descrizione {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        /// <summary>
        /// True only when Gestione, Condominio and Studio are all present and
        /// ConfermaConsuntivoConApprovazione is true. A null anywhere in the chain falls back to
        /// two-state mode, where confirming also approves.
        /// </summary>
        protected virtual bool UseThreeStateConfirm => this.Gestione?.Condominio?.Studio?.ConfermaConsuntivoConApprovazione == true;

        public virtual string ConfermatoMessage => UseThreeStateConfirm ? "Approvato" : "Confermato";

        [DisplayName("Confermato")]
        public bool Confermato {
            get => _confermato;
            set
            {
                // The Approvato coupling is skipped while XPO loads the object, so the stored
                // Approvato value is not overwritten as properties are read back.
                if (!IsLoading)
                {
                    // In three-state mode, clearing Confermato also clears Approvato, while
                    // setting it leaves Approvato unchanged, so a confirmation then waits for a
                    // separate approval.
                    if (UseThreeStateConfirm)
                    {
                        if (!value)
                            Approvato = false;
                    }
                    else
                    {
                        // In two-state mode Approvato simply mirrors Confermato.
                        Approvato = value;
                    }
                }

                // Stato is computed, so its change notification is raised by hand after every flag
                // change to keep bound views current.
                SetPropertyValue(nameof(Confermato), ref _confermato, value);
                OnChanged(nameof(Stato));
            }
        }

        /// <summary>
        /// Setting Approvato directly never changes Confermato; only the Confermato setter links
        /// the two flags.
        /// </summary>
        [DisplayName("Approvato")]
        [ColumnDbDefaultValue("1")]
        public bool Approvato
        {
            get => _approvato;
            set
            {
                SetPropertyValue(nameof(Approvato), ref _approvato, value);
                OnChanged(nameof(Stato));
            }
        }

        /// <summary>
        /// Decision table: Confermato false gives Aperto. Confermato true in two-state mode gives
        /// Confermato. In three-state mode, Confermato true with Approvato true gives Confermato,
        /// and with Approvato false gives InAttesaApprovazione.
        /// </summary>
        public virtual StatoConsuntivo Stato
        {
            get
            {
                if (IsConfirmed)
                    return StatoConsuntivo.Confermato;
                if (IsWaitingForApproval)
                    return StatoConsuntivo.InAttesaApprovazione;
                return StatoConsuntivo.Aperto;
            }
        }

        /// <summary>
        /// Reads Gestione.Descrizione directly, so Gestione must be set before this is displayed;
        /// the state label is appended after it.
        /// </summary>
        [NonPersistent]
        public string GestioneDescrizioneConsuntivoEditor => Gestione.Descrizione + GetStatoConsuntivoLabel(Stato);

        /// <summary>
        /// Wraps the label in color and bold markup for the editor. An open consuntivo gets an
        /// empty label, still wrapped, with the non-confirmed color.
        /// </summary>
        private static string GetStatoConsuntivoLabel(StatoConsuntivo stato)
        {
            var color = stato == StatoConsuntivo.Confermato ? "204,76,51" : "234,183,102";
            var label = stato == StatoConsuntivo.Confermato ? " - CONFERMATO" : (stato == StatoConsuntivo.InAttesaApprovazione ? " - IN ATTESA DI APPROVAZIONE" : string.Empty);
            return "<color=" + color + "><b>" + label + "</b></color>";
        }

        /// <summary>
        /// Fully confirmed means confirmed and either approved or in two-state mode, where approval
        /// is not required.
        /// </summary>
        public virtual bool IsConfirmed => Confermato && (Approvato || !UseThreeStateConfirm);

        /// <summary>
        /// Can only be true in three-state mode, after confirmation and before approval.
        /// </summary>
        public virtual bool IsWaitingForApproval => Confermato && !Approvato && UseThreeStateConfirm;

        /// <summary>
        /// Depends on Confermato alone, so a consuntivo waiting for approval is not open and
        /// OnDeleting refuses it too.
        /// </summary>
        public virtual bool IsOpen => !Confermato;

        [System.ComponentModel.DisplayName("ElaborazioneData")]
        public DateTime? ElaborazioneData {
            get { return _elaborazioneData; }
            set { SetPropertyValue("ElaborazioneData", ref _elaborazioneData, value); }
        }

        [System.ComponentModel.DisplayName("ElaborazioneUtente")]
        public string ElaborazioneUtente {
            get { return _elaborazioneUtente; }
            set { SetPropertyValue("ElaborazioneUtente", ref _elaborazioneUtente, value); }
        }

        [System.ComponentModel.DisplayName("ConfermaData")]
        public DateTime? ConfermaData {
            get { return _confermaData; }
            set { SetPropertyValue("ConfermaData", ref _confermaData, value); }
        }

        [System.ComponentModel.DisplayName("ConfermaUtente")]
        [Size(300)]
        public string ConfermaUtente {
            get { return _confermaUtente; }
            set { SetPropertyValue("ConfermaUtente", ref _confermaUtente, value); }
        }

        [System.ComponentModel.DisplayName("ApprovatoData")]
        public DateTime? ApprovatoData {
            get { return _approvatoData; }
            set { SetPropertyValue("ApprovatoData", ref _approvatoData, value); }
        }

        [System.ComponentModel.DisplayName("ApprovatoUtente")]
        [Size(300)]
        public string ApprovatoUtente {
            get { return _approvatoUtente; }
            set { SetPropertyValue("ApprovatoUtente", ref _approvatoUtente, value); }
        }

        [DisplayName("DataUltimaSpesaElaborata")]
        public DateTime? DataUltimaSpesaElaborata {
            get { return _dataUltimaSpesaElaborata; }
            set { SetPropertyValue("DataUltimaSpesaElaborata", ref _dataUltimaSpesaElaborata, value); }
        }

        [DisplayName("DataUltimoVersamentoElaborato")]
        public DateTime? DataUltimoVersamentoElaborato {
            get { return _dataUltimoVersamentoElaborato; }
            set { SetPropertyValue("DataUltimoVersamentoElaborato", ref _dataUltimoVersamentoElaborato, value); }
        }

        [DisplayName("UtilizzaPerDetrazioneFiscale")]
        public bool UtilizzaPerDetrazioneFiscale {
            get { return _utilizzaPerDetrazioneFiscale; }
            set { SetPropertyValue("UtilizzaPerDetrazioneFiscale", ref _utilizzaPerDetrazioneFiscale, value); }
        }

        [DisplayName("Note")]
        [Size(SizeAttribute.Unlimited)]
        public string Note {
            get { return _note; }
            set { SetPropertyValue("Note", ref _note, value); }
        }

        /// <summary>
        /// Marked Delayed, so XPO fetches this text on first read instead of loading it with the
        /// rest of the object.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [Delayed]
        public string NotaSintentica
        {
            get => GetDelayedPropertyValue<string>("NotaSintentica");
            set => SetDelayedPropertyValue("NotaSintentica", value);
        }

        [Aggregated]
        [Association("StatoPatrimoniale-Consuntivo")]
        [DisplayName("StatoPatrimoniale")]
        public StatoPatrimoniale StatoPatrimoniale {
            get { return _statoPatrimoniale; }
            set { SetPropertyValue("StatoPatrimoniale", ref _statoPatrimoniale, value); }
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove, so mastri are deleted together with the consuntivo and
        /// also when removed from this collection. The same holds for the three collections below.
        /// </summary>
        [Aggregated]
        [Association("Consuntivo-MastroConsuntivo")]
        [DeleteOnRemove]
        public XPCollection<MastroConsuntivo> Mastri 
        {
            get 
            { 
                return GetCollection<MastroConsuntivo>("Mastri"); 
            }
        }


        [Aggregated]
        [Association("Consuntivo-TabellaRiparto")]
        [DeleteOnRemove]
        public XPCollection<TabellaRiparto> TabelleRiparto
        {
            get
            {
                return GetCollection<TabellaRiparto>("TabelleRiparto");
            }
        }


        /// <summary>
        /// GetArrotondamentoMastro, GetArrotondamentoConto and GetSaldoFinaleIntestatario all read
        /// this collection. An intestatario missing here is skipped by the rounding sums and gets 0
        /// as final balance.
        /// </summary>
        [Aggregated]
        [Association("Consuntivo-ProspettoIntestatarioConsuntivo")]
        [DeleteOnRemove]
        public XPCollection<ProspettoIntestatarioConsuntivo> ProspettiIntestatari
        {
            get
            {
                return GetCollection<ProspettoIntestatarioConsuntivo>("ProspettiIntestatari");
            }
        }


        [Aggregated]
        [Association("Consuntivo-TrasferimentoSaldoConsuntivo")]
        [DeleteOnRemove]
        public XPCollection<TrasferimentoSaldoConsuntivo> TrasferimentiSaldo
        {
            get
            {
                return GetCollection<TrasferimentoSaldoConsuntivo>("TrasferimentiSaldo");
            }
        }


        [DisplayName("SaldoAccorpato")]
        public bool SaldoAccorpato {
            get { return _saldoAccorpato; }
            set { SetPropertyValue("SaldoAccorpato", ref _saldoAccorpato, value); }
        }

        /// <summary>
        /// Uses its own association, separate from Gestione-Consuntivo, so this reference is a link
        /// distinct from the owning Gestione.
        /// </summary>
        [Association("Gestione-Consuntivo-AccorpamentoSaldo")]
        [DisplayName("GestioneAccorpamentoSaldo")]
        public Gestione GestioneAccorpamentoSaldo {
            get { return _gestioneAccorpamentoSaldo; }
            set { SetPropertyValue("GestioneAccorpamentoSaldo", ref _gestioneAccorpamentoSaldo, value); }
        }
    }
}
