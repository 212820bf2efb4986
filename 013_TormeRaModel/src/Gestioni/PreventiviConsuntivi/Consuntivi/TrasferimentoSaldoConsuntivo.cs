/*
 * Persists one transfer of a final-account balance from an origin unit holder to a destination
 * unit holder. It stores the amount, balance type, notes, and flags for a ceased position and for
 * a takeover. Each reference sits on a named XPO association, and the setters go through
 * SetPropertyValue so that changes are tracked.
 */
using System;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    /// <summary>
    /// Has no rules, so the Validator attribute on the entity finds nothing to reject.
    /// </summary>
    public class TrasferimentoSaldoConsuntivoValidator : AbstractValidator<TrasferimentoSaldoConsuntivo>
	{
	    public TrasferimentoSaldoConsuntivoValidator() {}
	}

    [Validator(typeof(TrasferimentoSaldoConsuntivoValidator))]
    public class TrasferimentoSaldoConsuntivo : TrackedEntity<Guid>
    {
		public TrasferimentoSaldoConsuntivo() { }
		public TrasferimentoSaldoConsuntivo(Session session) : base(session) { }

		#region Models
		#endregion

		#region Properties
		private Consuntivo _consuntivo;
		/// <summary>
		/// Other end of the final account's transfer collection; setting this reference places the
		/// transfer into that collection.
		/// </summary>
		[Association("Consuntivo-TrasferimentoSaldoConsuntivo"),DisplayName("Consuntivo")]
		public Consuntivo Consuntivo
		{
			get { return _consuntivo; }
			set { SetPropertyValue("Consuntivo", ref _consuntivo, value); }
		}
		
		private bool _posizioneCessata;
		[DisplayName("PosizioneCessata")]
		public bool PosizioneCessata
		{
			get { return _posizioneCessata; }
			set { SetPropertyValue("PosizioneCessata", ref _posizioneCessata, value); }
		}

		private IntestatarioUnitaImmobiliare _intestatarioOrigine;

		/// <summary>
		/// The two holder references need distinct association names so each pairs with its own
		/// collection on IntestatarioUnitaImmobiliare. This one is for transfers going out to
		/// others.
		/// </summary>
		[Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoConsuntivo-VersoAltri"),DisplayName("IntestatarioOrigine")]
		public IntestatarioUnitaImmobiliare IntestatarioOrigine
		{
			get { return _intestatarioOrigine; }
			set { SetPropertyValue("IntestatarioOrigine", ref _intestatarioOrigine, value); }
		}
        
		private IntestatarioUnitaImmobiliare _intestatarioDestinazione;      
		/// <summary>
		/// Pairs with the holder's collection of transfers received from others.
		/// </summary>
		[Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoConsuntivo-DaAltri"),DisplayName("IntestatarioDestinazione")]
		public IntestatarioUnitaImmobiliare IntestatarioDestinazione
		{
			get { return _intestatarioDestinazione; }
			set { SetPropertyValue("IntestatarioDestinazione", ref _intestatarioDestinazione, value); }
		}

	    private decimal _importo;

		[DisplayName("Importo")]
	    public decimal Importo
	    {
	        get { return _importo; }
	        set { SetPropertyValue("Importo", ref _importo, value); }
	    }

		private TipoSaldo _tipoSaldo;
		[DisplayName("TipoSaldo")]
		public TipoSaldo TipoSaldo
		{
			get { return _tipoSaldo; }
			set { SetPropertyValue("TipoSaldo", ref _tipoSaldo, value); }
		}

		private string _note;
		/// <summary>
		/// Unlimited size stores Note in a column without XPO's default string length limit.
		/// </summary>
		[DisplayName("Note"),Size(SizeAttribute.Unlimited)]
		public string Note
		{
			get { return _note; }
			set { SetPropertyValue("Note", ref _note, value); }
		}

		
		private bool _daSubentro;
		[DisplayName("DaSubentro")]
		public bool DaSubentro
		{
			get { return _daSubentro; }
			set { SetPropertyValue("DaSubentro", ref _daSubentro, value); }
		}
		#endregion
    }
}
