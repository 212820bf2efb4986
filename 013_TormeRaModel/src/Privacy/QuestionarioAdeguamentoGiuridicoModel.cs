/*
 * Holds questionnaire answers as a plain in-memory object with public auto-properties and no
 * persistence base class, so it needs no session. It groups identity and contact strings, integer
 * answers, lists of people per role, and many checkbox flags, most with numbered free-text
 * companions. The constructor holds all of the logic. It puts the questionnaire in DA_COMPILARE,
 * sets most strings to empty, sets every integer answer to 1 and pre-fills each person list with
 * blank rows. DatiAnagraficiBaseNominePrivacy is the row type for those lists.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;

namespace TormeRa.Model.Privacy
{
    public class QuestionarioAdeguamentoGiuridicoModel
    {
        /// <summary>
        /// The constructor leaves this null, so readers must handle a questionnaire with no studio.
        /// </summary>
        public StudioAmministratori Studio { get; set; }

        /// <summary>
        /// Identity and contact strings all start as empty strings after construction, though a
        /// caller can still assign null.
        /// </summary>
        public string Denominazione { get; set; }
        public string SedeLegale { get; set; }
        
        public string SedeOperativa { get; set; }
        public string CodiceFiscale { get; set; }

        public string PartitaIVA { get; set; }
        public string TipologiaAttività { get; set; }

        public string CodiceATECO { get; set; }
        public string Telefono { get; set; }

        public string PEC { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// Starts at DA_COMPILARE; nothing in this type moves it to another state.
        /// </summary>
        public StatiAttivazioneQuestionarioGiuridico StatoAttivazione { get; set; }

        /// <summary>
        /// A short, so values above 32767 cannot be held; it starts at 0 because the constructor
        /// does not set it.
        /// </summary>
        public short NumDipendenti { get; set; }

        /// <summary>
        /// An int, not a bool, set to 1 by the constructor; this type gives the numbers no meaning,
        /// so keep new values consistent with what readers of the property expect.
        /// </summary>
        public int SitoInternetPresente { get; set; }
        /// <summary>
        /// Not initialized by the constructor, so unlike the neighbouring strings it is null until
        /// assigned.
        /// </summary>
        public string IndirizzoSitoInternet { get; set; }

        /// <summary>
        /// Same int encoding as SitoInternetPresente, also defaulting to 1.
        /// </summary>
        public int Newsletter { get; set; }

        /// <summary>
        /// These four integer answers default to 1 as well.
        /// </summary>
        public int IsEntePubblico { get; set; }
        public int MonitoraggioRegolareLargaScala { get; set; }

        public int DatiSensibiliGiudiziariLargaScala { get; set; }
        public int SistemaVideosorveglianzaPresente { get; set; }


        /// <summary>
        /// Role lists arrive pre-filled with blank rows: 1 in TitolariTrattamento, 3 in
        /// ResponsabiliTrattamento, 5 in SoggettiIncaricati, 3 in AmministratoriSistema and 3 in
        /// IncaricatiParolaChiave. Code that counts entries sees those rows, so an untouched
        /// questionnaire holds 15 people, not 0.
        /// </summary>
        public List<DatiAnagraficiBaseNominePrivacy> TitolariTrattamento { get; set; }
        public List<DatiAnagraficiBaseNominePrivacy> ResponsabiliTrattamento { get; set; }
        public List<DatiAnagraficiBaseNominePrivacy> SoggettiIncaricati { get; set; }
        public List<DatiAnagraficiBaseNominePrivacy> AmministratoriSistema { get; set; }
        public List<DatiAnagraficiBaseNominePrivacy> IncaricatiParolaChiave { get; set; }

        /// <summary>
        /// Flags default to false. Each Altri slot pairs a flag with a free-text label, and the two
        /// are set independently, so a label can exist while its flag is false.
        /// </summary>
        public bool CommecialistaFornitoriChecked { get; set; }
        public bool ConsulenteLavoroFornitoriChecked { get; set; }
        public bool MedicoLavoroFornitoriChecked { get; set; }
        public bool TecnicoSicurezzaFornitoriChecked { get; set; }
        public bool SocietàInformaticaFornitoriChecked { get; set; }
        /// <summary>
        /// Four numbered Altri slots; the count is fixed, so a fifth needs new properties and a
        /// matching constructor line.
        /// </summary>
        public bool Altri1FornitoriChecked { get; set; }
        public string Altri1Fornitori { get; set; }
        public bool Altri2FornitoriChecked { get; set; }
        public string Altri2Fornitori { get; set; }
        public bool Altri3FornitoriChecked { get; set; }
        public string Altri3Fornitori { get; set; }
        public bool Altri4FornitoriChecked { get; set; }
        public string Altri4Fornitori { get; set; }

        /// <summary>
        /// Data category flags, all false on a new questionnaire.
        /// </summary>
        public bool DatiPersonaliChecked { get; set; }
        public bool DatiParticolariChecked { get; set; }
        public bool DatiGiudiziariChecked { get; set; }
        public bool DatiMinoriChecked { get; set; }

        /// <summary>
        /// Ten numbered flag and text pairs; the constructor empties all ten texts and leaves the
        /// flags false.
        /// </summary>
        public bool Finalita1Checked { get; set; }
        public string Finalita1 { get; set; }
        public bool Finalita2Checked { get; set; }
        public string Finalita2 { get; set; }
        public bool Finalita3Checked { get; set; }
        public string Finalita3 { get; set; }
        public bool Finalita4Checked { get; set; }
        public string Finalita4 { get; set; }
        public bool Finalita5Checked { get; set; }
        public string Finalita5 { get; set; }
        public bool Finalita6Checked { get; set; }
        public string Finalita6 { get; set; }
        public bool Finalita7Checked { get; set; }
        public string Finalita7 { get; set; }
        public bool Finalita8Checked { get; set; }
        public string Finalita8 { get; set; }
        public bool Finalita9Checked { get; set; }
        public string Finalita9 { get; set; }
        public bool Finalita10Checked { get; set; }
        public string Finalita10 { get; set; }

        /// <summary>
        /// Two independent flags; both may be true or both false, since nothing enforces a choice.
        /// </summary>
        public bool ElettronicaModalitaTrattamento { get; set; }
        public bool CartaceaModalitaTrattamento { get; set; }

        /// <summary>
        /// Five fixed device flags followed by four Altro flag and text slots.
        /// </summary>
        public bool PCStrumentiChecked { get; set; }
        public bool ReteInternetStrumentiChecked { get; set; }
        public bool CloudStrumentiChecked { get; set; }
        public bool TabletStrumentiChecked { get; set; }
        public bool TelefoninoStrumentiChecked { get; set; }
        public bool Altro1StrumentiChecked { get; set; }
        public string Altro1Strumenti { get; set; }
        public bool Altro2StrumentiChecked { get; set; }
        public string Altro2Strumenti { get; set; }
        public bool Altro3StrumentiChecked { get; set; }
        public string Altro3Strumenti { get; set; }
        public bool Altro4StrumentiChecked { get; set; }
        public string Altro4Strumenti { get; set; }

        /// <summary>
        /// This group has only three Altri slots, unlike the four in the neighbouring groups, and
        /// the constructor empties exactly those three texts.
        /// </summary>
        public bool ArmadiettiStrumentiCartaceiChecked { get; set; }
        public bool FaldoniStrumentiCartaceiChecked { get; set; }
        public bool ScrivaniaStrumentiCartaceiChecked { get; set; }
        public bool Altri1StrumentiCartaceiChecked { get; set; }
        public string Altri1StrumentiCartacei { get; set; }
        public bool Altri2StrumentiCartaceiChecked { get; set; }
        public string Altri2StrumentiCartacei { get; set; }
        public bool Altri3StrumentiCartaceiChecked { get; set; }
        public string Altri3StrumentiCartacei { get; set; }

        /// <summary>
        /// Three fixed flags and four Altri slots whose texts start empty.
        /// </summary>
        public bool CloudArchiviazioneElettronicaChecked { get; set; }
        public bool USBArchiviazioneElettronicaChecked { get; set; }
        public bool GestionaleArchiviazioneElettronicaChecked { get; set; }
        public bool Altri1ArchiviazioneElettronicaChecked { get; set; }
        public string Altri1ArchiviazioneElettronica { get; set; }
        public bool Altri2ArchiviazioneElettronicaChecked { get; set; }
        public string Altri2ArchiviazioneElettronica { get; set; }
        public bool Altri3ArchiviazioneElettronicaChecked { get; set; }
        public string Altri3ArchiviazioneElettronica { get; set; }
        public bool Altri4ArchiviazioneElettronicaChecked { get; set; }
        public string Altri4ArchiviazioneElettronica { get; set; }

        /// <summary>
        /// Four fixed flags and four Altro slots, the texts emptied by the constructor.
        /// </summary>
        public bool ArmadioChiusoConservazioneChecked { get; set; }
        public bool StanzaDedicataConservazioneChecked { get; set; }
        public bool DistruggiDocumentiConservazioneChecked { get; set; }
        public bool FaldoniConservazioneChecked { get; set; }
        public bool Altro1ConservazioneChecked { get; set; }
        public string Altro1Conservazione { get; set; }
        public bool Altro2ConservazioneChecked { get; set; }
        public string Altro2Conservazione { get; set; }
        public bool Altro3ConservazioneChecked { get; set; }
        public string Altro3Conservazione { get; set; }
        public bool Altro4ConservazioneChecked { get; set; }
        public string Altro4Conservazione { get; set; }

        /// <summary>
        /// Six fixed flags followed by four Altro slots.
        /// </summary>
        public bool AntifurtoMisureGeneraliChecked { get; set; }
        public bool PorteBlindateMisurGeneraliChecked { get; set; }
        public bool VideosorveglianzaMisurGeneraliChecked { get; set; }
        public bool AntiincendioMisureGeneraliChecked { get; set; }
        public bool VigilanzaMisureGeneraliChecked { get; set; }
        public bool GruppoContinuitaMisureGeneraliChecked { get; set; }
        public bool Altro1MisureGeneraliChecked { get; set; }
        public string Altro1MisureGenerali { get; set; }
        public bool Altro2MisureGeneraliChecked { get; set; }
        public string Altro2MisureGenerali { get; set; }
        public bool Altro3MisureGeneraliChecked { get; set; }
        public string Altro3MisureGenerali { get; set; }
        public bool Altro4MisureGeneraliChecked { get; set; }
        public string Altro4MisureGenerali { get; set; }

        /// <summary>
        /// Only assigns defaults. The booleans, NumDipendenti, Studio and IndirizzoSitoInternet
        /// keep their language defaults of false, 0, null and null.
        /// </summary>
        public QuestionarioAdeguamentoGiuridicoModel()
        {
            StatoAttivazione = StatiAttivazioneQuestionarioGiuridico.DA_COMPILARE;
            Denominazione = string.Empty;
            SedeLegale = string.Empty;
            SedeOperativa = string.Empty;
            CodiceFiscale = string.Empty;
            PartitaIVA = string.Empty;
            TipologiaAttività = string.Empty;
            CodiceATECO = string.Empty;
            Telefono = string.Empty;
            PEC = string.Empty;
            Email = string.Empty;
            // Every integer answer starts at 1, not 0, so a fresh questionnaire already has a
            // value for each.
            SitoInternetPresente = 1;
            Newsletter = 1;
            IsEntePubblico = 1;
            MonitoraggioRegolareLargaScala = 1;
            DatiSensibiliGiudiziariLargaScala = 1;
            SistemaVideosorveglianzaPresente = 1;
            // Each row is a new instance, so editing a row in one list never changes another. Rows
            // hold empty strings, not nulls.
            TitolariTrattamento = new List<DatiAnagraficiBaseNominePrivacy>() { new DatiAnagraficiBaseNominePrivacy() { Nome = "",  Indirizzo="", CodiceFiscale="" } };
            ResponsabiliTrattamento = new List<DatiAnagraficiBaseNominePrivacy>() { new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" }};
            SoggettiIncaricati = new List<DatiAnagraficiBaseNominePrivacy>() { new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" } };
            AmministratoriSistema = new List<DatiAnagraficiBaseNominePrivacy>() { new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" }};
            IncaricatiParolaChiave = new List<DatiAnagraficiBaseNominePrivacy>() { new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" },
                                                                                    new DatiAnagraficiBaseNominePrivacy() { Nome = "", Indirizzo = "", CodiceFiscale = "" }};
            // Free-text companions start empty, so string operations on them never meet null on a
            // fresh instance.
            Altri1Fornitori = string.Empty;
            Altri2Fornitori = string.Empty;
            Altri3Fornitori = string.Empty;
            Altri4Fornitori = string.Empty;

            Finalita1 = string.Empty;
            Finalita2 = string.Empty;
            Finalita3 = string.Empty;
            Finalita4 = string.Empty;
            Finalita5 = string.Empty;
            Finalita6 = string.Empty;
            Finalita7 = string.Empty;
            Finalita8 = string.Empty;
            Finalita9 = string.Empty;
            Finalita10 = string.Empty;
            Altro1Strumenti = string.Empty;
            Altro2Strumenti = string.Empty;
            Altro3Strumenti = string.Empty;
            Altro4Strumenti = string.Empty;
            Altri1StrumentiCartacei = string.Empty;
            Altri2StrumentiCartacei = string.Empty;
            Altri3StrumentiCartacei = string.Empty;
            Altri1ArchiviazioneElettronica = string.Empty;
            Altri2ArchiviazioneElettronica = string.Empty;
            Altri3ArchiviazioneElettronica = string.Empty;
            Altri4ArchiviazioneElettronica = string.Empty;
            Altro1Conservazione = string.Empty;
            Altro2Conservazione = string.Empty;
            Altro3Conservazione = string.Empty;
            Altro4Conservazione = string.Empty;
            Altro1MisureGenerali = string.Empty;
            Altro2MisureGenerali = string.Empty;
            Altro3MisureGenerali = string.Empty;
            Altro4MisureGenerali = string.Empty;
        }
    }
    /// <summary>
    /// Row type for the role lists. It has no constructor defaults, so a row built elsewhere may
    /// hold nulls, unlike the constructor's blank rows.
    /// </summary>
    public class DatiAnagraficiBaseNominePrivacy
    {
        public string Nome { get; set; }
        public string CodiceFiscale { get; set; }
        public string Indirizzo { get; set; }
    }
}
