/*
 * Holds static code-to-description tables for invoice fields such as withholding type, VAT nature,
 * pension fund, document type, payment method, tax regime and VAT chargeability, and converts a
 * code to its text and back. Each ByKey or ByValue helper scans one table with FirstOrDefault, so
 * an unmatched lookup returns null instead of throwing. A private registry keyed by table name
 * lets GetTipiModelloFattura turn a chosen table into a list of code and description objects. The
 * registry holds references to the same public dictionaries, so a change to one of them shows up
 * in both paths.
 */
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.ImportExport.ElenchiModelliFattura
{
    public static class TipiModelliFattura
    {
        /// <summary>
        /// Maps withholding codes to descriptions; GetTipoRitenutaByValue needs the description
        /// text exactly, case included.
        /// </summary>
        public static readonly Dictionary<string, string> TipoRitenuta = new Dictionary<string, string>
        {
            { "RT01", "ritenuta persone fisiche" },
            { "RT02", "ritenuta persone giuridiche" }
        };

        /// <summary>
        /// Maps VAT nature codes to texts and starts with an empty pair, so a blank selection
        /// converts to an empty code and back instead of to null. Its descriptions must stay
        /// identical to the list from GetListaTipoNatura, whose texts GetTipoNaturaByValue turns
        /// back into codes.
        /// </summary>
        public static readonly Dictionary<string, string> TipoNatura = new Dictionary<string, string>
        {
            { "", "" },
            { "N1", "Escluse ex art.15" },
            { "N2", "Non soggette" },
            { "N3", "Non Imponibili" },
            { "N4", "Esenti" },
            { "N5", "Regime del margine / IVA non esposta in fattura" },
            { "N6", "Inversione contabile" },
            { "N7", "IVA assolta in altro stato UE" }

        };

        /// <summary>
        /// Extends the nature table with dotted sub-codes while keeping each parent code and the
        /// empty pair, so both N3 and its sub-codes N3.1 to N3.6 have their own entries.
        /// </summary>
        public static readonly Dictionary<string, string> TipoNatura_v2 = new Dictionary<string, string>
        {
            { "", "" },
            { "N1", "Escluse ex art.15" },
            { "N2", "Non soggette" },
            { "N2.1", "Non soggette ad IVA ai sensi degli artt. Da 7 a 7-septies del DPR 633/72" },
            { "N2.2", "Non soggette - altri casi" },
            { "N3", "Non Imponibili" },
            { "N3.1", "Non imponibili - esportazioni" },
            { "N3.2", "Non imponibili - cessioni intracomunitarie" },
            { "N3.3", "Non imponibili - cessioni verso San Marino" },
            { "N3.4", "Non imponibili - operazioni assimilate alle cessioni all’esportazione" },
            { "N3.5", "Non imponibili - a seguito di dichiarazioni d'intento" },
            { "N3.6", "Non imponibili - altre operazioni che non concorrono alla formazione del plafond" },
            { "N4", "Esenti" },
            { "N5", "Regime del margine / IVA non esposta in fattura" },
            { "N6", "Inversione contabile" },
            { "N6.1", "Inversione contabile - cessione di rottami e altri materiali di recupero" },
            { "N6.2", "Inversione contabile - cessione di oro e argento puro" },
            { "N6.3", "Inversione contabile - subappalto nel settore edile" },
            { "N6.4", "Inversione contabile - cessione di fabbricati" },
            { "N6.5", "Inversione contabile - cessione di telefoni cellulari" },
            { "N6.6", "Inversione contabile - cessione di prodotti elettronici" },
            { "N6.7", "Inversione contabile - prestazioni comparto edile e settori connessi" },
            { "N6.8", "Inversione contabile - operazioni settore energetico" },
            { "N6.9", "Inversione contabile - altri casi" },
            { "N7", "IVA assolta in altro stato UE" }

        };

        /// <summary>
        /// Discount or surcharge marker with an empty pair first;
        /// GetTipoScontoMaggiorazioneByKey("SC") gives "Sconto", and an unknown code such as "XX"
        /// gives null.
        /// </summary>
        public static readonly Dictionary<string, string> TipoScontoMaggiorazione = new Dictionary<string, string>
        {
            { "", "" },
            { "SC", "Sconto" },
            { "MG", "Maggiorazione" }
        };
        

        /// <summary>
        /// Payment reason codes from A to Z, without J and K. Value lookups compare the exact text,
        /// so the trailing space in the Y description and the typographic apostrophes in C, L and P
        /// must be matched for the code to be found. The registry exposes this table under the name
        /// CausalePagamento, not under the field name.
        /// </summary>
        public static readonly Dictionary<string, string> TipiCausalePagamento = new Dictionary<string, string>()
        {
            {"A", "Prestazioni di lavoro autonomo rientranti nell'esercizio di arte o professione abituale."},
            {"B", "Utilizzazione economica"},
            {"C", "Utili derivanti da contratti, quando l’apporto è costituito solo dalla prestazione di lavoro"},
            {"D", "Utili spettanti ai soci promotori ed ai soci fondatori delle società di capitali"},
            {"E", "Levata di protesti cambiari da parte dei segretari comunali"},
            {"F", "Prestazioni rese dagli sportivi con contratto di lavoro autonomo"},
            {"G", "Indennità corrisposte per la cessazione di attività sportiva professionale"},
            {"H", "Indennità corrisposte per la cessazione dei rapporti di agenzia"},
            {"I", "Indennità corrisposte per la cessazione da funzioni notarili"},
            {"L", "Utilizzazione economica, da parte di soggetto diverso dall’autore o dall’inventore"},
            {"M", "Prestazioni di lavoro autonomo non esercitate abitualmente"},
            {"N", "Indennità di trasferta, rimborso forfetario di spese, premi e compensi erogati"},
            {"O", "Prestazioni di lavoro autonomo non esercitate abitualmente, con obbligo di iscrizione alla Gestione Separata"},
            {"P", "Compensi corrisposti a soggetti non residenti per l’uso o la concessione in uso di attrezzature"},
            {"Q", "Provvigioni corrisposte ad agente o rappresentante di commercio monomandatario"},
            {"R", "Provvigioni corrisposte ad agente o rappresentante di commercio plurimandatario"},
            {"S", "Provvigioni corrisposte a commissionario"},
            {"T", "Provvigioni corrisposte a mediatore"},
            {"U", "Provvigioni corrisposte a procacciatore di affari"},
            {"V", "Provvigioni corrisposte a incaricato per le vendite a domicilio"},
            {"W", "Corrispettivi erogati nel 2013 per prestazioni relative a contratti d'appalto"},
            {"X", "Canoni corrisposti nel 2004 da società o enti residenti"},
            {"Y", "Canoni corrisposti dal 1° gennaio 2005 al 26 luglio 2005 da società o enti residenti di società estere "},
            {"Z", "Titolo diverso dai precedenti"},

        };

        /// <summary>
        /// Pension fund codes TC01 to TC22, one per fund; for example GetTipoCassaByKey("TC22")
        /// returns "INPS".
        /// </summary>
        public static readonly Dictionary<string, string> TipoCassa = new Dictionary<string, string>()
        {
            {"TC01", "Cassa nazionale previdenza e assistenza avvocati e procuratori legali"},
            {"TC02", "Cassa previdenza dottori commercialisti"},
            {"TC03", "Cassa previdenza e assistenza geometri"},
            {"TC04", "Cassa nazionale previdenza e assistenza ingegneri e architetti liberi professionisti"},
            {"TC05", "Cassa nazionale del notariato"},
            {"TC06", "Cassa nazionale previdenza e assistenza ragionieri e periti commerciali"},
            {"TC07", "Ente nazionale assistenza agenti e rappresentanti di commercio (ENASARCO)"},
            {"TC08", "Ente nazionale previdenza e assistenza consulenti del lavoro (ENPACL)"},
            {"TC09", "Ente nazionale previdenza e assistenza medici (ENPAM)"},
            {"TC10", "Ente nazionale previdenza e assistenza farmacisti (ENPAF)"},
            {"TC11", "Ente nazionale previdenza e assistenza veterinari (ENPAV)"},
            {"TC12", "Ente nazionale previdenza e assistenza impiegati dell'agricoltura (ENPAIA)"},
            {"TC13", "Fondo previdenza impiegati imprese di spedizione e agenzie marittime"},
            {"TC14", "Istituto nazionale previdenza giornalisti italiani (INPGI)"},
            {"TC15", "Opera nazionale assistenza orfani sanitari italiani (ONAOSI)"},
            {"TC16", "Cassa autonoma assistenza integrativa giornalisti italiani (CASAGIT)"},
            {"TC17", "Ente previdenza periti industriali e periti industriali laureati (EPPI)"},
            {"TC18", "Ente previdenza e assistenza pluricategoriale (EPAP)"},
            {"TC19", "Ente nazionale previdenza e assistenza biologi (ENPAB)"},
            {"TC20", "Ente nazionale previdenza e assistenza professione infermieristica (ENPAPI)"},
            {"TC21", "Ente nazionale previdenza e assistenza psicologi (ENPAP)"},
            {"TC22", "INPS"},
        };

        public static readonly Dictionary<string, string> TipoCondizionePagamento = new Dictionary<string, string>()
        {
            {"TP01", "Pagamento a rate"},
            {"TP02", "Pagamento completo"},
            {"TP03", "Anticipo"}
        };
        
        /// <summary>
        /// Document type codes; the numbering jumps from TD06 to TD16, so
        /// GetTipoDocumentoByKey("TD10") returns null rather than a description.
        /// </summary>
        public static readonly Dictionary<string, string> TipoDocumento = new Dictionary<string, string>()
        {
            {"TD01", "Fattura"},
            {"TD02", "Acconto/Anticipo su fattura"},
            {"TD03", "Acconto/Anticipo su parcella"},
            {"TD04", "Nota di Credito"},
            {"TD05", "Nota di Debito"},
            {"TD06", "Parcella"},
            {"TD16", "Integrazione fattura reverse charge interno"},
            {"TD17", "Integrazione/autofattura per acquisto servizi dall’estero"},
            {"TD18", "Integrazione per acquisto di beni intracomunitari"},
            {"TD19", "Integrazione/autofattura per acquisto di beni ex art. 17, c. 2, D.P.R. n. 633/1972"},
            {"TD20", "Autofattura per regolarizzazione e integrazione delle fatture (art. 6, c. 8, D.Lgs. n. 471/1997 o art. 46, c. 5, D.L. n. 331/1993)"},
            {"TD21", "Autofattura per splafonamento"},
            {"TD22", "Estrazione beni da Deposito IVA"},
            {"TD23", "Estrazione beni da Deposito IVA con versamento dell’IVA"},
            {"TD24", "Fattura differita di cui all’art. 21, comma 4, lett. a)"},
            {"TD25", "Fattura differita di cui all’art. 21, comma 4, terzo Periodo, lett. b)"},
            {"TD26", "Cessione di beni ammortizzabili e per passaggi interni (ex art. 36 D.P.R. n. 633/1972)"},
            {"TD27", "Fattura per autoconsumo o per cessioni gratuite senza rivalsa"}
        };

        /// <summary>
        /// Payment method codes MP01 to MP22; GetTipoModalitaPagamentoByKey("MP05") returns
        /// "bonifico".
        /// </summary>
        public static readonly Dictionary<string, string> TipoModalitaPagamento = new Dictionary<string, string>()
        {
            {"MP01", "contanti"},
            {"MP02", "assegno"},
            {"MP03", "assegno circolare"},
            {"MP04", "contanti presso Tesoreria"},
            {"MP05", "bonifico"},
            {"MP06", "vaglia cambiario"},
            {"MP07", "bollettino bancario"},
            {"MP08", "carta di pagamento"},
            {"MP09", "RID"},
            {"MP10", "RID utenze"},
            {"MP11", "RID veloce"},
            {"MP12", "RIBA"},
            {"MP13", "MAV"},
            {"MP14", "quietanza erario"},
            {"MP15", "giroconto su conti di contabilità speciale"},
            {"MP16", "domiciliazione bancaria"},
            {"MP17", "domiciliazione postale"},
            {"MP18", "bollettino di c/c postale"},
            {"MP19", "SEPA Direct Debit"},
            {"MP20", "SEPA Direct Debit CORE"},
            {"MP21", "SEPA Direct Debit B2B"},
            {"MP22", "Trattenuta su somme già riscosse"}
        };

        /// <summary>
        /// Chargeability table read only by GetEsigibilitaIvaByKey. It differs from
        /// TipoEsigibilitaIVA below only in the capital S of Scissione, so code S gives "Scissione
        /// dei pagamenti" here but "scissione dei pagamenti" through GetTipoEsigibilitaIVAByKey.
        /// </summary>
        public static readonly Dictionary<string, string> TipiEsigibilitaIVA = new Dictionary<string, string>
        {
            {"I", "Iva ad esigibilità immediata" },
            {"D", "Iva ad esigibilità differita" },
            {"S", "Scissione dei pagamenti" }
        };
        
        /// <summary>
        /// Tax regime descriptions repeat the code, as in "RF01 - Ordinario", so
        /// GetTipoRegimeFiscaleByValue needs that full text and "Ordinario" alone returns null.
        /// RF03 has no entry, so a key lookup for it returns null.
        /// </summary>
        public static readonly Dictionary<string, string> TipoRegimeFiscale = new Dictionary<string, string>
        {
            {"RF01", "RF01 - Ordinario" }, 
            {"RF02", "RF02 - Contribuenti minimi" }, 
            {"RF04", "RF04 - Agricoltura e attività connesse e pesca" }, 
            {"RF05", "RF05 - Vendita di sali e tabacchi" }, 
            {"RF06", "RF06 - Commercio dei fiammiferi" }, 
            {"RF07", "RF07 - Editoria" }, 
            {"RF08", "RF08 - Gestione di servizi di telefonica pubblica" }, 
            {"RF09", "RF09 - Rivendita di documenti di trasporto pubblico e di sosta" }, 
            {"RF10", "RF10 - Intrattenimenti, giochi e altre attività" }, 
            {"RF11", "RF11 - Agenzie di viaggi e turismo" }, 
            {"RF12", "RF12 - Agriturismo" }, 
            {"RF13", "RF13 - Vendite a domicilio" }, 
            {"RF14", "RF14 - Rivendita di beni usati, di oggetti d'arte, d'antiquariato o da collezione" }, 
            {"RF15", "RF15 - Agenzie di vendite all'asta di oggetti d'arte, antiquariato o da collezione" }, 
            {"RF16", "RF16 - IVA per cassa P.A." }, 
            {"RF17", "RF17 - IVA per cassa" }, 
            {"RF18", "RF18 - Altro" }, 
            {"RF19", "RF19 - Forfettario" } 
        };

        /// <summary>
        /// The chargeability table that the registry exposes and that both TipoEsigibilitaIVA
        /// helpers search; the value lookup for code S matches only the lower-case "scissione dei
        /// pagamenti".
        /// </summary>
        public static readonly Dictionary<string, string> TipoEsigibilitaIVA = new Dictionary<string, string>
        {
            {"I", "Iva ad esigibilità immediata" }, 
            {"D", "Iva ad esigibilità differita" }, 
            {"S", "scissione dei pagamenti" } 
        };


        /// <summary>
        /// Registry from table name to table, read only by GetTipiModelloFattura. It must stay
        /// below the tables it lists, because static field initializers run in textual order and
        /// placed above them it would store nulls. Names are case-sensitive, and the discount,
        /// payment condition, v2 nature and TipiEsigibilitaIVA tables are not registered.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> Dictionaries =
            new Dictionary<string, Dictionary<string, string>>()
            {
                { "TipoRitenuta", TipoRitenuta },
                { "TipoCassa", TipoCassa },
                { "TipoDocumento", TipoDocumento },
                { "TipoModalitaPagamento", TipoModalitaPagamento },
                { "TipoRegimeFiscale", TipoRegimeFiscale },
                { "TipoEsigibilitaIVA", TipoEsigibilitaIVA },
                { "CausalePagamento", TipiCausalePagamento },
                { "TipoNatura", TipoNatura },
            };

        /// <summary>
        /// Reverse lookup that scans every pair and returns the code of the first one whose
        /// description equals value exactly; with no match, or with null, the default pair yields a
        /// null code.
        /// </summary>
        public static string GetTipoRitenutaByValue(string value) =>
            TipoRitenuta.FirstOrDefault(x => x.Value == value).Key;

        /// <summary>
        /// Scans for the key instead of indexing, so a missing or null key returns null where the
        /// indexer would throw; "RT02" gives "ritenuta persone giuridiche".
        /// </summary>
        public static string GetTipoRitenutaByKey(string Key) =>
            TipoRitenuta.FirstOrDefault(x => x.Key == Key).Value;

        /// <summary>
        /// Builds a new list on each call with the TipoNatura descriptions, empty entry first; a
        /// caller editing the result does not change the table.
        /// </summary>
        public static List<string> GetListaTipoNatura() =>
        new List<string>
        {
            "",
            "Escluse ex art.15",
            "Non soggette",
            "Non Imponibili",
            "Esenti",
            "Regime del margine / IVA non esposta in fattura",
            "Inversione contabile",
            "IVA assolta in altro stato UE"
        };

        /// <summary>
        /// Turns a text from GetListaTipoNatura back into its code, so "Esenti" gives "N4" and ""
        /// gives "".
        /// </summary>
        public static string GetTipoNaturaByValue(string value) =>
            TipoNatura.FirstOrDefault(x => x.Value == value).Key;

        /// <summary>
        /// "N6" gives "Inversione contabile"; dotted codes such as "N6.1" give null because only
        /// TipoNatura is searched.
        /// </summary>
        public static string GetTipoNaturaByKey(string Key) =>
            TipoNatura.FirstOrDefault(x => x.Key == Key).Value;

        /// <summary>
        /// Text to marker: "Maggiorazione" gives "MG"; matching is case-sensitive, so
        /// "maggiorazione" gives null.
        /// </summary>
        public static string GetTipoScontoMaggiorazioneByValue(string value) =>
            TipoScontoMaggiorazione.FirstOrDefault(x => x.Value == value).Key;

        public static string GetTipoScontoMaggiorazioneByKey(string Key) =>
            TipoScontoMaggiorazione.FirstOrDefault(x => x.Key == Key).Value;

        /// <summary>
        /// Here, "O" and "M" have distinct descriptions, so searching by either text returns its
        /// own code.
        /// </summary>
        public static string GetCausalePagamentoByValue(string value) =>
            TipiCausalePagamento.FirstOrDefault(x => x.Value == value).Key;

        /// <summary>
        /// Runs the same exact-text search as GetCausalePagamentoByValue; "Titolo diverso dai
        /// precedenti" gives "Z".
        /// </summary>
        public static string GetCausalePagamentoByValueClean(string value) =>
            TipiCausalePagamento.FirstOrDefault(x => x.Value == value).Key;

        /// <summary>
        /// Key lookup over payment reasons; "J" and "K" have no entry and return null.
        /// </summary>
        public static string GetCausalePagamentoByKey(string Key) =>
            TipiCausalePagamento.FirstOrDefault(x => x.Key == Key).Value;

        /// <summary>
        /// Returns the same description as GetCausalePagamentoByKey for any key; "T" gives
        /// "Provvigioni corrisposte a mediatore".
        /// </summary>
        public static string GetCausalePagamentoCleanByKey(string Key) =>
            TipiCausalePagamento.FirstOrDefault(x => x.Key == Key).Value;

        /// <summary>
        /// The full fund name, bracketed acronym included, is needed: "Istituto nazionale
        /// previdenza giornalisti italiani (INPGI)" gives "TC14".
        /// </summary>
        public static string GetTipoCassaByValue(string value) =>
            TipoCassa.FirstOrDefault(x => x.Value == value).Key;

        public static string GetTipoCassaByKey(string Key) =>
            TipoCassa.FirstOrDefault(x => x.Key == Key).Value;

        /// <summary>
        /// "Anticipo" gives "TP03"; no entry has an empty text, so "" gives null.
        /// </summary>
        public static string GetTipoCondizionePagamentoByValue(string value) =>
            TipoCondizionePagamento.FirstOrDefault(x => x.Value == value).Key;

        public static string GetTipoCondizionePagamentoByKey(string Key) =>
            TipoCondizionePagamento.FirstOrDefault(x => x.Key == Key).Value;

        /// <summary>
        /// Key lookup over TipiEsigibilitaIVA; "I" gives "Iva ad esigibilità immediata".
        /// </summary>
        public static string GetEsigibilitaIvaByKey(string Key) =>
            TipiEsigibilitaIVA.FirstOrDefault(x => x.Key == Key).Value;

        /// <summary>
        /// Document type text to code; "Nota di Credito" gives "TD04", and the capital C is
        /// required.
        /// </summary>
        public static string GetTipoDocumentoByValue(string value) =>
            TipoDocumento.FirstOrDefault(x => x.Value == value).Key;

        public static string GetTipoDocumentoByKey(string Key) =>
            TipoDocumento.FirstOrDefault(x => x.Key == Key).Value;

        public static string GetTipoModalitaPagamentoByValue(string value) =>
            TipoModalitaPagamento.FirstOrDefault(x => x.Value == value).Key;

        public static string GetTipoModalitaPagamentoByKey(string Key) =>
            TipoModalitaPagamento.FirstOrDefault(x => x.Key == Key).Value;

        public static string GetTipoRegimeFiscaleByValue(string value) =>
            TipoRegimeFiscale.FirstOrDefault(x => x.Value == value).Key;

        public static string GetTipoRegimeFiscaleByKey(string Key) =>
            TipoRegimeFiscale.FirstOrDefault(x => x.Key == Key).Value;

        public static string GetTipoEsigibilitaIVAByValue(string value) =>
            TipoEsigibilitaIVA.FirstOrDefault(x => x.Value == value).Key;

        public static string GetTipoEsigibilitaIVAByKey(string Key) =>
            TipoEsigibilitaIVA.FirstOrDefault(x => x.Key == Key).Value;

        /// <summary>
        /// Looks up the named table with the registry indexer, so an unregistered name throws
        /// KeyNotFoundException and null throws ArgumentNullException. Otherwise it copies every
        /// pair into a new TipiModelliFatturaDto; "TipoRitenuta" yields two items, RT01 and RT02,
        /// each with its description.
        /// </summary>
        public static List<TipiModelliFatturaDto> GetTipiModelloFattura(string modelName) =>
            Dictionaries[modelName].Select(x => new TipiModelliFatturaDto() { Codice = x.Key, Descrizione = x.Value }).ToList();
    }
    /// <summary>
    /// Plain code and description pair filled by GetTipiModelloFattura; edits to it do not reach
    /// the source table.
    /// </summary>
    public class TipiModelliFatturaDto
    {
        public string Codice { get; set; }
        public string Descrizione { get; set; }
    }
}
