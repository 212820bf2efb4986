/*
 * Links a presence record to one property unit and stores that unit's shares, a TipoRuolo, a
 * decimal Ruolo and six flags covering kinds of resolution and voting rights. It pairs with
 * PresenzaSoggetto.Unita through the "PresenzaSoggetto-RuoloVotazioneUnita" association. The
 * AssembleaVotazioneVoto constructor hands each of these records to the caller's predicate, which
 * can test the flags.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Model.Gestioni;
using System;
using TormeRa.Model.Condomini;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Assemblee {
	/// <summary>
	/// This validator registers no rules, so FluentValidation accepts every record.
	/// </summary>
	public class RuoloVotazioneUnitaValidator : AbstractValidator<RuoloVotazioneUnita> {
		public RuoloVotazioneUnitaValidator() {
		}
	}

	[ValidatorAttribute(typeof(RuoloVotazioneUnitaValidator))]
	public class RuoloVotazioneUnita : ConvertedEntity<System.Guid> {
	public RuoloVotazioneUnita() : base() { }
	public RuoloVotazioneUnita(Session session) : base(session) { }
	/// <summary>
	/// Presenza is the back-reference for PresenzaSoggetto.Unita. Setting it adds the record to
	/// that presence's collection.
	/// </summary>
	PresenzaSoggetto _presenza;
	[Association("PresenzaSoggetto-RuoloVotazioneUnita"),DevExpress.Xpo.DisplayName("Presenza")]
	public PresenzaSoggetto Presenza {
		get { return _presenza; }
		set { SetPropertyValue("Presenza", ref _presenza, value); }
	}
	UnitaImmobiliare _unita;
	[Association("UnitaImmobiliare-RuoloVotazioneUnita"),DevExpress.Xpo.DisplayName("Unita")]
	public UnitaImmobiliare Unita {
		get { return _unita; }
		set { SetPropertyValue("Unita", ref _unita, value); }
	}
	/// <summary>
	/// The AssembleaVotazioneVoto constructor does not read this value. It takes each unit's shares
	/// from the vote's TabellaVotazione instead.
	/// </summary>
	decimal _millesimi;
	[System.ComponentModel.DisplayName("Millesimi")]
	public decimal Millesimi {
		get { return _millesimi; }
		set { SetPropertyValue("Millesimi", ref _millesimi, value); }
	}
	RuoloIntestatario _tipoRuolo;
	[System.ComponentModel.DisplayName("TipoRuolo")]
	public RuoloIntestatario TipoRuolo {
		get { return _tipoRuolo; }
		set { SetPropertyValue("TipoRuolo", ref _tipoRuolo, value); }
	}
	/// <summary>
	/// Ruolo is a decimal, separate from the TipoRuolo enum above.
	/// </summary>
	decimal _ruolo;
	[System.ComponentModel.DisplayName("Ruolo")]
	public decimal Ruolo {
		get { return _ruolo; }
		set { SetPropertyValue("Ruolo", ref _ruolo, value); }
	}
	/// <summary>
	/// These six booleans all default to false and are stored independently. No setter enforces a
	/// link between a Delibere flag and its matching DirittoVoto flag.
	/// </summary>
	bool _delibereOrdinarie;
	[System.ComponentModel.DisplayName("DelibereOrdinarie")]
	public bool DelibereOrdinarie {
		get { return _delibereOrdinarie; }
		set { SetPropertyValue("DelibereOrdinarie", ref _delibereOrdinarie, value); }
	}
	bool _delibereStraordinarie;
	[System.ComponentModel.DisplayName("DelibereStraordinarie")]
	public bool DelibereStraordinarie {
		get { return _delibereStraordinarie; }
		set { SetPropertyValue("DelibereStraordinarie", ref _delibereStraordinarie, value); }
	}
	bool _delibereConduzione;
	[System.ComponentModel.DisplayName("DelibereConduzione")]
	public bool DelibereConduzione {
		get { return _delibereConduzione; }
		set { SetPropertyValue("DelibereConduzione", ref _delibereConduzione, value); }
	}
	bool _dirittoVotoOrdinarie;
	[System.ComponentModel.DisplayName("DirittoVotoOrdinarie")]
	public bool DirittoVotoOrdinarie {
		get { return _dirittoVotoOrdinarie; }
		set { SetPropertyValue("DirittoVotoOrdinarie", ref _dirittoVotoOrdinarie, value); }
	}
	bool _dirittoVotoStraordinarie;
	[System.ComponentModel.DisplayName("DirittoVotoStraordinarie")]
	public bool DirittoVotoStraordinarie {
		get { return _dirittoVotoStraordinarie; }
		set { SetPropertyValue("DirittoVotoStraordinarie", ref _dirittoVotoStraordinarie, value); }
	}
	bool _dirittoVotoConduzione;
	[System.ComponentModel.DisplayName("DirittoVotoConduzione")]
	public bool DirittoVotoConduzione {
		get { return _dirittoVotoConduzione; }
		set { SetPropertyValue("DirittoVotoConduzione", ref _dirittoVotoConduzione, value); }
	}
	}
}
