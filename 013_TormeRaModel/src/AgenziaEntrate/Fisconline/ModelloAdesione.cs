/*
 * Plain data for a Fisconline enablement form: the applicant's identity and contact data, an
 * L-prefixed group, and a list of GestoreIncaricato entries. The export folder and PDF name are
 * supplied through IDocumentoEsportabile.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Documenti;
using System;
using System.ComponentModel;

namespace TormeRa.Model.AgenziaEntrate.Fisconline
{
    public class ModelloAdesione : IDocumentoEsportabile
    {
        public ModelloAdesione()
        {
            // Created here so a new instance always has a list to bind and add to; the setter
            // still allows replacing it with null.
            GestoriIncaricati = new BindingList<GestoreIncaricato>();
        }

        public Guid Id { get; set; }
        public string Descrizione { get; set; }
        public string PartitaIVA { get; set; }
        public string CodiceFiscale { get; set; }
        public string CognomeNome { get; set; }
        public string LuogoNascita { get; set; }
        /// <summary>
        /// Kept as free text, unlike GestoreIncaricato.DataNascita, which is a DateTime.
        /// </summary>
        public string DataNascita { get; set; }
        public string Indirizzo { get; set; }
        public string Email { get; set; }
        public string Telefono { get; set; }

        public string LCodiceFiscale { get; set; }
        public string LDenominazione { get; set; }
        public string LIndirizzo { get; set; }

        public DateTime? DataPresentazione { get; set; }
        public int AnnoRiferimento { get; set; }

        public string GetCartellaEsportazione()
        {
            return "Fisconline";
        }

        public string NomeFileConEstensione =>
           string.Format("{0} - AbilitazioneFisconline-{1}.pdf", Descrizione, AnnoRiferimento).SafeRemoveFileNameInvalidChars();

        public string operazione { get; set; }

        /// <summary>
        /// BindingList raises ListChanged on additions and removals, which data-bound UI controls
        /// listen to.
        /// </summary>
        public BindingList<GestoreIncaricato> GestoriIncaricati { get; set; }

        public bool TipologiaIndividuo { get; set; }
    }

    public class GestoreIncaricato
    {
        public GestoreIncaricato()
        {
            // Every new entry starts with operation type 1 until it is set otherwise.
            TipoOperazione = 1;
        }

        public int TipoOperazione { get; set; }
        public string CodiceFiscale { get; set; }
        public string Cognome { get; set; }
        public string Nome { get; set; }
        public DateTime DataNascita { get; set; }
    }
}
