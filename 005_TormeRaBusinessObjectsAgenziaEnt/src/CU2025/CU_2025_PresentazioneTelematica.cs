using System;
using YAXLib;
using ReactiveUI;
using TormeRa.Core;
using TormeRa.Common;

using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2025
{
	/// <summary>
	/// Contiene i dati dell’Intermediario.
	/// </summary>
	[Validator(typeof(CU_2025_PresentazioneTelematicaValidator))]
	public class CU_2025_PresentazioneTelematica: BusinessObject
	{
		private string _codiceFiscaleIntermediario;
		private int _impegno;
		private DateTime _dataImpegno;
		private string _firmaIntermediario;

		/// <summary>
		/// CODICE FISCALE INTERMEDIARIO (attributo <CodiceFiscaleIntermediario> dell’elemento
		/// <PresentazioneTelematica>)
		/// </summary>
		[YAXSerializableField()]
		public string CodiceFiscaleIntermediario
		{
		    get { return _codiceFiscaleIntermediario; }
		    set { this.RaiseAndSetIfChanged(ref _codiceFiscaleIntermediario, value); }
		}

		/// <summary>
		/// IMPEGNO (attributo <Impegno> dell’elemento <PresentazioneTelematica>)
		/// </summary>
		[YAXSerializableField()]
		public int Impegno
		{
		    get { return _impegno; }
		    // Impegno is an int, so an unset value serializes as 0 rather than being omitted.
		    set { this.RaiseAndSetIfChanged(ref _impegno, value); }
		}

		/// <summary>
		/// DATA IMPEGNO (attributo <DataImpegno> dell’elemento <PresentazioneTelematica>)
		/// </summary>
		[YAXSerializableField()]
		[YAXFormat("o")]
		public DateTime DataImpegno
		{
		    get { return _dataImpegno; }
		    set { this.RaiseAndSetIfChanged(ref _dataImpegno, value); }
		}

		/// <summary>
		/// FIRMA INTERMEDIARIO (attributo <FirmaIntermediario> dell’elemento <PresentazioneTelematica>)
		/// </summary>
		[YAXSerializableField()]
		public string FirmaIntermediario
		{
		    get { return _firmaIntermediario; }
		    set { this.RaiseAndSetIfChanged(ref _firmaIntermediario, value); }
		}

		/// <summary>
		/// The type carries a validator attribute naming CU_2025_PresentazioneTelematicaValidator,
		/// so validation of intermediary data goes through that class rather than through rules
		/// defined here.
		/// </summary>
		public CU_2025_PresentazioneTelematica() : base()
		{
		}
	}
}
