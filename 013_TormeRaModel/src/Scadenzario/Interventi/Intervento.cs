/*
 * Persists one intervention record through XPO and keeps its child records in associated
 * collections owned by the same Session. Scalar properties store their values through
 * SetPropertyValue, which gives XPO change tracking. The helper methods build log entries, sent
 * communications, comments and complaints in this object's Session, and all but the Crea*
 * factories add the new object to the matching collection. StatoDto derives a working state from
 * the stored Stato together with FlagEffettuato, Fornitore and FlagAccettato. AzioneValida and
 * InStato read that derived state to decide which actions are allowed. Eliminabile and
 * CodiceIntervento are computed from stored fields rather than stored themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Model.Documenti;
using TormeRa.Model.Medias;
using TormeRa.Model.Spese;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Scadenzario.Interventi
{
    /// <summary>
    /// The FluentValidation attribute binds InterventoValidator to this type, so attribute-based
    /// validator lookup finds it without separate registration.
    /// </summary>
    [Validator(typeof(InterventoValidator))]
    public class Intervento : ConvertedEntity<Guid>
    {
        private Condominio _condominio;
        private TipoFatturazione _statoFatturazione;
        private string _numeroFattura;
        /// <summary>
        /// Text flag read only by StatoDto when a supplier is set. "S" maps to AccettataInCorso and
        /// "N" maps to RifiutataDalFornitore. An empty string, null or any other text falls to
        /// Assegnata, because a null string matches no case label.
        /// </summary>
        private string _flagaccettato;
        private bool _flageffettuato;
        private TipoSegnalazione _tipoSegnalazione;
        private Operatore _segnalanteOperatore;
        private Soggetto _segnalanteSoggetto;
        private Fornitore _segnalanteFornitore;
        private CategoriaIntervento _categoria;
        private string _sottocategoria;
        private DateTime _dataAssegnazioneFornitore;
        private DateTime _dataInserimento;
        private DateTime _dataAvviso;
        private string _serieIntervento;
        private int _numeroIntervento;
        private string _emailAggiuntive;
        private PrioritaScadenzario _priorita;
        private VisibilitaIntervento _visibilita;
        private string _descirizioneRichiesta;
        private bool _sospendiNotifiche;
        private DateTime? _dataPianificazione;
        private string _rifiutatoCommento;
        private bool _inviaNotificaATuttiSoggettiCondominio;
        private StatoScadenzario _stato;
        private DateTime _dataStato;
        /// <summary>
        /// Nullable backing value, so a missing database value reads as false through
        /// NessunaPresaInCarico.
        /// </summary>
        private bool? _nessunaPresaInCarico;
        private Soggetto _referente;
        private Operatore _gestore;
        private Fornitore _fornitore;
        private bool _sinistro;
        private string _riferimentoSinistro;
        private Sinistro _sinistroCollegato;
        private UnitaImmobiliare _riferimentoUnita;
        private ParteComune _riferimentoParteComune;
        private string _UtenteChiusura;
        private DateTime? _DataChiusura;
        /// <summary>
        /// Parent end of the self-association whose other end is InterventiCollegati.
        /// </summary>
        private Intervento _interventoPrincipale;
        private SettoreAttivita _settoreAttivita;
        private StatoSegnalanteIntervento? _statoSegnalante;
        private CreationOrigin _CreationOrigin;

        #region metodi
        /// <summary>
        /// Adds a log entry stamped with the local time DateTime.Now. The description is built with
        /// string.Format(messaggio, args), so a placeholder index beyond args throws
        /// FormatException and nothing is added. Origine is always left null here.
        /// </summary>
        public void RegistraAttivita(string riferimento, string messaggio, params object[] args)
        {
            var attivita = new InterventoRegistroAttivita(Session)
            {
                Data = DateTime.Now,
                Riferimento = riferimento.SafeLeft(400),
                Descrizione = string.Format(messaggio, args),
                Origine = null,
            };
            // Adding the entry to the association collection links it to this intervention, and it
            // is saved together with the Session's other changes.
            Attivita.Add(attivita);
        }

        /// <summary>
        /// Returns an empty communication in this Session without attaching it. The caller must
        /// fill it and add it to ComunicazioniInviate itself, unlike ArchiviaComunicazione.
        /// </summary>
        public InterventoComunicazioneInviata CreaComunicazione()
        {
            return new InterventoComunicazioneInviata(Session);
        }

        /// <summary>
        /// Records an already-sent message. Email, Pec and Oggetto pass through SafeLeft(400),
        /// while the recipient name and body text are stored exactly as given.
        /// </summary>
        public void ArchiviaComunicazione(TipoFiguraIntervento tipoDestinatario, string destinatario, string email, string pec, string oggetto, string comunicazione)
        {
            var comunicazioneIntervento = new InterventoComunicazioneInviata(Session)
            {
                Data = DateTime.Now,
                Tipo = tipoDestinatario,
                Destinatario = destinatario,
                Email = email.SafeLeft(400),
                Pec = pec.SafeLeft(400),
                Oggetto = oggetto.SafeLeft(400),
                Testo = comunicazione
            };
            ComunicazioniInviate.Add(comunicazioneIntervento);
        }

        /// <summary>
        /// Unattached factory, like CreaComunicazione: the caller adds the result to Commenti.
        /// </summary>
        public InterventoCommento CreaCommento()
        {
            return new InterventoCommento(Session);
        }

        /// <summary>
        /// Returns null without creating anything when testo is null, empty or whitespace, so
        /// callers must check the result before using it.
        /// </summary>
        public InterventoCommento RegistraCommento(Guid idInserimento, string riferimento,
            string testo, VisibilitaOggettoIntervento visibilita)
        {
            if (String.IsNullOrWhiteSpace(testo))
                return null;

            var commento = new InterventoCommento(Session)
            {
                Data = DateTime.Now,
                Visibilita = visibilita,
                IdInserimento = idInserimento,
                Riferimento = riferimento,
                Testo = testo,
            };

            // Only comments with real text reach the collection, so Commenti never gets blank
            // entries from this method.
            Commenti.Add(commento);

            return commento;
        }

        /// <summary>
        /// Same empty-text rule as RegistraCommento. soggetto is not checked and may be null.
        /// </summary>
        public InterventoReclamo RegistraReclamo(Soggetto soggetto, string testo)
        {
            if (String.IsNullOrWhiteSpace(testo))
                return null;

            var reclamo = new InterventoReclamo(Session)
            {
                Data = DateTime.Now,
                Soggetto = soggetto,
                Messaggio = testo,
            };

            InterventoReclami.Add(reclamo);

            return reclamo;
        }

        #region REGOLE STATI INTERVENTO

        /// <summary>
        /// True when the stored Stato equals any entry. An empty array gives false, and a null
        /// array makes Any throw ArgumentNullException.
        /// </summary>
        public bool InStato(StatoScadenzario[] stati)
        {
            return stati.Any(x => x == Stato);
        }

        /// <summary>
        /// Compares against the derived StatoDto, which is recomputed on each call from Stato,
        /// FlagEffettuato, Fornitore and FlagAccettato.
        /// </summary>
        public bool InStato(StatoIntervento[] stati)
        {
            return stati.Any(x => x == StatoDto);
        }

        /// <summary>
        /// Action permission table based on the derived state. Example: Stato Aperto, a Fornitore
        /// set and FlagAccettato "S" give AccettataInCorso. In that state Rifiuta and
        /// CambiaFornitore are false (neither list contains it) and Chiusura is true.
        /// </summary>
        public bool AzioneValida(TipoAzioneIntervento azione)
        {
            switch (azione)
            {
                // Comments, edits and attachments are allowed in every state, including Chiuso.
                case TipoAzioneIntervento.AggiungiCommento:
                case TipoAzioneIntervento.Modifica:
                case TipoAzioneIntervento.AggiungiAllegato:
                    return true;

                // Apertura di un intervento in stato Nuovo o Chiuso
                case TipoAzioneIntervento.Apertura:
                    return InStato(new[] { StatoIntervento.Nuovo, StatoIntervento.Chiuso });

                case TipoAzioneIntervento.AperturaPortale:
                    // Portal opening also accepts Assegnata, the state of a supplier-assigned
                    // intervention with no answer yet.
                    return InStato(new[] { StatoIntervento.Nuovo, StatoIntervento.Chiuso, StatoIntervento.Assegnata });

                // Rifiuta un intervento in stato Nuovo, Aperto, Assegnata
                case TipoAzioneIntervento.Rifiuta:
                    return InStato(new[] { StatoIntervento.Nuovo, StatoIntervento.Aperto, StatoIntervento.Assegnata });

                case TipoAzioneIntervento.Chiusura:
                    // Closing is allowed from any state except Chiuso, including Eseguito and both
                    // rejected states.
                    return StatoDto != StatoIntervento.Chiuso;

                case TipoAzioneIntervento.CambiaFornitore:
                    // AccettataInCorso and Eseguito are absent here, so the supplier cannot be
                    // changed once it has accepted or once the work is marked done.
                    return InStato(new[] {
                        StatoIntervento.Aperto, StatoIntervento.RifiutataDalFornitore,
                        StatoIntervento.Nuovo, StatoIntervento.DaDefinire, StatoIntervento.Assegnata, StatoIntervento.Rifiutata
                    });

                case TipoAzioneIntervento.CambiaReferente:
                case TipoAzioneIntervento.CambiaOperatore:
                    return StatoDto != StatoIntervento.Chiuso;

                // Any action value not listed above is denied, so a new action stays blocked until
                // a case is added for it.
                default:
                    return false;
            }
        }

        #endregion

        #region get - set

        /// <summary>
        /// Checks the stored Stato, not StatoDto, so an intervention flagged as done but not closed
        /// can still be deleted. Reading Count loads the linked interventions, and any child
        /// intervention prevents deletion.
        /// </summary>
        public bool Eliminabile
        {
            get { return !InStato(new[] { StatoScadenzario.Chiuso }) && this.InterventiCollegati.Count == 0; }
        }

        /// <summary>
        /// Builds the extra-recipient descriptor from EmailAggiuntive. A null value yields an empty
        /// array.
        /// </summary>
        public DestiantarioAggiuntivoEmailIntervento GetDestinatarioEmailAggiuntive()
        {
            return new DestiantarioAggiuntivoEmailIntervento()
            {
                Id = this.Id,
                DescrizioneDestinatario = "DESTINATARI INTERVENTO " + CodiceIntervento,
                IndirizziEmail = (EmailAggiuntive ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries),
            };
        }

        /// <summary>
        /// Precedence matters. A stored Chiuso wins first, then FlagEffettuato yields Eseguito,
        /// then the stored state is mapped. Only after that does a set Fornitore let FlagAccettato
        /// override the mapped state.
        /// </summary>
        public StatoIntervento StatoDto
        {
            get
            {
                if (Stato == StatoScadenzario.Chiuso)
                    return StatoIntervento.Chiuso;

                if (FlagEffettuato)
                    return StatoIntervento.Eseguito;

                var stato = GetStatoDtoByStato(Stato);

                // A rejected intervention stays Rifiutata even with a supplier attached. Example:
                // Stato Nuovo, a Fornitore set and FlagAccettato null return Assegnata, whereas
                // Stato Rifiutato returns Rifiutata.
                if (Fornitore != null && stato != StatoIntervento.Rifiutata && stato != StatoIntervento.Chiuso)
                {
                    switch (FlagAccettato)
                    {
                        case "":
                            return StatoIntervento.Assegnata;
                        case "S":
                            return StatoIntervento.AccettataInCorso;
                        case "N":
                            return StatoIntervento.RifiutataDalFornitore;
                        default:
                            return StatoIntervento.Assegnata;
                    }
                }

                return stato;
            }
        }

        /// <summary>
        /// True only for Eseguito, which requires FlagEffettuato set and a stored Stato other than
        /// Chiuso.
        /// </summary>
        public bool StatoDtoModificabile()
            => StatoDto == StatoIntervento.Eseguito;

        /// <summary>
        /// Maps the four known stored states one to one. Every other value falls through to
        /// DaDefinire.
        /// </summary>
        private StatoIntervento GetStatoDtoByStato(StatoScadenzario? stato)
        {
            if (stato == null)
                return StatoIntervento.DaDefinire;

            switch (stato)
            {
                case StatoScadenzario.Nuovo:
                    return StatoIntervento.Nuovo;
                case StatoScadenzario.Rifiutato:
                    return StatoIntervento.Rifiutata;
                case StatoScadenzario.Aperto:
                    return StatoIntervento.Aperto;
                case StatoScadenzario.Chiuso:
                    return StatoIntervento.Chiuso;
            }
            return StatoIntervento.DaDefinire;
        }

        #endregion
        #endregion

        public Intervento()
        {
        }

        /// <summary>
        /// The helper methods create their child objects in the Session given here, so this object
        /// and its children share one unit of work.
        /// </summary>
        public Intervento(Session session) : base(session)
        {
        }

        /// <summary>
        /// XPO pairs this reference with the member carrying the same association name on
        /// Condominio, so setting it also updates that side's collection.
        /// </summary>
        [Association("Condominio-Intervento")]
        [DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        [System.ComponentModel.DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value); }
        }

        [System.ComponentModel.DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { SetPropertyValue("NumeroFattura", ref _numeroFattura, value); }
        }

        [System.ComponentModel.DisplayName("FlagAccettato")]
        public string FlagAccettato
        {
            get { return _flagaccettato; }
            set { SetPropertyValue("FlagAccettato", ref _flagaccettato, value); }
        }

        [System.ComponentModel.DisplayName("FlagEffettuato")]
        public bool FlagEffettuato
        {
            get { return _flageffettuato; }
            set { SetPropertyValue("FlagEffettuato", ref _flageffettuato, value); }
        }

        [System.ComponentModel.DisplayName("TipoSegnalazione")]
        public TipoSegnalazione TipoSegnalazione
        {
            get { return _tipoSegnalazione; }
            set { SetPropertyValue("TipoSegnalazione", ref _tipoSegnalazione, value); }
        }

        [Association("Operatore-Intervento")]
        [DisplayName("SegnalanteOperatore")]
        public Operatore SegnalanteOperatore
        {
            get { return _segnalanteOperatore; }
            set { SetPropertyValue("SegnalanteOperatore", ref _segnalanteOperatore, value); }
        }

        [Association("Soggetto-Intervento-Segnalante")]
        [DisplayName("SegnalanteSoggetto")]
        public Soggetto SegnalanteSoggetto
        {
            get { return _segnalanteSoggetto; }
            set { SetPropertyValue("SegnalanteSoggetto", ref _segnalanteSoggetto, value); }
        }

        [Association("Fornitore-Intervento-Segnalante")]
        [DisplayName("SegnalanteFornitore")]
        public Fornitore SegnalanteFornitore
        {
            get { return _segnalanteFornitore; }
            set { SetPropertyValue("SegnalanteFornitore", ref _segnalanteFornitore, value); }
        }

        [Association("CategoriaIntervento-Intervento")]
        [DisplayName("Categoria")]
        public CategoriaIntervento Categoria
        {
            get { return _categoria; }
            set { SetPropertyValue("Categoria", ref _categoria, value); }
        }

        /// <summary>
        /// Size sets the column length: 100 characters.
        /// </summary>
        [Size(100)]
        [System.ComponentModel.DisplayName("Sottocategoria")]
        public string Sottocategoria
        {
            get { return _sottocategoria; }
            set { SetPropertyValue("Sottocategoria", ref _sottocategoria, value); }
        }

        [System.ComponentModel.DisplayName("DataAssegnazioneFornitore")]
        public DateTime DataAssegnazioneFornitore
        {
            get { return _dataAssegnazioneFornitore; }
            set { SetPropertyValue("DataAssegnazioneFornitore", ref _dataAssegnazioneFornitore, value); }
        }

        [System.ComponentModel.DisplayName("DataInserimento")]
        public DateTime DataInserimento
        {
            get { return _dataInserimento; }
            set { SetPropertyValue("DataInserimento", ref _dataInserimento, value); }
        }

        [System.ComponentModel.DisplayName("DataAvviso")]
        public DateTime DataAvviso
        {
            get { return _dataAvviso; }
            set { SetPropertyValue("DataAvviso", ref _dataAvviso, value); }
        }

        /// <summary>
        /// Two-character prefix that forms the start of CodiceIntervento.
        /// </summary>
        [Size(2)]
        [System.ComponentModel.DisplayName("SerieIntervento")]
        public string SerieIntervento
        {
            get { return _serieIntervento; }
            set { SetPropertyValue("SerieIntervento", ref _serieIntervento, value); }
        }

        [System.ComponentModel.DisplayName("NumeroIntervento")]
        public int NumeroIntervento
        {
            get { return _numeroIntervento; }
            set { SetPropertyValue("NumeroIntervento", ref _numeroIntervento, value); }
        }

        /// <summary>
        /// Semicolon-separated address list, at most 800 characters, parsed by
        /// GetDestinatarioEmailAggiuntive.
        /// </summary>
        [Size(800)]
        public string EmailAggiuntive
        {
            get { return _emailAggiuntive; }
            set { SetPropertyValue("EmailAggiuntive", ref _emailAggiuntive, value); }
        }

        /// <summary>
        /// Evaluated by XPO, so it can also be used in query criteria. Example: SerieIntervento
        /// "AB" and NumeroIntervento 42 give "AB-000042". It is read-only and has no backing field.
        /// </summary>
        [PersistentAlias("SerieIntervento + '-' + PadLeft(ToStr(NumeroIntervento), 6, '0')")]
        public string CodiceIntervento
        {
            get { return (string)EvaluateAlias("CodiceIntervento"); }
        }

        [System.ComponentModel.DisplayName("Priorita")]
        public PrioritaScadenzario Priorita
        {
            get { return _priorita; }
            set { SetPropertyValue("Priorita", ref _priorita, value); }
        }

        [System.ComponentModel.DisplayName("Visibilita")]
        public VisibilitaIntervento Visibilita
        {
            get { return _visibilita; }
            set { SetPropertyValue("Visibilita", ref _visibilita, value); }
        }

        /// <summary>
        /// Size(-1) maps to an unlimited-length text column.
        /// </summary>
        [Size(-1)]
        [System.ComponentModel.DisplayName("DescirizioneRichiesta")]
        public string DescirizioneRichiesta
        {
            get { return _descirizioneRichiesta; }
            set { SetPropertyValue("DescirizioneRichiesta", ref _descirizioneRichiesta, value); }
        }

        [System.ComponentModel.DisplayName("SospendiNotifiche")]
        public bool SospendiNotifiche
        {
            get { return _sospendiNotifiche; }
            set { SetPropertyValue("SospendiNotifiche", ref _sospendiNotifiche, value); }
        }

        [System.ComponentModel.DisplayName("DataPianificazione")]
        public DateTime? DataPianificazione
        {
            get { return _dataPianificazione; }
            set { SetPropertyValue("DataPianificazione", ref _dataPianificazione, value); }
        }

        [System.ComponentModel.DisplayName("RifiutatoCommento")]
        [Size(250)]
        public string RifiutatoCommento
        {
            get { return _rifiutatoCommento; }
            set { SetPropertyValue("RifiutatoCommento", ref _rifiutatoCommento, value); }
        }

        [System.ComponentModel.DisplayName("InviaNotificaATuttiSoggettiCondominio")]
        public bool InviaNotificaATuttiSoggettiCondominio
        {
            get { return _inviaNotificaATuttiSoggettiCondominio; }
            set { SetPropertyValue("InviaNotificaATuttiSoggettiCondominio", ref _inviaNotificaATuttiSoggettiCondominio, value); }
        }

        [System.ComponentModel.DisplayName("Stato")]
        public StatoScadenzario Stato
        {
            get { return _stato; }
            set { SetPropertyValue("Stato", ref _stato, value); }
        }

        [System.ComponentModel.DisplayName("DataStato")]
        public DateTime DataStato
        {
            get { return _dataStato; }
            set { SetPropertyValue("DataStato", ref _dataStato, value); }
        }

        [System.ComponentModel.DisplayName("NessunaPresaInCarico")]
        public bool NessunaPresaInCarico
        {
            get { return _nessunaPresaInCarico.GetValueOrDefault(); }
            // The setter always stores a non-null value, so the database holds null only for
            // records never assigned here.
            set { SetPropertyValue("NessunaPresaInCarico", ref _nessunaPresaInCarico, (bool?)value); }
        }

        [Association("Soggetto-Intervento-Referente")]
        [DisplayName("Referente")]
        public Soggetto Referente
        {
            get { return _referente; }
            set { SetPropertyValue("Referente", ref _referente, value); }
        }

        [Association("Operatore-Intervento-Gestore")]
        [DisplayName("Gestore")]
        public Operatore Gestore
        {
            get { return _gestore; }
            set { SetPropertyValue("Gestore", ref _gestore, value); }
        }

        [Association("Fornitore-Intervento")]
        [DisplayName("Fornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue("Fornitore", ref _fornitore, value); }
        }

        /// <summary>
        /// Plain flag, separate from the SinistroCollegato reference. Within this class the name
        /// Sinistro refers to this property, which is why the type below is written fully
        /// qualified.
        /// </summary>
        public bool Sinistro
        {
            get { return _sinistro; }
            set { SetPropertyValue("Sinistro", ref _sinistro, value); }
        }

        [Size(200)]
        public string RiferimentoSinistro
        {
            get { return _riferimentoSinistro; }
            set { SetPropertyValue("RiferimentoSinistro", ref _riferimentoSinistro, value); }
        }

        [Association("Sinistro-Intervento")]
        [DisplayName("Sinistro")]
        public Condomini.Sinistri.Sinistro SinistroCollegato
        {
            get { return _sinistroCollegato; }
            set { SetPropertyValue("SinistroCollegato", ref _sinistroCollegato, value); }
        }

        [Association("UnitaImmobiliare-Intervento")]
        [DisplayName("RiferimentoUnita")]
        public UnitaImmobiliare RiferimentoUnita
        {
            get { return _riferimentoUnita; }
            set { SetPropertyValue("RiferimentoUnita", ref _riferimentoUnita, value); }
        }

        [Association("ParteComune-Intervento")]
        [DisplayName("RiferimentoParteComune")]
        public ParteComune RiferimentoParteComune
        {
            get { return _riferimentoParteComune; }
            set { SetPropertyValue("RiferimentoParteComune", ref _riferimentoParteComune, value); }
        }

        [Size(150)]
        [DisplayName("Utente chiusura intervento")]
        public string UtenteChiusura
        {
            get { return _UtenteChiusura; }
            set { SetPropertyValue("UtenteChiusura", ref _UtenteChiusura, value); }
        }

        /// <summary>
        /// Lets the column accept null, so a missing closing date stays null.
        /// </summary>
        [DevExpress.Xpo.NullableAttribute(true)]
        [DisplayName("Data chiusura intervento")]
        public DateTime? DataChiusura
        {
            get { return _DataChiusura; }
            set { SetPropertyValue("DataChiusura", ref _DataChiusura, value); }
        }

        /// <summary>
        /// Aggregated means XPO deletes the attachments together with the intervention.
        /// DeleteOnRemove also deletes an attachment when it is removed from this collection.
        /// </summary>
        [Aggregated]
        [Association("Intervento-AllegatoIntervento")]
        [DeleteOnRemove]
        public XPCollection<AllegatoIntervento> Allegati
        {
            get { return GetCollection<AllegatoIntervento>("Allegati"); }
        }

        [Aggregated]
        [Association("Intervento-InterventoCommento")]
        [DeleteOnRemove]
        public XPCollection<InterventoCommento> Commenti
        {
            get { return GetCollection<InterventoCommento>("Commenti"); }
        }

        /// <summary>
        /// Built fresh on every read by flattening the attachments of all comments. Each read loads
        /// every comment's attachments, and edits to the returned list are not persisted.
        /// </summary>
        [Aggregated]
        public List<AllegatoCommento> AllegatiCommenti
        {
            get { return Commenti.SelectMany(x => x.Allegati).ToList(); }
        }

        [Aggregated]
        [Association("Intervento-InterventoReclamo")]
        [DeleteOnRemove]
        public XPCollection<InterventoReclamo> InterventoReclami
        {
            get { return GetCollection<InterventoReclamo>("InterventoReclami"); }
        }

        [Aggregated]
        [Association("Intervento-InterventoSollecito")]
        [DeleteOnRemove]
        public XPCollection<InterventoSollecito> InterventoSolleciti
        {
            get { return GetCollection<InterventoSollecito>("InterventoSolleciti"); }
        }

        [Aggregated]
        [Association("Intervento-InterventoComunicazioneInviata")]
        [DeleteOnRemove]
        public XPCollection<InterventoComunicazioneInviata> ComunicazioniInviate
        {
            get { return GetCollection<InterventoComunicazioneInviata>("ComunicazioniInviate"); }
        }

        [Aggregated]
        [Association("Intervento-InterventoRegistroAttivita")]
        [DeleteOnRemove]
        public XPCollection<InterventoRegistroAttivita> Attivita
        {
            get { return GetCollection<InterventoRegistroAttivita>("Attivita"); }
        }

        [Aggregated]
        [DeleteOnRemove]
        public XPCollection<RipartizioneSpesaGestione> RipartizioneSpesaGestione
        {
            get { return GetCollection<RipartizioneSpesaGestione>("RipartizioneSpesaGestione"); }
        }

        /// <summary>
        /// Setting this on a child adds the child to the parent's InterventiCollegati, which then
        /// makes the parent non-deletable through Eliminabile.
        /// </summary>
        [Association("Intervento-InterventiCollegati")]
        [DisplayName("Intervento")]
        public Intervento InterventoPrincipale
        {
            get { return _interventoPrincipale; }
            set { SetPropertyValue("InterventoPrincipale", ref _interventoPrincipale, value); }
        }

        /// <summary>
        /// Other end of the same named self-association as InterventoPrincipale. Membership here is
        /// driven by the children's InterventoPrincipale values.
        /// </summary>
        [Association("Intervento-InterventiCollegati")]
        public XPCollection<Intervento> InterventiCollegati
        {
            get { return GetCollection<Intervento>("InterventiCollegati"); }
        }

        [Aggregated]
        [Association("Intervento-InterventoFornitori")]
        [DeleteOnRemove]
        public XPCollection<InterventoFornitori> InterventoFornitori
        {
            get { return GetCollection<InterventoFornitori>("InterventoFornitori"); }
        }

        [Aggregated]
        [Association("Interventi-Media")]
        [DeleteOnRemove]
        public XPCollection<Media> Media
        {
            get { return GetCollection<Media>("Media"); }
        }

        /// <summary>
        /// Not aggregated, so removing an assignment only breaks the link and does not delete the
        /// assignment record.
        /// </summary>
        [Association("AssegnazioneIntervento-Intervento")]
        public XPCollection<AssegnazioneIntervento> AssegnazioniIntervento
        {
            get { return GetCollection<AssegnazioneIntervento>("AssegnazioniIntervento"); }
        }

        [Association("Intervento-SettoreAttivita")]
        [DisplayName("SettoreAttivita")]
        public SettoreAttivita SettoreAttivita
        {
            get { return _settoreAttivita; }
            set { SetPropertyValue("SettoreAttivita", ref _settoreAttivita, value); }
        }

        [Aggregated]
        [Association("Intervento-InterventoCorpo")]
        [DeleteOnRemove]
        public XPCollection<InterventoCorpo> InterventoCorpi
        {
            get { return GetCollection<InterventoCorpo>("InterventoCorpi"); }
        }

        [Aggregated]
        [Association("Intervento-InterventoConsigliereCondominio")]
        [DeleteOnRemove]
        public XPCollection<InterventoConsigliereCondominio> InterventoConsiglieri
        {
            get { return GetCollection<InterventoConsigliereCondominio>("InterventoConsiglieri"); }
        }

        [Aggregated]
        [Association("Intervento-InterventoRaggruppamento")]
        [DeleteOnRemove]
        public XPCollection<InterventoRaggruppamento> InterventoRaggruppamenti
        {
            get { return GetCollection<InterventoRaggruppamento>("InterventoRaggruppamenti"); }
        }

        /// <summary>
        /// Nullable, so a record can have no reporter state at all, unlike the non-nullable enum
        /// properties.
        /// </summary>
        [System.ComponentModel.DisplayName("StatoSegnalante")]
        public StatoSegnalanteIntervento? StatoSegnalante
        {
            get { return _statoSegnalante; }
            set { SetPropertyValue("StatoSegnalante", ref _statoSegnalante, value); }
        }

        [System.ComponentModel.DisplayName("CreationOrigin")]
        public CreationOrigin CreationOrigin
        {
            get { return _CreationOrigin; }
            set { SetPropertyValue("CreationOrigin", ref _CreationOrigin, value); }
        }
    }
}
