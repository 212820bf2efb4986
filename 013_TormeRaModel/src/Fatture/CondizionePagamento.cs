/*
 * Defines the payment condition entity, persisted through XPO, with its FluentValidation rules,
 * and turns its due-day rows into concrete due dates. Each condition owns a collection of
 * ScadenzaCondizionePagamento rows (NumeroScadenza, GiorniScadenza) and is linked to invoices and
 * suppliers. GetScadenze reads those rows and the ScadenzeDaFineMese flag to compute dates from a
 * reference date, while RiassuntoScadenze renders the same rows as a comma list. OnDeleting
 * refuses the deletion while invoices or suppliers still refer to the condition, and deleting the
 * condition also deletes its rows.
 */
namespace TormeRa.Model.Fatture
{
    #region Using Directives

    using System.Collections.Generic;
    using System;
    using System.Linq;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using TormeRa.Common.Interfaces;
    using DevExpress.Xpo;
    using FluentValidation;
    using FluentValidation.Attributes;
    using Anagrafiche;

    #endregion
    
    public class CondizionePagamentoValidator : AbstractValidator<CondizionePagamento>
    {
        #region Constructors

        public CondizionePagamentoValidator()
        {
            RuleFor(x => x.Descrizione).NotEmpty();

            // The days count is checked only when MantieniInElencoScadenzeSePagata is set; with
            // the flag off, zero or negative values pass.
            RuleFor(x => x.GiorniPresenzaInElencoScadenzeSePagata).GreaterThan(0).When(x => x.MantieniInElencoScadenzeSePagata);
        }
        #endregion
    }

    [Validator(typeof(CondizionePagamentoValidator))]
    public class CondizionePagamento : ConvertedEntity<Guid> , ILookupItem, IConsolidableItem
    {
        #region Fields

        private string _descrizione;
        private bool _richiedeAssegno;
        private bool _scadenzeDaFineMese;
        private bool _meseCommerciale;

        private bool _scadenzePagate;
        private bool _mantieniInElencoScadenzeSePagata;
        private int _giorniPresenzaInElencoScadenzeSePagata;
        private string _exStudio;
        private bool _mantieniInElencoScadenzeSeNonRiconciliata;

        #endregion

        #region Constructors

        public CondizionePagamento()
        {
        }

        public CondizionePagamento(Session session)
            : base(session)
        {
        }

        #endregion

        [Size(250)]
        [DisplayName("Descrizione")]
        public string Descrizione { get { return _descrizione; } set { SetPropertyValue("Descrizione", ref _descrizione, value); } }

        [DisplayName("RichiedeAssegno")]
        public bool RichiedeAssegno { get { return _richiedeAssegno; } set { SetPropertyValue("RichiedeAssegno", ref _richiedeAssegno, value); } }

        [DisplayName("ScadenzeDaFineMese")]
        public bool ScadenzeDaFineMese { get { return _scadenzeDaFineMese; } set { SetPropertyValue("ScadenzeDaFineMese", ref _scadenzeDaFineMese, value); } }

        [DisplayName("MeseCommerciale")]
        public bool MeseCommerciale { get { return _meseCommerciale; } set { SetPropertyValue("MeseCommerciale", ref _meseCommerciale, value); } }

        [DisplayName("ScadenzePagate")]
        public bool ScadenzePagate { get { return _scadenzePagate; } set { SetPropertyValue("ScadenzePagate", ref _scadenzePagate, value); } }

        [System.ComponentModel.DisplayName("MantieniInElencoScadenzeSePagata")]
        public bool MantieniInElencoScadenzeSePagata { get { return _mantieniInElencoScadenzeSePagata; } set { SetPropertyValue("MantieniInElencoScadenzeSePagata", ref _mantieniInElencoScadenzeSePagata, value); } }

        [System.ComponentModel.DisplayName("GiorniPresenzaInElencoScadenzeSePagata")]
        public int GiorniPresenzaInElencoScadenzeSePagata { get { return _giorniPresenzaInElencoScadenzeSePagata; } set { SetPropertyValue("GiorniPresenzaInElencoScadenzeSePagata", ref _giorniPresenzaInElencoScadenzeSePagata, value); } }

        [Size(200),System.ComponentModel.DisplayName("ExStudio")]
        public string ExStudio { get { return _exStudio; } set { SetPropertyValue("ExStudio", ref _exStudio, value); } }
                 
        [System.ComponentModel.DisplayName("MantieniInElencoScadenzeSeNonRiconciliata")]
        public bool MantieniInElencoScadenzeSeNonRiconciliata { get { return _mantieniInElencoScadenzeSeNonRiconciliata; } set { SetPropertyValue("MantieniInElencoScadenzeSeNonRiconciliata", ref _mantieniInElencoScadenzeSeNonRiconciliata, value); } }

        #region Associations

        /// <summary>
        /// Aggregated and DeleteOnRemove make the rows part of this condition: removing a row from
        /// the collection deletes it, and deleting the condition deletes its rows. The association
        /// name must match the one on ScadenzaCondizionePagamento.CondizionePagamento.
        /// </summary>
        [Aggregated]
        [Association("CondizionePagamento-ScadenzaCondizionePagamento")]
        [DeleteOnRemove]
        public XPCollection<ScadenzaCondizionePagamento> Scadenze
        {
            get
            {
                return GetCollection<ScadenzaCondizionePagamento>("Scadenze");
            }
        }

        [Association("CondizionePagamento-Fattura")]
        public XPCollection<Fattura> Fatture
        {
            get
            {
                return GetCollection<Fattura>("Fatture");
            }
        }

        [Association("CondizionePagamento-Fornitore")]
        public XPCollection<Fornitore> Fornitori
        {
            get
            {
                return GetCollection<Fornitore>("Fornitori");
            }
        }

        #endregion

        #region Methods

                /// <summary>
        /// Metodo richiamato prima della cancellazione, permette il controllo sulla cancellazione in database
        /// </summary>
        protected override void OnDeleting()
        {
            // Linked invoices or suppliers abort the deletion with a ModelException before
            // base.OnDeleting runs. The invoice check comes first, so when both exist only the
            // invoice message is reported.
            if (this.Fatture.Count > 0)
            {
                throw new ModelException(this, "Condizione pagamento con fatture collegate");
            }

            if (this.Fornitori.Count > 0)
            {
                throw new ModelException(this, "Condizione pagamento con fornitori collegati");
            }

          

            base.OnDeleting();
        }

        #endregion

        /// <summary>
        /// Restituisce il riassunto delle scadenze
        /// </summary>
        public string RiassuntoScadenze
        {
            get
            {
               // Aggregate without a seed throws on an empty sequence, so the empty case returns
               // "-" before it is reached.
               if(this.Scadenze.Count == 0)
               {
                   return "-";
               }
               else
               {
                   // Rows are sorted by NumeroScadenza and their GiorniScadenza values are joined
                   // with commas: rows numbered 1, 2 and 3 with 30, 60 and 90 days give 30,60,90.
                   var listaScadenze = this.Scadenze.OrderBy(x => x.NumeroScadenza).Select(x => x.GiorniScadenza.ToString()).Aggregate((current, next) => current + "," + next);                   
                   return listaScadenze;
               }
            }
        }

        /// <summary>
        /// Calcola le scadenze partendo da una data di riferimento
        /// </summary>
        /// <param name="dataIniziale"></param>
        /// <returns></returns>
        public List<DateTime> GetScadenze(DateTime dataIniziale)
        {
            List<DateTime> scadenze = new List<DateTime>();

            // Without rows the result is exactly one date: the reference date itself, or the last
            // day of its month when ScadenzeDaFineMese is set.
            if(this.Scadenze.Count == 0)
            {
                if(this.ScadenzeDaFineMese)
                {
                    // Moving to day 1, adding a month and subtracting a day gives the last day of
                    // the month. From the 15th of a 31-day month this goes to day 1, then to day 1
                    // of the next month, then back to the 31st. Going through day 1 keeps
                    // AddMonths from clamping a day such as the 31st.
                    var scadenzaFineMese = dataIniziale.AddDays(1 - dataIniziale.Day).AddMonths(1).AddDays(-1);

                    scadenzaFineMese = scadenzaFineMese.AddDays(1 - scadenzaFineMese.Day).AddMonths(1).AddDays(-1);

                    scadenze.Add(scadenzaFineMese);
                }
                else
                {
                    scadenze.Add(dataIniziale);
                }
            }
            else
            {
                // Adds one date per row, in the collection's iteration order; the list is not
                // sorted by NumeroScadenza here.
                foreach(ScadenzaCondizionePagamento scadenza in this.Scadenze)
                {
                    if(this.ScadenzeDaFineMese)
                    {
                        // End-of-month mode starts from the last day of the reference month, adds
                        // the row's days, then rounds up to the last day of the month reached.
                        // With 30 days from the end of a 30-day month followed by a 31-day month,
                        // the 30th of that next month becomes its 31st.
                        var dataConScostamento = dataIniziale.AddDays(1 - dataIniziale.Day).AddMonths(1).AddDays(-1);

                        //+ i giorni di scadenza
                        dataConScostamento = dataConScostamento.AddDays(scadenza.GiorniScadenza);

                        //Recupero il fine mese
                        dataConScostamento = dataConScostamento.AddDays(1 - dataConScostamento.Day).AddMonths(1).AddDays(-1);

                        scadenze.Add(dataConScostamento);
                    }
                    else
                    {
                        // Plain mode only adds the row's days to the reference date, with no month
                        // rounding.
                        scadenze.Add(dataIniziale.AddDays(scadenza.GiorniScadenza));
                    }
                }
            }

            return scadenze;
        }

        #region ILookupItem Members

        /// <summary>
        /// Lookup lists show the plain Descrizione.
        /// </summary>
        public string DescrizioneLookup
        {
            get { return this.Descrizione; }
        }

        /// <summary>
        /// Combines Descrizione and ExStudio for consolidation: "30 gg" with ExStudio "A" gives "30
        /// gg (Ex Studio = A)". A null ExStudio leaves nothing after the equals sign.
        /// </summary>
        public string DescrizioneConsolidamento
        {
            get { return string.Format("{0} (Ex Studio = {1})", this.Descrizione, this.ExStudio); }
        }

        #endregion        
    }
}
