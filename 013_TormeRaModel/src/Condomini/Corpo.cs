/*
 * Defines Corpo, a building body of a condominio persisted through XPO, together with its
 * validator. A Corpo holds a code, a description, ordering values, a group and cadastral data. It
 * is linked through associations to units, accounts, claim subjects, representatives, assembly
 * votes and interventions. It supplies the lookup texts required by ILookupItem. When a Corpo is
 * deleted, its units are detached rather than deleted, while accounts and interventions are
 * aggregated and go with it.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TormeRa.Model.Assemblee;

namespace TormeRa.Model.Condomini
{
    /// <summary>
    /// The attribute on Corpo binds this validator to the entity. NotEmpty rejects null, empty and
    /// whitespace-only strings for both the code and the description.
    /// </summary>
    public class CorpoValidator : AbstractValidator<Corpo>
    {
        public CorpoValidator()
        {
            RuleFor(x => x.Codice).NotEmpty();
            RuleFor(x => x.Descrizione).NotEmpty();
        }
    }

    /// <summary>
    /// Entità che rappresenta un Corpo immobiliare legato a un condominio
    /// </summary>
    [Validator(typeof(CorpoValidator))]
    public class Corpo : ConvertedEntity<Guid>, ILookupItem
    {
        #region Sizes
        /// <summary>
        /// These constants feed the Size attributes below, so they set the maximum stored length of
        /// each string column.
        /// </summary>
        public sealed class FieldSizes
        {
            public const int Codice = 20;
            public const int Descrizione = 100;
            public const int Gruppo = 50;
            public const int Foglio = 100;
            public const int Mappale = 100;
        }
        #endregion

        /// <summary>
        /// Units are matched by Id rather than by reference, so a separate instance of the same
        /// unit still counts as present.
        /// </summary>
        public bool UnitaPresente(UnitaImmobiliare unita)
        {
            return UnitaImmobiliari.Any(u => u.Id == unita.Id);
        }

        /// <summary>
        /// Reading Count goes through the association collection, which loads the related units.
        /// </summary>
        public int NumeroUnita
        {
            get
            {
                return UnitaImmobiliari.Count;
            }
        }

        /// <summary>
        /// Returns only Descrizione, so a Corpo without a description prints as null.
        /// </summary>
        public override string ToString()
        {
            return Descrizione;
        }

        #region LookupItem Implementation
        public string DescrizioneLookup
        {
            // For example, Codice "A" and Descrizione "Scala A" produce "[A] Scala A".
            get { return string.Format("[{0}] {1}", Codice, Descrizione); }
        }

        public string DescrizioneLookupEstesa
        {
            get
            {
                // The group is appended only when it has visible text; for example, "[A] Scala A
                // (Nord)". A blank Gruppo falls back to the plain lookup text.
                if (!string.IsNullOrWhiteSpace(Gruppo))
                {
                    return string.Format("[{0}] {1} ({2})", Codice, Descrizione, Gruppo);
                }

                return DescrizioneLookup;
            }
        }
        #endregion

        public Corpo() { }

        public Corpo(Session session) : base(session) { }

        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, not for objects loaded from
        /// the database, so the default group order of 1 applies only to new Corpo records.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Default
            OrdinamentoGruppo = 1;
        }

        ///<summary>
        ///Il condominio a cui fa riferimento questo elemento
        ///</summary>
        [Association("Condominio-Corpo"), DevExpress.Xpo.DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            // Setting the reference through SetPropertyValue lets XPO track the change, and the
            // association keeps Condominio's collection of Corpi in step.
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        ///<summary>
        ///Codice immobile del corpo
        ///</summary>
        [DevExpress.Xpo.DisplayName("Codice"), Size(FieldSizes.Codice)]
        public string Codice
        {
            get { return _codice; }
            set { SetPropertyValue("Codice", ref _codice, value); }
        }

        ///<summary>
        ///Descrizione del corpo
        ///</summary>
        [DevExpress.Xpo.DisplayName("Descrizione"), Size(FieldSizes.Descrizione)]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        ///<summary>
        ///Ordinamento all'interno del Gruppo (se specificato)
        ///</summary>
        [DevExpress.Xpo.DisplayName("Ordinamento")]
        public int Ordinamento
        {
            get { return _ordinamento; }
            set { SetPropertyValue("Ordinamento", ref _ordinamento, value); }
        }

        ///<summary>
        ///Ordinamento del gruppo. Valore utilizzato per ordinare il Corpo in relazione al Gruppo a cui appartiene
        ///</summary>
        [System.ComponentModel.DisplayName("OrdinamentoGruppo")]
        public int OrdinamentoGruppo
        {
            get { return _ordinamentoGruppo; }
            set { SetPropertyValue("OrdinamentoGruppo", ref _ordinamentoGruppo, value); }
        }

        ///<summary>
        ///Gruppo a cui appartiene il corpo.
        ///</summary>
        [System.ComponentModel.DisplayName("Gruppo"), Size(FieldSizes.Gruppo)]
        public string Gruppo
        {
            get { return _gruppo; }
            set { SetPropertyValue("Gruppo", ref _gruppo, value); }
        }

        ///<summary>
        ///Dati catastali - foglio
        ///</summary>
        [System.ComponentModel.DisplayName("Foglio"), Size(FieldSizes.Foglio)]
        public string Foglio
        {
            get { return _foglio; }
            set { SetPropertyValue("Foglio", ref _foglio, value); }
        }

        ///<summary>
        ///Dati catastali - mappale
        ///</summary>
        [System.ComponentModel.DisplayName("Mappale"), Size(FieldSizes.Mappale)]
        public string Mappale
        {
            get { return _mappale; }
            set { SetPropertyValue("Mappale", ref _mappale, value); }
        }

        ///<summary>
        ///Il tipo di classificazione a cui appartiene questo corpo
        ///</summary>
        [Association("ClassificazioneUnita-Corpo"), DevExpress.Xpo.DisplayName("Classificazione")]
        public ClassificazioneUnita Classificazione
        {
            get { return _classificazione; }
            set { SetPropertyValue("Classificazione", ref _classificazione, value); }
        }


        ///<summary>
        ///Unità immobiliari del corpo
        ///</summary>
        [Association("Corpo-UnitaImmobiliare")]
        public XPCollection<UnitaImmobiliare> UnitaImmobiliari
        {
            // The collection is bound to the UnitaImmobiliare side of the same association, so
            // adding a unit here sets that unit's reference to this Corpo.
            get { return GetCollection<UnitaImmobiliare>("UnitaImmobiliari"); }
        }

        ///<summary>
        ///Conti a cui appartiene il corpo
        ///</summary>
        [Association("Corpo-ContoCorpo"), Aggregated, DeleteOnRemove]
        public XPCollection<ContoCorpo> Conti
        {
            // Aggregated makes these ContoCorpo items part of the Corpo, so they are deleted with
            // it; DeleteOnRemove also deletes an item as soon as it is removed from this
            // collection.
            get
            {
                return GetCollection<ContoCorpo>("Conti");
            }
        }

        ///<summary>
        ///Soggetti del corpo coinvolti in sinistri
        ///</summary>
        [Association("Corpo-SoggettoSinistro")]
        public XPCollection<SoggettoSinistro> SoggettiSinistro
        {
            get { return GetCollection<SoggettoSinistro>("SoggettiSinistro"); }
        }

        /// <summary>
        /// I consiglieri che rappresentano il corpo attualmente all'interno del Condominio
        /// </summary>
        [Association("Consigliere-Corpi")]
        public XPCollection<ConsigliereCondominio> Rappresentanti
        {
            get { return GetCollection<ConsigliereCondominio>("Rappresentanti"); }
        }

        /// <summary>
        /// This association is not aggregated, so the vote records are not removed together with
        /// the Corpo.
        /// </summary>
        [Association("Corpo-AssembleaVotazioneCorpo")]
        public XPCollection<AssembleaVotazioneCorpo> AssembleeVotazioni
        {
            get { return GetCollection<AssembleaVotazioneCorpo>("AssembleeVotazioni"); }
        }

        /// <summary>
        /// Like Conti, interventions are aggregated and deleted on removal, so they do not outlive
        /// the Corpo.
        /// </summary>
        [Association("Corpo-InterventoCorpo"), Aggregated, DeleteOnRemove]
        public XPCollection<InterventoCorpo> Interventi
        {
            get { return GetCollection<InterventoCorpo>("Interventi"); }
        }

        /// <summary>
        /// Computed and not stored. It joins the Soggetto.Denominazione of each representative with
        /// ", "; for example, "Alfa" and "Beta" give "Alfa, Beta". An empty collection yields "-".
        /// </summary>
        [NonPersistent]
        public string ElencoRappresentanti
        {
            get
            {
                if (Rappresentanti?.Count != 0)
                {
                    return string.Join(", ", Rappresentanti.Select(x => x.Soggetto.Denominazione).ToList());
                }
                return "-";
            }
        }

        protected override void OnDeleting()
        {
            base.OnDeleting();

            // Each removal shrinks the collection, so the loop always takes index 0 until nothing
            // is left; a foreach would fail because the collection is modified while it is being
            // enumerated. Removing a unit from the association clears its Corpo reference, and
            // because this collection is not DeleteOnRemove, the units themselves are kept.
            while (UnitaImmobiliari.Count > 0)
            {
                UnitaImmobiliari.Remove(UnitaImmobiliari[0]);
            }
        }

        #region private fields
        //PROPERTIES
        private string _codice;
        /// <summary>
        /// These backing fields are written only through SetPropertyValue, so that XPO records each
        /// change.
        /// </summary>
        private Condominio _condominio;
        private string _descrizione;
        private int _ordinamento;
        private int _ordinamentoGruppo;
        private string _gruppo;
        private string _foglio;
        private string _mappale;
        private ClassificazioneUnita _classificazione;
        #endregion

    }
}
