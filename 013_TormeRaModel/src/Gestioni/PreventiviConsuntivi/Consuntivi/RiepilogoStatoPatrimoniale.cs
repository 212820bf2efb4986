/*
 * Defines a summary line attached to a StatoPatrimoniale. Each line carries its own position,
 * description, Gestione text and Dare and Avere amounts. Nothing here computes the amounts: they
 * are stored as set. New lines start with Stampa set to true, like funds.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    public class RiepilogoStatoPatrimonialeValidator : AbstractValidator<RiepilogoStatoPatrimoniale>
    {
        public RiepilogoStatoPatrimonialeValidator() { }
    }
    [Validator(typeof(RiepilogoStatoPatrimonialeValidator))]
    public class RiepilogoStatoPatrimoniale : TrackedEntity<Guid>
    {
        #region Private fields
        private StatoPatrimoniale _statoPatrimoniale;
        private int _ordinamento;
        private string _descrizione;
        private string _gestione;
        private decimal _dare;
        private decimal _avere;
        private bool _stampa;
        #endregion
        public RiepilogoStatoPatrimoniale() { }
        public RiepilogoStatoPatrimoniale(Session session) : base(session) { }

        /// <summary>
        /// The association name pairs this reference with a collection on StatoPatrimoniale, so
        /// each line belongs to one balance sheet.
        /// </summary>
        [Association("StatoPatrimoniale-RiepilogoStatoPatrimoniale")]
        [DisplayName("StatoPatrimoniale")]
        public StatoPatrimoniale StatoPatrimoniale
        {
            get { return _statoPatrimoniale; }
            set { SetPropertyValue<StatoPatrimoniale>(nameof(StatoPatrimoniale), ref _statoPatrimoniale, value); }
        }

        [DisplayName("Ordinamento")]
        public int Ordinamento
        {
            get { return _ordinamento; }
            set { SetPropertyValue(nameof(Ordinamento), ref _ordinamento, value); }
        }

        /// <summary>
        /// Size(400) sets the column length for Descrizione; Gestione below uses the same limit.
        /// </summary>
        [Size(400)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        [Size(400)]
        [DisplayName("Gestione")]
        public string Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
        }

        /// <summary>
        /// Plain stored amounts, with no check tying Dare to Avere.
        /// </summary>
        [DisplayName("Dare")]
        public decimal Dare
        {
            get { return _dare; }
            set { SetPropertyValue(nameof(Dare), ref _dare, value); }
        }

        [DisplayName("Avere")]
        public decimal Avere
        {
            get { return _avere; }
            set { SetPropertyValue(nameof(Avere), ref _avere, value); }
        }

        [DisplayName("Stampa")]
        public bool Stampa
        {
            get { return _stampa; }
            set { SetPropertyValue(nameof(Stampa), ref _stampa, value); }
        }

        /// <summary>
        /// Runs only when a line is first created, so loaded lines keep their stored Stampa value.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Stampa = true;
        }

    }
}
