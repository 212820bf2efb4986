/*
 * Holds the header of one MAV send together with its payment-order DTOs. The row constructor
 * copies only the header columns and the condominium name from an InvioMavXPOLite.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common.Enums;
using TormeRa.Model.Condomini.DTO;

namespace TormeRa.Model.Mav.DTO
{
    public class InvioMavDTO
    {
        #region Construttore

        public InvioMavDTO()
        {
            // Both nested objects are created up front so the row constructor can set
            // Condominio.Denominazione and callers can add to Disposizioni without null checks.
            Condominio = new CondominioDTO();
            Disposizioni = new List<DisposizioneMavDTO>();
        }

        /// <summary>
        /// The row also carries one payment order's fields, but they are not copied here.
        /// Disposizioni stays empty until the caller fills it.
        /// </summary>
        public InvioMavDTO(InvioMavXPOLite item): this()
        {
            Id = item.Id;
            NomeSupporto = item.NomeSupporto;
            DataCreazione = item.DataCreazione;
            InvioConfermato = item.InvioConfermato;
            ConfermaBanca = item.ConfermaBanca;
            SpesaRegistrata = item.SpesaRegistrata;
            StatoFatturazione = item.StatoFatturazione;
            NumeroFattura = item.NumeroFattura;
            Condominio.Denominazione = item.DenominazioneCondominio;
        }

        #endregion


        #region Proprietà

        public Guid Id { get; set; }

        public string NomeSupporto { get; set; }

        public DateTime? DataCreazione { get; set; }

        public bool? InvioConfermato { get; set; }

        public bool? ConfermaBanca { get; set; }

        public bool? SpesaRegistrata { get; set; }

        // MEV fatturazione automatica
        public TipoFatturazione? StatoFatturazione { get; set; }

        public string NumeroFattura { get; set; }
        public CondominioDTO Condominio { get; set; }

        public List<DisposizioneMavDTO> Disposizioni { get; set; }

        #endregion
    }
}
