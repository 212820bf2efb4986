/*
 * A non-persistent XPO shape for one row of the InvioMavQueryUtils query: the MAV send header, the
 * condominium name and the fields of one payment order. The DTO constructors split it into send
 * and order parts.
 */
using System;
using TormeRa.Common.Enums;
using DevExpress.Xpo;

namespace TormeRa.Model.Mav.DTO
{
    [NonPersistent]
    public class InvioMavXPOLite : XPLiteObject
    {
        /// <summary>
        /// The DTOs copy Id into InvioMavDTO.Id and IdDisposizione into DisposizioneMavDTO.Id. Id
        /// therefore identifies the send, and every payment order of one send carries the same
        /// value.
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        public string DenominazioneCondominio { get; set; }

        public string NomeSupporto { get; set; }

        public DateTime? DataCreazione { get; set; }

        public bool? InvioConfermato { get; set; }

        public bool? ConfermaBanca { get; set; }

        public bool? SpesaRegistrata { get; set; }

        // MEV fatturazione automatica
        public TipoFatturazione? StatoFatturazione { get; set; }

        public string NumeroFattura { get; set; }

        

        /// <summary>
        /// Copied into DisposizioneMavDTO.Importo, and null when the amount is unset.
        /// </summary>
        public decimal? ImportoDiposizione { get; set; }

        public Guid IdDisposizione { get; set; }

        public string DenominazioneSoggetto { get; set; }

        public string DescrizioneDelDebito { get; set; }

        public DateTime? DataScadenza { get; set; }

        public string CodiceBollettino { get; set; }

        public StatoMav Stato { get; set; }

        /// <summary>
        /// Costruttore
        /// </summary>     
        /// <param name="session">Sessione di lavoro</param>
        public InvioMavXPOLite(Session session)
            : base(session)
        {
            // Nothing to do
        }
    }
}
