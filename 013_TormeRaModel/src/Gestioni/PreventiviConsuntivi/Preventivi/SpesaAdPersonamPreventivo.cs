/*
 * Holds a cost charged to one IntestatarioUnitaImmobiliare within a Preventivo and booked on a
 * ContoPreventivo. Setting Importo writes the value and then asks the linked conto to recompute
 * its total, which keeps the conto in step with edits made in code or the UI.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
    [Validator(typeof(SpesaAdPersonamPreventivoValidator))]
    public class SpesaAdPersonamPreventivo : ConvertedEntity<Guid>
    {
        ContoPreventivo _conto;
        decimal _importo;
        IntestatarioUnitaImmobiliare _intestatario;
        Preventivo _preventivo;

        public SpesaAdPersonamPreventivo() { }

        public SpesaAdPersonamPreventivo(Session session) : base(session) { }

        [DisplayName("Preventivo")]
        [Association("Preventivo-SpesaAdPersonamPreventivo")]
        public Preventivo Preventivo
        {
            get => _preventivo;
            set => SetPropertyValue(nameof(Preventivo), ref _preventivo, value);
        }

        [DisplayName("Conto")]
        [Association("ContoPreventivo-SpesaAdPersonamPreventivo")]
        public ContoPreventivo Conto
        {
            get => _conto;
            set => SetPropertyValue(nameof(Conto), ref _conto, value);
        }

        [DisplayName("Intestatario")]
        [Association("IntestatarioUnitaImmobiliare-SpesaAdPersonamPreventivo")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get => _intestatario;
            set => SetPropertyValue(nameof(Intestatario), ref _intestatario, value);
        }

        [DisplayName("Importo")]
        public decimal Importo
        {
            get => _importo;
            // The value is stored first, so the recalculation runs after the new amount is in
            // place. The call is skipped while XPO is loading the object from the database and
            // when no Conto is set, so nothing is recomputed during a fetch or before a conto is
            // assigned.
            set
            {
                SetPropertyValue(nameof(Importo), ref _importo, value);
                if (!IsLoading && Conto != null)
                {
                    Conto.AggiornaTotaleConto();
                };
            }
        }
    }
    public class SpesaAdPersonamPreventivoValidator : AbstractValidator<SpesaAdPersonamPreventivo>
    {
    }
}
