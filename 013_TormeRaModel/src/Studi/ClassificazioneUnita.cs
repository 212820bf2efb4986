using TormeRa.Common.Interfaces;
using System;
using DevExpress.Xpo;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using DevExpress.Data.Filtering;
using TormeRa.Core;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Condomini;
using TormeRa.Common;

namespace TormeRa.Model.Studi
{
    public class ClassificazioneUnitaValidator : AbstractValidator<ClassificazioneUnita>
    {
        /// <summary>
        /// No rules are defined, so every ClassificazioneUnita passes validation.
        /// </summary>
        public ClassificazioneUnitaValidator() { }

    }

    /// <summary>
    /// Classificazione fornita in dotazione con il programma, di default le classificazioni sono definite secondo lo <see cref="MappingDestinazioneUso">schema di conversione</see> del programma PREGEO
    /// </summary>
    [Validator(typeof(ClassificazioneUnitaValidator))]
    public class ClassificazioneUnita :
        TrackedEntity<System.Guid>,
        ILookupItem,
        IConsolidableItem
    {
        /// <summary>
        /// The class derives from TrackedEntity, not ConvertedEntity like the other entities here,
        /// and implements IConsolidableItem for the consolidation step.
        /// </summary>
        string _tipologia;
        bool _pertinenza;
        string _mappaturaStudiSettore;
        /// <summary>
        /// Enum value, saved as a number. Renumbering UtilizzoUnitaImmobiliare changes the meaning
        /// of stored rows.
        /// </summary>
        UtilizzoUnitaImmobiliare _utilizzo;
        string _exStudio;

        public ClassificazioneUnita()
            : base()
        {
        }

        public ClassificazioneUnita(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Descrizione testuale della tipologia immobiliare all'interno delle unità immobiliari e dei corpi
        /// </summary>
        [DisplayName("Tipologia")]
        [Size(100)]
        public string Tipologia
        {
            get
            {
                return _tipologia;
            }
            set
            {
                base.SetPropertyValue<string>("Tipologia", ref _tipologia, value);
            }
        }
        /// <summary>
        /// Indica se la tipologia si riferisce ad un'unità "secondaria", una pertinenza e quindi considerata immobilie di tipo ausiliario
        /// </summary>
        [DisplayName("Pertinenza")]
        public bool Pertinenza
        {
            get
            {
                return _pertinenza;
            }
            set
            {
                base.SetPropertyValue<bool>("Pertinenza", ref _pertinenza, value);
            }
        }
        /// <summary>
        /// Mappatura per lo studio di settore (Studi di Settore) dell'unità immobiliare di questa tipologia
        /// </summary>
        [DisplayName("MappaturaStudiSettore")]
        [Size(100)]
        public string MappaturaStudiSettore
        {
            get
            {
                return _mappaturaStudiSettore;
            }
            set
            {
                base.SetPropertyValue<string>("MappaturaStudiSettore", ref _mappaturaStudiSettore, value);
            }
        }
        /// <summary>
        /// Riporta l'utilizzo generico dell'unità immobiliare per calcoli di superficie, ad esempio "vano principale" comprensivo degli accessori, oppure "accessorio diretto" di un unità principale, ad esempio pertinenze o terrazze
        /// </summary>
        [DisplayName("Utilizzo")]
        public UtilizzoUnitaImmobiliare Utilizzo
        {
            get
            {
                return _utilizzo;
            }
            set
            {
                // Utilizzo is separate from Pertinenza; nothing here keeps the two consistent.
                base.SetPropertyValue<UtilizzoUnitaImmobiliare>("Utilizzo", ref _utilizzo, value);
            }
        }
        /// <summary>
        /// Valore utilizzato in fase di consolidamento dello studio per la creazione della nuova <see cref="Studi.DestinazioneUso">DestinazioneUso</see>
        /// </summary>
        [DisplayName("ExStudio")]
        [Size(200)]
        public string ExStudio
        {
            get
            {
                return _exStudio;
            }
            set
            {
                base.SetPropertyValue<string>("ExStudio", ref _exStudio, value);
            }
        }
        /// <summary>
        /// Lista delle unità immobiliari associabili con questa classificazione: <see cref="UnitaImmobiliare">Unità Immobiliare</see>
        /// </summary>
        [Association("ClassificazioneUnita-UnitaImmobiliare")]
        public XPCollection<UnitaImmobiliare> Unita
        {
            get
            {
                return GetCollection<UnitaImmobiliare>("Unita");
            }
        }

        /// <summary>
        /// Lista dei Corpi (ovvero le unità immobiliari che non sono esplicitamente parte di un complesso) associabili con questa clsssificazione: <see cref="Corpo">Corpo</see>
        /// </summary>
        [Association("ClassificazioneUnita-Corpo")]
        public XPCollection<Corpo> Corpi
        {
            get
            {
                return GetCollection<Corpo>("Corpi");
            }
        }

        /// <summary>
        /// Numero di unità che usa questa classificazione
        /// </summary>
        public int NumeroUnita
        {
            // Count loads the whole Unita collection, so this is not a cheap query. It counts only
            // units; Corpi are not included.
            get
            {
                return Unita.Count;
            }
        }

        public string DescrizioneLookup
        {
            get
            {
                // Pertinenza marks the text so two entries with the same Tipologia can be told
                // apart. "Box" becomes "Box (pertinenza)".
                if (Pertinenza)
                {
                    return string.Format("{0} (pertinenza)", Tipologia);
                }
                else
                {
                    return Tipologia;
                }
            }
        }

        public string DescrizioneConsolidamento
        {
            get
            {
                // Shows both the type and the ExStudio value used during consolidation. Tipologia
                // "Negozio" with ExStudio "C1" gives "Negozio (Ex Studio = C1)"; a null part
                // prints as empty.
                return $"{Tipologia} (Ex Studio = {ExStudio})";
            }
        }

        /// <summary>
        /// Rilascia le unità e i corpi collegati a questa classificazione
        /// </summary>
        protected override void OnDeleting()
        {
            // Unlike Amministratore, this runs base.OnDeleting first and then releases the links.
            // The classification can be deleted while units and bodies still use it; those objects
            // are not deleted.
            base.OnDeleting();

            // Unita and Corpi are only detached here; neither list blocks the delete.
            RimuoviRelazione(Unita);
            RimuoviRelazione(Corpi);
        }

        /// <summary>
        /// Returns Tipologia without the pertinenza mark, unlike DescrizioneLookup, so the two
        /// texts can differ for the same object.
        /// </summary>
        public override string ToString()
        {
            return Tipologia;
        }
    }
}
