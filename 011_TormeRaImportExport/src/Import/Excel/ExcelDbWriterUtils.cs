/*
 * Copies rows read from an Excel import onto XPO objects of a condominium: the condominium itself,
 * its bank account, a management period, building bodies, property units and unit holders. Every
 * object it creates is built in the single UnitOfWork passed to the constructor, and the caller
 * decides when that unit of work is committed. Lookups of classifications, bodies, units and
 * subjects compare text case-insensitively. Classifications and subjects are created when none
 * matches; bodies and units must already exist. UpdateIntestatarioData is meant to be called row
 * by row, passing back the virtual holder it returned so that later rows can be linked to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Import.Excel
{
    public class ExcelDbWriterUtils
    {

        /// <summary>
        /// Session in which every new SoggettoCollegato, SoggettoRealeQuota, ClassificazioneUnita
        /// and Soggetto is created; set once in the constructor.
        /// </summary>
        private UnitOfWork _uow;

        public ExcelDbWriterUtils(UnitOfWork uow)
        {
            // A null unit of work is rejected here, so the helper methods always have a session to
            // create objects in.
            if (uow == null)
            {
                throw new Exception("Unit of work assente.");
            }

            this._uow = uow;
        }

        /// <summary>
        /// Adds a link from the virtual subject (Origine) to the real one (Destinazione) to the
        /// virtual subject's SoggettiCollegati, flagged as a real subject and not for
        /// communications; a null virtual subject means there is nothing to link to, so it returns.
        /// </summary>
        public void CollegaSoggettoAlVirtuale(Soggetto virtuale, Soggetto reale)
        {
            if (virtuale == null)
                return;

            SoggettoCollegato collegamento = new SoggettoCollegato(_uow);

            collegamento.Destinazione = reale;
            collegamento.Origine = virtuale;
            collegamento.PerComunicazioni = false;
            collegamento.SoggettoReale = true;
            virtuale.SoggettiCollegati.Add(collegamento);
        }

        /// <summary>
        /// Records that soggetto holds the given quota of the virtual holder; a null holder means
        /// no virtual row has been seen yet, and the quota is dropped without error.
        /// </summary>
        public void InserisciQuoteSoggettiReali(IntestatarioUnitaImmobiliare intestatario, decimal quota, Soggetto soggetto)
        {
            if (intestatario == null)
                return;

            SoggettoRealeQuota quotaReale = new SoggettoRealeQuota(_uow);

            quotaReale.Intestatario = intestatario;
            quotaReale.Quota = quota;
            quotaReale.Soggetto = soggetto;
            intestatario.QuoteSoggettiReali.Add(quotaReale);
        }

        public void UpdateCondominioData(Condominio condominio, CondominioXls condominioXls)
        {

            condominio.Denominazione = condominioXls.Denominazione;
            condominio.Dicitura = condominioXls.Dicitura;
            condominio.CodiceFiscale = condominioXls.CodiceFiscale;


            condominio.Indirizzo.Via = condominioXls.Indirizzo.Via; ;
            condominio.Indirizzo.Localita = condominioXls.Indirizzo.Localita;
            condominio.Indirizzo.Cap = condominioXls.Indirizzo.Cap;
            condominio.Indirizzo.SiglaProvincia = condominioXls.Indirizzo.Provincia;
            condominio.Indirizzo.Comune = condominioXls.Indirizzo.Comune;
            condominio.Indirizzo.Civico = condominioXls.Indirizzo.Civico;

        

            // No separate fiscal address is copied from the sheet; this flag marks the ordinary
            // address filled in above as the one to use for it.
            condominio.IndirizzoFiscaleUsaIndirizzoNormale = true;

        }

        public void UpdateContoCorrenteData(ContoCorrenteCondominio contoCorrente, CondominioXls datiXls)
        {

            // Decoding runs before the branch lookup, which reads Abi and Cab from the account.
            contoCorrente.DecodificaCodiceIban(datiXls.IBAN);

            // SafeLeft cuts the SIA code to at most 20 characters and the CUC to 8, e.g. a CUC
            // "ABCDEFGHIJ" is stored as "ABCDEFGH".
            contoCorrente.CodiceSia = datiXls.CodiceSIA.SafeLeft(20);
            contoCorrente.CodiceCUC = datiXls.CodiceCUC.SafeLeft(8);

            // Only the first branch found for the ABI/CAB pair is used; when none is found,
            // Istituto and Filiale keep their current values, while the account is still marked as
            // default.
            var cercaSportello = SportelloBancarioHelper.SearchSportelloBancario(null, contoCorrente.Abi, contoCorrente.Cab)
                    .FirstOrDefault();

            if (cercaSportello != null)
            {
                contoCorrente.Istituto = cercaSportello.Istituto;
                contoCorrente.Filiale = cercaSportello.Filiale;
            }
            contoCorrente.Predefinito = true;
        }

        /// <summary>
        /// DescrizioneBreve is the description cut to the size declared on
        /// Gestione.DescrizioneBreve and then trimmed, e.g. with a size of 10, "Ordinaria
        /// riscaldamento" becomes "Ordinaria " and then "Ordinaria".
        /// </summary>
        public void UpdateGestioneData(Gestione gestione, GestioneXls datiXls)
        {

            gestione.Tipo = datiXls.Tipo;
            gestione.Inizio = datiXls.Inizio;
            gestione.Fine = datiXls.Fine;
            gestione.Descrizione = datiXls.Descrizione;    
            gestione.DescrizioneBreve = datiXls.Descrizione.SafeLeft(AttributeExtensions.GetPropertySize(typeof(Gestione), nameof(Gestione.DescrizioneBreve))).SafeTrim();
        }


        /// <summary>
        /// Each text field is cut to the size declared on the matching Corpo property, so long
        /// cells are truncated rather than written whole; the classification may be created on the
        /// fly by GetClassificazione.
        /// </summary>
        public void UpdateCorpoData(Corpo corpo, CorpoXls datiXls, List<ClassificazioneUnita> classificazioni)
        {
            corpo.Ordinamento = datiXls.Ord;
            corpo.Codice = datiXls.Codice;
            corpo.Descrizione = datiXls.Descrizione.SafeLeft(AttributeExtensions.GetPropertySize(typeof(Corpo), nameof(Corpo.Descrizione)));
            corpo.Classificazione = GetClassificazione(datiXls.Classificazione, classificazioni);
            corpo.Foglio = datiXls.Foglio.SafeLeft(AttributeExtensions.GetPropertySize(typeof(Corpo), nameof(Corpo.Foglio)));
            corpo.Mappale = datiXls.Mappale.SafeLeft(AttributeExtensions.GetPropertySize(typeof(Corpo), nameof(Corpo.Mappale)));

            // Group order and name are written only when the row has a non-blank group
            // description; otherwise any group already on the body is left as it is.
            if (!string.IsNullOrWhiteSpace(datiXls.GruppoDescrizione))
            {
                corpo.OrdinamentoGruppo = datiXls.GruppoOrd;
                corpo.Gruppo = datiXls.GruppoDescrizione.SafeLeft(AttributeExtensions.GetPropertySize(typeof(Corpo), nameof(Corpo.Gruppo)));
            }
        }

        /// <summary>
        /// The body is looked up in condominio.Corpi and never created, so bodies have to be
        /// written before the units that refer to them, or Corpo ends up null. Piano and Note are
        /// copied without truncation.
        /// </summary>
        public void UpdateUnitaImmobiliareData(UnitaImmobiliare ui, UnitaXls datiXls, List<ClassificazioneUnita> classificazioni, Condominio condominio)
        {
            ui.Codice = datiXls.Codice.SafeLeft(AttributeExtensions.GetPropertySize(typeof(UnitaImmobiliare), nameof(UnitaImmobiliare.Codice)));
            ui.Corpo = GetCorpo(datiXls.CodiceCorpo, condominio);
            ui.Descrizione = datiXls.Descrizione.SafeLeft(AttributeExtensions.GetPropertySize(typeof(UnitaImmobiliare), nameof(UnitaImmobiliare.Descrizione)));
            ui.Gruppo = datiXls.Gruppo.SafeLeft(AttributeExtensions.GetPropertySize(typeof(UnitaImmobiliare), nameof(UnitaImmobiliare.Gruppo)));
            ui.Piano = datiXls.Piano;
            ui.Classificazione = GetClassificazione(datiXls.Classificazione, classificazioni);
            ui.Foglio = datiXls.Foglio.SafeLeft(AttributeExtensions.GetPropertySize(typeof(UnitaImmobiliare), nameof(UnitaImmobiliare.Foglio)));
            ui.Mappale = datiXls.Mappale.SafeLeft(AttributeExtensions.GetPropertySize(typeof(UnitaImmobiliare), nameof(UnitaImmobiliare.Mappale)));
            ui.Subalterno = datiXls.Subalterno.SafeLeft(AttributeExtensions.GetPropertySize(typeof(UnitaImmobiliare), nameof(UnitaImmobiliare.Subalterno)));
            ui.Interno = datiXls.Interno.SafeLeft(AttributeExtensions.GetPropertySize(typeof(UnitaImmobiliare), nameof(UnitaImmobiliare.Interno)));
            ui.Note = datiXls.Note;
        }


        /// <summary>
        /// Returns the virtual holder to pass in for the next row. Example: row 1 has a virtual
        /// subject and becomes the returned holder; row 2 has RuoloPercentuale 0 and QuotaPossesso
        /// 50, so its subject is linked to row 1's subject and a quota of 50 is added to row 1's
        /// holder.
        /// </summary>
        public IntestatarioUnitaImmobiliare UpdateIntestatarioData(IntestatarioUnitaImmobiliare intestatario, IntestatarioXls datiXls, IntestatarioUnitaImmobiliare intestatarioVirtuale, Condominio condominio, StudioAmministratori studio)
        {
            intestatario.Codice = datiXls.Codice;
            // The unit must already be in condominio.UnitaImmobiliari; when no code matches,
            // UnitaImmobiliare is set to null.
            intestatario.UnitaImmobiliare = GetUnitaImmobiliare(datiXls.CodiceUnita, condominio);
            // GetSoggetto creates a subject when none matches, so Soggetto is set before its Tipo
            // is read; the previous virtual subject is passed so that contacts of a new role-0
            // subject are copied onto it too.
            intestatario.Soggetto = GetSoggetto(datiXls, studio, intestatarioVirtuale?.Soggetto);

            // A virtual row starts a new group: this holder replaces the one passed in and
            // receives the links and quotas of the rows that follow.
            if (intestatario.Soggetto.Tipo == TipoSoggetto.Virtuale)
            {
                intestatarioVirtuale = intestatario;
            }

            // A role percentage of 0 marks a row whose subject is linked to the current virtual
            // subject.
            if (datiXls.RuoloPercentuale == 0 && intestatarioVirtuale != null)
            {
                CollegaSoggettoAlVirtuale(intestatarioVirtuale.Soggetto, intestatario.Soggetto);
            }

            // A non-zero possession quota goes to the current virtual holder; with no virtual
            // holder yet, InserisciQuoteSoggettiReali ignores it.
            if (datiXls.QuotaPossesso != 0)
            {
                InserisciQuoteSoggettiReali(intestatarioVirtuale, datiXls.QuotaPossesso, intestatario.Soggetto);
            }

            return intestatarioVirtuale;
        }

        /// <summary>
        /// Null or empty text gives no classification. A missing Tipologia is created in the unit
        /// of work and added to the shared list, so a later row with "box" after "BOX" reuses it
        /// instead of creating a duplicate.
        /// </summary>
        private ClassificazioneUnita GetClassificazione(string classificazione, List<ClassificazioneUnita> classificazioni)
        {
            if (string.IsNullOrEmpty(classificazione))
            {
                return null;
            }

            var found = classificazioni.FirstOrDefault(x =>
                string.Equals(x.Tipologia, classificazione, StringComparison.InvariantCultureIgnoreCase));

            if (found != null)
            {
                return found;
            }

            found = new ClassificazioneUnita(_uow);
            found.Tipologia = classificazione;

            classificazioni.Add(found);

            return found;
        }

        /// <summary>
        /// Tries Codice first, then Descrizione, both case-insensitive: "A" matches a body coded
        /// "a", and "Scala B" with no code match can still match a body described "scala b".
        /// Returns null when the text is empty or nothing matches.
        /// </summary>
        private Corpo GetCorpo(string codiceCorpo, Condominio condominio)
        {
            if (string.IsNullOrEmpty(codiceCorpo))
                return null;

            var found = condominio.Corpi.FirstOrDefault(x =>
                string.Equals(x.Codice, codiceCorpo, StringComparison.InvariantCultureIgnoreCase));

            if (found != null)
            {
                return found;
            }

            found = condominio.Corpi.FirstOrDefault(x =>
                string.Equals(x.Descrizione, codiceCorpo, StringComparison.InvariantCultureIgnoreCase));


          

            return found;
        }

        private UnitaImmobiliare GetUnitaImmobiliare(string codiceUnita, Condominio condominio)
        {
            return condominio.UnitaImmobiliari
                .FirstOrDefault(x => string.Equals(x.Codice, codiceUnita, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// With both tax code and VAT number blank, the subject is matched by Denominazione;
        /// otherwise both values, passed through StringUtils.FirstNotNullNotEmpty, must be equal,
        /// so a subject with the same tax code but a different VAT number does not match.
        /// </summary>
        private Soggetto GetSoggetto(IntestatarioXls row, StudioAmministratori studio, Soggetto soggettoVirtuale)
        {
            Soggetto soggetto = null;
            if (string.IsNullOrWhiteSpace(row.CodiceFiscale) && string.IsNullOrWhiteSpace(row.PartitaIva))
            {
                soggetto = studio.Soggetti
                                .FirstOrDefault(x => string.Equals(x.Denominazione, row.Denominazione,
                                    StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                soggetto = studio.Soggetti
                                .FirstOrDefault(x => string.Equals(StringUtils.FirstNotNullNotEmpty(x.CodiceFiscale), StringUtils.FirstNotNullNotEmpty(row.CodiceFiscale),
                                                                      StringComparison.InvariantCultureIgnoreCase)
                                                     && string.Equals(StringUtils.FirstNotNullNotEmpty(x.PartitaIva), StringUtils.FirstNotNullNotEmpty(row.PartitaIva),
                                                                         StringComparison.InvariantCultureIgnoreCase));
            }

            if (soggetto == null)
            {
                soggetto = new Soggetto(_uow);
                soggetto.Studio = studio;
                soggetto.Tipo = row.TipoSoggettoEnum;
                soggetto.Denominazione = row.Denominazione;
                soggetto.Titolo = row.Titolo;
                soggetto.CodiceFiscale = row.CodiceFiscale;
                soggetto.PartitaIva = row.PartitaIva;
                soggetto.Presso = row.Presso;
                soggetto.Note = row.Note;

                // Contacts are added only for a newly created subject; for a role-0 row with a
                // virtual subject, each contact is also added to the virtual subject with the new
                // subject's name.
                foreach (var contattoXls in row.Contatti)
                {
                    ImportUtils.AddContatto(_uow, soggetto, contattoXls.Riferimento, contattoXls.Tipo, null);
                    if (row.RuoloPercentuale == 0 && soggettoVirtuale != null)
                    {
                        ImportUtils.AddContatto(_uow, soggettoVirtuale, contattoXls.Riferimento,
                            contattoXls.Tipo, soggetto.Denominazione);
                    }
                }

                soggetto.Indirizzo.Via = row.Indirizzo.Via;
                soggetto.Indirizzo.Cap = row.Indirizzo.Cap;
                soggetto.Indirizzo.Civico = row.Indirizzo.Civico;
                soggetto.Indirizzo.SiglaProvincia = row.Indirizzo.Provincia;
                soggetto.Indirizzo.Localita = row.Indirizzo.Localita;
                soggetto.Indirizzo.Comune = row.Indirizzo.Comune;

                // The correspondence address is copied and enabled only when street, postal code,
                // comune and province are all filled in.
                if (row.IndirizzoCorrispondenza.IsCompilato())
                {
                    soggetto.UsaIndirizzoCorrispondenza = true;
                
                    soggetto.IndirizzoCorrispondenza.Via = row.IndirizzoCorrispondenza.Via;
                    soggetto.IndirizzoCorrispondenza.Civico = row.IndirizzoCorrispondenza.Civico;
                    soggetto.IndirizzoCorrispondenza.Cap = row.IndirizzoCorrispondenza.Cap;
                    soggetto.IndirizzoCorrispondenza.SiglaProvincia = row.IndirizzoCorrispondenza.Provincia;
                    soggetto.IndirizzoCorrispondenza.Localita = row.IndirizzoCorrispondenza.Localita;
                    soggetto.IndirizzoCorrispondenza.Comune = row.IndirizzoCorrispondenza.Comune;
                }


                // Adding it to studio.Soggetti lets later rows of the same import find this
                // subject instead of creating another one.
                studio.Soggetti.Add(soggetto);
            }

            return soggetto;
        }
    }
}
