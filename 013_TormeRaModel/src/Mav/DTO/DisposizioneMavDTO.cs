/*
 * Turns one row of the joined MAV query (an InvioMavXPOLite) into the DTO for a single payment
 * order, keeping only the name of the linked subject. BollettinoGenerato then tells whether that
 * order already carries a well-formed 17-digit bulletin code.
 */
using System;
using TormeRa.Model.Anagrafiche.DTO;

namespace TormeRa.Model.Mav.DTO
{
    public class DisposizioneMavDTO
    {
        #region Construttore

        public DisposizioneMavDTO()
        {
            // Soggetto is created here so the chained constructor can set Denominazione without a
            // null check.
            this.Soggetto = new SoggettoDTO();
        }

        public DisposizioneMavDTO(InvioMavXPOLite item) : this()
        {
            this.Id = item.IdDisposizione;
            this.Importo = item.ImportoDiposizione;
            this.DescrizioneDelDebito = item.DescrizioneDelDebito;
            this.DataScadenza = item.DataScadenza;
            this.CodiceBollettino = item.CodiceBollettino;
            this.Stato = item.Stato;
            this.Soggetto.Denominazione = item.DenominazioneSoggetto;
        }

        #endregion


        #region Proprietà

        public Guid Id { get; set; }

        public decimal? Importo { get; set; }

        public string DescrizioneDelDebito { get; set; }

        public DateTime? DataScadenza { get; set; }

        public string CodiceBollettino { get; set; }

        public StatoMav Stato { get; set; }

        public SoggettoDTO Soggetto { get; set; }

        #endregion

        #region Metodi

        public virtual bool BollettinoGenerato
        {
            get
            {
                try
                {
                    string bollettino = this.CodiceBollettino;
                    // The code must be non-empty, parse as a positive Int64 and be exactly 17
                    // characters long. For example, "00000000000000123" parses to 123 and has
                    // length 17, so the result is true. Seventeen characters of "0" give 0, so the
                    // result is false. A non-numeric code makes Convert.ToInt64 throw, and the
                    // catch turns that into false.
                    return !string.IsNullOrEmpty(bollettino) && Convert.ToInt64(bollettino) > 0 && bollettino.Length == 17;
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    return false;
                }


            }
        }

        #endregion
    }


}
