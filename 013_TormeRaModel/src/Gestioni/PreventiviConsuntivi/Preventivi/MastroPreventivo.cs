/*
 * MastroPreventivo groups the ContoPreventivo rows of one Preventivo under a single Mastro. Its
 * Importo is not stored; it is recomputed as the sum of its accounts' Importo.
 * GetRipartizioneIntestatario goes through each account's Ripartizioni and totals the amounts
 * belonging to one owner. Through IMastroElaborazione it also exposes its accounts as an
 * IContoElaborazione sequence.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using FluentValidation;
using System.Linq;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
    [ValidatorAttribute(typeof(MastroPreventivoValidator))]
    public class MastroPreventivo : ConvertedEntity<Guid>, IMastroElaborazione
    {
        public IEnumerable<IContoElaborazione> ContiElaborazione => ContiPreventivo;

        /// <summary>
        /// Owners are matched by Id, not by reference, so different instances of the same stored
        /// owner all count. Example: two accounts holding rows of 30 and 20 for the owner give 50,
        /// and an owner with no rows gives 0.
        /// </summary>
        public decimal GetRipartizioneIntestatario(IntestatarioUnitaImmobiliare intestatario)
        {
            return ContiPreventivo.Sum(c => c.Ripartizioni.Where(r => r.Intestatario.Id == intestatario.Id).Sum(r => r.Importo));
        }

        private string _commento;
        private Mastro _mastro;
        private Preventivo _preventivo;

        public MastroPreventivo() { }
        public MastroPreventivo(Session session) : base(session) { }

        [DisplayName("Preventivo"), Association("Preventivo-MastroPreventivo")]
        public Preventivo Preventivo { get { return _preventivo; } set { SetPropertyValue(nameof(Preventivo), ref _preventivo, value); } }

        [DisplayName("Mastro"), Association("Mastro-MastroPreventivo")]
        public Mastro Mastro { get { return _mastro; } set { SetPropertyValue(nameof(Mastro), ref _mastro, value); } }

        [DisplayName("Commento"), Size(SizeAttribute.Unlimited)]
        public string Commento { get { return _commento; } set { SetPropertyValue(nameof(Commento), ref _commento, value); } }

        [Aggregated, Association("MastroPreventivo-ContoPreventivo"), DeleteOnRemove()]
        public XPCollection<ContoPreventivo> ContiPreventivo { get { return GetCollection<ContoPreventivo>(nameof(ContiPreventivo)); } }

        /// <summary>
        /// NonPersistent: this is recomputed on every read and never saved. It is 0 when the
        /// collection is null or empty.
        /// </summary>
        [NonPersistent]
        public decimal Importo
        {
            get
            {
                if (ContiPreventivo == null)
                {
                    return 0;
                }

                return ContiPreventivo.Sum(x => x.Importo);
            }
        }
    }

    public class MastroPreventivoValidator : AbstractValidator<MastroPreventivo>
    {
        public MastroPreventivoValidator()
        {
        }
    }
}
