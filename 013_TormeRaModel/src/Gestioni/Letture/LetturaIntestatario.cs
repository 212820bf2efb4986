/*
 * Models a holder's meter reading as a three-level XPO tree: the holder row owns its entries by
 * code, and each entry owns its values at reference dates. The aggregated collections make each
 * child part of its parent, so deleting a parent deletes its children. The two lookup methods read
 * only the Voci collection and match codes after trimming.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using System;
using System.Linq;

namespace TormeRa.Model.Gestioni.Letture
{
    /// <summary>
    /// The reading of one holder in a Lettura: its entry values (Voci) and their total.
    /// Only active rows take part in the entries' filters (LetturaVoce.LettureInteressate).
    /// </summary>
    public class LetturaIntestatario : ConvertedEntity<Guid>
    {
        public LetturaIntestatario() { }
        public LetturaIntestatario(Session session) : base(session) { }

        private Lettura _lettura;
        [Association("Lettura-LetturaIntestatario")]
        public Lettura Lettura
        {
            get { return _lettura; }
            set { SetPropertyValue(nameof(Lettura), ref _lettura, value); }
        }

        private IntestatarioUnitaImmobiliare _intestatario;
        [Association("IntestatarioUnitaImmobiliare-LetturaIntestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue(nameof(Intestatario), ref _intestatario, value); }
        }

        private bool _attivo;
        public bool Attivo
        {
            get { return _attivo; }
            set { SetPropertyValue(nameof(Attivo), ref _attivo, value); }
        }

        /// <summary>
        /// A stored value: nothing here recomputes it from Voci, so it changes only when assigned.
        /// </summary>
        private decimal _totale;
        public decimal Totale
        {
            get { return _totale; }
            set { SetPropertyValue(nameof(Totale), ref _totale, value); }
        }

        /// <summary>
        /// DeleteOnRemove means taking an entry out of Voci deletes it rather than just unlinking
        /// it.
        /// </summary>
        [Aggregated, Association("LetturaIntestatario-LetturaIntestatarioVoce"), DeleteOnRemove]
        public XPCollection<LetturaIntestatarioVoce> Voci { get { return GetCollection<LetturaIntestatarioVoce>(nameof(Voci)); } }

        /// <summary>The value of the entry with this code (codes compared trimmed), or null.</summary>
        public LetturaIntestatarioVoce GetLettura(string codice)
        {
            // The comparison is case-sensitive and ordinal, and only the first match is returned
            // when codes repeat. Both sides are trimmed and null is allowed, so a null codice
            // matches an entry whose Codice is null, while " A " matches "A".
            return Voci.FirstOrDefault(x => string.Equals(x.Codice?.Trim(), codice?.Trim()));
        }

        /// <summary>Sum of the values of the entries whose code is among the given ones (Lettura.CodiciPerTotale).</summary>
        public decimal GetConsumo(string[] codici)
        {
            // Only entry codes are trimmed, so codici must already be trimmed: " A" in codici
            // matches nothing. Example: entries A=10, B=5, C=2 with codici {"A","C"} give 12.
            // Entries with repeated codes are all added, an empty array gives 0, and a null one
            // throws.
            return Voci.Where(x => x.Codice != null && codici.Contains(x.Codice.Trim())).Sum(x => x.Valore);
        }
    }

    /// <summary>The value a holder's reading has for one entry (LetturaVoce) code.</summary>
    public class LetturaIntestatarioVoce : ConvertedEntity<Guid>
    {
        public LetturaIntestatarioVoce() { }
        public LetturaIntestatarioVoce(Session session) : base(session) { }

        private LetturaIntestatario _letturaIntestatario;
        [Association("LetturaIntestatario-LetturaIntestatarioVoce")]
        public LetturaIntestatario LetturaIntestatario
        {
            get { return _letturaIntestatario; }
            set { SetPropertyValue(nameof(LetturaIntestatario), ref _letturaIntestatario, value); }
        }

        private string _codice;
        /// <summary>
        /// Codes longer than 50 characters do not fit the column.
        /// </summary>
        [Size(50)]
        public string Codice
        {
            get { return _codice; }
            set { SetPropertyValue(nameof(Codice), ref _codice, value); }
        }

        private decimal _valore;
        public decimal Valore
        {
            get { return _valore; }
            set { SetPropertyValue(nameof(Valore), ref _valore, value); }
        }

        /// <summary>
        /// Aggregated like Voci: dated values are deleted with their entry or when removed from it.
        /// </summary>
        [Aggregated, Association("LetturaIntestatarioVoce-LetturaIntestatarioDataVoce"), DeleteOnRemove]
        public XPCollection<LetturaIntestatarioDataVoce> ValoriDate { get { return GetCollection<LetturaIntestatarioDataVoce>(nameof(ValoriDate)); } }
    }

    /// <summary>A value of a holder's entry at a reference date (the dates of LetturaVoce.Date).</summary>
    public class LetturaIntestatarioDataVoce : ConvertedEntity<Guid>
    {
        public LetturaIntestatarioDataVoce() { }
        public LetturaIntestatarioDataVoce(Session session) : base(session) { }

        private LetturaIntestatarioVoce _voce;
        [Association("LetturaIntestatarioVoce-LetturaIntestatarioDataVoce")]
        public LetturaIntestatarioVoce Voce
        {
            get { return _voce; }
            set { SetPropertyValue(nameof(Voce), ref _voce, value); }
        }

        private DateTime _dataRiferimento;
        public DateTime DataRiferimento
        {
            get { return _dataRiferimento; }
            set { SetPropertyValue(nameof(DataRiferimento), ref _dataRiferimento, value); }
        }

        private decimal _valore;
        public decimal Valore
        {
            get { return _valore; }
            set { SetPropertyValue(nameof(Valore), ref _valore, value); }
        }
    }
}
