/*
 * Persistent XPO entity holding one share of a subentro holder's amounts, which points at either a
 * Mastro or a Conto and carries a percentage. Setters go through SetPropertyValue so the session
 * tracks changes. Three read-only strings share one rule: Mastro is tested first and Conto only
 * when Mastro is null, so a record with both set shows as a Mastro share, and one with neither
 * gets a placeholder.
 */
using System;
using System.Linq;

using DevExpress.Xpo;

using TormeRa.Common;
using TormeRa.Model.Gestioni.PianoDeiConti;



using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Subentri
{
    [Validator(typeof(SuddivisioneImportiIntestatarioSubentroValidator))]
    public class SuddivisioneImportiIntestatarioSubentro : ConvertedEntity<Guid>
    {
        private bool _IsValoriOriginali;
        [DisplayName("Valori originali")]
        [Nullable(false)]
        public bool IsValoriOriginali
        {
            get { return _IsValoriOriginali; }
            // SetPropertyValue stores the value and raises XPO's change notification, which marks
            // the object as modified in its session.
            set { SetPropertyValue(nameof(IsValoriOriginali), ref _IsValoriOriginali, value); }
        }

        private Mastro _mastro;
        [DisplayName("Mastro")]
        [Association("Mastro-SuddivisioneImportiIntestatarioSubentro")]
        public Mastro Mastro
        {
            get { return _mastro; }
            set { SetPropertyValue(nameof(Mastro), ref _mastro, value); }
        }

        private Conto _conto;
        [DisplayName("Conto")]
        [Association("Conto-SuddivisioneImportiIntestatarioSubentro")]
        public Conto Conto
        {
            get { return _conto; }
            set { SetPropertyValue(nameof(Conto), ref _conto, value); }
        }

        private IntestatarioSubentro _intestatarioSubentro;
        [DisplayName("Intestatario subentro")]
        [Association("IntestatarioSubentro-SuddivisioneImportiIntestatarioSubentro")]
        public IntestatarioSubentro IntestatarioSubentro
        {
            get { return _intestatarioSubentro; }
            set { SetPropertyValue(nameof(IntestatarioSubentro), ref _intestatarioSubentro, value); }
        }

        /// <summary>
        /// Percent units, not a fraction: the display strings append "%" directly, so 12.5 renders
        /// as "12.50%".
        /// </summary>
        private decimal _percentuale;
        [DisplayName("Percentuale")]
        [Nullable(false)]
        public decimal Percentuale
        {
            get { return _percentuale; }
            set { SetPropertyValue(nameof(Percentuale), ref _percentuale, value); }
        }


        /// <summary>
        /// Sort key built from codes only; if Codice values are integers, Mastro 5 gives "05" and
        /// Conto 12 under Mastro 5 gives "05/012", so zero padding keeps string order matching
        /// numeric order up to two and three digits.
        /// </summary>
        public string OrdinamentoSuddivisione
        {
            get
            {
                if (this.Mastro != null)
                    return string.Format("{0:00}", this.Mastro.Codice);
                else if (this.Conto != null)
                    return string.Format("{0:00}/{1:000}", this.Conto.Mastro.Codice, this.Conto.Codice);

                return "-";
            }
        }

        public string DescrizioneSuddivisione
        {
            get
            {
                if (this.Mastro != null)
                    return string.Format("Mastro {0:00} {1} al {2:0.00}%", this.Mastro.Codice, this.Mastro.Descrizione, this.Percentuale);
                else if (this.Conto != null)
                    return string.Format("Conto {0:00}/{1:000} {2} al {3:0.00}%", this.Conto.Mastro.Codice, this.Conto.Codice, this.Conto.Descrizione, this.Percentuale);

                // Neither Mastro nor Conto is set; DescrizioneSuddivisioneSoloCodici returns the
                // same marker, while the sort key uses "-".
                return "<errore>";
            }
        }

        public string DescrizioneSuddivisioneSoloCodici
        {
            get
            {
                if (this.Mastro != null)
                    return string.Format("{0:00} al {1:0.00}%", this.Mastro.Codice, this.Percentuale);
                else if (this.Conto != null)
                    return string.Format("{0:00}/{1:000} al {2:0.00}%", this.Conto.Mastro.Codice, this.Conto.Codice, this.Percentuale);

                return "<errore>";
            }
        }

        public SuddivisioneImportiIntestatarioSubentro()
            : base()
        {

            // Place here your initialization code.
        }

        public SuddivisioneImportiIntestatarioSubentro(Session session)
            : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here.
        }
    }
}
