/*
 * Holds the millesimi of one unità immobiliare in one tabella millesimale and builds two
 * display-only text lists of its occupants and its owners. Both lists keep only the unit's
 * intestatari that belong to the table's own gestione and hold one of three roles at any time.
 * They sort them by the subject's denomination and join their descriptions with line breaks.
 * Neither list is persisted, and both are rebuilt on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Condomini;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Gestioni.CriteriRiparto
{
    public class MillesimiUnitaValidator : AbstractValidator<MillesimiUnita>
    {
        public MillesimiUnitaValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(MillesimiUnitaValidator))]
    public class MillesimiUnita : Entity<Guid>
    {
        private decimal _millesimi;
        private TabellaMillesimale _tabellaMillesimale;
        private UnitaImmobiliare _unitaImmobiliare;

        /// <summary>
        /// The unique index spans TabellaMillesimale and UnitaImmobiliare, so one table cannot hold
        /// two millesimi rows for the same unit.
        /// </summary>
        [Association("TabellaMillesimale-MillesimiUnita"), DisplayName("TabellaMillesimale"), Indexed("UnitaImmobiliare", Unique = true)]
        public TabellaMillesimale TabellaMillesimale { get { return _tabellaMillesimale; } set { SetPropertyValue<TabellaMillesimale>("TabellaMillesimale", ref _tabellaMillesimale, value); } }
        [Association("UnitaImmobiliare-MillesimiUnita"), DisplayName("UnitaImmobiliare"), ]
        public UnitaImmobiliare UnitaImmobiliare
        {
            get { return _unitaImmobiliare; }
            set { SetPropertyValue<UnitaImmobiliare>("UnitaImmobiliare", ref _unitaImmobiliare, value); }
        }
        [DisplayName("Millesimi")]
        public decimal Millesimi
        {
            get { return _millesimi; }
            set { SetPropertyValue<decimal>("Millesimi", ref _millesimi, value); }
        }

        [NonPersistent]
        public string Inquilini
        {
            get
            {
                // Role set for the occupants list. ProprietarioInquilino is also in the
                // Proprietari set, so an intestatario with that role appears in both lists.
                RuoloIntestatario[] ruoli =
                       {
                          RuoloIntestatario.Inquilino,
                          RuoloIntestatario.ProprietarioInquilino,
                          RuoloIntestatario.Usufruttuario
                       };

                // Matches by Gestione Id rather than by instance. UnitaImmobiliare and
                // TabellaMillesimale.Gestione must be set, since both are dereferenced. ToList
                // runs the filter once for both the count check and the join.
                List<IntestatarioUnitaImmobiliare> intestatari = UnitaImmobiliare.Intestatari.Where(
                    x => x.Gestione.Id == TabellaMillesimale.Gestione.Id && x.InRuoloAnytime(ruoli)).ToList();
                // Aggregate without a seed throws on an empty sequence, so when nothing matches
                // the property returns null rather than an empty string.
                if (intestatari.Count == 0)
                    return null;
                // With two matches whose Denominazione sort as A then B, the result is A's
                // DescrizioneConRuolo, a newline, then B's.
                return intestatari.OrderBy(x => x.Soggetto.Denominazione).Select(x => x.DescrizioneConRuolo).Aggregate((cur, next) => cur + "\n" + next);
            }
        }
        [NonPersistent]
        public string Proprietari
        {
            get
            {
                RuoloIntestatario[] ruoli =
                       {
                          RuoloIntestatario.Proprietario,
                          RuoloIntestatario.ProprietarioInquilino,
                          RuoloIntestatario.NudoProprietario
                       };

                List<IntestatarioUnitaImmobiliare> intestatari = UnitaImmobiliare.Intestatari.Where(
                    x => x.Gestione.Id == TabellaMillesimale.Gestione.Id && x.InRuoloAnytime(ruoli)).ToList();
                if (intestatari.Count == 0)
                    return null;
                return intestatari.OrderBy(x => x.Soggetto.Denominazione).Select(x => x.DescrizioneConRuolo).Aggregate((cur, next) => cur + "\n" + next);
            }
        }

        public MillesimiUnita()
        {
        }

        public MillesimiUnita(Session session)
            : base(session)
        {
        }
    }
}
