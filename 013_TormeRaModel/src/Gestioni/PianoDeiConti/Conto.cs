/*
 * Models an account in the chart of accounts as an XPO persistent object. It belongs to a Mastro
 * and carries a numeric Codice, a description and behaviour flags. It owns link rows to Corpo and
 * Raggruppamento records (ContoCorpo, ContoRaggruppamento), whose Quota values say how its
 * expenses are split. Display properties build codes and labels from the Mastro code, the account
 * code and those links. OnDeleting refuses deletion while non-zero preventivo or consuntivo
 * allocations, expense distributions or custom suddivisioni still point at the account.
 * ContoValidator checks the required fields and, only when SuddivisioneSpeseRaggruppamenti is set,
 * uses PercentualiCorrette to require that all link quotas add up to exactly 100.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Subentri;
using TormeRa.Model.Spese;
using TormeRa.Model.Spese.AutomatismiSuddivisione;
using DevExpress.Xpo;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Validators;

namespace TormeRa.Model.Gestioni.PianoDeiConti
{
    /// <summary>
    /// Binds ContoValidator to Conto, so FluentValidation's attribute-based validator factory
    /// resolves the rules defined at the bottom of this file.
    /// </summary>
    [Validator(typeof(ContoValidator))]
    public class Conto : ConvertedEntity<Guid>, IExternalReference
    {
        #region Private Fields

        /// <summary>
        /// Backing fields for the persistent properties. Each is assigned only through
        /// SetPropertyValue, so XPO records the change and raises property-change notification.
        /// </summary>
        private bool _addebitoSolleciti;
        private int _codice;
        private string _descrizione;
        private bool _dettaglioSpese;
        private bool _interessiPassivi;
        private Mastro _mastro;
        private bool _suddivisioneSpeseRaggruppamenti;
        private bool _escludiStampaFornitore;
        private Guid _externalId;
        private bool _webEnabled;

        #endregion

        #region Constructors

        public Conto()
        {
        }

        /// <summary>
        /// Ties the object to an XPO Session, which loads, saves and deletes it.
        /// </summary>
        public Conto(Session session)
            : base(session)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The association name must equal the one on Mastro's collection end for XPO to pair both
        /// sides. ContoValidator rejects a null Mastro.
        /// </summary>
        [Association("Mastro-Conto")]
        [DisplayName("Mastro")]
        public Mastro Mastro
        {
            get { return _mastro; }
            set { SetPropertyValue("Mastro", ref _mastro, value); }
        }

        /// <summary>
        /// Formatted with three digits in IntestazioneGriglie, CodiceEsteso and
        /// DescrizioneLookupEstesa. ContoValidator rejects 0.
        /// </summary>
        [DisplayName("Codice")]
        public int Codice
        {
            get { return _codice; }
            set { SetPropertyValue("Codice", ref _codice, value); }
        }

        /// <summary>
        /// The column width of 250 matches the upper bound of ContoValidator's Length(3, 250) rule.
        /// </summary>
        [Size(250)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        [DisplayName("InteressiPassivi")]
        public bool InteressiPassivi
        {
            get { return _interessiPassivi; }
            set { SetPropertyValue("InteressiPassivi", ref _interessiPassivi, value); }
        }

        [DisplayName("AddebitoSolleciti")]
        public bool AddebitoSolleciti
        {
            get { return _addebitoSolleciti; }
            set { SetPropertyValue("AddebitoSolleciti", ref _addebitoSolleciti, value); }
        }

        [DisplayName("DettaglioSpese")]
        public bool DettaglioSpese
        {
            get { return _dettaglioSpese; }
            set { SetPropertyValue("DettaglioSpese", ref _dettaglioSpese, value); }
        }

        [DisplayName("EscludiStampaFornitore")]
        public bool EscludiStampaFornitore
        {
            get { return _escludiStampaFornitore; }
            set { SetPropertyValue("EscludiStampaFornitore", ref _escludiStampaFornitore, value); }
        }

        /// <summary>
        /// When true, ContoValidator runs PercentualiCorrette, so the Corpi and Raggruppamenti
        /// quotas together must total 100.
        /// </summary>
        [DisplayName("SuddivisioneSpeseRaggruppamenti")]
        public bool SuddivisioneSpeseRaggruppamenti
        {
            get { return _suddivisioneSpeseRaggruppamenti; }
            set { SetPropertyValue("SuddivisioneSpeseRaggruppamenti", ref _suddivisioneSpeseRaggruppamenti, value); }
        }

        [DisplayName("ExternalId")]
        public Guid ExternalId
        {
            get { return _externalId; }
            set { SetPropertyValue("ExternalId", ref _externalId, value); }
        }

        [System.ComponentModel.DisplayName("WebEnabled")]
        public bool WebEnabled
        {
            get { return _webEnabled; }
            set { SetPropertyValue("WebEnabled", ref _webEnabled, value); }
        }

        /// <summary>
        /// Not aggregated, and OnDeleting does not inspect it.
        /// </summary>
        [Association("Conto-Sinistro")]
        public XPCollection<Sinistro> Sinistri
        {
            get { return GetCollection<Sinistro>("Sinistri"); }
        }

        #region Associations

        /// <summary>
        /// Aggregated makes XPO treat these link rows as parts of the account, saved and deleted
        /// with it. Their Quota feeds PercentualiCorrette, and their count drives
        /// MultiRaggruppamento.
        /// </summary>
        [Aggregated, Association("Conto-ContoRaggruppamento"), DeleteOnRemove]
        public XPCollection<ContoRaggruppamento> Raggruppamenti
        {
            get { return GetCollection<ContoRaggruppamento>("Raggruppamenti"); }
        }

        [Aggregated, Association("Conto-ContoCorpo"), DeleteOnRemove]
        public XPCollection<ContoCorpo> Corpi
        {
            get { return GetCollection<ContoCorpo>("Corpi"); }
        }

        /// <summary>
        /// OnDeleting looks inside each voce's Ripartizioni and blocks deletion if any Importo is
        /// non-zero. VociConsuntivi below is checked the same way.
        /// </summary>
        [Aggregated, Association("Conto-ContoPreventivo"), DeleteOnRemove]
        public XPCollection<ContoPreventivo> VociPreventivi
        {
            get { return GetCollection<ContoPreventivo>("VociPreventivi"); }
        }

        [Aggregated, Association("Conto-ContoConsuntivo"), DeleteOnRemove]
        public XPCollection<ContoConsuntivo> VociConsuntivi
        {
            get { return GetCollection<ContoConsuntivo>("VociConsuntivi"); }
        }

        [Aggregated, Association("Conto-ContoAnnoDetrazione"), DeleteOnRemove]
        public XPCollection<ContoAnnoDetrazione> VociDetrazioni
        {
            get { return GetCollection<ContoAnnoDetrazione>("VociDetrazioni"); }
        }

        /// <summary>
        /// This collection and RipartizioniSpesaGestione are not aggregated. A single element in
        /// either one makes OnDeleting throw.
        /// </summary>
        [Association("Conto-SuddivisioneImportiIntestatarioPercentuale")]
        public XPCollection<SuddivisioneImportiIntestatarioPercentuale> SuddivisioniIntestatari
        {
            get { return GetCollection<SuddivisioneImportiIntestatarioPercentuale>("SuddivisioniIntestatari"); }
        }

        [Association("Conto-RipartizioneSpesaGestione")]
        public XPCollection<RipartizioneSpesaGestione> RipartizioniSpesaGestione
        {
            get { return GetCollection<RipartizioneSpesaGestione>("RipartizioniSpesaGestione"); }
        }

        /// <summary>
        /// Aggregated but without DeleteOnRemove. OnDeleting hands it to RimuoviRelazione once
        /// every guard has passed.
        /// </summary>
        [Aggregated, Association("Conto-RipartizioneAutomatismo")]
        public XPCollection<RipartizioneAutomatismo> RipartizioniAutomatismi
        {
            get { return GetCollection<RipartizioneAutomatismo>("RipartizioniAutomatismi"); }
        }

        [Aggregated, Association("Conto-SuddivisioneImportiIntestatarioSubentro")]
        public XPCollection<SuddivisioneImportiIntestatarioSubentro> SuddivisioniIntestatariSubentro
        {
            get { return GetCollection<SuddivisioneImportiIntestatarioSubentro>("SuddivisioniIntestatariSubentro"); }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// The guards run in order after the base call, and the first match throws ModelException
        /// with its own message. A voce whose ripartizioni are all 0 does not block, but any row in
        /// RipartizioniSpesaGestione or SuddivisioniIntestatari does, whatever its content.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();

            if (VociPreventivi.Any(x => x.Ripartizioni.Any(r => r.Importo != 0)))
            {
                throw new ModelException(this, "Conto ripartizioni preventivo collegate");
            }

            if (VociConsuntivi.Any(x => x.Ripartizioni.Any(r => r.Importo != 0)))
            {
                throw new ModelException(this, "Conto ripartizioni consuntivo collegate");
            }

            if (RipartizioniSpesaGestione.Count > 0)
            {
                throw new ModelException(this, "Conto con spese collegate");
            }

            if (SuddivisioniIntestatari.Count > 0)
            {
                throw new ModelException(this, "Conto con suddivisioni personalizzate collegate");
            }
            // Reached only when no guard threw, so a rejected delete leaves the automation links
            // untouched.
            RimuoviRelazione(RipartizioniAutomatismi);
        }

        public string IntestazioneGriglie
        {
            // Column header for grids: Codice 7 with Descrizione "Pulizie" gives "007", a newline,
            // then "Pulizie".
            get { return string.Format("{0:000}\n{1}", Codice, Descrizione); }
        }

        public bool MultiRaggruppamento
        {
            // Counts both kinds of link together, so one Corpo plus one Raggruppamento (1 + 1 = 2)
            // already counts as multiple.
            get { return Corpi.Count + Raggruppamenti.Count > 1; }
        }

        public string DescrizioneLookupEstesa
        {
            get
            {
                // Uses 999 when Mastro is null and appends the grouping label in brackets only
                // when a link exists. For example, a numeric Mastro code 3, Codice 12, Descrizione
                // "Luce" and a single Corpo "Scala A" give "03/012 Luce [Scala A]".
                return string.Format("{0:00}/{1:000} {2}{3}", Mastro != null ? Mastro.Codice : 999, Codice,
                                     Descrizione,
                                     HasRaggruppamenti() ? " [" + DescrizioneRaggruppamento + "]" : "");
            }
        }

        public string CodiceEsteso
        {
            // Mastro must be set here, since unlike DescrizioneLookupEstesa there is no 999
            // fallback.
            get { return string.Format("{0:00}/{1:000}", Mastro.Codice, Codice); }
        }


        public string DescrizioneRaggruppamento
        {
            get
            {
                // More than one link yields the fixed label. Otherwise Corpi is checked before
                // Raggruppamenti, and the description of the first link is returned, or "" when
                // there are none.
                if (MultiRaggruppamento)
                {
                    return "ragg. mult.";
                }

                try
                {
                    if (Corpi.Count > 0)
                    {
                        return Corpi[0].Corpo.Descrizione;
                    }

                    if (Raggruppamenti.Count > 0)
                    {
                        return Raggruppamenti[0].Raggruppamento.Descrizione;
                    }

                    return "";
                }
                catch
                {
                    // Any exception while reading the single link, such as one whose Corpo or
                    // Raggruppamento is null, becomes "<errore>" instead of propagating.
                    return "<errore>";
                }
            }
        }


        /// <summary>
        /// Returns the Corpo entries first, then the Raggruppamento entries, in collection order,
        /// tagging each with Tipo so the Id can be told apart. Unlike DescrizioneRaggruppamento, a
        /// link with a null target throws here.
        /// </summary>
        public List<RaggruppamentoUtilizzato> GetRaggruppamentiUsati()
        {
            var result = new List<RaggruppamentoUtilizzato>();

            if (Corpi.Count > 0)
            {
                result.AddRange(
                    from ContoCorpo contoCorpo in Corpi
                    select
                        new RaggruppamentoUtilizzato
                        {
                            Tipo = TipoRaggruppamentoPianoDeiConti.Corpo,
                            Descrizione = contoCorpo.Corpo.Descrizione,
                            Id = contoCorpo.Corpo.Id
                        });
            }

            if (Raggruppamenti.Count > 0)
            {
                result.AddRange(
                    from ContoRaggruppamento contoRaggruppamento in Raggruppamenti
                    select
                        new RaggruppamentoUtilizzato
                        {
                            Tipo = TipoRaggruppamentoPianoDeiConti.Raggruppamento,
                            Descrizione = contoRaggruppamento.Raggruppamento.Descrizione,
                            Id = contoRaggruppamento.Raggruppamento.Id
                        });
            }

            return result;
        }

        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the database, so
        /// new accounts start with DettaglioSpese and WebEnabled on.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            DettaglioSpese = true;
            WebEnabled = true;
        }

        #endregion


        /// <summary>
        /// True when there is at least one link of either kind. DescrizioneLookupEstesa uses it to
        /// decide whether to append the bracketed label.
        /// </summary>
        public bool HasRaggruppamenti()
        {
            return Raggruppamenti.Count > 0 || Corpi.Count > 0;
        }
    }

    /// <summary>
    /// Flat result row of GetRaggruppamentiUsati. Tipo says whether Id belongs to a Corpo or to a
    /// Raggruppamento.
    /// </summary>
    public class RaggruppamentoUtilizzato
    {
        public TipoRaggruppamentoPianoDeiConti Tipo { get; set; }

        public Guid Id { get; set; }

        public string Descrizione { get; set; }
    }


    internal class PercentualiCorrette : PropertyValidator
    {
        public PercentualiCorrette()
            : base("Il totale delle percentuali per la suddivisione delle spese deve essere 100")
        {
        }

        /// <summary>
        /// The rule targets the whole object (RuleFor(x =&gt; x)), so PropertyValue is the Conto
        /// itself. Decimal quotas must sum to exactly 100: 40 + 60 passes, 33.33 × 3 = 99.99 fails,
        /// and an account with no links (sum 0) fails.
        /// </summary>
        protected override bool IsValid(PropertyValidatorContext context)
        {
            var conto = (Conto)context.PropertyValue;
            return conto.Corpi.Sum(contoCorpo => contoCorpo.Quota) +
                   conto.Raggruppamenti.Sum(contoRagg => contoRagg.Quota ) == 100;
        }
    }

    public class ContoValidator : AbstractValidator<Conto>
    {
        #region Constructors

        public ContoValidator()
        {
            // Codice is an int, so NotEmpty rejects its default value of 0.
            RuleFor(x => x.Mastro).NotNull();
            RuleFor(x => x.Codice).NotEmpty();
            RuleFor(x => x.Descrizione).Length(3, 250);

            // The percentage rule is skipped unless SuddivisioneSpeseRaggruppamenti is true, and
            // its failures are reported under the name "Percentuali Suddivisione".
            RuleFor(x => x)
                .SetValidator(new PercentualiCorrette()).When(x => x.SuddivisioneSpeseRaggruppamenti)
                .WithName("Percentuali Suddivisione");
        }

        #endregion
    }
}
