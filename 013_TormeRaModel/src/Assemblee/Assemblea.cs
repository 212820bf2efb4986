/*
 * Enums describing a meeting (origin, state, attendance, vote, meeting and resolution type,
 * required majority, which call) and the persistent Assemblea entity, which belongs to a
 * management period and reads shares from a table. Each setter goes through XPO's SetPropertyValue
 * so changes are tracked for saving. The six child collections are owned by the meeting.
 * GetUnitaConvocate builds on GetIntestatariConvocati: stored account-holder ids are resolved
 * through the session, missing ones dropped and duplicates removed, and the holders' units are
 * then collected once each.
 */
using System;
using System.ComponentModel;
using TormeRa.Model.Audit;
using TormeRa.Model.Condomini;
using TormeRa.Common;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo.Metadata;
using MoreLinq;
using TormeRa.Common.Enums;
using TormeRa.Model.Gestioni.Rate;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Model.Assemblee {
    /// <summary>
    /// No explicit values, so APP is zero and the default.
    /// </summary>
    public enum Origine {
        APP,
        ELRATIA,
        EPRA,
    }

    /// <summary>
    /// Members are numbered 0 to 4 in declaration order; the labels say only Inviata marks the
    /// meeting as visible on the app, and Stampata is shown as 'Inviato verbale'.
    /// </summary>
    public enum StatoAssemblea {
        [Description("Da Ultimare - assemblea (non visibile su app)")]
        DaUltimare,

        [Description("Ultimata - assemblea (non visibile su app)")]
        Ultimata,

        [Description("Inviata - assemblea (visibile su app)")]
        Inviata,

        [Description("Inviato verbale")]
        Stampata,

        /// <summary>
        /// Keeps value 4; [Obsolete] makes any new reference raise a compiler warning.
        /// </summary>
        [Obsolete]
        [Description("Inviata e Stampata")]
        InviataStampata
    }

    /// <summary>
    /// Assente is zero, so an unset attendance reads as absent.
    /// </summary>
    public enum StatoPresenza {
        Assente,
        Presente,
        Delega,
    }

    /// <summary>
    /// Contrario is zero, so an unset vote reads as against.
    /// </summary>
    public enum StatoVotazione {
        Contrario,
        Astenuto,
        Favorevole,
    }

    /// <summary>
    /// Ordinaria is zero and the default.
    /// </summary>
    public enum TipoAssemblea {
        Ordinaria,
        Straordinaria
    }

    /// <summary>
    /// Kind of resolution; Conduzione is a third option beyond the two meeting types in
    /// TipoAssemblea.
    /// </summary>
    public enum TipoDelibera {
        Ordinaria,
        Straordinaria,
        Conduzione
    }

    /// <summary>
    /// Members 1 to 5 measure the majority against those voting and 6 to 10 against all convened,
    /// each scale ordered one third, half, two thirds, four fifths, unanimity; Nessuna (zero)
    /// requires none.
    /// </summary>
    public enum TipoMaggioranza {
        [Description("-non richiesta-")]
        Nessuna,

        [Description("VOTANTI: 1/3")]
        PresentiUnTerzo,

        [Description("VOTANTI: META'")]
        PresentiMeta,

        [Description("VOTANTI: 2/3")]
        PresentiDueTerzi,

        [Description("VOTANTI: 4/5")]
        PresentiQuattroQuinti,

        [Description("VOTANTI: UNANIMITA'")]
        PresentiUnanimita,

        [Description("CONVOCATI: 1/3")]
        ConvocatiUnTerzo,

        [Description("CONVOCATI: META'")]
        ConvocatiMeta,

        [Description("CONVOCATI: 2/3")]
        ConvocatiDueTerzi,

        [Description("CONVOCATI: 4/5")]
        ConvocatiQuattroQuinti,

        [Description("CONVOCATI: UNANIMITA'")]
        ConvocatiUnanimita,
    }

    /// <summary>
    /// Selects the call; GetDataSvolgimento and GetLuogoSvolgimento treat any value other than
    /// PrimaConvocazione as the second call.
    /// </summary>
    public enum TipoSvolgimento {
        [Description("Prima Convocazione")]
        PrimaConvocazione,

        [Description("Seconda Convocazione")]
        SecondaConvocazione
    }

    /// <summary>
    /// A meeting of a building's owners within one management period: the two calls (date, place,
    /// online details), the agenda, who is convened, the roll call and the minutes of each call.
    /// </summary>
    public class Assemblea : ConvertedEntity<Guid> {
        public Assemblea() : base() { }
        /// <summary>
        /// Binds the object to an XPO session; GetIntestatariConvocati looks ids up through this
        /// Session.
        /// </summary>
        public Assemblea(Session session) : base(session) { }

        private Gestione _gestione;
        /// <summary>
        /// One side of the Gestione-Assemblea association; XPO pairs it with the collection on
        /// Gestione by this exact name.
        /// </summary>
        [Association("Gestione-Assemblea")]
        public Gestione Gestione {
            get => _gestione;
            // SetPropertyValue stores the value and raises the change notification that marks the
            // object as modified.
            set => SetPropertyValue(nameof(Gestione), ref _gestione, value);
        }

        private TabellaMillesimale _tabella;
        /// <summary>Share table the meeting's shares are read from.</summary>
        [Association("TabellaMillesimale-Assemblea")]
        public TabellaMillesimale Tabella {
            get => _tabella;
            set => SetPropertyValue(nameof(Tabella), ref _tabella, value);
        }

        private string _descrizione;
        /// <summary>
        /// Column limited to 400 characters.
        /// </summary>
        [Size(400)]
        public string Descrizione {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }

        private TipoAssemblea _tipo;
        public TipoAssemblea Tipo {
            get => _tipo;
            set => SetPropertyValue(nameof(Tipo), ref _tipo, value);
        }

        /// <summary>
        /// Meeting status; the StatoAssemblea labels tell which states are visible on the app.
        /// </summary>
        private StatoAssemblea _stato;
        public StatoAssemblea Stato {
            get => _stato;
            set => SetPropertyValue(nameof(Stato), ref _stato, value);
        }

        /// <summary>
        /// Non-nullable, so an unset date is DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _dataPreparazione;
        public DateTime DataPreparazione {
            get => _dataPreparazione;
            set => SetPropertyValue(nameof(DataPreparazione), ref _dataPreparazione, value);
        }

        private string _oggettoConvocazione;
        /// <summary>
        /// Unlimited size maps to a large-text column instead of a bounded one.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string OggettoConvocazione {
            get => _oggettoConvocazione;
            set => SetPropertyValue(nameof(OggettoConvocazione), ref _oggettoConvocazione, value);
        }

        private string _note;
        [Size(SizeAttribute.Unlimited)]
        public string Note {
            get => _note;
            set => SetPropertyValue(nameof(Note), ref _note, value);
        }

        /// <summary>
        /// Returned by GetDataSvolgimento for the first call; unset means DateTime.MinValue.
        /// </summary>
        private DateTime _primaConvocazioneData;
        public DateTime PrimaConvocazioneData {
            get => _primaConvocazioneData;
            set => SetPropertyValue(nameof(PrimaConvocazioneData), ref _primaConvocazioneData, value);
        }

        private string _primaConvocazioneSede;
        /// <summary>
        /// Place of the first call, up to 800 characters; returned by GetLuogoSvolgimento.
        /// </summary>
        [Size(800)]
        public string PrimaConvocazioneSede {
            get => _primaConvocazioneSede;
            set => SetPropertyValue(nameof(PrimaConvocazioneSede), ref _primaConvocazioneSede, value);
        }

        /// <summary>
        /// Returned by GetDataSvolgimento for any value other than PrimaConvocazione.
        /// </summary>
        private DateTime _secondaConvocazioneData;
        public DateTime SecondaConvocazioneData {
            get => _secondaConvocazioneData;
            set => SetPropertyValue(nameof(SecondaConvocazioneData), ref _secondaConvocazioneData, value);
        }

        private string _secondaConvocazioneSede;
        [Size(800)]
        public string SecondaConvocazioneSede {
            get => _secondaConvocazioneSede;
            set => SetPropertyValue(nameof(SecondaConvocazioneSede), ref _secondaConvocazioneSede, value);
        }

        /// <summary>
        /// Online details are kept per call, in parallel with each call's physical place and date.
        /// </summary>
        private string _luogoVirtualePrimaConvocazione;
        public string LuogoVirtualePrimaConvocazione {
            get => _luogoVirtualePrimaConvocazione;
            set => SetPropertyValue(nameof(LuogoVirtualePrimaConvocazione), ref _luogoVirtualePrimaConvocazione, value);
        }

        private string _linkVirtualePrimaConvocazione;
        /// <summary>
        /// Link for joining the online first call, stored without a length limit.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string LinkVirtualePrimaConvocazione {
            get => _linkVirtualePrimaConvocazione;
            set => SetPropertyValue(nameof(LinkVirtualePrimaConvocazione), ref _linkVirtualePrimaConvocazione, value);
        }

        /// <summary>
        /// Access password for the online first call, kept as a plain string property.
        /// </summary>
        private string _passwordAssembleaVirtualePrimaConvocazione;
        public string PasswordAssembleaVirtualePrimaConvocazione {
            get => _passwordAssembleaVirtualePrimaConvocazione;
            set => SetPropertyValue(nameof(PasswordAssembleaVirtualePrimaConvocazione), ref _passwordAssembleaVirtualePrimaConvocazione, value);
        }

        private string _luogoVirtualeSecondaConvocazione;
        public string LuogoVirtualeSecondaConvocazione {
            get => _luogoVirtualeSecondaConvocazione;
            set => SetPropertyValue(nameof(LuogoVirtualeSecondaConvocazione), ref _luogoVirtualeSecondaConvocazione, value);
        }

        private string _linkVirtualeSecondaConvocazione;
        [Size(SizeAttribute.Unlimited)]
        public string LinkVirtualeSecondaConvocazione {
            get => _linkVirtualeSecondaConvocazione;
            set => SetPropertyValue(nameof(LinkVirtualeSecondaConvocazione), ref _linkVirtualeSecondaConvocazione, value);
        }

        private string _passwordAssembleaVirtualeSecondaConvocazione;
        public string PasswordAssembleaVirtualeSecondaConvocazione {
            get => _passwordAssembleaVirtualeSecondaConvocazione;
            set => SetPropertyValue(nameof(PasswordAssembleaVirtualeSecondaConvocazione), ref _passwordAssembleaVirtualeSecondaConvocazione, value);
        }

        private bool _noVerbale;
        /// <summary>The meeting is kept without minutes.</summary>
        public bool NoVerbale {
            get => _noVerbale;
            set => SetPropertyValue(nameof(NoVerbale), ref _noVerbale, value);
        }

        private byte[] _verbalePrimaConvocazione;
        /// <summary>Minutes document of the first call.</summary>
        [Size(SizeAttribute.Unlimited)]
        public byte[] VerbalePrimaConvocazione {
            get => _verbalePrimaConvocazione;
            set => SetPropertyValue(nameof(VerbalePrimaConvocazione), ref _verbalePrimaConvocazione, value);
        }

        /// <summary>
        /// Separate flag beside VerbalePrimaConvocazione; this class never derives one from the
        /// other, so whoever sets the document also sets the flag.
        /// </summary>
        private bool _verbalePrimaConvocazionePresente;
        public bool VerbalePrimaConvocazionePresente {
            get => _verbalePrimaConvocazionePresente;
            set => SetPropertyValue(nameof(VerbalePrimaConvocazionePresente), ref _verbalePrimaConvocazionePresente, value);
        }

        private byte[] _verbaleSecondaConvocazione;
        /// <summary>Minutes document of the second call.</summary>
        [Size(SizeAttribute.Unlimited)]
        public byte[] VerbaleSecondaConvocazione {
            get => _verbaleSecondaConvocazione;
            set => SetPropertyValue(nameof(VerbaleSecondaConvocazione), ref _verbaleSecondaConvocazione, value);
        }

        /// <summary>
        /// Same pairing as for the first call: the flag and VerbaleSecondaConvocazione are set
        /// independently.
        /// </summary>
        private bool _verbaleSecondaConvocazionePresente;
        public bool VerbaleSecondaConvocazionePresente {
            get => _verbaleSecondaConvocazionePresente;
            set => SetPropertyValue(nameof(VerbaleSecondaConvocazionePresente), ref _verbaleSecondaConvocazionePresente, value);
        }

        /// <summary>
        /// Chair and secretary are free text, not references to person records.
        /// </summary>
        private string _presidente;
        public string Presidente {
            get => _presidente;
            set => SetPropertyValue(nameof(Presidente), ref _presidente, value);
        }

        private string _segretario;
        public string Segretario {
            get => _segretario;
            set => SetPropertyValue(nameof(Segretario), ref _segretario, value);
        }

        /// <summary>
        /// Roll-call flag; this class does not compute it from Presenze.
        /// </summary>
        private bool _appelloCompletato;
        public bool AppelloCompletato {
            get => _appelloCompletato;
            set => SetPropertyValue(nameof(AppelloCompletato), ref _appelloCompletato, value);
        }

        private string _codiciDelegati;
        /// <summary>Delegate codes copied from the office configuration when the meeting is exported.</summary>
        [Size(SizeAttribute.Unlimited)]
        public string CodiciDelegati {
            get => _codiciDelegati;
            set => SetPropertyValue(nameof(CodiciDelegati), ref _codiciDelegati, value);
        }

        /// <summary>
        /// Billing state and invoice number, the same pair of fields that Invio896 carries.
        /// </summary>
        private TipoFatturazione _statoFatturazione;
        public TipoFatturazione StatoFatturazione {
            get => _statoFatturazione;
            set => SetPropertyValue(nameof(StatoFatturazione), ref _statoFatturazione, value);
        }

        private string _numeroFattura;
        public string NumeroFattura {
            get => _numeroFattura;
            set => SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value);
        }

        private bool _riconvocarePerSubentro;
        /// <summary>A change of owner after the convocation means it has to be sent again.</summary>
        public bool RiconvocarePerSubentro {
            get => _riconvocarePerSubentro;
            set => SetPropertyValue(nameof(RiconvocarePerSubentro), ref _riconvocarePerSubentro, value);
        }

        /// <summary>
        /// Agenda items; Aggregated deletes them with the meeting, and DeleteOnRemove deletes an
        /// item removed from the collection. GetCollection loads them through the association,
        /// keyed by the property name passed.
        /// </summary>
        [Aggregated, Association("Assemblea-OrdineDelGiorno"), DeleteOnRemove]
        public XPCollection<OrdineDelGiorno> RigheOrdineDelGiorno => GetCollection<OrdineDelGiorno>(nameof(RigheOrdineDelGiorno));

        [Aggregated, Association("Assemblea-ConvocazioneSoggetto"), DeleteOnRemove]
        public XPCollection<ConvocazioneSoggetto> Convocazioni => GetCollection<ConvocazioneSoggetto>(nameof(Convocazioni));

        /// <summary>
        /// Rows hold IdIntestatario values rather than object references; GetIntestatariConvocati
        /// turns them into account holders.
        /// </summary>
        [Aggregated, Association("Assemblea-ConvocazioneIntestatario"), DeleteOnRemove]
        public XPCollection<ConvocazioneIntestatario> ConvocazioniIntestatari => GetCollection<ConvocazioneIntestatario>(nameof(ConvocazioniIntestatari));

        /// <summary>
        /// The association name puts the other side first, 'ConvocazioneVirtuale-Assemblea', and
        /// must match the child's attribute exactly.
        /// </summary>
        [Aggregated, Association("ConvocazioneVirtuale-Assemblea"), DeleteOnRemove]
        public XPCollection<ConvocazioneVirtualeAssemblea> ConvocazioniVirtuali => GetCollection<ConvocazioneVirtualeAssemblea>(nameof(ConvocazioniVirtuali));

        /// <summary>
        /// Attendance rows of the roll call, owned by the meeting like the other collections.
        /// </summary>
        [Aggregated, Association("Assemblea-PresenzaSoggetto"), DeleteOnRemove]
        public XPCollection<PresenzaSoggetto> Presenze => GetCollection<PresenzaSoggetto>(nameof(Presenze));

        /// <summary>
        /// Vote rows, deleted with the meeting or when removed from the collection.
        /// </summary>
        [Aggregated, Association("AssembleaVotazione-Assemblea"), DeleteOnRemove]
        public XPCollection<AssembleaVotazione> Votazioni => GetCollection<AssembleaVotazione>(nameof(Votazioni));

        /// <summary>Date of the chosen call.</summary>
        public DateTime GetDataSvolgimento(TipoSvolgimento tipoSvolgimento) {
            // PrimaConvocazione returns PrimaConvocazioneData; SecondaConvocazione, or an int cast
            // outside the enum, returns SecondaConvocazioneData.
            return tipoSvolgimento == TipoSvolgimento.PrimaConvocazione ? PrimaConvocazioneData : SecondaConvocazioneData;
        }

        /// <summary>Place of the chosen call.</summary>
        public string GetLuogoSvolgimento(TipoSvolgimento tipoSvolgimento) {
            // Same choice as GetDataSvolgimento, returning the place instead of the date.
            return tipoSvolgimento == TipoSvolgimento.PrimaConvocazione ? PrimaConvocazioneSede : SecondaConvocazioneSede;
        }

        /// <summary>
        /// The account holders convened, read by the ids kept in ConvocazioniIntestatari; ids no
        /// longer in the database are skipped.
        /// </summary>
        public List<IntestatarioUnitaImmobiliare> GetIntestatariConvocati() {
            // Each row's id is looked up in the session in turn; DistinctBy keeps the first holder
            // for each Id, so rows with ids A, B, A and a deleted C give [A, B].
            return ConvocazioniIntestatari
                .Select(c => Session.GetObjectByKey<IntestatarioUnitaImmobiliare>(c.IdIntestatario))
                .Where(i => i != null)
                .DistinctBy(i => i.Id)
                .ToList();
        }

        /// <summary>The units of the convened account holders, each once.</summary>
        public List<UnitaImmobiliare> GetUnitaConvocate() {
            // Holders without a unit are dropped, and two holders of the same unit give it once:
            // holders of U1, U1, U2 yield [U1, U2]. Each call repeats the lookups of
            // GetIntestatariConvocati.
            return GetIntestatariConvocati()
                .Select(i => i.UnitaImmobiliare)
                .Where(u => u != null)
                .DistinctBy(u => u.Id)
                .ToList();
        }
    }
}
