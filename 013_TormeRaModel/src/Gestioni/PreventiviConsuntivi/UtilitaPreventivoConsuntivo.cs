/*
 * Picks the allocation table for a ledger in a preventivo/consuntivo elaboration and computes each
 * holder's share from that table. GetTabellaMastro maps the ledger's CriterioRiparto to one of the
 * elaboration's TabelleRiparto. When the ledger lacks the reading, table or criterion it needs, it
 * reports this through the optional progress runner and returns null. The three quota methods then
 * find the holder's QuotaIntestatario row in the chosen table and let the ledger turn its five
 * share components into a millesimal value. They apply the ledger's reduction percentage when both
 * ledger and holder enable it. A null table or a missing row gives a zero share, so a failed
 * lookup ends up as zero rather than an exception.
 */
using System;
using System.Linq;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Segnalazioni;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using FileHelpers;
using FileHelpers.Events;
using FluentValidation.Attributes;
using Itenso.TimePeriod;
using MoreLinq;
using YAXLib;
using FluentValidation;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi
{
    public static class UtilitaPreventivoConsuntivo
    {
        /// <summary>
        /// Returns null whenever no table applies; passing that null to the quota methods gives
        /// zero. Every branch uses FirstOrDefault, so if several tables match, the first in
        /// TabelleRiparto wins. A table that simply is not found returns null without any
        /// segnalazione being added.
        /// </summary>
        public static TabellaRiparto GetTabellaMastro(IElaborazionePreventivoConsuntivo elaborato, IMastroElaborazione mastro, IProgressManager runner = null)
        {
            if (mastro.Mastro == null) return null;

            switch (mastro.Mastro.CriterioRiparto)
            {
                    // Ad-personam ledgers have no shared table by design, so null is returned here
                    // without any warning.
                    case CriterioRiparto.AdPersonam: 
                        return null;
                    case CriterioRiparto.ComponentiNucleoFamiliare:
                        return elaborato.TabelleRiparto.FirstOrDefault(t => t.TipoRiparto == TipoTabellaRiparto.NucleiFamilairi);
                    case CriterioRiparto.ComponentiNucleoFamiliarePerPiano:
                        return elaborato.TabelleRiparto.FirstOrDefault(t => t.TipoRiparto == TipoTabellaRiparto.NucleiFamiliariPerPiano);
                    case CriterioRiparto.ProIntestatario:
                        return elaborato.TabelleRiparto.FirstOrDefault(t=>t.TipoRiparto== TipoTabellaRiparto.ProIntestatario);
                    case CriterioRiparto.ProSoggetto:
                        return elaborato.TabelleRiparto.FirstOrDefault(t => t.TipoRiparto == TipoTabellaRiparto.ProSoggetto);
                    case CriterioRiparto.LetturaContatori:
                        // Meter-reading allocation needs a reference reading; without one only a
                        // warning is raised, since the ledger can still be handled elsewhere.
                        if (mastro.Mastro.Lettura == null)
                        { 
                            if (runner != null)
                            {
                                runner.AddSegnalazione(LivelloSegnalazione.Warning, "Criterio Riparto","lettura di riferimento non indicata per {0}",mastro.Mastro.Descrizione);
                            }
                             return null;
                        }
                        //ricavo la lettura e la codiceVoci
                        if (string.IsNullOrWhiteSpace(mastro.Mastro.LetturaCodiceVoce)) 
                            return elaborato.TabelleRiparto.FirstOrDefault(t => t.TipoRiparto == TipoTabellaRiparto.Lettura && t.Lettura != null && t.Lettura.Id == mastro.Mastro.Lettura.Id && string.IsNullOrWhiteSpace(t.LetturaCodiceVoce));
                        // With a voce code, only tables whose code matches case-insensitively
                        // (invariant culture) are accepted. Tables with a blank code are excluded,
                        // so a coded ledger never falls back to the generic table for the same
                        // reading.
                        return elaborato.TabelleRiparto.FirstOrDefault(t => t.TipoRiparto == TipoTabellaRiparto.Lettura && t.Lettura != null && t.Lettura.Id == mastro.Mastro.Lettura.Id && !string.IsNullOrWhiteSpace(t.LetturaCodiceVoce) && t.LetturaCodiceVoce.Equals(mastro.Mastro.LetturaCodiceVoce,StringComparison.InvariantCultureIgnoreCase));
                    case CriterioRiparto.Quote:
                        if (mastro.Mastro.Tabella == null)
                        {
                            if (runner != null)
                            {
                                runner.AddSegnalazione(LivelloSegnalazione.Warning, "Criterio Riparto", "tabella millesimale non indicata per {0}", mastro.Mastro.Descrizione);
                            }
                            return null;
                        }
                        //ricavo la tabella e il periodo
                        if (mastro.Mastro.Periodo == null)
                            return elaborato.TabelleRiparto.FirstOrDefault(t => t.TipoRiparto == TipoTabellaRiparto.TabellaMillesimale && t.TabellaMillesimale != null && t.TabellaMillesimale.Id == mastro.Mastro.Tabella.Id && t.Periodo == null);
                        // With a period set, the table type changes to TabellaMillesimalePeriodo
                        // and both table and period ids must match. A ledger without a period only
                        // matches a TabellaMillesimale whose Periodo is null, so the two kinds
                        // never substitute for each other.
                        return elaborato.TabelleRiparto.FirstOrDefault(t => t.TipoRiparto == TipoTabellaRiparto.TabellaMillesimalePeriodo && t.TabellaMillesimale != null && t.TabellaMillesimale.Id == mastro.Mastro.Tabella.Id && t.Periodo != null && t.Periodo.Id == mastro.Mastro.Periodo.Id);
                // Unhandled or unset criteria are reported as Errore rather than Warning,
                // because the ledger cannot be allocated at all.
                default:
                    if (runner != null)
                    {
                        runner.AddSegnalazione(LivelloSegnalazione.Errore, "Criterio Riparto", "criterio riparto non indicato per {0}", mastro.Mastro.Descrizione);
                    }
                    return null;
            }
         
        }

        /// <summary>
        /// Share of one holder under the ledger's general millesimal rule. The holder's row is
        /// matched by Id, taking the first match. The five components are passed in the order
        /// conduzione, usufrutto, proprieta, nuda proprieta, unica, which differs from their
        /// declaration order in QuotaIntestatario.
        /// </summary>
        public static decimal GetQuotaIntestatario(IMastroElaborazione mastro,TabellaRiparto tabella, IntestatarioUnitaImmobiliare intestatario)
        {
            if (tabella == null) return decimal.Zero;
            if (mastro.Mastro == null) return decimal.Zero;
            var quota = tabella.Quote.FirstOrDefault(x => x.Intestatario.Id == intestatario.Id);
            if (quota == null) return decimal.Zero;
            decimal valore = mastro.Mastro.GetValoreMillesimi(quota.QuotaConduzione,quota.QuotaUsufrutto,quota.QuotaProprieta,quota.QuotaNudaProprieta,quota.QuotaUnica);
            //valore passato alla riduzione
            if (mastro.Mastro.AttivaRiduzione && intestatario.AttivaRiduzione)
            {
                // The reduction keeps (100 - percentage) percent and rounds to four decimals. For
                // example, a value of 120 with PercentualeRiduzione 25 becomes 120 * 75 / 100 =
                // 90.0000.
                valore = (Math.Round(((valore * (100-(decimal)mastro.Mastro.PercentualeRiduzione)) / 100),4));
            }
            return valore;
        }
        /// <summary>
        /// Same flow as GetQuotaIntestatario, but the ledger converts the components with its
        /// conduzione rule. The row lookup runs before the ledger null check here; the result is
        /// the same either way.
        /// </summary>
        public static decimal GetQuotaIntestatarioConduzione(IMastroElaborazione mastro, TabellaRiparto tabella, IntestatarioUnitaImmobiliare intestatario)
        {
            if (tabella == null) return decimal.Zero;
            var quota = tabella.Quote.FirstOrDefault(x => x.Intestatario.Id == intestatario.Id);
            if (mastro.Mastro == null) return decimal.Zero;
            if (quota == null) return decimal.Zero;
            decimal valore = mastro.Mastro.GetValoreMillesimiConduzione(quota.QuotaConduzione, quota.QuotaUsufrutto, quota.QuotaProprieta, quota.QuotaNudaProprieta, quota.QuotaUnica);
            //valore passato alla riduzione
            if (mastro.Mastro.AttivaRiduzione && intestatario.AttivaRiduzione)
            {
                valore = (Math.Round(((valore * (100 - (decimal)mastro.Mastro.PercentualeRiduzione)) / 100), 4));
            }
            return valore;
        }
        /// <summary>
        /// Same flow as GetQuotaIntestatario, but the ledger converts the components with its
        /// proprieta rule. The same reduction and four-decimal rounding follow.
        /// </summary>
        public static decimal GetQuotaIntestatarioProprieta(IMastroElaborazione mastro, TabellaRiparto tabella, IntestatarioUnitaImmobiliare intestatario)
        {
            if (tabella == null) return decimal.Zero;
            var quota = tabella.Quote.FirstOrDefault(x => x.Intestatario.Id == intestatario.Id);
            if (mastro.Mastro == null) return decimal.Zero;
            if (quota == null) return decimal.Zero;
            decimal valore = mastro.Mastro.GetValoreMillesimiProprieta(quota.QuotaConduzione, quota.QuotaUsufrutto, quota.QuotaProprieta, quota.QuotaNudaProprieta, quota.QuotaUnica);
            //valore passato alla riduzione
            if (mastro.Mastro.AttivaRiduzione && intestatario.AttivaRiduzione)
            {
                valore = (Math.Round(((valore * (100 - (decimal)mastro.Mastro.PercentualeRiduzione)) / 100), 4));
            }
            return valore;
        }
    }

    public class QuotaIntestatarioValidator : AbstractValidator<QuotaIntestatario>
    {
        public QuotaIntestatarioValidator()
        {
        }
    }

    /// <summary>
    /// Links the validator to the entity; the validator's constructor registers no rules.
    /// </summary>
    [Validator(typeof(QuotaIntestatarioValidator))]
    public class QuotaIntestatario : TormeRa.Common.ConvertedEntity<Guid>
    {
        public QuotaIntestatario()
        {
        }

        /// <summary>
        /// XPO constructor that binds the new row to a Session so it can be loaded and saved.
        /// </summary>
        public QuotaIntestatario(Session session) : base(session)
        {
        }

        /// <summary>
        /// The unique index on TabellaRiparto plus Intestatario allows one share row per holder per
        /// table. This is what lets the quota methods take the first match by holder Id.
        /// </summary>
        [DisplayName("TabellaRiparto")] 
        [Association("TabellaRiparto-QuotaIntestatario")]
        [Indexed("Intestatario",Unique = true)]
        public TabellaRiparto TabellaRiparto
        {
            get => _tabellaRiparto;
            // Setters go through SetPropertyValue so XPO tracks the change and raises
            // property-change notification.
            set => SetPropertyValue(nameof(TabellaRiparto), ref _tabellaRiparto, value);
        }

        /// <summary>
        /// The association name must match the one declared on the other end for XPO to pair the
        /// two sides.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-QuotaIntestatario")]
        [DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get => _intestatario;
            set => SetPropertyValue(nameof(Intestatario), ref _intestatario, value);
        }

        /// <summary>
        /// Each of the five components is stored separately; the ledger's GetValoreMillesimi
        /// methods decide which ones count toward a share.
        /// </summary>
        [DisplayName("QuotaConduzione")]
        public decimal QuotaConduzione
        {
            get => _quotaConduzione;
            set => SetPropertyValue(nameof(QuotaConduzione), ref _quotaConduzione, value);
        }

        [DisplayName("QuotaProprieta")]
        public decimal QuotaProprieta
        {
            get => _quotaProprieta;
            set => SetPropertyValue(nameof(QuotaProprieta), ref _quotaProprieta, value);
        }


        [DisplayName("QuotaUsufrutto")]
        public decimal QuotaUsufrutto
        {
            get => _quotaUsufrutto;
            set => SetPropertyValue(nameof(QuotaUsufrutto), ref _quotaUsufrutto, value);
        }

        [DisplayName("QuotaNudaProprieta")]
        public decimal QuotaNudaProprieta
        {
            get => _quotaNudaProprieta;
            set => SetPropertyValue(nameof(QuotaNudaProprieta), ref _quotaNudaProprieta, value);
        }

        [DisplayName("QuotaUnica")]
        public decimal QuotaUnica
        {
            get => _quotaUnica;
            set => SetPropertyValue(nameof(QuotaUnica), ref _quotaUnica, value);
        }

        /// <summary>
        /// Backing fields for the persisted properties, written only through SetPropertyValue.
        /// </summary>
        private Gestioni.Intestatari.IntestatarioUnitaImmobiliare _intestatario;
        private decimal _quotaConduzione;
        private decimal _quotaNudaProprieta;
        private decimal _quotaProprieta;
        private decimal _quotaUnica;
        private decimal _quotaUsufrutto;
        private TabellaRiparto _tabellaRiparto;
    }
}
