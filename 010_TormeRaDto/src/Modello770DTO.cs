/*
 * Summarizes a Modello770Base: generation date, sent and locked flags, reference year, totals,
 * counts, billing state, its Condominio, and credit and excess-payment amounts.
 */
using TormeRa.Model.AgenziaEntrate.M770;
using System;

namespace TormeRa.Dto
{
    public class Modello770DTO : BaseEntityDTO<Guid>
    {
        /// <summary>
        /// Pre-creates Condominio; the mapping constructor chains here and then replaces it.
        /// </summary>
        public Modello770DTO()
        {
            Condominio = new CondominioDTO();
        }

        public Modello770DTO(Modello770Base source) : this()
        {
            Id = source.Id;
            DataGenerazione = source.DataGenerazione;
            Inviato = source.Inviato;
            Bloccato = source.Bloccato;
            Anno = source.AnnoRiferimento;
            // Computed by the source's GetDataImpegno method rather than read from a stored field,
            // and kept in a nullable property.
            DataImpegno = source.GetDataImpegno();
            RitenuteInFattura = source.RitenuteInFattura;
            TotaleInteressi = source.TotaleInteressi;
            TotaleVersato = source.TotaleVersato;

            NumeroFornitori = source.NumeroFornitori;
            NumeroRigheST = source.NumeroRigheST;

            // Built from CondominioModello, which must be non-null because CondominioDTO
            // dereferences it.
            Condominio = new CondominioDTO(source.CondominioModello);
            StatoFatturazione = source.StatoFatturazione;
            NumeroFattura = source.NumeroFattura;

            CreditiDaUtilizzare = source.CreditiDaUtilizzare;
            VersamentiInEccesso = source.VersamentiInEccesso;
            RitenuteOperate = source.RitenuteOperate;
        }

        public DateTime DataGenerazione { get; set; }
        public bool Inviato { get; set; }
        public bool Bloccato { get; set; }
        public int Anno { get; set; }
        public CondominioDTO Condominio { get; set; }

        public DateTime? DataImpegno { get; set; }
        public decimal RitenuteInFattura { get; set; }
        public decimal TotaleInteressi { get; set; }
        public decimal TotaleVersato { get; set; }
        public int NumeroFornitori { get; set; }
        public int NumeroRigheST { get; set; }
        public Common.Enums.TipoFatturazione StatoFatturazione { get; set; }
        public string NumeroFattura { get; set; }
        public decimal CreditiDaUtilizzare { get; set; }
        public decimal VersamentiInEccesso { get; set; }
        public decimal RitenuteOperate { get; set; }

        /// <summary>
        /// The mapping constructor never sets this, so it stays 0 until a caller fills it, and
        /// until then SegnalazioniCU equals RitenuteOperate.
        /// </summary>
        public decimal TotaleRitenuteOperateCU { get; set; }

        /// <summary>
        /// Recomputed on each read; e.g. 1,200.00 operated and 1,000.00 in CU gives 200.00, while a
        /// negative result means the CU total exceeds RitenuteOperate.
        /// </summary>
        public decimal SegnalazioniCU => RitenuteOperate - TotaleRitenuteOperateCU;
    }
}
