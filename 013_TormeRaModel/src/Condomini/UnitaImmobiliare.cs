/*
 * Persists a property unit of a condominium as an XPO entity. Cadastral data, placement (body,
 * group, floor, internal number), deactivation and registry status are each written through
 * SetPropertyValue so the session tracks the change. Associations link the unit to its
 * condominium, body and classification and expose collections of holders, thousandths, deductions,
 * voting roles, safety conditions, registry rows, documents, interventions, claim subjects and
 * precompiled amounts. Computed properties build display codes from body, group and code, with
 * placeholders for missing parts. Deletion is refused while holders or interventions exist, and
 * documents are detached only once both checks pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Utils;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini.RegistroAnagrafe;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using TormeRa.Model.Condomini.Sinistri;

namespace TormeRa.Model.Condomini
{
    /// <summary>
    /// Validation rules for this entity come from UnitaImmobiliareValidator through the
    /// FluentValidation attribute.
    /// </summary>
    [Validator(typeof(UnitaImmobiliareValidator))]
    public class UnitaImmobiliare : ConvertedEntity<Guid>
    {
        public UnitaImmobiliare() { }
        /// <summary>
        /// XPO uses the Session overload to create and load persistent instances bound to a
        /// session.
        /// </summary>
        public UnitaImmobiliare(Session session) : base(session) { }

        private string _codice;
        private Condominio _condominio;
        private Corpo _corpo;
        private string _descrizione;
        /// <summary>
        /// The floor is a decimal, so values such as 0.5 are accepted.
        /// </summary>
        private decimal _piano;
        private string _gruppo;
        private string _codiceUnitaPrincipale;
        private string _mappale;
        private string _foglio;
        private string _particellaB;
        private string _subalterno;
        private string _interno;
        private string _matricolaContatore;
        private bool _disattivata;
        /// <summary>
        /// The flag and the date are set on their own; nothing here keeps them in step.
        /// </summary>
        private DateTime? _dataDisattivazione;
        private string _categoria;
        private decimal _renditaCatastale;
        private string _note;
        private StatoRegistroAnagrafeUnitaImmobiliare _registroAnagrafeStato;
        private DateTime? _registroAnagrafeDataRiferimento;
        private ClassificazioneUnita _classificazione;

        /// <summary>
        /// XPO pairs the two ends of a relation by the association name, so it must match the name
        /// used on the Condominio side.
        /// </summary>
        [Association("Condominio-UnitaImmobiliare")]
        [DisplayName("Condominio")]
        public Condominio Condominio
        {
            get => _condominio;
            // SetPropertyValue stores the value and raises the change notification XPO needs to
            // save it.
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }

        [Association("Corpo-UnitaImmobiliare")]
        [DisplayName("Corpo")]
        public Corpo Corpo
        {
            get => _corpo;
            set => SetPropertyValue(nameof(Corpo), ref _corpo, value);
        }

        /// <summary>
        /// Column lengths come from the FieldSizes constants, so database size and validation
        /// limits stay in one place.
        /// </summary>
        [Size(FieldSizes.Gruppo)]
        [System.ComponentModel.DisplayName("Gruppo")]
        public string Gruppo
        {
            get => _gruppo;
            set => SetPropertyValue(nameof(Gruppo), ref _gruppo, value);
        }

        [DisplayName("Piano")]
        public decimal Piano
        {
            get => _piano;
            set => SetPropertyValue(nameof(Piano), ref _piano, value);
        }

        [Size(FieldSizes.Codice)]
        [DisplayName("Codice")]
        public string Codice
        {
            get => _codice;
            set => SetPropertyValue(nameof(Codice), ref _codice, value);
        }

        [Size(FieldSizes.Codice)]
        public string CodiceUnitaPrincipale
        {
            get => _codiceUnitaPrincipale;
            set => SetPropertyValue(nameof(CodiceUnitaPrincipale), ref _codiceUnitaPrincipale, value);
        }

        [Size(FieldSizes.Descrizione)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }

        [Size(FieldSizes.Mappale)]
        [System.ComponentModel.DisplayName("Mappale")]
        public string Mappale
        {
            get => _mappale;
            set => SetPropertyValue(nameof(Mappale), ref _mappale, value);
        }

        [Size(FieldSizes.Foglio)]
        [System.ComponentModel.DisplayName("Foglio")]
        public string Foglio
        {
            get => _foglio;
            set => SetPropertyValue(nameof(Foglio), ref _foglio, value);
        }

        /// <summary>
        /// Unlike the other cadastral fields, this one is limited to 4 characters.
        /// </summary>
        [Size(4)]
        [DisplayName("ParticellaB")]
        public string ParticellaB
        {
            get => _particellaB;
            set => SetPropertyValue(nameof(ParticellaB), ref _particellaB, value);
        }

        [Size(FieldSizes.Subalterno)]
        [System.ComponentModel.DisplayName("Subalterno")]
        public string Subalterno
        {
            get => _subalterno;
            set => SetPropertyValue(nameof(Subalterno), ref _subalterno, value);
        }

        [Size(FieldSizes.Interno)]
        [System.ComponentModel.DisplayName("Interno")]
        public string Interno
        {
            get => _interno;
            set => SetPropertyValue(nameof(Interno), ref _interno, value);
        }

        [Size(100)]
        [System.ComponentModel.DisplayName("MatricolaContatore")]
        public string MatricolaContatore
        {
            get => _matricolaContatore;
            set => SetPropertyValue(nameof(MatricolaContatore), ref _matricolaContatore, value);
        }

        
        [System.ComponentModel.DisplayName("Disattivata")]
        public bool Disattivata
        {
            get => _disattivata;
            set => SetPropertyValue(nameof(Disattivata), ref _disattivata, value);
        }

        [System.ComponentModel.DisplayName("DataDisattivazione")]
        public DateTime? DataDisattivazione
        {
            get => _dataDisattivazione;
            set => SetPropertyValue(nameof(DataDisattivazione), ref _dataDisattivazione, value);
        }

        [Size(100)]
        public string Categoria
        {
            get => _categoria;
            set => SetPropertyValue(nameof(Categoria), ref _categoria, value);
        }

        public decimal RenditaCatastale
        {
            get => _renditaCatastale;
            set => SetPropertyValue(nameof(RenditaCatastale), ref _renditaCatastale, value);
        }

        /// <summary>
        /// An unlimited size makes XPO map the notes to a large text column instead of a sized
        /// string.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [System.ComponentModel.DisplayName("Note")]
        public string Note
        {
            get => _note;
            set => SetPropertyValue(nameof(Note), ref _note, value);
        }

        [System.ComponentModel.DisplayName("RegistroAnagrafeStato")]
        public StatoRegistroAnagrafeUnitaImmobiliare RegistroAnagrafeStato
        {
            get => _registroAnagrafeStato;
            set => SetPropertyValue(nameof(RegistroAnagrafeStato), ref _registroAnagrafeStato, value);
        }

        [System.ComponentModel.DisplayName("RegistroAnagrafeDataRiferimento")]
        public DateTime? RegistroAnagrafeDataRiferimento
        {
            get => _registroAnagrafeDataRiferimento;
            set => SetPropertyValue(nameof(RegistroAnagrafeDataRiferimento), ref _registroAnagrafeDataRiferimento, value);
        }

        [Association("ClassificazioneUnita-UnitaImmobiliare")]
        [DisplayName("Classificazione")]
        public ClassificazioneUnita Classificazione
        {
            get => _classificazione;
            set => SetPropertyValue(nameof(Classificazione), ref _classificazione, value);
        }
        
        /// <summary>
        /// Holders are tied to a management, and GetIntestatariGestione filters them by it.
        /// </summary>
        [Association("UnitaImmobiliare-IntestatarioUnitaImmobiliare")]
        public XPCollection<IntestatarioUnitaImmobiliare> Intestatari => GetCollection<IntestatarioUnitaImmobiliare>(nameof(Intestatari));

        /// <summary>
        /// As an aggregated collection, thousandth rows belong to the unit and are deleted together
        /// with it.
        /// </summary>
        [Association("UnitaImmobiliare-MillesimiUnita")]
        [Aggregated]
        [DoNotClone]
        [DeleteOnRemove]
        public XPCollection<MillesimiUnita> Millesimi => GetCollection<MillesimiUnita>(nameof(Millesimi));

        [Association("UnitaImmobiliare-ProspettoDetrazione")]
        public XPCollection<ProspettoDetrazione> DetrazioniFiscali => GetCollection<ProspettoDetrazione>(nameof(DetrazioniFiscali));

        /// <summary>
        /// Voting roles are aggregated as well, so they are also deleted with the unit.
        /// </summary>
        [Association("UnitaImmobiliare-RuoloVotazioneUnita")]
        [Aggregated]
        [DeleteOnRemove]
        public XPCollection<RuoloVotazioneUnita> RuoliVotazioneSoggetti => GetCollection<RuoloVotazioneUnita>(nameof(RuoliVotazioneSoggetti));

        [Association("UnitaImmobiliare-UnitaImmobiliareCondizioneSicurezza")]
        [DeleteOnRemove]
        public XPCollection<UnitaImmobiliareCondizioneSicurezza> CondizioniSicurezza => GetCollection<UnitaImmobiliareCondizioneSicurezza>(nameof(CondizioniSicurezza));

        [Association("UnitaImmobiliare-RegistroAnagrafeRigaManuale")]
        [DeleteOnRemove]
        public XPCollection<RegistroAnagrafeRigaManuale> RigheRegistroAnagrafeManuale => GetCollection<RegistroAnagrafeRigaManuale>(nameof(RigheRegistroAnagrafeManuale));

        [Association("UnitaImmobiliare-Documento")]
        public XPCollection<Documento> Documenti => GetCollection<Documento>(nameof(Documenti));

        [Association("UnitaImmobiliare-Intervento")]
        public XPCollection<Intervento> Interventi => GetCollection<Intervento>(nameof(Interventi));

        [Association("UnitaImmobiliare-SoggettoSinistro")]
        public XPCollection<SoggettoSinistro> SoggettiSinistro => GetCollection<SoggettoSinistro>(nameof(SoggettiSinistro));

        [Association("UnitaImmobiliare-ProspettoDetrazioneImportiCalcolatiPrecompilata")]
        public XPCollection<ProspettoDetrazioneImportiPrecompilata> ImportiPrecompilata => GetCollection<ProspettoDetrazioneImportiPrecompilata>(nameof(ImportiPrecompilata));
        

        /// <summary>
        /// These constants fix the maximum lengths of the string columns that use them in Size
        /// attributes.
        /// </summary>
        public sealed class FieldSizes
        {
            public const int Gruppo = 10;
            public const int Codice = 20;
            public const int Descrizione = 250;
            public const int Mappale = 100;
            public const int Foglio = 100;
            public const int Subalterno = 100;
            public const int Interno = 100;
        }

        /// <summary>
        /// The unit is shown by its description, which may be null.
        /// </summary>
        public override string ToString()
        {
            return Descrizione;
        }

        public IEnumerable<IntestatarioUnitaImmobiliare> GetIntestatariGestione(Gestione gestione)
        {
            // The filter compares management Ids, so a different instance of the same management
            // still matches; it runs lazily each time the result is enumerated.
            return Intestatari.Where(i => i.Gestione.Id == gestione.Id);
        }

        /// <summary>
        /// With CodiceEsteso "A\01", sheet "12", parcel "345", subunit "6" and interior "3", this
        /// gives "A\01 [Fog.12/Map.345/Sub.6/Int.3]"; missing parts are passed with "-" as the
        /// fallback.
        /// </summary>
        public string RiferimentoCompleto => $"{CodiceEsteso} [Fog.{StringUtils.FirstNotNullNotEmpty(Foglio, "-")}/Map.{StringUtils.FirstNotNullNotEmpty(Mappale, "-")}/Sub.{StringUtils.FirstNotNullNotEmpty(Subalterno, "-")}/Int.{StringUtils.FirstNotNullNotEmpty(Interno, "-")}]";

        /// <summary>
        /// A unit without a body sorts before every body in this order, but after every body in the
        /// print order below.
        /// </summary>
        public int OrdinamentoCorpo => Corpo == null ? int.MinValue : Corpo.Ordinamento;
        public int OrdinamentoCorpoStampa => Corpo == null ? int.MaxValue : Corpo.Ordinamento;

        /// <summary>
        /// Uses the plain Codice, not CodiceEsteso, and spaces instead of slashes between the
        /// parts.
        /// </summary>
        public string InforRegistroAnagrafe => $"{Codice} - Fog. {StringUtils.FirstNotNullNotEmpty(Foglio, "-")} Map. {StringUtils.FirstNotNullNotEmpty(Mappale, "-")} Sub. {StringUtils.FirstNotNullNotEmpty(Subalterno, "-")} Int. {StringUtils.FirstNotNullNotEmpty(Interno, "-")}";

        public string CodiceEsteso
        {
            get
            {
                var codice = string.Empty;
                if (Corpo != null)
                {
                    // A body without its own code still contributes the placeholder "CORPO"
                    // followed by a backslash.
                    codice += (Corpo.Codice ?? "CORPO") + "\\";
                }
                // A blank or whitespace-only group is skipped entirely, so no empty segment
                // appears.
                if (!string.IsNullOrWhiteSpace(Gruppo))
                {
                    codice += Gruppo + "\\";
                }
                // With body code "A", group "G1" and code "5" the result is "A\G1\5"; with no
                // body, no group and a null code it is just "COD".
                codice += (Codice ?? "COD");
                return codice;
            }
        }

        public override bool IsDeletable()
        {
            // These are the same two conditions that make OnDeleting throw, so callers can check
            // first instead of catching ModelException.
            return Intestatari.Count == 0 && Interventi.Count == 0;
        }

        protected override void OnDeleting()
        {
            base.OnDeleting();

            // Both checks run before the documents are detached, so a refused deletion leaves the
            // document links untouched.
            if (Intestatari.Count > 0)
                throw new ModelException(this, "Unita con intestatari");
            if (Interventi.Count > 0)
                throw new ModelException(this, "Unita con interventi collegati");

            // The documents collection is passed to RimuoviRelazione once both checks have passed.
            RimuoviRelazione(Documenti);
        }

        /// <summary>
        /// A unit without a classification counts as residential (Abitativo).
        /// </summary>
        public UtilizzoUnitaImmobiliare Utilizzo =>
            Classificazione == null ? UtilizzoUnitaImmobiliare.Abitativo : Classificazione.Utilizzo;
    }
}
