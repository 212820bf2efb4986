/*
 * Persists an XPO balance-sheet entity for the Inizio–Fine period, whose funds, supplier debts,
 * stored post-period payments, summary rows and linked final accounts are aggregated collections.
 * VersamentiOltreGestioneStampa builds a printable list rather than storing one. It takes
 * management-period names out of summary rows containing the text "Incassi oltre gestione ", finds
 * the periods with those names in the first final account's Condominio, and lists every payment
 * share booked to their holders after Fine. Setters go through SetPropertyValue so XPO tracks each
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi.Dto;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Versamenti;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    [Validator(typeof(StatoPatrimonialeValidator))]
    public class StatoPatrimoniale : TrackedEntity<Guid>
    {             
        /// <summary>
        /// Recomputed with fresh queries on every read, so it reflects the current database and
        /// summary rows and is never cached; it runs one share query per matching management
        /// period.
        /// </summary>
        public List<VersamentoOltreGestioneDto> VersamentiOltreGestioneStampa
        {
            get
            {
                var uow = (this.Session as UnitOfWork);

                // The trailing space belongs to the match, so replacing it leaves just the period
                // name.
                var prefix = "Incassi oltre gestione ";

                // A summary row "Incassi oltre gestione Riscaldamento 2021" yields "Riscaldamento
                // 2021", and rows without the text are skipped. Replace removes every occurrence,
                // not only a leading one.
                var gestioniDescrizioni = Riepiloghi
                    .Where(x => x.Descrizione.Contains(prefix))
                    .Select(x => x.Descrizione.Replace(prefix, ""))
                    .ToList();

                // Limited to the building of the first linked final account. With no final
                // accounts there is no building to match, so the list is empty.
                var primoConsuntivo = Consuntivi.FirstOrDefault();
                if (primoConsuntivo == null)
                    return new List<VersamentoOltreGestioneDto>();
                // A period qualifies only when its Descrizione exactly equals one of the extracted
                // names and it belongs to the first final account's Condominio; periods there
                // sharing a name are all taken.
                var gestioni = new XPQuery<Gestione>(uow)
			                   .Where(x =>  gestioniDescrizioni.Any(y => y == x.Descrizione) &&
			                          x.Condominio == primoConsuntivo.Gestione.Condominio);

                var vgQ = new XPQuery<RipartizioneVersamento>(uow);

                var result = new List<VersamentoOltreGestioneDto>();

                foreach (var gestione in gestioni.ToList())
                {
                    // Shares are matched through their holder's management period. The strict >
                    // excludes a payment whose DataContabile equals Fine.
                    var vgs = vgQ
                        .Where(vg => vg.Intestatario.Gestione.Id == gestione.Id &&
                                     vg.Versamento.DataContabile > Fine)
                        .ToList();
                
                    foreach (var item in vgs)
                    {
                        // Each share becomes its own row, so a payment split across several
                        // holders of the period appears once per share.
                        result.Add(new VersamentoOltreGestioneDto(item, gestione));
                    }
                }
                return result;
                    
            }
        }

        public StatoPatrimoniale() { }
        /// <summary>
        /// Session-bound constructor that XPO uses to create or load the object within a given
        /// session.
        /// </summary>
        public StatoPatrimoniale(Session session) : base(session) { }
        
        #region Models
        #endregion

        #region Properties
        private bool _gestioniaperte;
        private bool _gestioniaAccorpate;

        [DisplayName("Includi tutte le gestioni aperte")]
        public bool GestioniAperte
        {
            get { return _gestioniaperte; }
            set { SetPropertyValue("GestioniAperte", ref _gestioniaperte, value); }
        }

        [DisplayName("Mostra gestioni raggruppate")]
        public bool GestioniAccorpate
        {
            get { return _gestioniaAccorpate; }
            set { SetPropertyValue("GestioniAccorpate", ref _gestioniaAccorpate, value); }
        }

        private DateTime _inizio;

        [DisplayName("Inizio")]
        public DateTime Inizio
        {
            get { return _inizio; }
            set { SetPropertyValue("Inizio", ref _inizio, value); }
        }

        private DateTime _fine;

        [DisplayName("Fine")]
        public DateTime Fine
        {
            get { return _fine; }
            set { SetPropertyValue("Fine", ref _fine, value); }
        }

        private ModalitaDebitiCrediti _modalitaDebitiCrediti;

        public ModalitaDebitiCrediti ModalitaDebitiCrediti
        {
            get { return _modalitaDebitiCrediti; }
	        set { SetPropertyValue("ModalitaDebitiCrediti", ref _modalitaDebitiCrediti, value); }
        }        

        #endregion

        #region Functions
        #endregion

        #region Relations
        /// <summary>
        /// Aggregated makes XPO delete these funds together with the balance sheet.
        /// </summary>
        [Association("StatoPatrimoniale-FondoStatoPatrimoniale"), Aggregated]
        [DeleteOnRemove,SortCollection("Ordinamento")]
        public XPCollection<FondoStatoPatrimoniale> Fondi
        {
            get { return GetCollection<FondoStatoPatrimoniale>("Fondi"); }
        }

        [Association("StatoPatrimoniale-DebitoVersoFornitore"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<DebitoVersoFornitore> DebitiVersoFornitori
        {
            get { return GetCollection<DebitoVersoFornitore>("DebitiVersoFornitori"); }
        }

        [Association("StatoPatrimoniale-VersamentoOltreGestione"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<VersamentoOltreGestione> VersamentiOltreGestione
        {
            get { return GetCollection<VersamentoOltreGestione>("VersamentiOltreGestione"); }
        }

        [Association("StatoPatrimoniale-RiepilogoStatoPatrimoniale"), Aggregated]
        [DeleteOnRemove, SortCollection("Ordinamento")]
        public XPCollection<RiepilogoStatoPatrimoniale> Riepiloghi
        {
            get { return GetCollection<RiepilogoStatoPatrimoniale>("Riepiloghi"); }
        }

        /// <summary>
        /// VersamentiOltreGestioneStampa reads only the first item here to choose the Condominio.
        /// Unlike the other collections, this one has no DeleteOnRemove.
        /// </summary>
        [Association("StatoPatrimoniale-Consuntivo"), Aggregated]
        public XPCollection<Consuntivo> Consuntivi
        {
            get { return GetCollection<Consuntivo>("Consuntivi"); }
        }        
        #endregion
    }

    /// <summary>
    /// Declares no rules, so validation triggered through the attribute on StatoPatrimoniale finds
    /// nothing to reject.
    /// </summary>
    public class StatoPatrimonialeValidator : AbstractValidator<StatoPatrimoniale> { }
}
