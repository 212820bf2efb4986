/*
 * Builds the list view of Invio896 sends for given ids together with their disposizioni.
 * SelectQuery returns SQL that joins each send to its condominio and summarises its disposizioni.
 * Rows land in Invio896ElencoQueryView, and Invio896ElencoDTOViewBL combines one such row with a
 * list of Disposizione896ElencoDTOViewBL that the caller supplies.
 */
using System;
using System.Collections.Generic;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Documenti;
using System.Diagnostics.Eventing.Reader;
using TormeRa.Model.TD896;

namespace TormeRa.Model._896.DTO
{
    public class Invio896ElencoViewUtils
    {
        /// <summary>
        /// OUTER APPLY computes, per send, the number of disposizioni, the sum of Importo with NULL
        /// taken as 0, and the highest Stato with NULL taken as 0. Both flags come from that
        /// maximum: with states 0 and 2, MaxStato is 2, so BollettinoElaborato and
        /// DisposizionePreparata are both 1; with a maximum of 1 only DisposizionePreparata is set.
        /// A send with no disposizioni still appears, with a count of 0, NULL sum and maximum, and
        /// both flags 0. queryIds goes into IN ( ... ) as given and must list at least one id.
        /// </summary>
        public static string SelectQuery(string queryIds)
        {
            return "\r\n        SELECT\tI.Id\r\n\t\t        ,I.DataCreazione                    \r\n\t\t        ,c.Denominazione as DenominazioneCondominio                    \r\n\t\t        ,I.SpesaRegistrata     \r\n\t\t        ,Disps.NumeroDisposizioni\r\n\t\t        ,Disps.TotaleImporto                    \r\n\t\t        ,convert(bit, IIF(Disps.MaxStato > 1, 1, 0)) AS BollettinoElaborato                    \r\n\t\t        ,convert(bit, IIF(Disps.MaxStato > 0, 1, 0)) AS DisposizionePreparata   \r\n                ,I.NomeSupporto\r\n                ,I.InvioConfermato\r\n                ,I.StatoFatturazione\r\n                ,I.NumeroFattura\r\n        FROM\t[dbo].[Invio896] I           with (nolock)          \r\n\t\tLEFT JOIN [dbo].[Condominio] c with (nolock) ON c.Id = I.Condominio\r\n\t\tOUTER APPLY\t(\r\n\t\t\tSELECT\tCount(d.Id) NumeroDisposizioni, \r\n\t\t\t\t\tSum(ISNULL(d.Importo, 0)) TotaleImporto,\r\n\t\t\t\t\tMAX(ISNULL(d.Stato, 0)) AS MaxStato\r\n\t\t\tFROM\tDisposizione896 d   with (nolock)                   \r\n\t\t\tWHERE\td.Invio896 = I.Id\r\n\t\t) Disps\r\n        WHERE I.Id in (" + queryIds + ")";
        }
    }

    /// <summary>
    /// Not persistent: it only receives the query's columns, whose aliases match these property
    /// names.
    /// </summary>
    [NonPersistent]
    public class Invio896ElencoQueryView : XPLiteObject
    {
        public Invio896ElencoQueryView(Session session) : base(session) { }
        [Key]
        public Guid Id { get; set; }
        public DateTime DataCreazione { get; set; }
        public string DenominazioneCondominio { get; set; }
        /// <summary>
        /// SpesaRegistrata is selected by the query, and the DTO constructor below copies
        /// it.
        /// </summary>
        public bool SpesaRegistrata { get; set; }
        public int NumeroDisposizioni { get; set; }
        public decimal TotaleImporto { get; set; }
        public bool BollettinoElaborato { get; set; }
        public bool DisposizionePreparata { get; set; }
        public string NomeSupporto { get; set; }
        public bool InvioConfermato { get; set; }
        public TormeRa.Common.Enums.TipoFatturazione StatoFatturazione { get; set; }
        public string NumeroFattura { get; set; }
    }

    public class Invio896ElencoView
    {

        [Key]
        public Guid Id { get; set; }
        public DateTime DataCreazione { get; set; }
        public string DenominazioneCondominio { get; set; }
        public bool SpesaRegistrata { get; set; }
        public int NumeroDisposizioni { get; set; }
        public decimal TotaleImporto { get; set; }
        public bool BollettinoElaborato { get; set; }
        public bool DisposizionePreparata { get; set; }
        public string NomeSupporto { get; set; }
        public bool InvioConfermato { get; set; }
        public TormeRa.Common.Enums.TipoFatturazione StatoFatturazione { get; set; }
        public string NumeroFattura { get; set; }
    }

    public class Invio896ElencoDTOViewBL : Invio896ElencoView
    {
        /// <summary>
        /// Holds the list passed to the constructor by reference, not a copy; the parameterless
        /// constructor leaves it null.
        /// </summary>
        public List<Disposizione896ElencoDTOViewBL> Disposizioni
        {
            get; set;
        }
        public Invio896ElencoDTOViewBL()
        {

        }

        /// <summary>
        /// NumeroDisposizioni and TotaleImporto are copied from the SQL summary rather than
        /// recomputed from the disposizioni argument, so they agree with that list only if it was
        /// loaded for the same send.
        /// </summary>
        public Invio896ElencoDTOViewBL(Invio896ElencoQueryView item, List<Disposizione896ElencoDTOViewBL> disposizioni)
        {
            this.Id = item.Id;
            this.DataCreazione = item.DataCreazione;
            this.SpesaRegistrata = item.SpesaRegistrata;
            this.NumeroDisposizioni = item.NumeroDisposizioni;
            this.TotaleImporto = item.TotaleImporto;
            this.BollettinoElaborato = item.BollettinoElaborato;
            this.DisposizionePreparata = item.DisposizionePreparata;
            this.DenominazioneCondominio = item.DenominazioneCondominio;
            this.NomeSupporto = item.NomeSupporto;
            this.InvioConfermato = item.InvioConfermato;
            this.StatoFatturazione = item.StatoFatturazione;
            this.NumeroFattura = item.NumeroFattura;
            this.Disposizioni = disposizioni;
        }
    }
}
