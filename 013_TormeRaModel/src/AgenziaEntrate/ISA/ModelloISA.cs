/*
 * Plain data for an ISA report: an identity block shared with the other exportable forms, a list
 * of per-condominium inputs and a list of result rows. Each StudiSettoreCondominio carries counts,
 * expenses, fees and unit classifications, and each StudiSettoreRigaRisultato carries its own
 * display format. The constructors create the lists empty so callers can add to them directly.
 */
using TormeRa.Common.Extensions;
using System;
using System.Collections.Generic;

namespace TormeRa.Model.AgenziaEntrate.ISA
{
    public class ModelloISA : Documenti.IDocumentoEsportabile
    {
        public ModelloISA()
        {
            this.Condomini = new List<StudiSettoreCondominio>();
            Righe = new List<StudiSettoreRigaRisultato>();
        }

        #region Properties [IDocumentoEsportabile]
        public Guid Id { get; set; }
        public string Descrizione { get; set; }
        public string PartitaIVA { get; set; }
        public string CodiceFiscale { get; set; }
        public int AnnoRiferimento
        {
            get;
            set;
        }
        #endregion

        public List<StudiSettoreCondominio> Condomini
        {
            get;
            set;
        }

        public List<StudiSettoreRigaRisultato> Righe
        {
            get;
            set;
        }

        public string GetCartellaEsportazione()
        {
            return "ISA";
        }

        /// <summary>
        /// For example, Descrizione "Studio A" and year 2023 give "Studio A - ISA-2023.pdf" before
        /// invalid characters are removed.
        /// </summary>
        public string NomeFileConEstensione => string.Format("{0} - ISA-{1}.pdf", Descrizione, AnnoRiferimento).SafeRemoveFileNameInvalidChars();
    }

    public class StudiSettoreRigaRisultato
    {
        public int Ord { get; set; }
        public string Studio { get; set; }
        public string Categoria { get; set; }
        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public decimal Valore { get; set; }
        public bool Importo { get; set; }

        /// <summary>
        /// Composite format string for Valore, chosen by Importo. For amounts the three sections
        /// cover positive, negative and zero: zero prints as "-", and the empty middle section
        /// makes negatives use the first pattern. A value of 1234.5 shows as a euro amount with
        /// grouping and two decimals in the current culture; other rows print the raw value with
        /// "{0}".
        /// </summary>
        public string Formato => Importo ? "{0:€ #,##0.00;;-}" : "{0}";

        public StudiSettoreRigaRisultato()
        {
        }
    }

    public class StudiSettoreCondominio
    {
        public StudiSettoreCondominio()
        {
            // Starts empty so classifications can be added without a null check.
            ClassificazioniUnita = new List<StudiSettoreClassificazione>();
        }

        public Guid Id
        {
            get;
            set;
        }

        public string Descrizione
        {
            get;
            set;
        }

        public bool AmministrazioneStrutture
        {
            get;
            set;
        }

        public int UnitaEffettive
        {
            get;
            set;
        }

        public int Pertinenze
        {
            get;
            set;
        }

        public decimal Spese
        {
            get;
            set;
        }

        public decimal SpeseStraordinarie
        {
            get;
            set;
        }

        public decimal CompensoOrdinario
        {
            get;
            set;
        }

        public decimal CompensoStraordinario
        {
            get;
            set;
        }

        public decimal C10SpeseOrdinarie
        {
            get;
            set;
        }

        public decimal C11SpeseStraordinarie
        {
            get;
            set;
        }

        public List<StudiSettoreClassificazione> ClassificazioniUnita
        {
            get;
            set;
        }

    }

    public class StudiSettoreClassificazione
    {
        /// <summary>
        /// The only constructor requires both values, so each classification pairs a type label
        /// with its unit count.
        /// </summary>
        public StudiSettoreClassificazione(string tipologia, int numeroUnita)
        {
            Tipologia = tipologia;
            NumeroUnita = numeroUnita;
        }

        public string Tipologia
        {
            get;
            set;
        }

        public int NumeroUnita
        {
            get;
            set;
        }
    }
}
