/*
 * Models one payment notice for a Soggetto within a GruppoAvvisiPagamento, made up of AvvisoRata
 * links to instalments. Stored fields go through SetPropertyValue so XPO tracks changes. The
 * computed amounts are taken as of the group's DataGenerazione rather than the current date.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;

namespace TormeRa.Model.Gestioni.Avvisi
{
    [Validator(typeof(AvvisoPagamentoValidator))]
    public class AvvisoPagamento : ConvertedEntity<Guid>
    {
        #region Proprietà
        private GruppoAvvisiPagamento _gruppoAvvisi;
        private Soggetto _soggetto;
        private ModalitaPagamento _modalitaPagamento;
        private int _numeroAvviso;
        #endregion

        #region Calcolati
        /// <summary>
        /// Calcola il totale dell'avviso pagamento in base al residuo delle rate alla data di generazione dell'avviso
        /// </summary>
        public decimal TotaleAvviso
        {
            // Sums each rate's residual at the group's generation date; for example, residuals of
            // 100.00 and 23.40 give 123.40. With no rates the sum is 0 and GruppoAvvisi is never
            // read; with rates, GruppoAvvisi must be set.
            get => AvvisiRate.Sum(a => a.Rata.GetResiduoAl(GruppoAvvisi.DataGenerazione));
        }

        #endregion

        public string GetInformazioni()
        {
            // Gives text such as '<Denominazione> € 123.40 (2 rata/e)'. The #,##0.00 format uses
            // the current culture's separators, and Soggetto must be set.
            return $"{Soggetto.Denominazione} € {TotaleAvviso:#,##0.00} ({AvvisiRate.Count} rata/e)";
        }

        #region Calcolati
        /// <summary>
        /// Calcola la rata più recente dell'avviso in base alla data di scadenza
        /// </summary>
        public DateTime? MaxDataRate
        {
            // Any() is checked first so that an empty rate list returns null instead of calling
            // Max on an empty sequence.
            get => this.AvvisiRate.Any() ? this.AvvisiRate.Max(x => x.Rata.DataScadenza) : (DateTime?)null;
        }

        /// <summary>
        /// Calcola la rata più vecchia dell'avviso in base alla data di scadenza
        /// </summary>
        public DateTime? MinDataRate
        {
            // Uses the same empty-list guard as MaxDataRate.
            get => this.AvvisiRate.Any() ? this.AvvisiRate.Min(x => x.Rata.DataScadenza) : (DateTime?)null;
        }

        /// <summary>
        /// Trova l'unità immobiliare dell'elenco delle rate con ordinamento corpo MINORE
        /// </summary>
        public Condomini.UnitaImmobiliare UnitaPerOrdinamento
        {
            // Takes the unit of each rate's holder, removes repeats, sorts by OrdinamentoCorpo
            // with Codice breaking ties, and returns the first unit. It returns null when there
            // are no rates, and every rate must have an Intestatario.
            get => this.AvvisiRate.Select(x => x.Rata.Intestatario.UnitaImmobiliare).Distinct()
                                  .OrderBy(x => x.OrdinamentoCorpo)
                                  .ThenBy(x => x.Codice)
                                  .FirstOrDefault();
        }

        #endregion

        #region Costruttori
        public AvvisoPagamento() : base() { }
        public AvvisoPagamento(Session session) : base(session) { }
        #endregion

        #region Generali

        [Association("GruppoAvvisiPagamento-AvvisoPagamento")]
        [DisplayName(nameof(GruppoAvvisi))]
        public GruppoAvvisiPagamento GruppoAvvisi
        {
            get => _gruppoAvvisi;
            set => SetPropertyValue(nameof(GruppoAvvisi), ref _gruppoAvvisi, value);
        }

        [Association("Soggetto-AvvisoPagamento")]
        [DisplayName(nameof(Soggetto))]
        public Soggetto Soggetto
        {
            get => _soggetto;
            set => SetPropertyValue(nameof(Soggetto), ref _soggetto, value);
        }

        [DisplayName(nameof(ModalitaPagamento))]
        public ModalitaPagamento ModalitaPagamento
        {
            get => _modalitaPagamento;
            set => SetPropertyValue(nameof(ModalitaPagamento), ref _modalitaPagamento, value);
        }

        [DisplayName(nameof(NumeroAvviso))]
        public int NumeroAvviso
        {
            get => _numeroAvviso;
            set => SetPropertyValue(nameof(NumeroAvviso), ref _numeroAvviso, value);
        }

        /// <summary>
        /// The association name matches AvvisoRata.Avviso so XPO pairs both ends. Aggregated makes
        /// the rates owned by this notice, so deleting the notice deletes them.
        /// </summary>
        [Association("AvvisoPagamento-AvvisoRata"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<AvvisoRata> AvvisiRate
        {
            get => GetCollection<AvvisoRata>(nameof(AvvisiRate));
        }
        #endregion
    }
}
