/*
 * ParametriPreventivo holds the settings used to plan instalments for a budget: month interval,
 * due day, first instalment date, rounding, how the previous period's balance and advance payments
 * are spread, and minimum instalment handling. It also owns per-instalment ParametriRata children,
 * sorted by DataScadenza. AfterConstruction fills defaults for new objects only.
 * GetDescrizioneParametri turns the flags and the SaldoPositivo/SaldoNegativo markings on the
 * children into a multi-line Italian summary. GetPreventivo finds the owning Preventivo with a
 * query in the same Session, because this object holds no back-reference to it.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using System.Linq;
using System.Text;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
    [ValidatorAttribute(typeof(ParametriPreventivoValidator))]
    public class ParametriPreventivo : Entity<Guid>
    {
        private int _intervalloMesi;
        private int _giornoScadenza;
        private DateTime _dataPrimaRata;
        private int _arrotondamento;
        private int _rataArrotondamento;
        private string _rateSaldoPositivo;
        private string _rateSaldoNegativo;
        private bool _escludiVersamenti;
        private bool _EscludiVersamentiAcconto;
        private DateTime? _ultimoVersamento;
        private UtilizzoSaldoNegativo _utilizzoSaldoNegativo;
        private UtilizzoSaldoPositivo _utilizzoSaldoPositivo;
        private UtilizzoVersamentiAccotno _utilizzoVersamentiAcconto;
        private bool _arrotondamentoRateAcconto;
        private bool _escludiSaldoGestionePrecedente;
        private decimal _importoMinimoRata;
        private ModalitaRataMinima _modalitaImportoMinimoRata;
        private MetodoCalcoloRate _metodoCalcolo;
        private bool _rimuoviDecimali;

        /// <summary>
        /// The summary is built in a fixed order. The previous-balance section comes first and is
        /// written only when that balance is not excluded. The advance-payment section comes next
        /// and is written only when payments are not excluded. The rounding line and the sign
        /// legend close it, and the legend is appended without a trailing newline.
        /// </summary>
        public string GetDescrizioneParametri()
        {
            var sb = new StringBuilder();

            if (!EscludiSaldoGestionePrecedente)
            {
                sb.AppendLine("Il saldo della gestione precedente è stato conteggiato");
                // This count chooses the phrasing. Zero writes no debit line, one uses the
                // singular form, and more than one uses the plural form, which also appends the
                // short description of UtilizzoSaldoPositivo.
                var ratePositivo = ParametriRate.Count(p => p.SaldoPositivo);

                if (ratePositivo == 1)
                {
                    sb.AppendLine(
                        $"    - se a debito nella rata nr. {ParametriRate.First(p => p.SaldoPositivo).NumeroRata}");
                }
                else if (ratePositivo > 1)
                {
                    // Rows are ordered by NumeroRata and joined with ", ", so instalments 3 and 1
                    // become "1, 3". Aggregate without a seed needs a non-empty sequence, which
                    // the count check above ensures.
                    sb.AppendLine(
                        $"    - se a debito nelle rate nr. {ParametriRate.Where(p => p.SaldoPositivo).OrderBy(x => x.NumeroRata).Select(p => p.NumeroRata.ToString()).Aggregate((current, next) => current + ", " + next)} {UtilizzoSaldoPositivo.GetDescrizioneBreve()}");
                }

                // The credit side follows the same rules as the debit side, using SaldoNegativo
                // and UtilizzoSaldoNegativo.
                var rateNegativo = ParametriRate.Count(p => p.SaldoNegativo);

                if (rateNegativo == 1)
                {
                    sb.AppendLine(
                        $"    - se a credito nella rata nr. {ParametriRate.First(p => p.SaldoNegativo).NumeroRata}");
                }
                else if (rateNegativo > 1)
                {
                    sb.AppendLine(
                        $"    - se a credito nelle rate nr. {ParametriRate.Where(p => p.SaldoNegativo).OrderBy(x => x.NumeroRata).Select(p => p.NumeroRata.ToString()).Aggregate((current, next) => current + ", " + next)} {UtilizzoSaldoNegativo.GetDescrizioneBreve()}");
                }
            }

            if (!EscludiVersamenti)
            {
                // Only Scalare and PartiUguali add a sentence; any other value leaves the
                // advance-payment section empty.
                if (UtilizzoVersamentiAcconto == UtilizzoVersamentiAccotno.Scalare)
                {
                    sb.AppendLine(
                        $"I versamenti in acconto sono stati conteggiati a scalare nelle rate, detratto l'eventuale saldo a credito gestione precedente");
                }

                if (UtilizzoVersamentiAcconto == UtilizzoVersamentiAccotno.PartiUguali)
                {
                    sb.AppendLine(
                        $"I versamenti in acconto sono stati conteggiati in parti uguali nelle rate, detratto l'eventuale saldo a credito gestione precedente");
                }
            }

            // Arrotondamento is reported as a number of decimals; new objects default to 2.
            sb.AppendLine($"Gli importi delle rate sono stati arrotondati a {Arrotondamento} decimali");
            sb.Append("Saldi: segno + = debito, segno - = credito");
            return sb.ToString();
        }

        

        /// <summary>
        /// Runs a new query each time it is called. It returns null when no Preventivo has
        /// Parametri pointing to this object's Id.
        /// </summary>
        public Preventivo GetPreventivo()
        {
            return new DevExpress.Xpo.XPQuery<Preventivo>(this.Session)
                               .FirstOrDefault(x => x.Parametri != null && x.Parametri.Id == Id);
        }

        public ParametriPreventivo() { }
        public ParametriPreventivo(Session session) : base(session) { }

        /// <summary>
        /// XPO calls AfterConstruction for newly created objects, not for objects loaded from
        /// storage, so stored values are never overwritten by these defaults.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            IntervalloMesi = 2;
            GiornoScadenza = 15;
            // The date is built on day 15 of the current month and then moved forward one month,
            // so any day in month M gives day 15 of month M+1. December rolls into January of the
            // next year. Setting the day before AddMonths keeps the date valid for short months.
            DataPrimaRata = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 15).AddMonths(1);
            Arrotondamento = 2;
            RataArrotondamento = 6;
            // Both balance instalment lists default to the string "1".
            RateSaldoPositivo = "1";
            RateSaldoNegativo = "1";
            UtilizzoSaldoNegativo = UtilizzoSaldoNegativo.Scalare;
            UtilizzoSaldoPositivo = UtilizzoSaldoPositivo.PartiUguali;

        }

        /// <summary>
        /// NonPersistent: a working value that is never written to the database.
        /// </summary>
        [NonPersistent]
        public int NumeroRateDaImpostare { get; set; }

        [DisplayName("IntervalloMesi")]
        public int IntervalloMesi { get { return _intervalloMesi; } set { SetPropertyValue(nameof(IntervalloMesi), ref _intervalloMesi, value); } }

        [DisplayName("GiornoScadenza")]
        public int GiornoScadenza { get { return _giornoScadenza; } set { SetPropertyValue(nameof(GiornoScadenza), ref _giornoScadenza, value); } }

        [DisplayName("DataPrimaRata")]
        public DateTime DataPrimaRata { get { return _dataPrimaRata; } set { SetPropertyValue(nameof(DataPrimaRata), ref _dataPrimaRata, value); } }

        [DisplayName("Arrotondamento")]
        public int Arrotondamento { get { return _arrotondamento; } set { SetPropertyValue(nameof(Arrotondamento), ref _arrotondamento, value); } }

        [DisplayName("RataArrotondamento")]
        public int RataArrotondamento { get { return _rataArrotondamento; } set { SetPropertyValue(nameof(RataArrotondamento), ref _rataArrotondamento, value); } }

        [DisplayName("RateSaldoPositivo")]
        public string RateSaldoPositivo { get { return _rateSaldoPositivo; } set { SetPropertyValue(nameof(RateSaldoPositivo), ref _rateSaldoPositivo, value); } }

        [DisplayName("RateSaldoNegativo")]
        public string RateSaldoNegativo { get { return _rateSaldoNegativo; } set { SetPropertyValue(nameof(RateSaldoNegativo), ref _rateSaldoNegativo, value); } }

        [DisplayName("EscludiVersamenti")]
        public bool EscludiVersamenti { get { return _escludiVersamenti; } set { SetPropertyValue(nameof(EscludiVersamenti), ref _escludiVersamenti, value); } }

        /// <summary>
        /// Nullable(false) makes the column NOT NULL, so stored rows always hold true or false.
        /// </summary>
        [DisplayName("Non utilizzare versamenti in acconto a conferma preventivo"), Nullable(false)]
        public bool EscludiVersamentiAcconto { get { return _EscludiVersamentiAcconto; } set { SetPropertyValue(nameof(EscludiVersamentiAcconto), ref _EscludiVersamentiAcconto, value); } }

        [DisplayName("UltimoVersamento")]
        public DateTime? UltimoVersamento { get { return _ultimoVersamento; } set { SetPropertyValue(nameof(UltimoVersamento), ref _ultimoVersamento, value); } }

        
        [DisplayName("UtilizzoSaldoNegativo")]
        public UtilizzoSaldoNegativo UtilizzoSaldoNegativo { get { return _utilizzoSaldoNegativo; } set { SetPropertyValue(nameof(UtilizzoSaldoNegativo), ref _utilizzoSaldoNegativo, value); } }

        
        [System.ComponentModel.DisplayName("UtilizzoSaldoPositivo")]
        public UtilizzoSaldoPositivo UtilizzoSaldoPositivo { get { return _utilizzoSaldoPositivo; } set { SetPropertyValue(nameof(UtilizzoSaldoPositivo), ref _utilizzoSaldoPositivo, value); } }

        
        [DisplayName("UtilizzoVersamentiAcconto")]
        public UtilizzoVersamentiAccotno UtilizzoVersamentiAcconto { get { return _utilizzoVersamentiAcconto; } set { SetPropertyValue(nameof(UtilizzoVersamentiAcconto), ref _utilizzoVersamentiAcconto, value); } }

        [DisplayName("ArrotondamentoRateAcconto")]
        public bool ArrotondamentoRateAcconto { get { return _arrotondamentoRateAcconto; } set { SetPropertyValue(nameof(ArrotondamentoRateAcconto), ref _arrotondamentoRateAcconto, value); } }

        [DisplayName("EscludiSaldoGestionePrecedente")]
        public bool EscludiSaldoGestionePrecedente { get { return _escludiSaldoGestionePrecedente; } set { SetPropertyValue(nameof(EscludiSaldoGestionePrecedente), ref _escludiSaldoGestionePrecedente, value); } }

        [DisplayName("ImportoMinimoRata")]
        public decimal ImportoMinimoRata { get { return _importoMinimoRata; } set { SetPropertyValue(nameof(ImportoMinimoRata), ref _importoMinimoRata, value); } }

        
        [DisplayName("ModalitaImportoMinimoRata")]
        public ModalitaRataMinima ModalitaImportoMinimoRata { get { return _modalitaImportoMinimoRata; } set { SetPropertyValue(nameof(ModalitaImportoMinimoRata), ref _modalitaImportoMinimoRata, value); } }

        
        [DisplayName("MetodoCalcolo")]
        public MetodoCalcoloRate MetodoCalcolo { get { return _metodoCalcolo; } set { SetPropertyValue(nameof(MetodoCalcolo), ref _metodoCalcolo, value); } }

        [System.ComponentModel.DisplayName("RimuoviDecimali")]
        public bool RimuoviDecimali { get { return _rimuoviDecimali; } set { SetPropertyValue(nameof(RimuoviDecimali), ref _rimuoviDecimali, value); } }

        private bool _IncludiConguaglioRataArrotondamento;

        [System.ComponentModel.DisplayName("IncludiConguaglioRataArrotondamento"), Nullable(false)]
        public bool IncludiConguaglioRataArrotondamento
        {
            get { return _IncludiConguaglioRataArrotondamento; }
            set { SetPropertyValue(nameof(IncludiConguaglioRataArrotondamento), ref _IncludiConguaglioRataArrotondamento, value); }
        }

        /// <summary>
        /// SortCollection keeps the children ordered by DataScadenza. GetDescrizioneParametri sorts
        /// again by NumeroRata for its lists.
        /// </summary>
        [Aggregated, Association("ParametriPreventivo-ParametriRata"), DeleteOnRemove(), SortCollection(nameof(ParametriRata.DataScadenza))]
        public XPCollection<ParametriRata> ParametriRate { get { return GetCollection<ParametriRata>(nameof(ParametriRate)); } }

    }

    public class ParametriPreventivoValidator : AbstractValidator<ParametriPreventivo>
    {
        public ParametriPreventivoValidator()
        {
        }
    }
}
