/*
 * Holds a fixed in-memory table of two-character transaction reason codes, each paired with an
 * Italian description, and a lookup that turns a code into its description. The static constructor
 * fills the shared Elenco list once, before any static member or instance is first used, so
 * DecodificaCausale and any other reader of the list see it populated. Lookup is a
 * case-insensitive linear scan that returns the description of the first matching entry, or a
 * fixed Italian fallback when nothing matches. Each entry also offers a combined "code -
 * description" string through the lookup-item interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Movimenti
{
    /// <summary>
    /// One code/description pair. Instances are plain holders with no validation, and the class
    /// itself owns the shared catalogue through its static members.
    /// </summary>
    public class CausaleCbi : TormeRa.Common.Interfaces.ILookupItem
    {
        #region Properties

        /// <summary>
        /// This is the key that DecodificaCausale matches, ignoring case, so "za" finds the stored
        /// "ZA". Every code in the table has two characters: two digits, or a letter followed by a
        /// digit or a letter.
        /// </summary>
        public string Codice { get; set; }
        public string Descrizione { get; set; }

        /// <summary>
        /// Read-only text that is recomputed from the current Codice and Descrizione on every read.
        /// For the "16" entry it yields "16 - Commissioni".
        /// </summary>
        public string DescrizioneLookup
        {
            get { return string.Format("{0} - {1}", this.Codice, this.Descrizione); }
        }
        
        #endregion

        #region Costruttore

        /// <summary>
        /// Stores both values exactly as given; null or empty arguments are accepted without any
        /// check.
        /// </summary>
        public CausaleCbi(string codice , string descrizione)
        {
            this.Codice = codice;
            this.Descrizione = descrizione;

        } // CausaleCbi() 

        #endregion

        #region Elenco

        /// <summary>
        /// Shared catalogue that the static constructor fills. The field initializer runs before
        /// the static constructor body, which is why the Add calls there find a list and not null.
        /// The list is public and mutable, so entries added or removed elsewhere change what
        /// DecodificaCausale returns for every caller.
        /// </summary>
        public static List<CausaleCbi> Elenco = new List<CausaleCbi>();

        #endregion

        #region Metodi


        /// <summary>
        /// Returns the description for a code and never returns null: it gives the Descrizione of
        /// the matching entry, or the fixed fallback text when no entry matches.
        /// </summary>
        public static string  DecodificaCausale(string codice)
        {
            // Scans in insertion order with an invariant-culture, case-insensitive comparison, and
            // the first match wins if a code appears twice. For example, "z7" equals "Z7" ignoring
            // case, so the result is "Accredito RID". A null codice compares unequal to every
            // entry and falls through to the fallback.
            var causale = CausaleCbi.Elenco.FirstOrDefault(x => x.Codice.Equals(codice, StringComparison.InvariantCultureIgnoreCase));

            if(causale != null)
            {
                return causale.Descrizione;
            }

            else
            {
                // Callers get this Italian marker instead of an exception or null. For example,
                // "12" has no entry in the table and decodes to this text.
                return "Causale non decodificata";
            }

        } // DecodificaCausale() 


        #endregion

        #region Static Ctor

        /// <summary>
        /// Runs once per application domain, before the first access to a static member or the
        /// first instance creation. Entries are added in code order, which is also the order that
        /// DecodificaCausale scans them.
        /// </summary>
        static CausaleCbi()
        {
            #region Causali ABI

            // Codes 01 to 04, and later 49, 88 and 93, all share this same generic description.
            // Distinct codes can therefore decode to identical text, and a reverse lookup from
            // description to code is not unique.
            Elenco.Add(new CausaleCbi("01","Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("02","Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("03","Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("04","Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("05","Prelevamento a mezzo nostro sportello automatico"));
            Elenco.Add(new CausaleCbi("06","Accredito per incassi con addebito in conto preautorizzato (Operazioni diverse da incassi RID)"));
            Elenco.Add(new CausaleCbi("07","Accredito per incassi con addebito in conto non preautorizzato o per cass"));
            Elenco.Add(new CausaleCbi("08","Disposizioni di incasso preautorizzate impagate (Operazioni diverse da incassi RID)"));
            Elenco.Add(new CausaleCbi("09","Incasso tramite P.O.S."));
            Elenco.Add(new CausaleCbi("10","Emissione assegni circolari o vaglia"));
            Elenco.Add(new CausaleCbi("11","Pagamento utenze (servizi pubblici, luce, gas, telefono, ecc."));
            Elenco.Add(new CausaleCbi("13","Vostro assegno bancario n."));
            Elenco.Add(new CausaleCbi("14","Cedole, dividendi e premi estratti"));
            Elenco.Add(new CausaleCbi("15","Rimborso finanziamenti (mutui, prestiti personali, ecc.)"));
            Elenco.Add(new CausaleCbi("16","Commissioni"));
            Elenco.Add(new CausaleCbi("17","Locazioni (fitto, leasing ecc.) e premi assicurativi"));
            Elenco.Add(new CausaleCbi("18","Interessi e competenze (conti correnti, conti di deposito ecc.)"));
            Elenco.Add(new CausaleCbi("19","Imposte e tasse"));
            Elenco.Add(new CausaleCbi("20","Canone cassette di sicurezza e custodia valori"));
            Elenco.Add(new CausaleCbi("21","Contributi assistenziali e previdenziali"));
            Elenco.Add(new CausaleCbi("22","Diritti di custodia e amministrazione titoli"));
            Elenco.Add(new CausaleCbi("24","Pagamento o incasso di documenti sull’Italia"));
            Elenco.Add(new CausaleCbi("26","Vostra disposizione a favore di"));
            Elenco.Add(new CausaleCbi("27","Accredito per emolumenti (stipendi, pensioni, ecc.)"));
            Elenco.Add(new CausaleCbi("28","Acquisto e vendita divise e/o banconote ester"));
            Elenco.Add(new CausaleCbi("29","Accrediti RI.BA."));
            Elenco.Add(new CausaleCbi("30","Accrediti effetti s.b.f."));
            Elenco.Add(new CausaleCbi("31","Effetti ritirati (pagati)"));
            Elenco.Add(new CausaleCbi("32","Effetti richiamati"));
            Elenco.Add(new CausaleCbi("34","Disposizioni di giro conto (stessa banca"));
            Elenco.Add(new CausaleCbi("35","Storni RI.BA."));
            Elenco.Add(new CausaleCbi("37","Insoluti RI.BA."));
            Elenco.Add(new CausaleCbi("39","Vostra disposizione per emolumenti (stipendi, pensioni ecc.)"));
            Elenco.Add(new CausaleCbi("41","Pagamento o disposizione a mezzo sportello automatico"));
            Elenco.Add(new CausaleCbi("42","Effetti insoluti o protestati"));
            Elenco.Add(new CausaleCbi("43","Pagamento tramite POS"));
            Elenco.Add(new CausaleCbi("44","Addebito per utilizzo di credito documentario su estero"));
            Elenco.Add(new CausaleCbi("45","Pagamento per utilizzo carte di credito"));
            Elenco.Add(new CausaleCbi("46","Mandati di pagamento"));
            Elenco.Add(new CausaleCbi("47","Accredito per utilizzo credito documentario sull’Italia"));
            Elenco.Add(new CausaleCbi("48","Bonifico a Vostro favore (per ordine e conto)"));
            Elenco.Add(new CausaleCbi("49","Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("50","Pagamenti diversi"));
            Elenco.Add(new CausaleCbi("51","Assegni turistici"));
            Elenco.Add(new CausaleCbi("52","Prelevamento con moduli di sportello"));
            Elenco.Add(new CausaleCbi("53","Addebito per utilizzo di credito documentario sull’Italia"));
            Elenco.Add(new CausaleCbi("55","Assegni bancari insoluti o protestati"));
            Elenco.Add(new CausaleCbi("56","Ricavo effetti o assegni in lire e/o valuta estera al dopo incasso (sull’Italia)"));
            Elenco.Add(new CausaleCbi("57","Restituzione di assegni o vaglia irregolari"));
            Elenco.Add(new CausaleCbi("58","Reversali d’incasso"));
            Elenco.Add(new CausaleCbi("60","Rettifica valuta"));
            Elenco.Add(new CausaleCbi("62","Saldo"));
            Elenco.Add(new CausaleCbi("63","Accrediti sconto effetti diretti"));
            Elenco.Add(new CausaleCbi("64","Accrediti effetti presentati allo sconto (sull’Italia)"));
            Elenco.Add(new CausaleCbi("65","Competenze di sconto"));
            Elenco.Add(new CausaleCbi("66","Spese"));
            Elenco.Add(new CausaleCbi("68","Storno scritture"));
            Elenco.Add(new CausaleCbi("70","Acquisto/vendita a pronti titoli e diritti di opzione"));
            Elenco.Add(new CausaleCbi("72","Accredito per utilizzo di credito documentario da estero"));
            Elenco.Add(new CausaleCbi("74","Valori bollati"));
            Elenco.Add(new CausaleCbi("78","Versamento di contante o valori assimilati"));
            Elenco.Add(new CausaleCbi("79","Disposizione di giro conto (da/a altra banca)"));
            Elenco.Add(new CausaleCbi("80","Acquisto/Vendita a termine titoli"));
            Elenco.Add(new CausaleCbi("81","Accensione riporto titoli"));
            Elenco.Add(new CausaleCbi("82","Estinzione riporto titoli"));
            Elenco.Add(new CausaleCbi("83","Sottoscrizione titoli e/o fondi comuni"));
            Elenco.Add(new CausaleCbi("84","Titoli scaduti o estratti"));
            Elenco.Add(new CausaleCbi("85","Aumento di capitale o operazioni societarie"));
            Elenco.Add(new CausaleCbi("86","Finanziamenti import"));
            Elenco.Add(new CausaleCbi("87","Anticipazioni export"));
            Elenco.Add(new CausaleCbi("88","Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("90","Pagamento o incasso di rimesse documentate da o per l’estero"));
            Elenco.Add(new CausaleCbi("91","Prelevamento a mezzo sportello automatico di altra banca"));
            Elenco.Add(new CausaleCbi("92","Costo libretto assegni"));
            Elenco.Add(new CausaleCbi("93","Valore ammesso per accordo tra le parti"));
            Elenco.Add(new CausaleCbi("94","Commissioni e spese su operazioni in titoli"));
            Elenco.Add(new CausaleCbi("95","Commissioni e spese su operazioni con l’estero"));
            Elenco.Add(new CausaleCbi("96","Rettifica importo"));
            Elenco.Add(new CausaleCbi("99","Accredito per rimborsi imposte “conto fiscale”"));
            // From here on the codes start with a letter. They come after the numeric codes only
            // because they are added last; the list itself is never sorted.
            Elenco.Add(new CausaleCbi("Y1","Anticipazioni su fatture Italia"));
            Elenco.Add(new CausaleCbi("Z1","Disposizioni di giro di cash pooling"));
            Elenco.Add(new CausaleCbi("Z2","Versamento di assegni bancari"));
            Elenco.Add(new CausaleCbi("Z3","Versamento di assegni circolari emessi da altre banche"));
            Elenco.Add(new CausaleCbi("Z4","Versamento di assegni postali non standardizzati"));
            Elenco.Add(new CausaleCbi("Z5","Versamento indiretto Versamento di contante e/o assegni"));
            Elenco.Add(new CausaleCbi("Z6","Prelevamento a valere su credito semplice"));
            Elenco.Add(new CausaleCbi("Z7","Accredito RID"));
            Elenco.Add(new CausaleCbi("Z8","Accredito MAV"));
            Elenco.Add(new CausaleCbi("Z9","Insoluto/storno RID"));
            Elenco.Add(new CausaleCbi("ZA","Insoluto MAV"));
            Elenco.Add(new CausaleCbi("ZB","Incasso certificati conformità"));
            Elenco.Add(new CausaleCbi("ZC","Pagamento per fornitura elettrica"));
            Elenco.Add(new CausaleCbi("ZD","Pagamento per servizio telefonico"));
            Elenco.Add(new CausaleCbi("ZE","Pagamento per servizi acqua/gas"));
            Elenco.Add(new CausaleCbi("ZF","Pagamento per operazioni su prodotti derivati"));
            Elenco.Add(new CausaleCbi("ZG","Accredito per operazioni su prodotti derivati"));
            Elenco.Add(new CausaleCbi("ZH","Rimborso titoli e/o fondi comuni"));
            Elenco.Add(new CausaleCbi("ZI","Bonifico dall’estero"));
            Elenco.Add(new CausaleCbi("ZL","Bonifico sull’estero"));
            Elenco.Add(new CausaleCbi("ZM","Sconto effetti sull’estero"));
            Elenco.Add(new CausaleCbi("ZN","Negoziazione assegni sull’estero"));
            Elenco.Add(new CausaleCbi("ZP","Commissioni e spese su fideiussion"));
            Elenco.Add(new CausaleCbi("ZQ","Commissioni e spese su crediti documentari"));
            Elenco.Add(new CausaleCbi("ZR","Penali"));
            Elenco.Add(new CausaleCbi("ZS","Erogazione prestiti personali e finanziamenti diversi"));
            Elenco.Add(new CausaleCbi("ZT","Pagamento/incasso bollettino bancario"));
            Elenco.Add(new CausaleCbi("ZU","Bonifico per previdenza complementare"));
            Elenco.Add(new CausaleCbi("ZX","Bonifico oggetto di oneri deducibili o detrazioni di imposta"));

            #endregion


        }

        #endregion

    }
}
