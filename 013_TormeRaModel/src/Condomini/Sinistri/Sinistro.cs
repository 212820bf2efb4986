/*
 * Stores an insurance claim with XPO. It links the claim to its building, insurance policy and
 * account, and holds its several reference numbers, dates, amounts and status. The people,
 * assessors and attachments belong to the claim and are deleted with it. Invoices and
 * interventions are only linked and are not deleted with it. The two methods read from this data
 * only: GetPerito picks an assessor by role, and GetCartellaEsportazione builds a relative folder
 * name from the building.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Model.Documenti;
using TormeRa.Model.Fatture;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Scadenzario.Interventi;

namespace TormeRa.Model.Condomini.Sinistri
{
    /// <summary>
    /// An insurance claim of a building: numbered per office and year (Numero/Protocollo), with
    /// the people involved, the assessors, invoices, interventions and attachments.
    /// </summary>
    public class Sinistro : ConvertedEntity<Guid>
    {
        public Sinistro() : base() { }
        public Sinistro(Session session) : base(session) { }

        private Condominio _condominio;
        [Association("Condominio-Sinistro")]
        public Condominio Condominio
        {
            get => _condominio;
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }

        private PolizzaAssicurativa _polizzaAssicurativa;
        [Association("PolizzaAssicurativa-Sinistro")]
        public PolizzaAssicurativa PolizzaAssicurativa
        {
            get => _polizzaAssicurativa;
            set => SetPropertyValue(nameof(PolizzaAssicurativa), ref _polizzaAssicurativa, value);
        }

        private Conto _conto;
        [Association("Conto-Sinistro")]
        public Conto Conto
        {
            get => _conto;
            set => SetPropertyValue(nameof(Conto), ref _conto, value);
        }

        private int _numero;
        /// <summary>
        /// Forms the claim's number together with Protocollo. No code in this class assigns or
        /// checks either value.
        /// </summary>
        public int Numero
        {
            get => _numero;
            set => SetPropertyValue(nameof(Numero), ref _numero, value);
        }

        private int _protocollo;
        /// <summary>Year of the numbering.</summary>
        public int Protocollo
        {
            get => _protocollo;
            set => SetPropertyValue(nameof(Protocollo), ref _protocollo, value);
        }

        private string _numeroSinistro;
        /// <summary>
        /// These identifiers are stored as free text of up to 100 characters each, with no format
        /// or uniqueness check here.
        /// </summary>
        [Size(100)]
        public string NumeroSinistro
        {
            get => _numeroSinistro;
            set => SetPropertyValue(nameof(NumeroSinistro), ref _numeroSinistro, value);
        }

        private string _codiceInternoSinistro;
        [Size(100)]
        public string CodiceInternoSinistro
        {
            get => _codiceInternoSinistro;
            set => SetPropertyValue(nameof(CodiceInternoSinistro), ref _codiceInternoSinistro, value);
        }

        private string _numeroSinistroCompagnia;
        [Size(100)]
        public string NumeroSinistroCompagnia
        {
            get => _numeroSinistroCompagnia;
            set => SetPropertyValue(nameof(NumeroSinistroCompagnia), ref _numeroSinistroCompagnia, value);
        }

        private string _numeroSinistroPerito;
        [Size(100)]
        public string NumeroSinistroPerito
        {
            get => _numeroSinistroPerito;
            set => SetPropertyValue(nameof(NumeroSinistroPerito), ref _numeroSinistroPerito, value);
        }

        private string _numeroSinistroPeritoParte;
        [Size(100)]
        public string NumeroSinistroPeritoParte
        {
            get => _numeroSinistroPeritoParte;
            set => SetPropertyValue(nameof(NumeroSinistroPeritoParte), ref _numeroSinistroPeritoParte, value);
        }

        private string _referenteInterno;
        [Size(200)]
        public string ReferenteInterno
        {
            get => _referenteInterno;
            set => SetPropertyValue(nameof(ReferenteInterno), ref _referenteInterno, value);
        }

        private string _descrizione;
        [Size(400)]
        public string Descrizione
        {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }

        private string _descrizioneSinistro;
        /// <summary>
        /// Unlimited size maps to a text column with no length limit.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string DescrizioneSinistro
        {
            get => _descrizioneSinistro;
            set => SetPropertyValue(nameof(DescrizioneSinistro), ref _descrizioneSinistro, value);
        }

        private string _note;
        [Size(SizeAttribute.Unlimited)]
        public string Note
        {
            get => _note;
            set => SetPropertyValue(nameof(Note), ref _note, value);
        }

        private DateTime _dataSinistro;
        /// <summary>
        /// This date is not nullable, so it holds DateTime.MinValue until it is set. On the two
        /// dates below, null means the date is not set.
        /// </summary>
        public DateTime DataSinistro
        {
            get => _dataSinistro;
            set => SetPropertyValue(nameof(DataSinistro), ref _dataSinistro, value);
        }

        private DateTime? _dataLiquidazione;
        public DateTime? DataLiquidazione
        {
            get => _dataLiquidazione;
            set => SetPropertyValue(nameof(DataLiquidazione), ref _dataLiquidazione, value);
        }

        private DateTime? _dataChiusuraSinistro;
        public DateTime? DataChiusuraSinistro
        {
            get => _dataChiusuraSinistro;
            set => SetPropertyValue(nameof(DataChiusuraSinistro), ref _dataChiusuraSinistro, value);
        }

        private decimal _importoPeriziato;
        /// <summary>
        /// Both amounts default to 0 and are stored as entered; nothing here relates them to the
        /// invoices.
        /// </summary>
        public decimal ImportoPeriziato
        {
            get => _importoPeriziato;
            set => SetPropertyValue(nameof(ImportoPeriziato), ref _importoPeriziato, value);
        }

        private decimal _importoLiquidato;
        public decimal ImportoLiquidato
        {
            get => _importoLiquidato;
            set => SetPropertyValue(nameof(ImportoLiquidato), ref _importoLiquidato, value);
        }

        /// <summary>
        /// New claims start as Aperto. The status is not tied to DataChiusuraSinistro, and setting
        /// one does not change the other.
        /// </summary>
        private StatoSinistro _statoSinistro = StatoSinistro.Aperto;
        public StatoSinistro StatoSinistro
        {
            get => _statoSinistro;
            set => SetPropertyValue(nameof(StatoSinistro), ref _statoSinistro, value);
        }

        /// <summary>
        /// New claims default to Condominiale.
        /// </summary>
        private TipoSinistro _tipoSinistro = TipoSinistro.Condominiale;
        public TipoSinistro TipoSinistro
        {
            get => _tipoSinistro;
            set => SetPropertyValue(nameof(TipoSinistro), ref _tipoSinistro, value);
        }

        private bool _bloccoPrescrizioneInviato;
        /// <summary>
        /// A stored flag only; nothing in this class sets or reads it.
        /// </summary>
        public bool BloccoPrescrizioneInviato
        {
            get => _bloccoPrescrizioneInviato;
            set => SetPropertyValue(nameof(BloccoPrescrizioneInviato), ref _bloccoPrescrizioneInviato, value);
        }

        /// <summary>
        /// Aggregated, so XPO deletes these rows when the claim is deleted; the same holds for
        /// assessors and attachments.
        /// </summary>
        [Association("Sinistro-SoggettoSinistro"), Aggregated]
        public XPCollection<SoggettoSinistro> SoggettiSinistro => GetCollection<SoggettoSinistro>(nameof(SoggettiSinistro));

        [Association("Sinistro-PeritoSinistro"), Aggregated]
        public XPCollection<PeritoSinistro> PeritiSinistro => GetCollection<PeritoSinistro>(nameof(PeritiSinistro));

        [Association("Sinistro-AllegatoSinistro"), Aggregated]
        public XPCollection<AllegatoSinistro> Allegati => GetCollection<AllegatoSinistro>(nameof(Allegati));

        /// <summary>
        /// Not aggregated, so invoices and interventions are not deleted along with the claim.
        /// </summary>
        [Association("Sinistro-Fattura")]
        public XPCollection<Fattura> Fatture => GetCollection<Fattura>(nameof(Fatture));

        [Association("Sinistro-Intervento")]
        public XPCollection<Intervento> Interventi => GetCollection<Intervento>(nameof(Interventi));

        /// <summary>The assessor with the given role, or null.</summary>
        public PeritoSinistro GetPerito(RuoloPeritoSinistro ruolo)
        {
            // Returns the first match in collection order. If two assessors share the role, only
            // the first is returned, and null comes back when none has it.
            return PeritiSinistro.FirstOrDefault(x => x.RuoloPeritoSinistro == ruolo);
        }

        /// <summary>Export folder, one subfolder per building, like the building's other files.</summary>
        public string GetCartellaEsportazione()
        {
            // A building named "Alfa" gives "Sinistro\Alfa", and a claim with no building gives
            // "Sinistro". The separator is a backslash.
            return Condominio == null ? "Sinistro" : @"Sinistro\" + Condominio.Denominazione;
        }
    }
}
