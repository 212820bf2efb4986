/*
 * Persistent XPO entity recording one share of a ProspettoDetrazione assigned to an
 * IntestatarioUnitaImmobiliare. It holds a ceded contribution amount, a separate original value
 * for that amount, and a discount total. CessioneCredito is derived from the current contribution
 * amount, and the setters go through the inherited SetPropertyValue for change tracking.
 */
using System;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Model.DetrazioniFiscali
{
    [ValidatorAttribute(typeof(ProspettoDetrazioneRipartizioneValidator))]
    public class ProspettoDetrazioneRipartizione : TrackedEntity<Guid>
	{
		private ProspettoDetrazione _prospetto;
		private IntestatarioUnitaImmobiliare _intestatario;
		private decimal _contributoCessioneImporto;
		private decimal _contributoCessioneImportoOrigin;
		private decimal _totaleSconto;

		protected override void OnDeleting()
		{
			base.OnDeleting();
		}

        /// <summary>
        /// Read-only and recomputed on each read: true only when ContributoCessioneImporto is
        /// strictly positive, so zero or a negative amount gives false.
        /// </summary>
        public bool CessioneCredito
        {
            get
            {
                if (ContributoCessioneImporto > 0) return true; return false;
            }
        }

        public ProspettoDetrazioneRipartizione()
        {

        }

        public ProspettoDetrazioneRipartizione(Session session) : base(session) { }

        /// <summary>
        /// The association name must match the one declared on the ProspettoDetrazione side for XPO
        /// to link the two ends.
        /// </summary>
        [Association("ProspettoDetrazioneRipartizione-ProspettoDetrazione"), DisplayName("Prospetto")]
        public ProspettoDetrazione Prospetto
		{
			get { return _prospetto; }
			set { SetPropertyValue(nameof(Prospetto), ref _prospetto, value); }
		}
        
        [Association("ProspettoDetrazioneRipartizione-IntestatarioUnitaImmobiliare"), DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
		{
			get { return _intestatario; }
			set { SetPropertyValue(nameof(Intestatario), ref _intestatario, value); }
		}
        
        /// <summary>
        /// Nullable(false) makes the column non-null; an unset decimal is 0, so a new share reports
        /// CessioneCredito as false.
        /// </summary>
        [Nullable(false), DisplayName("ContributoCessioneImporto")]
        public decimal ContributoCessioneImporto
		{
			get { return _contributoCessioneImporto; }
			set { SetPropertyValue(nameof(ContributoCessioneImporto), ref _contributoCessioneImporto, value); }
		}
        
        /// <summary>
        /// Kept apart from ContributoCessioneImporto, and nothing in this class copies one into the
        /// other, so both must be set explicitly.
        /// </summary>
        [Nullable(false), DisplayName("ContributoCessioneImportoOrigin")]
        public decimal ContributoCessioneImportoOrigin
		{
			get { return _contributoCessioneImportoOrigin; }
			set { SetPropertyValue(nameof(ContributoCessioneImportoOrigin), ref _contributoCessioneImportoOrigin, value); }
		}
        
        [Nullable(false), DisplayName("TotaleSconto")]
        public decimal TotaleSconto
		{
			get { return _totaleSconto; }
			set { SetPropertyValue(nameof(TotaleSconto), ref _totaleSconto, value); }
		}
	}
}
