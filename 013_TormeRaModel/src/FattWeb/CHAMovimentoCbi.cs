/*
 * Combines a static lookup table of CBI transaction reason codes and their Italian descriptions
 * with a persisted record for one bank movement, stored in the CHA_MovimentoCbi table. The
 * movement record holds its account, four dates, sign, amount, raw two-character reason code,
 * decoded reason text and reference fields. CausaleCbi's static constructor fills the lookup once,
 * and the runtime runs it before Elenco or DecodificaCausale is first used. CHAMovimentoCbi never
 * consults the lookup itself. Its CausaleCbi and DecodificaCausaleCbi properties are stored
 * independently, so whoever fills a record must set both.
 */
namespace TormeRa.Model.FattWeb
{
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using FluentValidation;
    using TormeRa.Model.Movimenti;
    using FluentValidation.Attributes;
    using DevExpress.Xpo;
    using TormeRa.Model.Anagrafiche;
    using TormeRa.Common.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Rules go into this constructor as RuleFor calls. None are declared, so FluentValidation
    /// reports every CHAMovimentoCbi as valid.
    /// </summary>
    public class CHAMovimentoCbiValidator : AbstractValidator<CHAMovimentoCbi>
    {

        public CHAMovimentoCbiValidator()
        {
        }
    }

    /// <summary>
    /// Rapprensetazione di tabella anagrafica delle causali CBI.
    /// Usato per elencare le cusali CBI nel DataEditBase dei movimenti CBI.
    /// </summary>
    public class CausaleCbi : ILookupItem
    {
        /// <summary>
        /// Public, static and mutable, and shared by the whole process. Any code that adds or
        /// removes entries changes what DecodificaCausale and every bound lookup list see.
        /// </summary>
        public static List<CausaleCbi> Elenco;

        /// <summary>
        /// A two-character code, either two digits or a letter followed by a character, as in the
        /// entries added by the static constructor. DecodificaCausale ignores case when matching
        /// it.
        /// </summary>
        public string Codice { get; set; }
        public string Descrizione { get; set; }

        /// <summary>
        /// Built anew on each read. For the entry ("16", "Commissioni") it yields "16 -
        /// Commissioni".
        /// </summary>
        public string DescrizioneLookup { get => $"{Codice} - {Descrizione}"; }

        /// <summary>
        /// Stores code and description exactly as passed, with no trimming, case change or
        /// validation.
        /// </summary>
        public CausaleCbi(string codice, string descrizione)
        {
            Codice = codice;
            Descrizione = descrizione;
        }

        /// <summary>
        /// Scans Elenco in order with a culture-invariant, case-insensitive comparison and returns
        /// the first match's description; otherwise it returns a fixed fallback text. For example,
        /// "z7" matches the "Z7" entry and returns "Accredito RID", while "12" has no entry and
        /// returns "Causale non decodificata". A null codice matches nothing, because string.Equals
        /// with a null argument returns false, so it also gets the fallback. Input is not trimmed,
        /// so " 16" falls back as well.
        /// </summary>
        public static string DecodificaCausale(string codice)
        {
            // FirstOrDefault stops at the first hit, so if a duplicate code were appended to
            // Elenco, the earlier entry would win. Every entry needs a non-null Codice, because
            // Equals is called on it.
            CausaleCbi c = Elenco.FirstOrDefault(x => x.Codice.Equals(codice, System.StringComparison.InvariantCultureIgnoreCase));

            // Callers receive only text. They can tell a real description from the fallback only
            // by comparing against "Causale non decodificata".
            if (c != null) return c.Descrizione;

            return "Causale non decodificata";
        }

        /// <summary>
        /// Runs once per application domain, before the first access to Elenco or any other static
        /// member. The runtime serialises it, so concurrent first callers never see a partially
        /// filled list. Several codes share one description (01 to 04, 49, 88 and 93 all read
        /// "Valore ammesso per accordo tra le parti"), so a description alone does not identify a
        /// code.
        /// </summary>
        static CausaleCbi()
        {
            Elenco = new List<CausaleCbi>();

            // Every code here is exactly two characters, which matches the Size(2) column of
            // CHAMovimentoCbi.CausaleCbi; a new entry must keep that length to be storable there.
            // Numeric codes are added in ascending order with gaps. Values such as 12, 23 and 25
            // have no entry and decode to the fallback text.
            Elenco.Add(new CausaleCbi("01", "Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("02", "Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("03", "Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("04", "Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("05", "Prelevamento a mezzo nostro sportello automatico"));
            Elenco.Add(new CausaleCbi("06", "Accredito per incassi con addebito in conto preautorizzato (Operazioni diverse da incassi RID)"));
            Elenco.Add(new CausaleCbi("07", "Accredito per incassi con addebito in conto non preautorizzato o per cass"));
            Elenco.Add(new CausaleCbi("08", "Disposizioni di incasso preautorizzate impagate (Operazioni diverse da incassi RID)"));
            Elenco.Add(new CausaleCbi("09", "Incasso tramite P.O.S."));
            Elenco.Add(new CausaleCbi("10", "Emissione assegni circolari o vaglia"));
            Elenco.Add(new CausaleCbi("11", "Pagamento utenze (servizi pubblici, luce, gas, telefono, ecc."));
            Elenco.Add(new CausaleCbi("13", "Vostro assegno bancario n."));
            Elenco.Add(new CausaleCbi("14", "Cedole, dividendi e premi estratti"));
            Elenco.Add(new CausaleCbi("15", "Rimborso finanziamenti (mutui, prestiti personali, ecc.)"));
            Elenco.Add(new CausaleCbi("16", "Commissioni"));
            Elenco.Add(new CausaleCbi("17", "Locazioni (fitto, leasing ecc.) e premi assicurativi"));
            Elenco.Add(new CausaleCbi("18", "Interessi e competenze (conti correnti, conti di deposito ecc.)"));
            Elenco.Add(new CausaleCbi("19", "Imposte e tasse"));
            Elenco.Add(new CausaleCbi("20", "Canone cassette di sicurezza e custodia valori"));
            Elenco.Add(new CausaleCbi("21", "Contributi assistenziali e previdenziali"));
            Elenco.Add(new CausaleCbi("22", "Diritti di custodia e amministrazione titoli"));
            Elenco.Add(new CausaleCbi("24", "Pagamento o incasso di documenti sull’Italia"));
            Elenco.Add(new CausaleCbi("26", "Vostra disposizione a favore di"));
            Elenco.Add(new CausaleCbi("27", "Accredito per emolumenti (stipendi, pensioni, ecc.)"));
            Elenco.Add(new CausaleCbi("28", "Acquisto e vendita divise e/o banconote ester"));
            Elenco.Add(new CausaleCbi("29", "Accrediti RI.BA."));
            Elenco.Add(new CausaleCbi("30", "Accrediti effetti s.b.f."));
            Elenco.Add(new CausaleCbi("31", "Effetti ritirati (pagati)"));
            Elenco.Add(new CausaleCbi("32", "Effetti richiamati"));
            Elenco.Add(new CausaleCbi("34", "Disposizioni di giro conto (stessa banca"));
            Elenco.Add(new CausaleCbi("35", "Storni RI.BA."));
            Elenco.Add(new CausaleCbi("37", "Insoluti RI.BA."));
            Elenco.Add(new CausaleCbi("39", "Vostra disposizione per emolumenti (stipendi, pensioni ecc.)"));
            Elenco.Add(new CausaleCbi("41", "Pagamento o disposizione a mezzo sportello automatico"));
            Elenco.Add(new CausaleCbi("42", "Effetti insoluti o protestati"));
            Elenco.Add(new CausaleCbi("43", "Pagamento tramite POS"));
            Elenco.Add(new CausaleCbi("44", "Addebito per utilizzo di credito documentario su estero"));
            Elenco.Add(new CausaleCbi("45", "Pagamento per utilizzo carte di credito"));
            Elenco.Add(new CausaleCbi("46", "Mandati di pagamento"));
            Elenco.Add(new CausaleCbi("47", "Accredito per utilizzo credito documentario sull’Italia"));
            Elenco.Add(new CausaleCbi("48", "Bonifico a Vostro favore (per ordine e conto)"));
            Elenco.Add(new CausaleCbi("49", "Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("50", "Pagamenti diversi"));
            Elenco.Add(new CausaleCbi("51", "Assegni turistici"));
            Elenco.Add(new CausaleCbi("52", "Prelevamento con moduli di sportello"));
            Elenco.Add(new CausaleCbi("53", "Addebito per utilizzo di credito documentario sull’Italia"));
            Elenco.Add(new CausaleCbi("55", "Assegni bancari insoluti o protestati"));
            Elenco.Add(new CausaleCbi("56", "Ricavo effetti o assegni in lire e/o valuta estera al dopo incasso (sull’Italia)"));
            Elenco.Add(new CausaleCbi("57", "Restituzione di assegni o vaglia irregolari"));
            Elenco.Add(new CausaleCbi("58", "Reversali d’incasso"));
            Elenco.Add(new CausaleCbi("60", "Rettifica valuta"));
            Elenco.Add(new CausaleCbi("62", "Saldo"));
            Elenco.Add(new CausaleCbi("63", "Accrediti sconto effetti diretti"));
            Elenco.Add(new CausaleCbi("64", "Accrediti effetti presentati allo sconto (sull’Italia)"));
            Elenco.Add(new CausaleCbi("65", "Competenze di sconto"));
            Elenco.Add(new CausaleCbi("66", "Spese"));
            Elenco.Add(new CausaleCbi("68", "Storno scritture"));
            Elenco.Add(new CausaleCbi("70", "Acquisto/vendita a pronti titoli e diritti di opzione"));
            Elenco.Add(new CausaleCbi("72", "Accredito per utilizzo di credito documentario da estero"));
            Elenco.Add(new CausaleCbi("74", "Valori bollati"));
            Elenco.Add(new CausaleCbi("78", "Versamento di contante o valori assimilati"));
            Elenco.Add(new CausaleCbi("79", "Disposizione di giro conto (da/a altra banca)"));
            Elenco.Add(new CausaleCbi("80", "Acquisto/Vendita a termine titoli"));
            Elenco.Add(new CausaleCbi("81", "Accensione riporto titoli"));
            Elenco.Add(new CausaleCbi("82", "Estinzione riporto titoli"));
            Elenco.Add(new CausaleCbi("83", "Sottoscrizione titoli e/o fondi comuni"));
            Elenco.Add(new CausaleCbi("84", "Titoli scaduti o estratti"));
            Elenco.Add(new CausaleCbi("85", "Aumento di capitale o operazioni societarie"));
            Elenco.Add(new CausaleCbi("86", "Finanziamenti import"));
            Elenco.Add(new CausaleCbi("87", "Anticipazioni export"));
            Elenco.Add(new CausaleCbi("88", "Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("90", "Pagamento o incasso di rimesse documentate da o per l’estero"));
            Elenco.Add(new CausaleCbi("91", "Prelevamento a mezzo sportello automatico di altra banca"));
            Elenco.Add(new CausaleCbi("92", "Costo libretto assegni"));
            Elenco.Add(new CausaleCbi("93", "Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("94", "Commissioni e spese su operazioni in titoli"));
            Elenco.Add(new CausaleCbi("95", "Commissioni e spese su operazioni con l’estero"));
            Elenco.Add(new CausaleCbi("96", "Rettifica importo"));
            Elenco.Add(new CausaleCbi("99", "Accredito per rimborsi imposte “conto fiscale”"));

            //Codici non in tabella ma trovati in test:
            Elenco.Add(new CausaleCbi("Y1", "Anticipazioni su fatture Italia"));
            // The letter-prefixed codes follow the numeric block. Because matching ignores case, a
            // lower-case "zr" still decodes to "Penali".
            Elenco.Add(new CausaleCbi("Z1", "Disposizioni di giro di cash pooling"));
            Elenco.Add(new CausaleCbi("Z2", "Versamento di assegni bancari"));
            Elenco.Add(new CausaleCbi("Z3", "Versamento di assegni circolari emessi da altre banche"));
            Elenco.Add(new CausaleCbi("Z4", "Versamento di assegni postali non standardizzati"));
            Elenco.Add(new CausaleCbi("Z5", "Versamento indiretto Versamento di contante e/o assegni"));
            Elenco.Add(new CausaleCbi("Z6", "Prelevamento a valere su credito semplice"));
            Elenco.Add(new CausaleCbi("Z7", "Accredito RID"));
            Elenco.Add(new CausaleCbi("Z8", "Accredito MAV"));
            Elenco.Add(new CausaleCbi("Z9", "Insoluto/storno RID"));
            Elenco.Add(new CausaleCbi("ZA", "Insoluto MAV"));
            Elenco.Add(new CausaleCbi("ZB", "Incasso certificati conformità"));
            Elenco.Add(new CausaleCbi("ZC", "Pagamento per fornitura elettrica"));
            Elenco.Add(new CausaleCbi("ZD", "Pagamento per servizio telefonico"));
            Elenco.Add(new CausaleCbi("ZE", "Pagamento per servizi acqua/gas"));
            Elenco.Add(new CausaleCbi("ZF", "Pagamento per operazioni su prodotti derivati"));
            Elenco.Add(new CausaleCbi("ZG", "Accredito per operazioni su prodotti derivati"));
            Elenco.Add(new CausaleCbi("ZH", "Rimborso titoli e/o fondi comuni"));
            Elenco.Add(new CausaleCbi("ZI", "Bonifico dall’estero"));
            Elenco.Add(new CausaleCbi("ZL", "Bonifico sull’estero"));
            Elenco.Add(new CausaleCbi("ZM", "Sconto effetti sull’estero"));
            Elenco.Add(new CausaleCbi("ZN", "Negoziazione assegni sull’estero"));
            Elenco.Add(new CausaleCbi("ZP", "Commissioni e spese su fideiussion"));
            Elenco.Add(new CausaleCbi("ZQ", "Commissioni e spese su crediti documentari"));
            Elenco.Add(new CausaleCbi("ZR", "Penali"));
            Elenco.Add(new CausaleCbi("ZS", "Erogazione prestiti personali e finanziamenti diversi"));
            Elenco.Add(new CausaleCbi("ZT", "Pagamento/incasso bollettino bancario"));
            Elenco.Add(new CausaleCbi("ZU", "Bonifico per previdenza complementare"));
            Elenco.Add(new CausaleCbi("ZX", "Bonifico oggetto di oneri deducibili o detrazioni di imposta"));
        }
    }

    /// <summary>
    /// Unlike CHAMovimento, this class defines no AfterConstruction and assigns no defaults of its
    /// own. Its fields start from the runtime defaults: DateTime.MinValue for dates, 0 for Importo,
    /// false for the flags, null for references and strings, and the zero value for Segno and Tipo.
    /// </summary>
    [Persistent("CHA_MovimentoCbi")]
    [Validator(typeof(CHAMovimentoCbiValidator))]
    public class CHAMovimentoCbi : TrackedEntity<Guid>
    {
        #region CONSTRUCTORS

        public CHAMovimentoCbi() : base() { }
        public CHAMovimentoCbi(Session session) : base(session) { }

        #endregion

        #region FIELDS

        private ContoCorrenteStudio _contoCorrente;
        private TipoMovimento _tipo;
        private bool _riconciliato;
        /// <summary>
        /// Four dates are kept side by side: flow creation, reporting, accounting and value date.
        /// None is nullable, so an unset date is indistinguishable from an explicit
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _dataCreazioneFlusso;
        private string _nomeSupporto;
        private DateTime _dataRendicontazione;
        private DateTime _dataContabile;
        private DateTime _dataValuta;
        private SegnoMovimento _segno;
        private decimal _importo;
        private string _causaleCbi;
        private string _decodificaCausaleCbi;
        private string _numeroAssegno;
        private string _riferimentoBanca;
        private string _descrizione;
        private bool _sospendiRiconciliazione;
        private string _ordinante;

        #endregion

        #region PROPERTIES

        [DisplayName("ContoCorrente")]
        public ContoCorrenteStudio ContoCorrente
        {
            get { return _contoCorrente; }
            set
            {
                SetPropertyValue("ContoCorrente", ref _contoCorrente, value);
            }
        }

        [System.ComponentModel.DisplayName("Tipo")]
        public TipoMovimento Tipo
        {
            get { return _tipo; }
            set
            {
                SetPropertyValue("Tipo", ref _tipo, value);
            }
        }

        [System.ComponentModel.DisplayName("Riconciliato")]
        public bool Riconciliato
        {
            get { return _riconciliato; }
            set
            {
                SetPropertyValue("Riconciliato", ref _riconciliato, value);
            }
        }

        [System.ComponentModel.DisplayName("DataCreazioneFlusso")]
        public DateTime DataCreazioneFlusso
        {
            get { return _dataCreazioneFlusso; }
            set { SetPropertyValue("DataCreazioneFlusso", ref _dataCreazioneFlusso, value); }
        }

        [System.ComponentModel.DisplayName("NomeSupporto")]
        [Size(20)]
        public string NomeSupporto
        {
            get { return _nomeSupporto; }
            set { SetPropertyValue("NomeSupporto", ref _nomeSupporto, value); }
        }

        [System.ComponentModel.DisplayName("DataRendicontazione")]
        public DateTime DataRendicontazione
        {
            get { return _dataRendicontazione; }
            set { SetPropertyValue("DataRendicontazione", ref _dataRendicontazione, value); }
        }

        [System.ComponentModel.DisplayName("DataContabile")]
        public DateTime DataContabile
        {
            get { return _dataContabile; }
            set { SetPropertyValue("DataContabile", ref _dataContabile, value); }
        }

        [System.ComponentModel.DisplayName("DataValuta")]
        public DateTime DataValuta
        {
            get { return _dataValuta; }
            set { SetPropertyValue("DataValuta", ref _dataValuta, value); }
        }

        [System.ComponentModel.DisplayName("Segno")]
        public SegnoMovimento Segno
        {
            get { return _segno; }
            set
            {
                SetPropertyValue("Segno", ref _segno, value);
            }
        }

        [System.ComponentModel.DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        /// <summary>
        /// Size(2) caps the column at two characters, the length of every code in
        /// CausaleCbi.Elenco. Inside this class the simple name CausaleCbi resolves to this string
        /// property, not to the lookup class. Calling the lookup from here therefore needs the
        /// qualified name TormeRa.Model.FattWeb.CausaleCbi.DecodificaCausale.
        /// </summary>
        [System.ComponentModel.DisplayName("CausaleCbi")]
        [Size(2)]
        public string CausaleCbi
        {
            get { return _causaleCbi; }
            set { SetPropertyValue("CausaleCbi", ref _causaleCbi, value); }
        }

        /// <summary>
        /// Size(400) leaves room for the longest description in Elenco and for the fallback
        /// "Causale non decodificata". For example, a record with code "48" would pair with
        /// "Bonifico a Vostro favore (per ordine e conto)".
        /// </summary>
        [System.ComponentModel.DisplayName("DecodificaCausaleCbi")]
        [Size(400)]
        public string DecodificaCausaleCbi
        {
            get { return _decodificaCausaleCbi; }
            set { SetPropertyValue("DecodificaCausaleCbi", ref _decodificaCausaleCbi, value); }
        }

        /// <summary>
        /// NumeroAssegno and RiferimentoBanca are limited to 16 characters.
        /// CHA_Versamento.NumeroAssegno allows 30, so a cheque number longer than 16 characters
        /// from there does not fit this column.
        /// </summary>
        [System.ComponentModel.DisplayName("NumeroAssegno")]
        [Size(16)]
        public string NumeroAssegno
        {
            get { return _numeroAssegno; }
            set { SetPropertyValue("NumeroAssegno", ref _numeroAssegno, value); }
        }

        [System.ComponentModel.DisplayName("RiferimentoBanca")]
        [Size(16)]
        public string RiferimentoBanca
        {
            get { return _riferimentoBanca; }
            set { SetPropertyValue("RiferimentoBanca", ref _riferimentoBanca, value); }
        }

        /// <summary>
        /// At 800 characters, Descrizione is the widest text column in this record. Ordinante below
        /// allows 150.
        /// </summary>
        [System.ComponentModel.DisplayName("Descrizione")]
        [Size(800)]
        public string Descrizione
        {
            get { return _descrizione; }
            set
            {
                SetPropertyValue("Descrizione", ref _descrizione, value);
            }
        }

        /// <summary>
        /// SospendiRiconciliazione and Riconciliato are independent flags, and this class applies
        /// no cross-check between them.
        /// </summary>
        [System.ComponentModel.DisplayName("SospendiRiconciliazione")]
        public bool SospendiRiconciliazione
        {
            get { return _sospendiRiconciliazione; }
            set
            {
                SetPropertyValue("SospendiRiconciliazione", ref _sospendiRiconciliazione, value);
            }
        }

        [System.ComponentModel.DisplayName("Ordinante")]
        [Size(150)]
        public string Ordinante
        {
            get { return _ordinante; }
            set
            {
                SetPropertyValue("Ordinante", ref _ordinante, value);
            }
        }

        #endregion

    }
}
