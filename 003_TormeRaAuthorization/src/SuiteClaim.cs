/*
 * Defines the fixed catalogue of claims as static SuiteClaim instances, each built by the private
 * constructor from an Id, a previous code and a short title. GetAllClaims returns a new list
 * holding all 43 instances in declaration order. AuthManager walks that list to seed and fill
 * AuthCache, whose keys are the Id strings. A claim left out of the list is never seeded or
 * loaded, so lookups for it fall back to Nessuno.
 */
using System.Collections.Generic;

namespace TormeRa.Authorization
{
    /// <summary>
    /// The constructor is private, so the predefined claims are the static fields below; no other
    /// code can create an instance.
    /// </summary>
    public class SuiteClaim
    {
        /// <summary>
        /// Descrizione is not set here, so it stays null on every predefined claim unless assigned
        /// later through its public setter.
        /// </summary>
        private SuiteClaim(string id, string oldCode, string titolo)
        {
            Id = id;
            OldCode = oldCode;
            Titolo = titolo;
        }

        /// <summary>
        /// Id del claim
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Codice precedente del claim
        /// </summary>
        public string OldCode { get; set; }

        /// <summary>
        /// Abilitazione (titolo abbreviato)
        /// </summary>
        public string Titolo { get; set; }

        /// <summary>
        /// Descrizione extra
        /// </summary>
        public string Descrizione { get; set; }

        /// <summary>
        /// Each call allocates a fresh list, so callers may change the list freely. The elements
        /// are the shared static instances, though, so changing a property on one changes it for
        /// every caller.
        /// </summary>
        public static List<SuiteClaim> GetAllClaims()
        {
            // The list reads the static fields at call time, and their initializers run in textual
            // order before the first use of the class, so none is null here. A claim declared
            // below but not listed here is ignored by the authorization load.
            return new List<SuiteClaim>() {
                Studi,
                Amministratori,
                Condomini,
                Soggetti,
                Gestioni,
                PianoDeiConti,
                Raggruppamenti,
                Intestatari,
                TabelleMillesimali,
                Preventivo,
                Consuntivo,
                Versamenti,
                Rate,
                Avvisi,
                Fondi,
                Solleciti,
                Subentri,
                Spese,
                Movimenti,
                Mav,
                EsitiMav,
                TD896,
                Documenti,
                Web,
                WebComunicazioni,
                Assemblee,
                DetrazioniFiscali,
                Comunicazioni,
                FornitoriCondomini,
                Interventi,
                Fatture,
                ContestazioneFatture,
                CaricamentoFatture,
                Fornitori,
                Pagamenti,
                ModelliFiscali,
                AutoACQ,
                PolizzeAssicurative,
                Sinistri,
                PraticheLegali,
                Contratti,
                DilazioniCondomini,
                PianiRientroFornitori
            };
        }

        #region Diritti
        /// <summary>
        /// Id is the key used throughout: AuthCache indexes by it and AuthManager matches stored
        /// ClaimId values against it with string equality, so the Id of an existing claim must not
        /// change. OldCode and Titolo are carried along but not read by AuthCache or AuthManager.
        /// </summary>
        public static SuiteClaim Studi = new SuiteClaim("F500DBF8-F477-44F1-A7A6-2022C75C3E07", "amm.studi", "Studi");

        public static SuiteClaim Amministratori = new SuiteClaim("D506B959-5551-4D86-8FDD-C438D40C9F89", "amm.amministratori", "Amministratori");

        public static SuiteClaim Condomini = new SuiteClaim("1C083AF3-B627-4768-BF43-8DFD529F8873", "amm.condomini", "Condomini");

        /// <summary>
        /// AuthCache.Init uses Dictionary.Add, so two fields sharing an Id would make every
        /// non-admin Check throw during loading and return false.
        /// </summary>
        public static SuiteClaim Soggetti = new SuiteClaim("B885BCA7-D009-45E1-BD58-BAD27A654505", "suite.soggetti", "Soggetti");

        public static SuiteClaim Gestioni = new SuiteClaim("EB22AB77-B2C7-4970-88F6-DF8AFA946B69", "suite.gestioni", "Gestioni");

        public static SuiteClaim PianoDeiConti = new SuiteClaim("FDD2CE79-9DAF-428B-AEF0-BE828EC24672", "suite.pdc", "Piano dei Conti");

        public static SuiteClaim Raggruppamenti = new SuiteClaim("93F36E74-9F21-4DDD-8DEE-3160538ABA3F", "suite.raggruppamenti", "Raggruppamenti");

        public static SuiteClaim Intestatari = new SuiteClaim("5C72ABE5-20DE-4367-8F67-3AD679697462", "suite.intestatari", "Intestatari");

        public static SuiteClaim TabelleMillesimali = new SuiteClaim("1D077419-9882-41D5-B3A2-A7E9D144839D", "suite.tabellemill", "Tabelle Millesimali");

        public static SuiteClaim Preventivo = new SuiteClaim("5D965379-1BDB-42C4-A506-90265A7A10EC", "suite.preventivo", "Preventivo");

        public static SuiteClaim Consuntivo = new SuiteClaim("4577DCFA-3F2C-43D7-B443-473F8CECE8A6", "suite.consuntivo", "Consuntivo");

        public static SuiteClaim Versamenti = new SuiteClaim("7ACAF1AF-96DF-4D7C-8C20-FB0783859757", "suite.versamenti", "Versamenti");

        public static SuiteClaim Rate = new SuiteClaim("005A8BD3-BD47-4D38-9D68-4B4CA12232F2", "suite.rate", "Rate");

        public static SuiteClaim Avvisi = new SuiteClaim("C95E43B3-F9B7-4737-82E2-3E680DE64060", "suite.avvisi", "Avvisi");

        public static SuiteClaim Fondi = new SuiteClaim("0E459E98-1D68-4B71-A571-7C4AE9FDEDA7", "suite.fondi", "Fondi");

        public static SuiteClaim Solleciti = new SuiteClaim("87483BAC-2611-47ED-96EA-43A163ACBEB1", "suite.solleciti", "Solleciti");

        public static SuiteClaim Subentri = new SuiteClaim("25F8A17D-1627-41E4-97B6-FBE54A29A9FE", "suite.subentri", "Subentri");

        public static SuiteClaim Spese = new SuiteClaim("BC8EB17F-CCC2-4F64-8F8A-3E85A103EB68", "suite.spese", "Spese");

        public static SuiteClaim Movimenti = new SuiteClaim("742810EA-D2CF-4661-8CFC-7BFA4C33C210", "suite.movimenti", "Movimenti");

        public static SuiteClaim Mav = new SuiteClaim("1061A130-093E-492D-8476-AC293424FF22", "suite.mav", "MAV");

        public static SuiteClaim EsitiMav = new SuiteClaim("3D07CDEA-D1C9-4178-8BA7-15BAD27D5C43", "suite.esitimav", "Esiti MAV");

        public static SuiteClaim TD896 = new SuiteClaim("756B37DD-24BE-423A-8934-92BDD18315A9", "suite.896", "896");

        public static SuiteClaim Documenti = new SuiteClaim("72B8FEFC-1C58-4C91-8BD1-5E22BC04CB28", "suite.doc", "Documenti");

        public static SuiteClaim Web = new SuiteClaim("F73BCCD4-FDE0-40BD-8C0E-4257B2ADE867", "suite.web", "Web");

        public static SuiteClaim WebComunicazioni = new SuiteClaim("3925759F-03FB-44D3-BAA1-1B9AEB4C7AAB", "suite.web-com", "Web Comunicazioni");

        public static SuiteClaim Assemblee = new SuiteClaim("E3874EF3-3BA9-42DC-8CBD-26BE5F1F5FC3", "suite.assemblee", "Assemblee");

        public static SuiteClaim DetrazioniFiscali = new SuiteClaim("0EE2024B-572B-42F0-98FF-5EA485D0B17C", "suite.detrazionifiscali", "Detrazioni Fiscali");

        public static SuiteClaim Comunicazioni = new SuiteClaim("B526E922-95EB-424F-AAB9-CDD8B0C8812B", "suite.comunicazioni", "Comunicazioni");

        public static SuiteClaim FornitoriCondomini = new SuiteClaim("33688F94-65DD-4148-A35B-5A83FC9E72BD", "suite.fornitoricondomini", "Fornitori del Condominio");

        public static SuiteClaim Interventi = new SuiteClaim("23870DA5-7A82-4E43-8897-571E785742E6", "suite.interventi", "Interventi");
        #endregion

        #region Gestioni verticali, ospitate all'interno di suite

        /// <summary>
        /// These claims belong to the same catalogue and appear in the same GetAllClaims list; the
        /// region only groups the declarations.
        /// </summary>
        public static SuiteClaim Fatture = new SuiteClaim("BF5FC518-3E8A-498E-9AD5-057A4BEFB917", "fatt.fatture", "Fatture");

        /// <summary>
        /// The doubled backslash is a C# escape, so at run time the title has a single backslash
        /// between the two parts, as in Fatture \ Contestazione.
        /// </summary>
        public static SuiteClaim ContestazioneFatture = new SuiteClaim("96325918-1998-4760-AC96-92DE9767BD12", "fatt.contestazione", "Fatture \\ Contestazione");

        public static SuiteClaim CaricamentoFatture = new SuiteClaim("209BE031-16B4-4DD1-84C2-0D4C7CE71189", "fatt.caricamentofatture", "Fatture \\ Caricamento Documenti");

        public static SuiteClaim Fornitori = new SuiteClaim("0EE4E02C-6B80-49FF-B3F0-5B42D26DF7F4", "fatt.fornitoristudio", "Fornitori");

        public static SuiteClaim Pagamenti = new SuiteClaim("E236D811-CE96-471B-837A-46B097AAD62E", "fatt.pagamenti", "Pagamenti (bonifici, F24)");

        public static SuiteClaim ModelliFiscali = new SuiteClaim("F35FFC83-E43B-4BAC-9668-FB2F52C17477", "fatt.modellifiscali", "Modelli Fiscali (AC, 770)");

        public static SuiteClaim AutoACQ = new SuiteClaim("2AFE289E-2450-49A8-966C-79D57EC66F92", "suite.auto-acq", "AutoACQ");

        public static SuiteClaim PolizzeAssicurative = new SuiteClaim("EA2F7025-09FA-440D-82DD-6A60329E7123", "suite.polizze", "Polizze Assicurative");

        public static SuiteClaim Sinistri = new SuiteClaim("A4559CAF-EE73-4B89-A85D-E2BD8FE74A77", "suite.sinistri", "Sinistri");

        public static SuiteClaim PraticheLegali = new SuiteClaim("91489A8B-ED24-4E4C-A95B-5304B891DD2E", "suite.pratichelegali", "Pratiche Legali");
        #endregion

        /// <summary>
        /// These three are declared outside both regions but still appear at the end of
        /// GetAllClaims, so they are loaded like any other claim.
        /// </summary>
        public static SuiteClaim Contratti = new SuiteClaim("87E602BD-BA2F-40CD-8F36-EA4BF6CF3DCD", "suite.contratti", "Contratti");

        public static SuiteClaim DilazioniCondomini = new SuiteClaim("B9462E94-6CB8-4E19-A8F4-68CDC085D98E", "suite.dilcondomini", "Rate \\ Dilazioni Condomini");

        /// <summary>
        /// This is the last entry in GetAllClaims. A new claim needs both a field here and an entry
        /// in that list before Check can grant it.
        /// </summary>
        public static SuiteClaim PianiRientroFornitori = new SuiteClaim("84E228EA-16CF-44BB-B45D-5F51C1795136", "suite.prfornitori", "Fatture \\ Piani di rientro Fornitori");
    }
}
