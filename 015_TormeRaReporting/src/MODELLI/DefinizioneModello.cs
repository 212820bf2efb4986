/*
 * Declares a fixed catalogue of document templates. Each entry pairs a code, a display label, a
 * set of merge fields filled once by a callback, a data source instance and an optional letterhead
 * template that sets its default generation mode. Entries are static fields grouped into nested
 * classes by area and are created by static initialization, so a letterhead field must already be
 * set before any entry that points to it is built. GetDefinizioniModelli gathers a chosen subset
 * into one cached list on first call, and GetDefinizioneDaCodice searches that list by code, so
 * definitions left out of the list are reachable only through their fields.
 */
using TormeRa.Common.Interfaces;
using TormeRa.Model.Modelli;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.ModelloDataSources.Assemblee;
using TormeRa.Reporting.ModelloDataSources.DetrazioniFiscali;
using TormeRa.Reporting.ModelloDataSources.Fondi;
using TormeRa.Reporting.ModelloDataSources.Generici;
using TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.ModelloDataSources.RegistroAnagrafe;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.MODELLI
{
    /// <summary>
    /// Implements ILookupItem by exposing Descrizione as DescrizioneLookup, so each template's
    /// label doubles as its lookup text.
    /// </summary>
    public class DefinizioneModello : ILookupItem
    {
        /// <summary>
        /// Filled by the first GetDefinizioniModelli call and then returned as the same List object
        /// every time, so items a caller adds or removes stay visible to every later call and to
        /// GetDefinizioneDaCodice.
        /// </summary>
        private static List<DefinizioneModello> _elencoDefinizioniModelli;
        /// <summary>
        /// Assigned only in the constructor and only when a fill callback is given; otherwise it
        /// stays null, and MergeFields passes that null straight through.
        /// </summary>
        private readonly MergeFieldDefinition _mergeField;

        /// <summary>
        /// Reading the nested-class fields here runs those classes' static initializers if they
        /// have not run yet, so the first call may construct many definitions and run all their
        /// fill callbacks.
        /// </summary>
        public static List<DefinizioneModello> GetDefinizioniModelli()
        {
            // The null check makes construction happen once; every later call returns the cached
            // list without rebuilding it.
            if (_elencoDefinizioniModelli == null)
            {
                // This order is the search order for GetDefinizioneDaCodice, where the first entry
                // with a matching code wins. Definitions left out of this list, such as
                // INTESTATARI_DETRAZIONI_QUOTE, PreventiviConsuntivi.CONGUAGLIO,
                // Rubrica.FORNITORI, Assemblee.RIPARTIZIONE_ISTANTANEA,
                // Copertine.COPERTINA_SPECIFICA and Fondi.REGISTRO_CONTABILITA_DETTAGLIO, are
                // never returned by that search. Copertine.COPERTINA_GENERICA is a property that
                // builds a new object on each read, so the list keeps only the one instance
                // created at this point.
                _elencoDefinizioniModelli = new List<DefinizioneModello>
                {
                    CARTA_INTESTATA_STUDIO,
                    CARTA_INTESTATA_CONDOMINIO,

                    TESTO_LIBERO,
                    Copertine.COPERTINA_GENERICA,

                    Assemblee.VERBALE_VUOTO,
                    Assemblee.CONVOCAZIONE,
                    Assemblee.LETTERA_CONVOCAZIONE,
                    Assemblee.APERTURA_VERBALE,
                    Assemblee.APPELLO,
                    Assemblee.VOTAZIONE,
                    Assemblee.CHIUSURA,
                    Assemblee.FIRMA,
                    Assemblee.FOGLIO_PRESENZE,


                    DETRAZIONEFISCALI,
                    LETTERADETRAZIONIFISCALI,

                    COMUNICAZIONEPERSONALE,
                    COMUNICAZIONEGENERICA,
                    COMUNICAZIONEPERSONALE_STUDIO,
                    COMUNICAZIONEGENERICA_STUDIO,

                    CertificazioniBeniImmobili.RIEPILOGO,
                    CertificazioniBeniImmobili.LETTERA,

                    // Bilancio
                    PreventiviConsuntivi.RIPARTIZIONE_PERSONALE,
                    Consuntivo.NOTA_SINTETICA,
                    Consuntivo.ELENCO_VERSAMENTI,
                    Consuntivo.STATO_PATRIMONIALE_MODELLO,

                    // Portale
                    Web.DATIACCESSO,
                    Web.DATIACCESSOFORNITORE,

                    // Rate
                    Rate.RIEPILOGO_SCADENZA_RATE,
                    Rate.AVVISOPAGAMENTO,
                    Rate.ESTRATTOCONTO,
                    Rate.RIPARTIZIONE_ISTANTANEA,
                    Rate.DILAZIONE,
                    Rate.Solleciti.INQUILINO,
                    Rate.Solleciti.PROPRIETARIO,
                    Rate.SollecitiPraticaLegale.INQUILINO,
                    Rate.SollecitiPraticaLegale.PROPRIETARIO,

                    // Fondi
                    Fondi.ESTRATTOCONTO,
                    Fondi.REGISTRO_CONTABILITA,

                    // Fornitori
                    Fornitori.ESTRATTOCONTO,

                    // DistintaAnagrafica
                    DistintaAnagrafica.SOGGETTI,
                    DistintaAnagrafica.INTESTATARI,
                    DistintaAnagrafica.DESTINATARI,

                    // Anagrafe dei condomini
                    REGISTROANAGRAFE,
                    REGISTROANAGRAFE_COMUNICAZIONE,
                    // Registro amministratori
                    REGISTROAMMINISTRATORI,

                    // Rubrica
                    Rubrica.SOGGETTI,
                    Rubrica.INTESTATARI,

                    // Sinistri
                    Sinistri.COMUNICAZIONE,
                    Sinistri.DENUNCIA,
                    Sinistri.BLOCCO_PRESCRIZIONE,

                    // Pratiche Legali
                    PraticheLegali.COMUNICAZIONE,

                    // Contratti
                    Contratti.COMUNICAZIONE,
                };
            }
            return _elencoDefinizioniModelli;
        }



        /// <summary>
        /// Letterhead definitions take no letterhead themselves, so their mode is Semplice. They
        /// come first because static field initializers run in textual order: a field placed above
        /// this line that passes CARTA_INTESTATA_STUDIO or CARTA_INTESTATA_CONDOMINIO would read
        /// null and get Semplice mode with no letterhead, without any error.
        /// </summary>
        public static readonly DefinizioneModello CARTA_INTESTATA_STUDIO = new DefinizioneModello("CARTAINTESTATA\\STUDIO", "Carta Intestata \\ Studio", CartaIntestataStudioModelloDataSource.FillMergeFields, new CartaIntestataStudioModelloDataSource(0));
        public static readonly DefinizioneModello CARTA_INTESTATA_CONDOMINIO = new DefinizioneModello("CARTAINTESTATA\\CONDOMINIO", "Carta Intestata \\ Condominio", CartaIntestataCondominioModelloDataSource.FillMergeFields, new CartaIntestataCondominioModelloDataSource(0));

        /// <summary>
        /// Passes neither a fill callback nor a data source, so MergeFields and DataSource are both
        /// null for this entry and its mode is Semplice; any code that uses it must handle both
        /// nulls.
        /// </summary>
        public static readonly DefinizioneModello TESTO_LIBERO = new DefinizioneModello("TESTOLIBERO", "Assemblea \\ Testo libero", null, null);

        /// <summary>
        /// The four communications differ mainly in letterhead. The condominium ones point to
        /// CARTA_INTESTATA_CONDOMINIO and the studio ones to CARTA_INTESTATA_STUDIO, and either
        /// choice also sets their default mode to CartaIntestata.
        /// </summary>
        public static readonly DefinizioneModello COMUNICAZIONEPERSONALE = new DefinizioneModello("COMUNICAZIONI\\COMUNICAZIONEPERSONALE", "Comunicazioni Condominio \\ Comunicazione Personale",
                                                                                                  ComunicazionePersonaleCondominio.FillMergeFields, new ComunicazionePersonaleCondominio(0), CARTA_INTESTATA_CONDOMINIO);
        public static readonly DefinizioneModello COMUNICAZIONEGENERICA = new DefinizioneModello("COMUNICAZIONI\\COMUNICAZIONEGENERICA", "Comunicazioni Condominio \\ Comunicazione Generica",
                                                                                                  ComunicazioneGenericaCondominio.FillMergeFields, new ComunicazioneGenericaCondominio(0), CARTA_INTESTATA_CONDOMINIO);
        public static readonly DefinizioneModello COMUNICAZIONEPERSONALE_STUDIO = new DefinizioneModello("COMUNICAZIONI\\COMUNICAZIONEPERSONALE_STUDIO", "Comunicazioni Studio \\ Comunicazione Personale",
                                                                                                  ComunicazionePersonaleStudio.FillMergeFields, new ComunicazionePersonaleStudio(0), CARTA_INTESTATA_STUDIO);
        public static readonly DefinizioneModello COMUNICAZIONEGENERICA_STUDIO = new DefinizioneModello("COMUNICAZIONI\\COMUNICAZIONEGENERICA_STUDIO", "Comunicazioni Studio \\ Comunicazione Generica",
                                                                                                  ComunicazioneGenericaStudio.FillMergeFields, new ComunicazioneGenericaStudio(0), CARTA_INTESTATA_STUDIO);

        /// <summary>
        /// Without a letterhead argument this entry defaults to Semplice, while the personal letter
        /// on the next line defaults to CartaIntestata through the condominium letterhead.
        /// </summary>
        public static readonly DefinizioneModello DETRAZIONEFISCALI = new DefinizioneModello("DETRAZIONIFISCALI", "Testo detrazione fiscale", AnnoDetrazione.FillMergeFields, new AnnoDetrazione(0));
        public static readonly DefinizioneModello LETTERADETRAZIONIFISCALI = new DefinizioneModello("LETTERADETRAZIONIFISCALI", "Lettera personale per detrazioni fiscali",
                                                                                                    LetteraDetrazionePersonale.FillMergeFields, new LetteraDetrazionePersonale(0), CARTA_INTESTATA_CONDOMINIO);

        public static readonly DefinizioneModello REGISTROANAGRAFE = new DefinizioneModello("REGISTROANAGRAFE", "Registro Anagrafe", RegistroAnagrafeCondominiale.FillMergeFields, new RegistroAnagrafeCondominiale(0), CARTA_INTESTATA_CONDOMINIO);
        public static readonly DefinizioneModello REGISTROANAGRAFE_COMUNICAZIONE = new DefinizioneModello("REGISTROANAGRAFECOMUNICAZIONE", "Comunicazione da Registro Anagrafe", RegistroAnagrafeComunicazione.FillMergeFields, new RegistroAnagrafeCondominiale(0), CARTA_INTESTATA_CONDOMINIO);
        public static readonly DefinizioneModello REGISTROAMMINISTRATORI = new DefinizioneModello("REGISTROAMMINISTRATORI", "Registro Amministratori", ModelloDataSources.RegistroAmministratori.RegistroAmministratori.FillMergeFields, new ModelloDataSources.RegistroAmministratori.RegistroAmministratori(0), CARTA_INTESTATA_CONDOMINIO);

        /// <summary>
        /// This definition is not added in GetDefinizioniModelli, so looking up the code
        /// INTESTATARI\DETRAZIONI returns null and the definition is reachable only through this
        /// field. It also has no letterhead, so its mode is Semplice.
        /// </summary>
        public static readonly DefinizioneModello INTESTATARI_DETRAZIONI_QUOTE = new DefinizioneModello("INTESTATARI\\DETRAZIONI", "Quote detrazione", TormeRa.Reporting.ModelloDataSources.Intestatari.Detrazioni.IntestatariQuoteDetrazione.FillMergeFields, new ModelloDataSources.Intestatari.Detrazioni.IntestatariQuoteDetrazione(0));

        /// <summary>
        /// Searches the cached list one entry at a time, building the list first if needed, and
        /// compares codes with string ==, which is ordinal and case-sensitive. For example,
        /// RATE\DILAZIONI returns Rate.DILAZIONE, while rate\dilazioni, an unknown code or null all
        /// return null, so callers must check the result.
        /// </summary>
        public static DefinizioneModello GetDefinizioneDaCodice(string tipoModello)
        {
            return GetDefinizioniModelli().FirstOrDefault(x => x.TipoModello == tipoModello);
        }


        /// <summary>
        /// Runs the fill callback at once on a fresh MergeFieldDefinition, so each instance fills
        /// its field set one time and reads of MergeFields do not rebuild it. For static fields
        /// this happens during type initialization, so an exception from a callback surfaces as a
        /// TypeInitializationException when the containing class is first used. The data source
        /// object is stored as given and shared by every user of this definition.
        /// </summary>
        public DefinizioneModello(string tipoModello, string descrizione, Action<MergeFieldDefinition> loadMergeFields, BaseModelloDataSource dataSource, DefinizioneModello tipoCartaIntestata = null)
        {
            // A null callback, as for TESTO_LIBERO, leaves _mergeField null, so MergeFields
            // returns null rather than an empty definition.
            if (loadMergeFields != null)
            {
                _mergeField = new MergeFieldDefinition();
                loadMergeFields(_mergeField);
            }
            TipoModello = tipoModello;
            Descrizione = descrizione;
            DataSource = dataSource;
            // The default mode depends only on whether a letterhead is given.
            // COMUNICAZIONEPERSONALE, built with CARTA_INTESTATA_CONDOMINIO, gets CartaIntestata,
            // while CARTA_INTESTATA_CONDOMINIO itself, built without one, gets Semplice. Setting
            // TipoCartaIntestata later through its setter does not update this mode.
            ModalitaGenerazionePredefinita = tipoCartaIntestata != null ? ModalitaGenerazione.CartaIntestata : ModalitaGenerazione.Semplice;
            TipoCartaIntestata = tipoCartaIntestata;
        }

        /// <summary>
        /// This code is the key GetDefinizioneDaCodice matches on. Its setter is public, so
        /// changing it on a shared static instance changes what that search finds for every caller.
        /// </summary>
        public string TipoModello { get; set; }

        public string Descrizione { get; set; }

        /// <summary>
        /// Computed on each read, so it follows any later change to Descrizione.
        /// </summary>
        public string DescrizioneLookup => Descrizione;

        /// <summary>
        /// Returns the object filled in the constructor, or null when no callback was given; every
        /// read yields the same object.
        /// </summary>
        public MergeFieldDefinition MergeFields
        {
            get
            {
                return _mergeField;
            }
        }

        /// <summary>
        /// Holds one data source instance per definition, created together with the field and
        /// shared by every caller that reads this property.
        /// </summary>
        public BaseModelloDataSource DataSource { get; set; }

        public ModalitaGenerazione ModalitaGenerazionePredefinita { get; set; }

        /// <summary>
        /// Holds another definition used as the letterhead, or null. In the shown entries only
        /// CARTA_INTESTATA_STUDIO and CARTA_INTESTATA_CONDOMINIO appear here, and neither has a
        /// letterhead of its own, so the chain is one level deep.
        /// </summary>
        public DefinizioneModello TipoCartaIntestata { get; set; }




        /// <summary>
        /// Each nested class has its own static initializer, which runs no later than the first
        /// read of one of its fields. Its fields read the outer letterhead fields, which makes the
        /// outer class finish initializing first, so those references are already set when these
        /// entries are built.
        /// </summary>
        public sealed class PreventiviConsuntivi
        {
            public static readonly DefinizioneModello RIPARTIZIONE_PERSONALE = new DefinizioneModello("PREVENTIVICONSUNTIVI\\RIPARTIZIONEPERSONALE", "Preventivi e Consuntivi \\ Ripartizione Personale", ModelloDataSources.PreventiviConsuntivi.RipartizionePersonale.FillMergeFields, new ModelloDataSources.PreventiviConsuntivi.RipartizionePersonale(0), CARTA_INTESTATA_CONDOMINIO);

            /// <summary>
            /// Not added in GetDefinizioniModelli, so GetDefinizioneDaCodice does not find its code
            /// and it is reachable only through this field.
            /// </summary>
            public static readonly DefinizioneModello CONGUAGLIO = new DefinizioneModello("PREVENTIVICONSUNTIVI\\CONGUAGLIO", "Preventivi e Consuntivi \\ Conguaglio Ripartiione Personale", ModelloDataSources.PreventiviConsuntivi.RipartizionePersonaleConsuntivo.FillMergeFields, new ModelloDataSources.PreventiviConsuntivi.RipartizionePersonaleConsuntivo(0), CARTA_INTESTATA_CONDOMINIO);

        }

        public sealed class Consuntivo
        {
            public static readonly DefinizioneModello NOTA_SINTETICA = new DefinizioneModello("CONSUNTIVO\\NOTASINTETICA", "Consuntivo \\ Nota Sintetica", NotaSintetica.FillMergeFields, new NotaSintetica(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello ELENCO_VERSAMENTI = new DefinizioneModello("CONSUNTIVO\\ELENCOVERSAMENTI", "Consuntivo \\ Elenco Versamenti", VersamentiGestione.FillMergeFields, new VersamentiGestione(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello STATO_PATRIMONIALE_MODELLO = new DefinizioneModello("CONSUNTIVO\\STATOPATRIMONIALE", "Consuntivo \\ Stato Patrimoniale", StatoPatrimonialeDocumento.FillMergeFields, new StatoPatrimonialeDocumento(0), CARTA_INTESTATA_CONDOMINIO);
        }

        public sealed class Rubrica
        {
            public static readonly DefinizioneModello SOGGETTI = new DefinizioneModello("RUBRICA\\SOGGETTI", "Rubrica  \\ Soggetti", ModelloDataSources.Generici.RubricaSoggetto.FillMergeFields, new ModelloDataSources.Generici.RubricaSoggetto(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello INTESTATARI = new DefinizioneModello("RUBRICA\\INTESTATARI", "Rubrica  \\ Intestatari", ModelloDataSources.Generici.RubricaIntestatario.FillMergeFields, new ModelloDataSources.Generici.RubricaIntestatario(0), CARTA_INTESTATA_CONDOMINIO);
            /// <summary>
            /// Unlike the other two address-book entries, this one uses the studio letterhead. It
            /// is also left out of GetDefinizioniModelli, so it cannot be found by code.
            /// </summary>
            public static readonly DefinizioneModello FORNITORI = new DefinizioneModello("RUBRICA\\FORNITORI", "Rubrica  \\ Fornitori", ModelloDataSources.Generici.RubricaFornitore.FillMergeFields, new ModelloDataSources.Generici.RubricaFornitore(0), CARTA_INTESTATA_STUDIO);
        }
        public sealed class CertificazioniBeniImmobili
        {
            public static readonly DefinizioneModello RIEPILOGO = new DefinizioneModello("CERTIFICAZIONIBENIIMMOBILI\\RIEPILOGO", "Cert. Beni Immobili \\ Riepilogo", ModelloDataSources.CertificazioniBeniImmobili.Riepilogo.FillMergeFields, new ModelloDataSources.CertificazioniBeniImmobili.Riepilogo(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello LETTERA = new DefinizioneModello("CERTIFICAZIONIBENIIMMOBILI\\LETTERA", "Cert. Beni Immobili \\ Lettera Personale", ModelloDataSources.CertificazioniBeniImmobili.LetteraPersonale.FillMergeFields, new ModelloDataSources.CertificazioniBeniImmobili.LetteraPersonale(0), CARTA_INTESTATA_CONDOMINIO);
        }

        /// <summary>
        /// Only LETTERA_CONVOCAZIONE and FOGLIO_PRESENZE have a letterhead in this group, so the
        /// rest default to Semplice. VERBALE_VUOTO, APERTURA_VERBALE and CHIUSURA share the
        /// AperturaChiusuraVerbale fill callback, but each has its own code and its own data source
        /// instance.
        /// </summary>
        public sealed class Assemblee
        {
            public static readonly DefinizioneModello VERBALE_VUOTO = new DefinizioneModello("ASSEMBLEE\\VERBALEVUOTO", "Assemblea \\ Verbale Vuoto", AperturaChiusuraVerbale.FillMergeFields, new AperturaChiusuraVerbale(0));
            public static readonly DefinizioneModello LETTERA_CONVOCAZIONE = new DefinizioneModello("ASSEMBLEE\\LETTERACONVOCAZIONE", "Assemblea \\ Lettera Convocazione", LettaraConvocazione.FillMergeFields, new LettaraConvocazione(0), CARTA_INTESTATA_CONDOMINIO);

            public static readonly DefinizioneModello CONVOCAZIONE = new DefinizioneModello("ASSEMBLEE\\CONVOCAZIONE", "Assemblea \\ Convocazione", Convocazione.FillMergeFields, new Convocazione(0));
            public static readonly DefinizioneModello APERTURA_VERBALE = new DefinizioneModello("ASSEMBLEE\\VERBALE\\APERTURA", "Assemblea \\ Apertura verbale", AperturaChiusuraVerbale.FillMergeFields, new AperturaChiusuraVerbale(0));
            public static readonly DefinizioneModello APPELLO = new DefinizioneModello("ASSEMBLEE\\VERBALE\\APPELLO", "Assemblea \\ Appello", Appello.FillMergeFields, new Appello(0));
            public static readonly DefinizioneModello VOTAZIONE = new DefinizioneModello("ASSEMBLEE\\VERBALE\\VOTAZIONE", "Assemblea \\ Votazione", Votazione.FillMergeFields, new Votazione(0));
            public static readonly DefinizioneModello CHIUSURA = new DefinizioneModello("ASSEMBLEE\\VERBALE\\CHIUSURA", "Assemblea \\ Chiusura", AperturaChiusuraVerbale.FillMergeFields, new AperturaChiusuraVerbale(0));
            public static readonly DefinizioneModello FIRMA = new DefinizioneModello("ASSEMBLEE\\VERBALE\\FIRMA", "Assemblea \\ Firma", FirmaVerbale.FillMergeFields, new FirmaVerbale(0));
            /// <summary>
            /// Differs from Rate.RIPARTIZIONE_ISTANTANEA in code and letterhead. This one is not in
            /// GetDefinizioniModelli, so a lookup by code can only reach the Rate entry.
            /// </summary>
            public static readonly DefinizioneModello RIPARTIZIONE_ISTANTANEA = new DefinizioneModello("ASSEMBLEE\\VERBALE\\RIPARTIZIONEISTANTANEA", "Assemblea \\ Ripartizione Istantanea",
                                                                                                        RipartizioneIstantanea.FillMergeFields, new RipartizioneIstantanea(0));
            public static readonly DefinizioneModello FOGLIO_PRESENZE = new DefinizioneModello("ASSEMBLEE\\FOGLIOPRESENZE", "Assemblea \\ Foglio Presenze", FoglioPresenze.FillMergeFields, new FoglioPresenze(0), CARTA_INTESTATA_CONDOMINIO);
        }

        /// <summary>
        /// These members are properties, not fields, so every read builds a new definition and
        /// reruns the fill callback; two reads give different objects, and comparing them by
        /// reference fails. COPERTINA_SPECIFICA is not in the cached list, so a lookup by its code
        /// returns null.
        /// </summary>
        public sealed class Copertine
        {
            public static DefinizioneModello COPERTINA_GENERICA => new DefinizioneModello("COPERTINA GENERICA", "Copertina Generica", TormeRa.Reporting.ModelloDataSources.Copertina.CopertinaFields.FillMergeFields, new TormeRa.Reporting.ModelloDataSources.Copertina.CopertinaFields(0));
            public static DefinizioneModello COPERTINA_SPECIFICA => new DefinizioneModello("COPERTINA SPECIFICA", "Copertina Specifica", TormeRa.Reporting.ModelloDataSources.Copertina.CopertinaFields.FillMergeFields, new TormeRa.Reporting.ModelloDataSources.Copertina.CopertinaFields(0));
        }

        public sealed class Web
        {
            public static readonly DefinizioneModello DATIACCESSO = new DefinizioneModello("WEB\\DATIACCESSO", "Web \\ Dati Accesso", ModelloDataSources.Web.DatiAccesso.FillMergeFields, new ModelloDataSources.Web.DatiAccesso(0), CARTA_INTESTATA_CONDOMINIO);
            /// <summary>
            /// Uses the studio letterhead, while DATIACCESSO uses the condominium one. Both default
            /// to CartaIntestata but print on different letterheads.
            /// </summary>
            public static readonly DefinizioneModello DATIACCESSOFORNITORE = new DefinizioneModello("WEB\\DATIACCESSOFORNITORE", "Web \\ Dati Accesso Fornitore", ModelloDataSources.Web.DatiAccessoFornitore.FillMergeFields, new ModelloDataSources.Web.DatiAccessoFornitore(0), CARTA_INTESTATA_STUDIO);
        }


        public sealed class Rate
        {
            public static readonly DefinizioneModello ESTRATTOCONTO = new DefinizioneModello("RATE\\ESTRATTOCONTO", "Rate \\ Estrattoconto", ModelloDataSources.Rate.EstrattoConto.FillMergeFields, new ModelloDataSources.Rate.EstrattoConto(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello RIEPILOGO_SCADENZA_RATE = new DefinizioneModello("RATE\\RIEPILOGOSCADENZARATE", "Rate \\ Riepilogo Scadenza Rate", ModelloDataSources.Rate.RiepilogoScadenzaRate.FillMergeFields, new ModelloDataSources.Rate.RiepilogoScadenzaRate(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello AVVISOPAGAMENTO = new DefinizioneModello("RATE\\AVVISOPAGAMENTO", "Rate \\ Avviso Pagamento", ModelloDataSources.Rate.AvvisoPagamento.FillMergeFields, new ModelloDataSources.Rate.AvvisoPagamento(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello RIPARTIZIONE_ISTANTANEA = new DefinizioneModello("RATE\\RIPARTIZIONEISTANTANEA", "Rate \\ Ripartizione Istantanea", ModelloDataSources.Rate.RipartizioneIstantanea.FillMergeFields, new ModelloDataSources.Rate.RipartizioneIstantanea(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello DILAZIONE = new DefinizioneModello("RATE\\DILAZIONI", "Rate \\ Dilazioni", ModelloDataSources.Rate.DilazioneRate.FillMergeFields, new ModelloDataSources.Rate.DilazioneRate(0), CARTA_INTESTATA_CONDOMINIO);

            /// <summary>
            /// Solleciti and SollecitiPraticaLegale use the same fill callback and data source
            /// types and differ only in code and description, so the code is what tells them apart.
            /// </summary>
            public sealed class Solleciti
            {
                public static readonly DefinizioneModello INQUILINO = new DefinizioneModello("RATE\\SOLLECITI\\INQUILINO", "Rate \\ Solleciti \\ Inquilino", ModelloDataSources.Rate.Solleciti.Sollecito.FillMergeFields, new ModelloDataSources.Rate.Solleciti.Sollecito(0), CARTA_INTESTATA_CONDOMINIO);
                public static readonly DefinizioneModello PROPRIETARIO = new DefinizioneModello("RATE\\SOLLECITI\\PROPRIETARIO", "Rate \\ Solleciti \\ Copia Proprietario", ModelloDataSources.Rate.Solleciti.SollecitoProprietario.FillMergeFields, new ModelloDataSources.Rate.Solleciti.SollecitoProprietario(0), CARTA_INTESTATA_CONDOMINIO);
            }

            public sealed class SollecitiPraticaLegale
            {
                public static readonly DefinizioneModello INQUILINO = new DefinizioneModello("RATE\\SOLLECITI_PRATICALEGALE\\INQUILINO", "Rate \\ Solleciti con Pratica Legale \\ Inquilino", ModelloDataSources.Rate.Solleciti.Sollecito.FillMergeFields, new ModelloDataSources.Rate.Solleciti.Sollecito(0), CARTA_INTESTATA_CONDOMINIO);
                public static readonly DefinizioneModello PROPRIETARIO = new DefinizioneModello("RATE\\SOLLECITI_PRATICALEGALE\\PROPRIETARIO", "Rate \\ Solleciti con Pratica Legale \\ Copia Proprietario", ModelloDataSources.Rate.Solleciti.SollecitoProprietario.FillMergeFields, new ModelloDataSources.Rate.Solleciti.SollecitoProprietario(0), CARTA_INTESTATA_CONDOMINIO);
            }
        }

        public sealed class Fornitori
        {
            public static readonly DefinizioneModello ESTRATTOCONTO = new DefinizioneModello("FORNITORI\\ESTRATTOCONTO", "Fornitori \\ Estrattoconto", ModelloDataSources.Fornitori.EstrottocontoFornitore.FillMergeFields, new ModelloDataSources.Fornitori.EstrottocontoFornitore(0), CARTA_INTESTATA_STUDIO); // Ho messo studio perché si fa a livello di studio
        }

        public sealed class Fondi
        {
            public static readonly DefinizioneModello ESTRATTOCONTO = new DefinizioneModello("FONDI\\ESTRATTOCONTO", "Fondi \\ Estrattoconto", ModelloDataSources.Fondi.Estrattoconto.FillMergeFields, new ModelloDataSources.Fondi.Estrattoconto(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello REGISTRO_CONTABILITA = new DefinizioneModello("FONDI\\REGISTROCONTABILITA", "Fondi \\ Registro Contabilita", ModelloDataSources.Fondi.RegistroContabilita.FillMergeFields, new ModelloDataSources.Fondi.RegistroContabilita(0), CARTA_INTESTATA_CONDOMINIO);
            /// <summary>
            /// Left out of GetDefinizioniModelli, unlike the two entries above it, so a lookup by
            /// its code returns null.
            /// </summary>
            public static readonly DefinizioneModello REGISTRO_CONTABILITA_DETTAGLIO = new DefinizioneModello("FONDI\\REGISTROCONTABILITADETTAGLIO", "Fondi \\ Registro Contabilita con Dettaglio", ModelloDataSources.Fondi.RegistroContabilitaDettaglio.FillMergeFields, new ModelloDataSources.Fondi.RegistroContabilitaDettaglio(0), CARTA_INTESTATA_CONDOMINIO);
        }

        /// <summary>
        /// The label shown for DESTINATARI differs from its code, but lookups match only on the
        /// code, so changing a description does not affect GetDefinizioneDaCodice.
        /// </summary>
        public sealed class DistintaAnagrafica
        {
            public static readonly DefinizioneModello SOGGETTI = new DefinizioneModello("DISTINTAANAGRAFICA\\SOGGETTI", "Distinta Anagrafica \\ Soggetti", ModelloDataSources.DistintaAnagrafica.DistintaSoggetti.FillMergeFields, new ModelloDataSources.DistintaAnagrafica.DistintaSoggetti(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello INTESTATARI = new DefinizioneModello("DISTINTAANAGRAFICA\\INTESTATARI", "Distinta Anagrafica \\ Intestatari", ModelloDataSources.DistintaAnagrafica.DistintaIntestatari.FillMergeFields, new ModelloDataSources.DistintaAnagrafica.DistintaIntestatari(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello DESTINATARI = new DefinizioneModello("DISTINTAANAGRAFICA\\DESTINATARI", "Distinta Anagrafica \\ Processo di Stampa", ModelloDataSources.DistintaAnagrafica.DistintaDestinatari.FillMergeFields, new ModelloDataSources.DistintaAnagrafica.DistintaDestinatari(0), CARTA_INTESTATA_CONDOMINIO);
        }

        /// <summary>
        /// The three claim entries share the ComunicazioneSinistro fill callback and data source
        /// type, each with its own instance, and differ only in code and description.
        /// </summary>
        public sealed class Sinistri
        {
            public static readonly DefinizioneModello COMUNICAZIONE = new DefinizioneModello("SINISTRI\\COMUNICAZIONE", "Sinistri \\ Comunicazione", ModelloDataSources.Sinistri.ComunicazioneSinistro.FillMergeFields, new ModelloDataSources.Sinistri.ComunicazioneSinistro(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello DENUNCIA = new DefinizioneModello("SINISTRI\\DENUNCIA", "Sinistri \\ Denuncia", ModelloDataSources.Sinistri.ComunicazioneSinistro.FillMergeFields, new ModelloDataSources.Sinistri.ComunicazioneSinistro(0), CARTA_INTESTATA_CONDOMINIO);
            public static readonly DefinizioneModello BLOCCO_PRESCRIZIONE = new DefinizioneModello("SINISTRI\\BLOCCOPRESCRIZIONE", "Sinistri \\ Blocco Prescrizione", ModelloDataSources.Sinistri.ComunicazioneSinistro.FillMergeFields, new ModelloDataSources.Sinistri.ComunicazioneSinistro(0), CARTA_INTESTATA_CONDOMINIO);
        }

        public sealed class PraticheLegali
        {
            public static readonly DefinizioneModello COMUNICAZIONE = new DefinizioneModello("PRATICHELEGALI\\COMUNICAZIONE", "Pratiche Legali \\ Comunicazione", ModelloDataSources.PraticheLegali.ComunicazionePraticaLegale.FillMergeFields, new ModelloDataSources.PraticheLegali.ComunicazionePraticaLegale(0), CARTA_INTESTATA_CONDOMINIO);
        }

        public sealed class Contratti
        {
            public static readonly DefinizioneModello COMUNICAZIONE = new DefinizioneModello("CONTRATTI\\COMUNICAZIONE", "Contatti \\ Comunicazione", ModelloDataSources.Contratti.ComunicazioneContratto.FillMergeFields, new ModelloDataSources.Contratti.ComunicazioneContratto(0), CARTA_INTESTATA_CONDOMINIO);
        }

    }
}
