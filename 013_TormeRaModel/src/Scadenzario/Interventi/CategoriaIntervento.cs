/*
 * Persists an intervention category with day counts per priority level, a default priority and
 * visibility flags, and links it to its operators and interventions. New objects get their day
 * counts in AfterConstruction, while loaded ones keep their stored values. Every setter goes
 * through SetPropertyValue so XPO tracks the change. Deletion is blocked in OnDeleting while any
 * intervention still points to the category. The operator links are aggregated and belong to the
 * category.
 */
using TormeRa.Common.Interfaces;
using TormeRa.Model.Documenti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using DevExpress.Data.Filtering;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Scadenzario.Interventi
{
    public class CategoriaInterventoValidator : AbstractValidator<CategoriaIntervento>
    {
        public CategoriaInterventoValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(CategoriaInterventoValidator))]
    public class CategoriaIntervento : ConvertedEntity<Guid> ,IConsolidableItem
    {
        string _descrizione;
        int _icona;
        int _giorniScadenzaNessuna;
        int _giorniScadenzaBassa;
        int _giorniScadenzaNormale;
        int _giorniScadenzaAlta;
        int _giorniScadenzaUrgente;
        PrioritaScadenzario _prioritaPredefinita;

        bool _nonVisibileCondomini;
        bool? _visibileSoggetti;

        string _exStudio;

        public CategoriaIntervento() 
            : base() 
        {
        }
        public CategoriaIntervento(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// XPO calls AfterConstruction only for objects created in code, not for ones loaded from
        /// the database. These defaults therefore apply to new categories only: 365, 120, 10, 7 and
        /// 1 days for Nessuna, Bassa, Normale, Alta and Urgente.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            GiorniScadenzaNessuna = 365;
            GiorniScadenzaBassa = 120;
            GiorniScadenzaNormale = 10;
            GiorniScadenzaAlta = 7;
            GiorniScadenzaUrgente = 1;

            NonVisibileCondomini = false;
        }

        [Size(50)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        [DisplayName("Icona")]
        public int Icona
        {
            get { return _icona; }
            set { SetPropertyValue("Icona", ref _icona, value); }
        }

        [DisplayName("PrioritaPredefinita")]
        public PrioritaScadenzario PrioritaPredefinita
        {
            get { return _prioritaPredefinita; }
            set { SetPropertyValue("PrioritaPredefinita", ref _prioritaPredefinita, value); }
        }

        public int GiorniScadenzaNessuna
        {
            get { return _giorniScadenzaNessuna; }
            set { SetPropertyValue("GiorniScadenzaNessuna", ref _giorniScadenzaNessuna, value); }
        }
        public int GiorniScadenzaBassa
        {
            get { return _giorniScadenzaBassa; }
            set { SetPropertyValue("GiorniScadenzaBassa", ref _giorniScadenzaBassa, value); }
        }
        public int GiorniScadenzaNormale
        {
            get { return _giorniScadenzaNormale; }
            set { SetPropertyValue("GiorniScadenzaNormale", ref _giorniScadenzaNormale, value); }
        }
        public int GiorniScadenzaAlta
        {
            get { return _giorniScadenzaAlta; }
            set { SetPropertyValue("GiorniScadenzaAlta", ref _giorniScadenzaAlta, value); }
        }
        public int GiorniScadenzaUrgente
        {
            get { return _giorniScadenzaUrgente; }
            set { SetPropertyValue("GiorniScadenzaUrgente", ref _giorniScadenzaUrgente, value); }
        }
        public bool NonVisibileCondomini
        {
            get { return _nonVisibileCondomini; }
            set { SetPropertyValue("NonVisibileCondomini", ref _nonVisibileCondomini, value); }
        }
        /// <summary>
        /// The getter replaces a null field with true by writing the field directly, bypassing
        /// SetPropertyValue. A read therefore never returns null and raises no change notification,
        /// and a null assigned through the setter is stored but reads back as true.
        /// </summary>
        public bool? VisibileSoggetti
        {
            get
            {
                if (!_visibileSoggetti.HasValue)
                {
                    _visibileSoggetti = true;
                }

                return _visibileSoggetti;
            }
            set { SetPropertyValue("VisibileSoggetti", ref _visibileSoggetti, value); }
        }

        [Size(200)]
        [DisplayName("ExStudio")]
        public string ExStudio
        {
            get { return _exStudio; }
            set { SetPropertyValue("ExStudio", ref _exStudio, value); }
        }

        /// <summary>
        /// Aggregated makes XPO treat the operator links as part of this category, so they are
        /// saved and deleted with it. Interventi has no such attribute.
        /// </summary>
        [Aggregated]
        [Association("CategoriaIntervento-OperatoreCategoria")]
        public XPCollection<OperatoreCategoria> Operatori
        {
            get { return GetCollection<OperatoreCategoria>("Operatori"); }
        }

        [DoNotClone]
        [Association("CategoriaIntervento-Intervento")]
        public XPCollection<Intervento> Interventi
        {
            get { return GetCollection<Intervento>("Interventi"); }
        }

        #region IConsolidableItem
        /// <summary>
        /// Label used when consolidating items: Descrizione "Caldaia" with ExStudio "A" yields
        /// "Caldaia (Ex Studio = A)". A null ExStudio leaves the text after the equals sign empty.
        /// </summary>
        public string DescrizioneConsolidamento =>
            $"{Descrizione} (Ex Studio = {ExStudio})";
        #endregion

        /// <summary>
        /// Base handling runs first. The delete is then aborted with a ModelException if the
        /// association holds one or more interventions, and an empty collection lets deletion
        /// proceed with the aggregated operator links.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();

            if (Interventi.Count > 0)
            {
                throw new ModelException(this, "Categoria con interventi collegati");
            }
        }
    }

}
