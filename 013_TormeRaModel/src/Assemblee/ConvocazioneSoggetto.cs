/*
 * Records one person's summons to an assembly: whether they were actually convened, the share
 * totals attributed to them, the time they left, and a short code. It links to the assembly and
 * the person through XPO associations. Its validator is empty, and all the values are set from
 * outside. Nothing here computes or cross-checks them.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Numerics;

namespace TormeRa.Model.Assemblee
{
    /// <summary>
    /// This validator registers no rules, so FluentValidation accepts any ConvocazioneSoggetto.
    /// </summary>
    public class ConvocazioneSoggettoValidator : AbstractValidator<ConvocazioneSoggetto>
    {
        public ConvocazioneSoggettoValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(ConvocazioneSoggettoValidator))]
    public class ConvocazioneSoggetto: Entity<Guid>
    {
        private Assemblea _assemblea;
        [DisplayName("Assemblea")]
        [Association("Assemblea-ConvocazioneSoggetto")]
        public Assemblea Assemblea
        {
            get
            {
                return this._assemblea;
            }
            set
            {
                SetPropertyValue<Assemblea>("Assemblea", ref this._assemblea, value);
            }
        }

        /// <summary>
        /// The association name "Soggetto-ConvocazioneSoggetto" must match the collection on
        /// Soggetto for XPO to pair the two ends.
        /// </summary>
        private Soggetto _soggetto;
        /// <summary>
        /// il soggetto associato alla convocazione.
        /// </summary>
        [DisplayName("Soggetto")]
        [Association("Soggetto-ConvocazioneSoggetto")]
        public Soggetto Soggetto
        {
            get
            {
                return this._soggetto;
            }
            set
            {
                SetPropertyValue<Soggetto>("Soggetto", ref this._soggetto, value);
            }
        }
        /// <summary>
        /// Millesimi, MillesimiConduzione and MillesimiProprieta are stored independently. No
        /// setter derives one from the others or checks that they add up.
        /// </summary>
        private decimal _millesimi;
        /// <summary>
        /// Millesimi assembleari posseduti.
        /// </summary>
        [DisplayName("Millesimi")]
        public decimal Millesimi
        {
            get
            {
                return this._millesimi;
            }
            set
            {
                SetPropertyValue("Millesimi", ref this._millesimi, value);
            }
        }

        private decimal _millesimiConduzione;
        /// <summary>
        /// Millesimi assembleari dell'unità in conduzione.
        /// </summary>
        [System.ComponentModel.DisplayName("MillesimiConduzione")]
        public decimal MillesimiConduzione
        {
            get
            {
                return this._millesimiConduzione;
            }
            set
            {
                SetPropertyValue("MillesimiConduzione", ref this._millesimiConduzione, value);
            }
        }
        private decimal _millesimiProprieta;
        /// <summary>
        /// Millesimi assembleari dell'unità in proprietà.
        /// </summary>
        [System.ComponentModel.DisplayName("MillesimiProprieta")]
        public decimal MillesimiProprieta
        {
            get
            {
                return this._millesimiProprieta;
            }
            set
            {
                SetPropertyValue("MillesimiProprieta", ref this._millesimiProprieta, value);
            }
        }

        /// <summary>
        /// Convocato is false on new objects, so a row exists for a person even when they are not
        /// convened, until the flag is set.
        /// </summary>
        private bool _convocato;
        /// <summary>
        /// Indica se il soggetto viene effettivamente convocato (in base a quanto richiesto in fase di convocazione).
        /// </summary>
        [DisplayName("Convocato")]
        public bool Convocato
        {
            get
            {
                return this._convocato;
            }
            set
            {
                SetPropertyValue("Convocato", ref this._convocato, value);
            }
        }

        /// <summary>
        /// DataUscita is nullable, and no code here compares it with the assembly's times.
        /// </summary>
        private DateTime? _dataUscita;
        /// <summary>
        /// Data ed ora dopo le quali il soggetto ha abbandonato l'assemblea.
        /// </summary>
        [DisplayName("DataUscita")]
        public DateTime? DataUscita
        {
            get
            {
                return this._dataUscita;
            }
            set
            {
                SetPropertyValue("DataUscita", ref this._dataUscita, value);
            }
        }

        /// <summary>
        /// Size(5) limits the stored column to 5 characters. Unlike the other properties, this one
        /// has no DisplayName.
        /// </summary>
        private string _codiceConvocazione;
        [Size(5)]
        public string CodiceConvocazione
        {
            get
            {
                return this._codiceConvocazione;
            }
            set
            {
                SetPropertyValue("CodiceConvocazione", ref this._codiceConvocazione, value);
            }
        }

        /// <summary>
        /// Use the Session overload for objects that XPO persists. The parameterless one creates an
        /// object without a session.
        /// </summary>
        public ConvocazioneSoggetto()
            : base()
        {
        }
        public ConvocazioneSoggetto(Session session) : base(session)
        {
        }
    }
}
