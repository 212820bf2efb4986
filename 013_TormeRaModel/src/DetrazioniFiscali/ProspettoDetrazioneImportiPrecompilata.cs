/*
 * Persistent XPO entity that stores four raw amounts, each paired with a rounded copy, tied to an
 * intervention, a subject, a property unit and a year. SetDefaultImportiArrotondati fills every
 * rounded copy from its raw amount through ArrotondaImportoPrecompilata.
 * IsImportiPrecompilataModificata repeats the same rounding and compares the result with the
 * stored copies, so it reports whether any rounded value was changed after the defaults were set.
 * Every setter goes through the inherited SetPropertyValue, so assignments are change-tracked
 * rather than written straight into the fields.
 */
using System;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Model.Condomini;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// The attribute binds the entity to ProspettoDetrazioneImportiPrecompilataValidator, which
    /// FluentValidation resolves for this type.
    /// </summary>
    [ValidatorAttribute(typeof(ProspettoDetrazioneImportiPrecompilataValidator))]
    public class ProspettoDetrazioneImportiPrecompilata : TrackedEntity<Guid>, ILookupItem
    {
        #region private field
        private Nullable<TipologiaInterventoDetrazione> _tipoIntervento;
        private InterventoDetrazione _intervento;
        private Soggetto _soggetto;
        private UnitaImmobiliare _unita;
        private decimal _importoAltriPagamenti;
        private decimal _importoAltriPagamentiArrotondato;
        private decimal _importoBonifico;
        private decimal _importoBonificoArrotondato;
        private decimal _importoComplessivoSconto;
        private decimal _importoComplessivoScontoArrotondato;
        private decimal _importoSpesa;
        private decimal _importoSpesaArrotondato;
        private int _anno;
        #endregion

        #region metodi
        protected override void OnDeleting()
        {
            base.OnDeleting();
        }

        public string DescrizioneLookup => $"{""} [{""}]";

        /// <summary>
        /// Overwrites all four rounded amounts from their raw counterparts, discarding any manual
        /// edits; right after this call IsImportiPrecompilataModificata returns false until a raw
        /// or rounded amount changes again.
        /// </summary>
        public void SetDefaultImportiArrotondati()
        {
            ImportoAltriPagamentiArrotondato = ArrotondaImportoPrecompilata(nameof(ImportoAltriPagamentiArrotondato), ImportoAltriPagamenti);
            ImportoBonificoArrotondato = ArrotondaImportoPrecompilata(nameof(ImportoBonificoArrotondato), ImportoBonifico);
            ImportoComplessivoScontoArrotondato = ArrotondaImportoPrecompilata(nameof(ImportoComplessivoScontoArrotondato), ImportoComplessivoSconto);
            ImportoSpesaArrotondato = ArrotondaImportoPrecompilata(nameof(ImportoSpesaArrotondato), ImportoSpesa);
        }

        /// <summary>
        /// Rounds to whole units with midpoints away from zero, so 12.5 becomes 13, -12.5 becomes
        /// -13 and 12.49 becomes 12; the propertyName chooses the branch, and any name not listed
        /// returns 0.
        /// </summary>
        public decimal ArrotondaImportoPrecompilata(string propertyName, decimal value)
        {
            decimal importo = 0;
            switch (propertyName)
            {
                case nameof(ImportoAltriPagamentiArrotondato):
                case nameof(ImportoComplessivoScontoArrotondato):
                case nameof(ImportoBonificoArrotondato):
                    // These three amounts pass through Convert.ToInt32, so a value beyond the
                    // Int32 range throws OverflowException; the result is widened back to decimal
                    // with the same value.
                    importo = Convert.ToInt32(Math.Round(value, 0, MidpointRounding.AwayFromZero));
                    break;
                case nameof(ImportoSpesaArrotondato):
                    // The spending amount stays decimal, so it has no Int32 limit, unlike the
                    // other three.
                    importo = Math.Round(value, 0, MidpointRounding.AwayFromZero);
                    break;
                default:
                    break;
            }
            return importo;
        }

        /// <summary>
        /// Short-circuits at the first rounded amount that differs from a fresh rounding of its raw
        /// value; for example ImportoBonifico 100.50 with ImportoBonificoArrotondato 100 rounds to
        /// 101, which differs, so the result is true.
        /// </summary>
        public bool IsImportiPrecompilataModificata()
        {
            return
            ImportoAltriPagamentiArrotondato != ArrotondaImportoPrecompilata(nameof(ImportoAltriPagamentiArrotondato), ImportoAltriPagamenti) ||
            ImportoBonificoArrotondato != ArrotondaImportoPrecompilata(nameof(ImportoBonificoArrotondato), ImportoBonifico) ||
            ImportoComplessivoScontoArrotondato != ArrotondaImportoPrecompilata(nameof(ImportoComplessivoScontoArrotondato), ImportoComplessivoSconto) ||
            ImportoSpesaArrotondato != ArrotondaImportoPrecompilata(nameof(ImportoSpesaArrotondato), ImportoSpesa);
        }
        #endregion


        public ProspettoDetrazioneImportiPrecompilata()
        {

        }

        /// <summary>
        /// Binds the object to an XPO Session, which is needed for it to be loaded or saved through
        /// that session.
        /// </summary>
        public ProspettoDetrazioneImportiPrecompilata(Session session) : base(session) { }

        /// <summary>
        /// Nullable, so a record can exist without an intervention type; it carries no association.
        /// </summary>
        public Nullable<TipologiaInterventoDetrazione> TipoIntervento
        {
            get { return _tipoIntervento; }
            set { SetPropertyValue(nameof(TipoIntervento), ref _tipoIntervento, value); }
        }
        /// <summary>
        /// XPO matches this association name with the collection on the other end, so renaming it
        /// must be mirrored on InterventoDetrazione; the same holds for Soggetto and Unita below.
        /// </summary>
        [Association("InterventoDetrazione-ProspettoDetrazioneImportiCalcolatiPrecompilata"), DisplayName("Intervento")]
        public InterventoDetrazione Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }
        [Association("Soggetto-ProspettoDetrazioneImportiCalcolatiPrecompilata"), DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
        }
        [Association("UnitaImmobiliare-ProspettoDetrazioneImportiCalcolatiPrecompilata"), DisplayName("Unita")]
        public UnitaImmobiliare Unita
        {
            get { return _unita; }
            set { SetPropertyValue(nameof(Unita), ref _unita, value); }
        }

        /// <summary>
        /// nameof makes the displayed label identical to the property name, so renaming the
        /// property also changes its label.
        /// </summary>
        [System.ComponentModel.DisplayName(nameof(ImportoAltriPagamenti))]
        public decimal ImportoAltriPagamenti
        {
            get { return _importoAltriPagamenti; }
            set { SetPropertyValue(nameof(ImportoAltriPagamenti), ref _importoAltriPagamenti, value); }
        }
        /// <summary>
        /// Rounded amounts are stored independently; setting a raw amount does not update its
        /// partner, which changes only through SetDefaultImportiArrotondati or a direct assignment.
        /// </summary>
        [System.ComponentModel.DisplayName(nameof(ImportoAltriPagamentiArrotondato))]
        public decimal ImportoAltriPagamentiArrotondato
        {
            get { return _importoAltriPagamentiArrotondato; }
            set { SetPropertyValue(nameof(ImportoAltriPagamentiArrotondato), ref _importoAltriPagamentiArrotondato, value); }
        }
        [System.ComponentModel.DisplayName(nameof(ImportoBonifico))]
        public decimal ImportoBonifico
        {
            get { return _importoBonifico; }
            set { SetPropertyValue(nameof(ImportoBonifico), ref _importoBonifico, value); }
        }
        [System.ComponentModel.DisplayName(nameof(ImportoBonificoArrotondato))]
        public decimal ImportoBonificoArrotondato
        {
            get { return _importoBonificoArrotondato; }
            set { SetPropertyValue(nameof(ImportoBonificoArrotondato), ref _importoBonificoArrotondato, value); }
        }
        [System.ComponentModel.DisplayName(nameof(ImportoComplessivoSconto))]
        public decimal ImportoComplessivoSconto
        {
            get { return _importoComplessivoSconto; }
            set { SetPropertyValue(nameof(ImportoComplessivoSconto), ref _importoComplessivoSconto, value); }
        }
        [System.ComponentModel.DisplayName(nameof(ImportoComplessivoScontoArrotondato))]
        public decimal ImportoComplessivoScontoArrotondato
        {
            get { return _importoComplessivoScontoArrotondato; }
            set { SetPropertyValue(nameof(ImportoComplessivoScontoArrotondato), ref _importoComplessivoScontoArrotondato, value); }
        } 
        [System.ComponentModel.DisplayName(nameof(ImportoSpesa))]
        public decimal ImportoSpesa
        {
            get { return _importoSpesa; }
            set { SetPropertyValue(nameof(ImportoSpesa), ref _importoSpesa, value); }
        }
        [System.ComponentModel.DisplayName(nameof(ImportoSpesaArrotondato))]
        public decimal ImportoSpesaArrotondato
        {
            get { return _importoSpesaArrotondato; }
            set { SetPropertyValue(nameof(ImportoSpesaArrotondato), ref _importoSpesaArrotondato, value); }
        }
        /// <summary>
        /// Stored as a plain int with no range check in this class.
        /// </summary>
        [System.ComponentModel.DisplayName(nameof(Anno))]
        public int Anno
        {
            get { return _anno; }
            set { SetPropertyValue(nameof(Anno), ref _anno, value); }
        }
    }
}
