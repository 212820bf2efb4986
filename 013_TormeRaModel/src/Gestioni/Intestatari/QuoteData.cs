using System;
using TormeRa.Model.Gestioni.Subentri;

namespace TormeRa.Model.Gestioni.Intestatari
{
    /// <summary>
    /// The quote data.
    /// </summary>
    public class QuoteData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuoteData"/> class.
        /// </summary>
        /// <param name="dataRiferimento">
        /// The data riferimento.
        /// </param>
        /// <param name="conduzione">
        /// The conduzione.
        /// </param>
        /// <param name="proprieta">
        /// The proprieta.
        /// </param>
        /// <param name="usufrutto">
        /// The usufrutto.
        /// </param>
        /// <param name="nudaProprieta">
        /// The nuda proprieta.
        /// </param>
        /// <param name="ruolo">
        /// The ruolo.
        /// </param>
        /// <param name="tipoRuolo">
        /// The tipo ruolo.
        /// </param>
        public QuoteData(DateTime dataRiferimento, decimal conduzione, decimal proprieta, decimal usufrutto, decimal nudaProprieta, decimal ruolo, RuoloIntestatario tipoRuolo)
        {
            // Plain value holder with the same five percentages as a RegistroPercentuali row, kept
            // apart from any XPO session.
            this.DataRiferimento = dataRiferimento;
            this.Conduzione = conduzione;
            this.Proprieta = proprieta;
            this.Usufrutto = usufrutto;
            this.NudaProprieta = nudaProprieta;
            this.Ruolo = ruolo;
            this.TipoRuolo = tipoRuolo;
        }

        /// <summary>
        /// Gets or sets the data riferimento.
        /// </summary>
        public DateTime DataRiferimento { get; set; }

        /// <summary>
        /// Gets or sets the conduzione.
        /// </summary>
        public decimal Conduzione { get; set; }

        /// <summary>
        /// Gets or sets the proprieta.
        /// </summary>
        public decimal Proprieta { get; set; }

        /// <summary>
        /// Gets or sets the usufrutto.
        /// </summary>
        public decimal Usufrutto { get; set; }

        /// <summary>
        /// Gets or sets the nuda proprieta.
        /// </summary>
        public decimal NudaProprieta { get; set; }

        /// <summary>
        /// Gets or sets the ruolo.
        /// </summary>
        public decimal Ruolo { get; set; }

        /// <summary>
        /// Gets or sets the tipo ruolo.
        /// </summary>
        public RuoloIntestatario TipoRuolo { get; set; }

        /// <summary>
        /// The get percentuale by tipo.
        /// </summary>
        /// <param name="tipo">
        /// The tipo.
        /// </param>
        /// <returns>
        /// The <see cref="decimal"/>.
        /// </returns>
        public decimal GetPercentualeByTipo(TipoPercentuale tipo)
        {
            // Same mapping as RegistroPercentuali.GetPercentualeByTipo; keep both in step when
            // TipoPercentuale gains a value.
            switch (tipo)
            {
                case TipoPercentuale.Conduzione:
                    return this.Conduzione;

                case TipoPercentuale.Proprieta:
                    return this.Proprieta;

                case TipoPercentuale.Usufrutto:
                    return this.Usufrutto;

                case TipoPercentuale.NudaProprieta:
                    return this.NudaProprieta;

                case TipoPercentuale.Ruolo:
                    return this.Ruolo;

                // An unmapped TipoPercentuale yields 0 instead of throwing, so callers that sum
                // percentages silently leave it out.
                default:
                    return 0;
            }
        }
    }
}
