/*
 * Keeps one persistent counter for each pair of Categoria and Sezione and hands out the next
 * integer from it. GeneratoreSequenza.GeneraNuovoCodice finds or creates the Sequenza row,
 * increments UltimoNumeroGenerato and commits before it returns, so the number it returns is
 * already stored.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using MoreLinq;
using TormeRa.Model.Movimenti;
using DevExpress.Data.Filtering;
using FluentValidation;
using FluentValidation.Attributes;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Sequenze
{
	public class SequenzaValidator : AbstractValidator<Sequenza>
	{
		public SequenzaValidator()
		{
		}
	}

	[Validator(typeof(SequenzaValidator))]
	public class Sequenza : ConvertedEntity<Guid>
	{
		public Sequenza() { }
		public Sequenza(Session session) : base(session) { }

		#region Proprietà persistenti
		private CategoriaSequenza _categoria;
		[DisplayName("Categoria")]
		public CategoriaSequenza Categoria
		{
			get { return _categoria; }
			set { SetPropertyValue(nameof(Categoria), ref _categoria, value); }
		}

		private string _sezione;
		[Size(10)]
		[DisplayName("Sezione")]
		public string Sezione
		{
			get { return _sezione; }
			set { SetPropertyValue(nameof(Sezione), ref _sezione, value); }
		}

		private int _ultimoNumeroGenerato;
		[DisplayName("UltimoNumeroGenerato")]
		public int UltimoNumeroGenerato
		{
			get { return _ultimoNumeroGenerato; }
			set { SetPropertyValue(nameof(UltimoNumeroGenerato), ref _ultimoNumeroGenerato, value); }
		}

		#endregion

		/// <summary>
		/// XPO calls AfterConstruction for newly created objects and not for ones loaded from
		/// storage, so a fresh counter starts at 0 and the first generated code is 1.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();
			UltimoNumeroGenerato = 0;
		}
	}

	public static class GeneratoreSequenza
	{
		public static int GeneraNuovoCodice(UnitOfWork uow, CategoriaSequenza categoria, string sezione)
		{
			// A pair that has no row yet is created here. For example, the first call for a new
			// Categoria and Sezione creates the row at 0, increments it to 1 and returns 1; the
			// next call finds that row and returns 2.
			var sequenza = uow.Query<Sequenza>().Where(s => s.Categoria == categoria && s.Sezione == sezione).FirstOrDefault();
			if (sequenza == null)
			{
				sequenza = new Sequenza(uow)
				{
					Categoria = categoria,
					Sezione = sezione,
				};
			}

			sequenza.UltimoNumeroGenerato++;
			// CommitChanges persists every pending change in this unit of work, not only the
			// counter, so any other uncommitted objects the caller has in the same uow are
			// committed here too.
			uow.CommitChanges();

			return sequenza.UltimoNumeroGenerato;
		}
	}
}
