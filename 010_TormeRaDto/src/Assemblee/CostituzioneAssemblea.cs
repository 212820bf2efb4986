/*
 * Works out whether an assembly is validly constituted for one resolution type, using a list of
 * roll-call rows. AggiornaStato computes four figures: convened count, convened millesimi, present
 * count and present millesimi. Each figure is filtered by the Tipo property, so Tipo must be set
 * before the call. It then stores the display strings and the status through the inherited
 * SetProperty. Every helper catches any exception and returns zero, which leads to "NON
 * COSTITUITA".
 */
using TormeRa.Model.Assemblee;
using TormeRa.Model.Gestioni;
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq.Extensions;
using TormeRa.Common;
using Newtonsoft.Json;

namespace TormeRa.Dto.Assemblee
{
	public class CostituzioneAssemblea : Observable
	{
		private string _presenti;
		private string _millesimi;
		private string _stato;

		// not observable
		public TipoDelibera Tipo { get; set; }

		public string Presenti
		{
			get { return _presenti; }
			set { SetProperty(ref _presenti, value); }
		}

		public string Millesimi
		{
			get { return _millesimi; }
			set { SetProperty(ref _millesimi, value); }
		}

		public string Stato
		{
			get { return _stato; }
			set { SetProperty(ref _stato, value); }
		}

		public void AggiornaStato(List<RigaAppello> righeAppello, TipoSvolgimento svolgimento)
		{
			// With no units enabled for Tipo, or an unlisted Tipo, all four figures are zero.
			var convocatiTotali = ConvocatiTotali(righeAppello);
			var millesimiConvocati = MillesimiConvocati(righeAppello);
			var convocatiPresenti = ConvocatiPresenti(righeAppello);
			var millesimiPresenti = MillesimiPresenti(righeAppello);

			Presenti = $"{convocatiPresenti}/{convocatiTotali}";
			// Both sides are shown with four decimals, e.g. "423.5000/1000.0000".
			Millesimi = $"{millesimiPresenti:0.0000}/{millesimiConvocati:0.0000}";

			// The threshold is 2/3 for the first convocation and 1/3 otherwise. Both the headcount
			// ratio and the millesimi ratio must reach it: 7 of 10 present (0.7) with 400/1000
			// millesimi (0.4) fails the first convocation but passes the second.
			var soglia = svolgimento == TipoSvolgimento.PrimaConvocazione ? 2.0m / 3.0m : 1.0m / 3.0m;

			// The zero checks stop a division by zero; an empty convocation is reported as not
			// constituted.
			if((decimal) convocatiTotali != 0.0m &&
												millesimiConvocati != 0.0m &&
												(decimal) convocatiPresenti / (decimal) convocatiTotali >= soglia &&
												millesimiPresenti / millesimiConvocati >= soglia)
			{
				Stato = "COSTITUITA";
			}
			else
			{
				Stato = "NON COSTITUITA";
			}
		}

		/// <summary>
		/// Sums Millesimi of unit rows enabled for Tipo, counting each Unita.Id once (the first row
		/// seen wins), so a unit listed under two subjects adds its millesimi only once.
		/// </summary>
		public decimal MillesimiConvocati(List<RigaAppello> arg)
		{
			try
			{
				if (Tipo == TipoDelibera.Ordinaria)
					return (arg.SelectMany(x => x.Unita).Where(u => u.DelibereOrdinarie)
						.DistinctBy(y => y.Unita.Id)).Sum(x => x.Millesimi);

				if (Tipo == TipoDelibera.Straordinaria)
					return (arg.SelectMany(x => x.Unita).Where(u => u.DelibereStraordinarie)
						.DistinctBy(y => y.Unita.Id)).Sum(x => x.Millesimi);

				if (Tipo == TipoDelibera.Conduzione)
					return (arg.SelectMany(x => x.Unita).Where(u => u.DelibereConduzione)
						.DistinctBy(y => y.Unita.Id)).Sum(x => x.Millesimi);

				return 0m;
			}
			catch
			{
				return 0m;
			}
		}

		private int ConvocatiTotali(List<RigaAppello> arg)
		{
			try
			{
				// Groups unit rows by unit id and role type, and keys each group by a JSON array
				// of its subjects' ids in row order.
				var lR = arg.ToList().SelectMany(x => x.Unita).GroupBy(
					xRigaUnita => new { id = xRigaUnita.Unita.Id, tp = xRigaUnita.TipoRuolo }).Select(
						x => new { ids = x.Key, righeAppelloUnita = x.ToList(), str = JsonConvert.SerializeObject(x.ToList().Select(y => y.RigaAppello.Soggetto.Id.ToString())) }
					).ToList().ToList();

				switch (Tipo)
				{
					case TipoDelibera.Ordinaria:
						lR = lR.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereOrdinarie)).ToList();
						break;
					case TipoDelibera.Straordinaria:
						lR = lR.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereStraordinarie)).ToList();
						break;
					case TipoDelibera.Conduzione:
						lR = lR.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereConduzione)).ToList();
						break;
					default:
						// An unhandled Tipo empties the list so the count is zero.
						lR.Clear();
						break;
				}

				// Groups with an identical subject-id string count as one convened party: two
				// units both held by subjects 3 then 8 count once.
				return lR.DistinctBy(xRigaUnita => xRigaUnita.str).ToList().Count();

			}
			catch
			{
				return 0;
			}
		}

		private int ConvocatiPresenti(List<RigaAppello> arg)
		{
			try
			{
				var lR = arg.ToList().SelectMany(x => x.Unita).GroupBy(
						xRigaUnita => new { id = xRigaUnita.Unita.Id, tp = xRigaUnita.TipoRuolo }).Select(
							x => new { ids = x.Key, righeAppelloUnita = x.ToList(),str= JsonConvert.SerializeObject(x.ToList().Select(y => y.RigaAppello.Soggetto.Id.ToString()))}
						).ToList().ToList();

				switch (Tipo)
				{
					case TipoDelibera.Ordinaria:
						// A group counts as present only if one of its rows is enabled for Tipo
						// and its roll-call row is not Assente; the key string still includes
						// absent subjects.
						lR = lR.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereOrdinarie && !rau.RigaAppello.Assente)).ToList();
						break;
					case TipoDelibera.Straordinaria:
						lR = lR.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereStraordinarie && !rau.RigaAppello.Assente)).ToList();
						break;
					case TipoDelibera.Conduzione:
						lR = lR.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereConduzione && !rau.RigaAppello.Assente)).ToList();
						break;
					default:
						lR.Clear();
						break;
				}

				return lR.DistinctBy(xRigaUnita => xRigaUnita.str).ToList().Count();
			}
			catch
			{
				return 0;
			}
		}

		private decimal MillesimiPresenti(List<RigaAppello> arg)
		{
			try
			{
				// Absent roll-call rows are dropped before flattening, so a unit counts if any
				// present row carries it, still deduplicated by unit id.
				if (Tipo == TipoDelibera.Ordinaria)
					return (arg.Where(x => !x.Assente)
						.SelectMany(x => x.Unita)
						.Where(u => u.DelibereOrdinarie)
						.DistinctBy(y => y.Unita.Id)).Sum(x => x.Millesimi);

				if (Tipo == TipoDelibera.Straordinaria)
					return (arg.Where(x => !x.Assente)
						.SelectMany(x => x.Unita).Where(u => u.DelibereStraordinarie)
						.DistinctBy(y => y.Unita.Id)).Sum(x => x.Millesimi);

				if (Tipo == TipoDelibera.Conduzione)
					return (arg.Where(x => !x.Assente)
						.SelectMany(x => x.Unita)
						.Where(u => u.DelibereConduzione)
						.DistinctBy(y => y.Unita.Id)).Sum(x => x.Millesimi);

				return 0m;
			}
			catch
			{
				return 0m;
			}
		}
	}
}
