/*
 * Gathers, for one subject and one property unit, the values a tax-deduction record needs, taken
 * from the unit, its building and the subject's deduction prospectuses. DTSoggetto holds a list of
 * DTProspetto, each pairing a ProspettoDetrazione with its per-management shares in DTGestione.
 * Callers set Unita (with its Condominio), Soggetto and Prospetti first, then call
 * CompilaDatiComuni, which overwrites the public fields from them. DTInfoSpesa groups a reference
 * code, a management and its allocation details.
 */
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Linq;


using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.Core;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;

using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Studi;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FileHelpers;
using FluentValidation.Attributes;
using YAXLib;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class DTSoggetto
    {
        /// <summary>
        /// Starts empty rather than null, so CompilaDatiComuni can run its LINQ queries on it even
        /// when no prospectus was added.
        /// </summary>
        public List<DTProspetto> Prospetti { get; set; } = new List<DTProspetto>();
        /// <summary>
        /// Ends up "A" only for a residential classification, and "B" for any other use, including
        /// a unit with no classification at all.
        /// </summary>
        public string FlagUnita = "";

        public string CodiceUnita = "";
        public string CodiceUnitaPrincipale = "";

        /// <summary>
        /// Defaults to "F"; CompilaDatiComuni sets "T" only when the building's TipoImmobile is
        /// exactly "T", and empties it when the cadastral data are incomplete.
        /// </summary>
        public string TipologiaImmobile = "F";

        public string SezioneUrbana = "";

        public string Foglio = "";

        public string ParticellaA = "";

        public string ParticellaB = "";

        public string Subalterno = "";
        /// <summary>
        /// Set to 1 when the four checked cadastral fields are all filled, otherwise 0; with 1 the
        /// CodiceUnita is emptied, so a record carries either cadastral data or the unit code, not
        /// both.
        /// </summary>
        public int DatiCatastaliPresenti = 0;
        public bool Principale = false;
        public string SoggettoCf = "";
        public int SoggettoTipologia = 0;

        public string CessionarioCF = "";
        public string CessionarioDenominazione = "";
        public bool CreditoAccettato = false;
        public DateTime? DataAccettato = null;
        public DateTime? DataEsercizioOpzione = null;

        public int FlagPagamento = 0;

        public bool Sconto = false;
        public decimal TotaleSconto = 0;

        public int NumeroUnita = 1;

        public int SoggettiNum = 0;

        public TipologiaCessionario? TipologiaCessionario = null;
        public decimal ImportoCeduto = 0;
        public decimal ImportoNonCeduto = 0;

        public UnitaImmobiliare Unita { get; set; }
        public Soggetto Soggetto { get; set; }

        /// <summary>
        /// 0 for none, 1 for a special case, 2 for a special case together with a credit transfer
        /// or a discount, as CompilaDatiComuni assigns it.
        /// </summary>
        public int SituazioniParticolari
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps the 0/1 state taken before a credit transfer or discount can raise
        /// SituazioniParticolari to 2.
        /// </summary>
        public bool SituazioneParticolareOriginale { get; set; }

        public bool SituazioniParticolariBool => SituazioniParticolari != 0;

        public bool CreditoCeduto { get; set; }

        public void CompilaDatiComuni()
        {

            // All is true on an empty list, so a subject with no prospectuses gets 1.
            FlagPagamento = Prospetti.All(x => x.Prospetto.IsPagatoInteramente()) ? 1 : 0;
            CodiceUnita = Unita.Codice.SafeTrim();
            // A unit counts as principal when it has no classification, is commercial, or has no
            // principal-unit code; only a non-principal unit copies CodiceUnitaPrincipale.
            if (Unita.Classificazione == null || Unita.Classificazione.Utilizzo == UtilizzoUnitaImmobiliare.Commericiale ||
                string.IsNullOrWhiteSpace(Unita.CodiceUnitaPrincipale))
            {
                Principale = true;
                FlagUnita = Unita.Classificazione?.Utilizzo == UtilizzoUnitaImmobiliare.Abitativo ? "A" : "B";
            }
            else
            {
                Principale = false;
                FlagUnita = Unita.Classificazione?.Utilizzo == UtilizzoUnitaImmobiliare.Abitativo ? "A" : "B";
                CodiceUnitaPrincipale = Unita.CodiceUnitaPrincipale.SafeTrim();
            }
            TipologiaImmobile = Unita.Condominio.TipoImmobile == "T" ? "T" : "F";
            // Each cadastral value prefers the unit's own and falls back to the building's, then
            // is cut to the field width: a sheet "123456" taken from the building becomes "12345".
            // This first value is not trimmed, unlike the others.
            SezioneUrbana = StringUtils.FirstNotNullNotEmpty(Unita.Condominio.DocumentoCatastale, Unita.Condominio.CodiceComune).SafeLeft(4);
            Foglio = StringUtils.FirstNotNullNotEmpty(Unita.Foglio, Unita.Condominio.Foglio).SafeTrim().SafeLeft(5);
            ParticellaA = StringUtils.FirstNotNullNotEmpty(Unita.Mappale, Unita.Condominio.ParticellaA).SafeTrim().SafeLeft(5);
            ParticellaB = StringUtils.FirstNotNullNotEmpty(Unita.ParticellaB, Unita.Condominio.ParticellaB).SafeTrim().SafeLeft(4);
            Subalterno = StringUtils.FirstNotNullNotEmpty(Unita.Subalterno, Unita.Condominio.Subalterno).SafeTrim().SafeLeft(4);

            // ParticellaB is not among the checked fields, so an empty ParticellaB still counts as
            // data present; when any checked field is empty, every cadastral field is cleared
            // together.
            if (StringUtils.AnyNullOrEmpty(SezioneUrbana, Foglio, ParticellaA, Subalterno))
            {
                DatiCatastaliPresenti = 0;
                TipologiaImmobile = "";
                SezioneUrbana = "";
                Foglio = "";
                ParticellaA = "";
                ParticellaB = "";
                Subalterno = "";
            }
            else
            {
                DatiCatastaliPresenti = 1;
                CodiceUnita = "";
            }
            // A special case is flagged when any prospectus has one or when the subject's fiscal
            // code is a VAT number; only in the latter case is the VAT number used as the
            // subject's identifier.
            SituazioniParticolari = (Prospetti.Any(x => x.Prospetto.SituazioniParticolari) || StringUtils.IsPartitaIva(Soggetto.CodiceFiscale)) ? 1 : 0;
            SituazioneParticolareOriginale = SituazioniParticolariBool;
            // A fiscal code in VAT-number form makes the record use PartitaIva instead of
            // CodiceFiscale.
            SoggettoCf = StringUtils.IsPartitaIva(Soggetto.CodiceFiscale) ? Soggetto.PartitaIva.SafeTrim() : Soggetto.CodiceFiscale.SafeTrim();
            // Lowest subject type over all prospectuses, or 0 when the list is empty.
            SoggettoTipologia = Prospetti.MinOrDefault(x => (int)x.Prospetto.TipologiaSoggetto, 0);

            // Only the first prospectus with a credit transfer and the first with a discount are
            // read; later ones with the same flag are ignored.
            var pc = Prospetti.FirstOrDefault(x => x.Prospetto.CessioneCredito);
            var psc = Prospetti.FirstOrDefault(x => x.Prospetto.Sconto);

            if (pc != null)
            {
                if (SituazioniParticolari == 1)
                {
                    // With a special case already flagged, a credit transfer raises it to 2; a
                    // value of 0 stays 0.
                    SituazioniParticolari = 2;
                }

                CreditoCeduto = pc.Prospetto.CessioneCredito;
                CreditoAccettato = pc.Prospetto.CreditoAccettato;
                CessionarioCF = pc.Prospetto.CodiceFiscaleCessionario;
                CessionarioDenominazione = pc.Prospetto.DenominazioneCessionario;
                DataAccettato = pc.Prospetto.DataAccettato;
                ImportoNonCeduto = pc.Prospetto.ImportoNonCeduto ?? 0M;
                // A missing non-transferred or transferred amount becomes 0.
                ImportoCeduto = pc.Prospetto.GetContributoCessioneImporto() ?? 0M;
            }

            if (psc != null)
            {
                Sconto = psc.Prospetto.Sconto;
                TotaleSconto = psc.Prospetto.GetTotaleSconto();
                if (SituazioniParticolari == 1)
                {
                    SituazioniParticolari = 2;
                }
            }

            // Taken from the first prospectus that has an option date; null when none has one.
            DataEsercizioOpzione = Prospetti?.FirstOrDefault(x => x.Prospetto.DataEsercizioOpzione.HasValue)
                ?.Prospetto?.DataEsercizioOpzione;
        }
    }
    public class DTProspetto
    {
        public ProspettoDetrazione Prospetto { get; set; }
        public List<DTGestione> QuoteGestione { get; set; } = new List<DTGestione>();
    }

    public class DTGestione
    {
        public Gestione Gestione { get; set; }

        [Obsolete]
        public decimal Quota { get; set; }
        /// <summary>
        /// The Quota property is marked obsolete; Quote holds one decimal per Guid key and has no
        /// initializer, so it stays null until assigned.
        /// </summary>
        public Dictionary<Guid, decimal> Quote { get; set; }
    }

    public class DTInfoSpesa
    {
        public string CodiceRiferimento { get; set; }
        public Gestione Gestione { get; set; }
        public List<DettaglioRipartizione> Ripartizioni { get; set; }
    }
}
