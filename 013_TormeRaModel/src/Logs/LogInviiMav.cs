/*
 * Persists, through DevExpress XPO, the log of one MAV submission: a header entity with a file
 * name, an origin label, links to a Condominio and an InvioMav, and one owned child collection per
 * record type. Each record type is a subclass of a shared detail base that carries a record-type
 * string and a grouping Guid. ParentTable inheritance stores all those subclasses in the base's
 * table. Each child has a back-reference whose association name pairs it with the matching
 * collection on the header, so adding to a collection and setting the back-reference describe the
 * same link. The header also derives two values from its children: the distinct groupings of its
 * 14-records in progressive order, and a payment date parsed from its 51-records.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Mav;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


namespace TormeRa.Model.Logs
{
    /// <summary>
    /// Header row of one logged file; every child collection below is Aggregated, so deleting the
    /// header also deletes the records it owns.
    /// </summary>
    public class LogInviiMav : TrackedEntity<Guid>
    {
        /// <summary>
        /// Sorts the 14-records by NumeroProgressivo, takes each record's Raggruppamento and drops
        /// repeats. LINQ's Distinct keeps the first occurrence, so each Guid stays at the position
        /// where it first appears. For records numbered 1→A, 2→B, 3→A the result is [A, B]. With no
        /// 14-records the result is an empty list. Record14 is enumerated as an XPCollection, so
        /// the sort runs in memory and not as a database query.
        /// </summary>
        public List<Guid> GetRaggruppamentiList()
        {
            // OrderBy is stable, so records with equal NumeroProgressivo keep the collection's own
            // order, and that order decides which group comes first.
            return Record14
                .OrderBy(x => x.NumeroProgressivo)
                .Select(x => x.Raggruppamento)
                .Distinct()
                .ToList();
        }

        public LogInviiMav()
        {
        }

        /// <summary>
        /// Passes the XPO Session to the base entity so the object belongs to that session.
        /// </summary>
        public LogInviiMav(Session session)
            : base(session)
        {
        } 

        /// <summary>
        /// Backing field, written only through SetPropertyValue so XPO records the change.
        /// </summary>
        string _NomeFile;
        /// <summary>
        /// Size(500) sets the column length. The string passed to SetPropertyValue must stay equal
        /// to the property name, or change notifications name a member that doesn't match.
        /// </summary>
        [DisplayName("NomeFile")]
        [Size(500)]
        public string NomeFile
        {
            get
            {
                return _NomeFile;
            }
            set
            {
                SetPropertyValue("NomeFile", ref _NomeFile, value);
            }
        }

        string _ProvenienzaLog;
        /// <summary>
        /// Column limited to 50 characters.
        /// </summary>
        [DisplayName("ProvenienzaLog")]
        [Size(50)]
        public string ProvenienzaLog
        {
            get
            {
                return _ProvenienzaLog;
            }
            set
            {
                SetPropertyValue("ProvenienzaLog", ref _ProvenienzaLog, value);
            }
        }
        

        /// <summary>
        /// Has no setter and no backing field, so it is computed on every read from the 51-records.
        /// It returns a date or null and never throws on bad data.
        /// </summary>
        public DateTime? DataEffettivaPagamentoString
        {
            get
            {
                // Takes the first 51-record, in the collection's enumeration order, whose value is
                // not "000000", and parses it as exactly six characters in ddMMyy form with the
                // invariant culture. Only that first candidate is tried: if it is malformed, later
                // valid records are not consulted. When no record qualifies, FirstOrDefault yields
                // null and TryParseExact returns false. For example, "150324" gives day 15 and
                // month 3, and the invariant calendar's two-digit-year rule expands 24 into a full
                // year.
                if (DateTime.TryParseExact(Record51.Where(r51 => r51.DataEffettivaPagamentoString != "000000")
                    .Select(x => x.DataEffettivaPagamentoString)
                    .FirstOrDefault(),
                    "ddMMyy",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out var eec
                    ))
                {
                    return eec;
                }

                // Reached when there are no 51-records, all of them hold "000000", or the first
                // other value has the wrong length or an impossible day or month.
                return null;
            }
        }



        Condominio _Condominio;
        /// <summary>
        /// XPO pairs the two ends of a relation by this association name, so it must be spelled the
        /// same on the Condominio side.
        /// </summary>
        [Association("LogInviiMav-Condominio"), DisplayName("Condominio")]
        public Condominio Condominio
        {
            get
            {
                return _Condominio;
            }
            set
            {
                SetPropertyValue<Condominio>("Condominio", ref _Condominio, value);
            }
        }

        InvioMav _InvioMav;
        /// <summary>
        /// Same pairing rule as Condominio: the association name must match the one declared on
        /// InvioMav.
        /// </summary>
        [Association("LogInviiMav-InvioMav"), DisplayName("InvioMav")]
        public InvioMav InvioMav
        {
            get
            {
                return _InvioMav;
            }
            set
            {
                SetPropertyValue<InvioMav>("InvioMav", ref _InvioMav, value);
            }
        }

        

        /// <summary>
        /// Aggregated makes these records part of the header, so they are deleted with it.
        /// DeleteOnRemove deletes a record when it is removed from the collection, instead of only
        /// unlinking it. The association name pairs this collection with LogRecordIM.LogInvioMav.
        /// </summary>
        [Aggregated, Association("LogInviiMav-RecordIM"), DeleteOnRemove]
        public XPCollection<LogRecordIM> RecordIM
        {
            get
            {
                // The name passed to GetCollection must equal the property name, because XPO uses
                // it to find the association member.
                return GetCollection<LogRecordIM>("RecordIM");
            }
        }
        /// <summary>
        /// Same ownership rules. GetRaggruppamentiList reads this collection, and it pairs with
        /// LogRecord14.LogInvioMav.
        /// </summary>
        [Aggregated, Association("LogInviiMav-Record14"), DeleteOnRemove]
        public XPCollection<LogRecord14> Record14
        {
            get
            {
                return GetCollection<LogRecord14>("Record14");
            }
        }
        /// <summary>
        /// Pairs with LogRecord16.LogInvioMav. Removing a record from this collection deletes it.
        /// </summary>
        [Aggregated, Association("LogInviiMav-Record16"), DeleteOnRemove]
        public XPCollection<LogRecord16> Record16
        {
            get
            {
                return GetCollection<LogRecord16>("Record16");
            }
        }
        /// <summary>
        /// Pairs with LogRecord20.LogInvioMav. Removing a record from this collection deletes it.
        /// </summary>
        [Aggregated, Association("LogInviiMav-Record20"), DeleteOnRemove]
        public XPCollection<LogRecord20> Record20
        {
            get
            {
                return GetCollection<LogRecord20>("Record20");
            }
        }
        /// <summary>
        /// Same Aggregated and DeleteOnRemove rules as the collections above. The GetCollection
        /// name again has to match the property.
        /// </summary>
        [Aggregated, Association("LogInviiMav-Record30"), DeleteOnRemove]
        public XPCollection<LogRecord30> Record30
        {
            get
            {
                return GetCollection<LogRecord30>("Record30");
            }
        }
        [Aggregated, Association("LogInviiMav-Record40"), DeleteOnRemove]
        public XPCollection<LogRecord40> Record40
        {
            get
            {
                return GetCollection<LogRecord40>("Record40");
            }
        }
        [Aggregated, Association("LogInviiMav-Record50"), DeleteOnRemove]
        public XPCollection<LogRecord50> Record50
        {
            get
            {
                return GetCollection<LogRecord50>("Record50");
            }
        }
        /// <summary>
        /// The 51-records are the only source that DataEffettivaPagamentoString reads.
        /// </summary>
        [Aggregated, Association("LogInviiMav-Record51"), DeleteOnRemove]
        public XPCollection<LogRecord51> Record51
        {
            get
            {
                return GetCollection<LogRecord51>("Record51");
            }
        }
        [Aggregated, Association("LogInviiMav-Record59"), DeleteOnRemove]
        public XPCollection<LogRecord59> Record59
        {
            get
            {
                return GetCollection<LogRecord59>("Record59");
            }
        }
        [Aggregated, Association("LogInviiMav-Record70"), DeleteOnRemove]
        public XPCollection<LogRecord70> Record70
        {
            get
            {
                return GetCollection<LogRecord70>("Record70");
            }
        }
        [Aggregated, Association("LogInviiMav-Record10"), DeleteOnRemove]
        public XPCollection<LogRecord10> Record10
        {
            get
            {
                return GetCollection<LogRecord10>("Record10");
            }
        }
        [Aggregated, Association("LogInviiMav-RecordEF"), DeleteOnRemove]
        public XPCollection<LogRecordEF> RecordEF
        {
            get
            {
                return GetCollection<LogRecordEF>("RecordEF");
            }
        }
    }

    /// <summary>
    /// Common base of the record subclasses. Each subclass is mapped with ParentTable, so their
    /// columns and these two share one table.
    /// </summary>
    public class LogInviiMavDettaglio : TrackedEntity<Guid>
    {
        public LogInviiMavDettaglio()
        {
        }

        public LogInviiMavDettaglio(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Column limited to 50 characters.
        /// </summary>
        string _TipoRecord;
        [DisplayName("TipoRecord")]
        [Size(50)]
        public string TipoRecord
        {
            get
            {
                return _TipoRecord;
            }
            set
            {
                SetPropertyValue("TipoRecord", ref _TipoRecord, value);
            }
        }

        Guid _Raggruppamento;
        /// <summary>
        /// GetRaggruppamentiList reduces these values, taken from 14-records, to one entry per
        /// distinct Guid. Nullable(true) lets the column hold nulls even though the property type
        /// is a non-nullable Guid.
        /// </summary>
        [DisplayName("Raggruppamento")]
        [Nullable(true)]
        public Guid Raggruppamento
        {
            get
            {
                return _Raggruppamento;
            }
            set
            {
                SetPropertyValue("Raggruppamento", ref _Raggruppamento, value);
            }
        }
    }

    /// <summary>
    /// Stores this subclass's columns in the LogInviiMavDettaglio table instead of a table of its
    /// own.
    /// </summary>
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecordIM : LogInviiMavDettaglio
    {
        public LogRecordIM()
        {
        }

        public LogRecordIM(Session session)
            : base(session)
        {
        }

        string _Filler1;
        [DisplayName("Filler1")]
        [Size(1)]
        public string Filler1
        {
            get
            {
                return _Filler1;
            }
            set
            {
                SetPropertyValue("Filler1", ref _Filler1, value);
            }
        }

        string _SiaMittente;
        /// <summary>
        /// Five-character column, like AbiRicevente below.
        /// </summary>
        [DisplayName("SiaMittente")]
        [Size(5)]
        public string SiaMittente
        {
            get
            {
                return _SiaMittente;
            }
            set
            {
                SetPropertyValue("SiaMittente", ref _SiaMittente, value);
            }
        }

        string _AbiRicevente;
        [DisplayName("AbiRicevente")]
        [Size(5)]
        public string AbiRicevente
        {
            get
            {
                return _AbiRicevente;
            }
            set
            {
                SetPropertyValue("AbiRicevente", ref _AbiRicevente, value);
            }
        }

        DateTime _DataCreazione;
        /// <summary>
        /// Nullable(true) lets the database column be null, while the property stays a plain
        /// DateTime.
        /// </summary>
        [DisplayName("DataCreazione")]
        [Nullable(true)]
        public DateTime DataCreazione
        {
            get
            {
                return _DataCreazione;
            }
            set
            {
                SetPropertyValue("DataCreazione", ref _DataCreazione, value);
            }
        }

        string _NomeSupporto;
        [DisplayName("NomeSupporto")]
        [Size(20)]
        public string NomeSupporto
        {
            get
            {
                return _NomeSupporto;
            }
            set
            {
                SetPropertyValue("NomeSupporto", ref _NomeSupporto, value);
            }
        }

        string _CampoADisposizione;
        [DisplayName("CampoADisposizione")]
        [Size(6)]
        public string CampoADisposizione
        {
            get
            {
                return _CampoADisposizione;
            }
            set
            {
                SetPropertyValue("CampoADisposizione", ref _CampoADisposizione, value);
            }
        }

        string _Filler46To104;
        /// <summary>
        /// Size 59 equals the inclusive span written in the name: 104 − 46 + 1.
        /// </summary>
        [DisplayName("Filler46To104")]
        [Size(59)]
        public string Filler46To104
        {
            get
            {
                return _Filler46To104;
            }
            set
            {
                SetPropertyValue("Filler46To104", ref _Filler46To104, value);
            }
        }

        string _QualificatoreFlusso;
        [DisplayName("QualificatoreFlusso")]
        [Size(7)]
        public string QualificatoreFlusso
        {
            get
            {
                return _QualificatoreFlusso;
            }
            set
            {
                SetPropertyValue("QualificatoreFlusso", ref _QualificatoreFlusso, value);
            }
        }

        string _Filler112To113;
        /// <summary>
        /// Size 2 matches the span in the name: 113 − 112 + 1.
        /// </summary>
        [DisplayName("Filler112To113")]
        [Size(2)]
        public string Filler112To113
        {
            get
            {
                return _Filler112To113;
            }
            set
            {
                SetPropertyValue("Filler112To113", ref _Filler112To113, value);
            }
        }

        string _Divisa;
        [DisplayName("Divisa")]
        [Size(1)]
        public string Divisa
        {
            get
            {
                return _Divisa;
            }
            set
            {
                SetPropertyValue("Divisa", ref _Divisa, value);
            }
        }

        string _Filler115;
        /// <summary>
        /// A single position, hence Size(1).
        /// </summary>
        [DisplayName("Filler115")]
        [Size(1)]
        public string Filler115
        {
            get
            {
                return _Filler115;
            }
            set
            {
                SetPropertyValue("Filler115", ref _Filler115, value);
            }
        }

        string _CampoNonDisponibile;
        [DisplayName("CampoNonDisponibile")]
        [Size(6)]
        public string CampoNonDisponibile
        {
            get
            {
                return _CampoNonDisponibile;
            }
            set
            {
                SetPropertyValue("CampoNonDisponibile", ref _CampoNonDisponibile, value);
            }
        }

        LogInviiMav _LogInvioMav;
        /// <summary>
        /// Back-reference paired with LogInviiMav.RecordIM by the shared association name. XPO
        /// keeps that collection in step when this is set.
        /// </summary>
        [Association("LogInviiMav-RecordIM"), DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get
            {
                return _LogInvioMav;
            }
            set
            {
                SetPropertyValue<LogInviiMav>("LogInvioMav", ref _LogInvioMav, value);
            }
        }
    }

    /// <summary>
    /// One 14-record. Its NumeroProgressivo orders the header's groupings, and it links to a
    /// DisposizioneMav and a Soggetto and owns Versamenti and notes.
    /// </summary>
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord14 : LogInviiMavDettaglio
    {
        public LogRecord14()
        {
        }

        public LogRecord14(Session session)
            : base(session)
        {
        }

        string _Filler1;
        [DisplayName("Filler1")]
        [Size(1)]
        public string Filler1
        {
            get
            {
                return _Filler1;
            }
            set
            {
                SetPropertyValue("Filler1", ref _Filler1, value);
            }
        }

        int _NumeroProgressivo;
        /// <summary>
        /// Sort key used by GetRaggruppamentiList. No Size attribute applies because it is an int
        /// column.
        /// </summary>
        [DisplayName("NumeroProgressivo")]
        public int NumeroProgressivo
        {
            get
            {
                return _NumeroProgressivo;
            }
            set
            {
                SetPropertyValue("NumeroProgressivo", ref _NumeroProgressivo, value);
            }
        }

        string _Filler11to22;
        /// <summary>
        /// Size 12 matches the inclusive span in the name: 22 − 11 + 1.
        /// </summary>
        [DisplayName("Filler11to22")]
        [Size(12)]
        public string Filler11to22
        {
            get
            {
                return _Filler11to22;
            }
            set
            {
                SetPropertyValue("Filler11to22", ref _Filler11to22, value);
            }
        }

        DateTime _DataScadenza;
        [DisplayName("DataScadenza")]
        public DateTime DataScadenza
        {
            get
            {
                return _DataScadenza;
            }
            set
            {
                SetPropertyValue("DataScadenza", ref _DataScadenza, value);
            }
        }

        string causale;
        [DisplayName("Causale")]
        [Size(5)]
        public string Causale
        {
            get
            {
                return causale;
            }
            set
            {
                SetPropertyValue("Causale", ref causale, value);
            }
        }

        decimal _Importo;
        /// <summary>
        /// Stored as a decimal. The one-character Segno is a separate field, and nothing here
        /// combines the two.
        /// </summary>
        [DisplayName("Importo")]
        public decimal Importo
        {
            get
            {
                return _Importo;
            }
            set
            {
                SetPropertyValue("Importo", ref _Importo, value);
            }
        }

        string _Segno;
        [DisplayName("Segno")]
        [Size(1)]
        public string Segno
        {
            get
            {
                return _Segno;
            }
            set
            {
                SetPropertyValue("Segno", ref _Segno, value);
            }
        }

        string _AbiBanca;
        [DisplayName("AbiBanca")]
        [Size(5)]
        public string AbiBanca
        {
            get
            {
                return _AbiBanca;
            }
            set
            {
                SetPropertyValue("AbiBanca", ref _AbiBanca, value);
            }
        }

        string _CabBanca;
        [DisplayName("CabBanca")]
        [Size(5)]
        public string CabBanca
        {
            get
            {
                return _CabBanca;
            }
            set
            {
                SetPropertyValue("CabBanca", ref _CabBanca, value);
            }
        }

        string _Filler58To69;
        /// <summary>
        /// Size 12 matches the span in the name: 69 − 58 + 1.
        /// </summary>
        [DisplayName("Filler58To69")]
        [Size(12)]
        public string Filler58To69
        {
            get
            {
                return _Filler58To69;
            }
            set
            {
                SetPropertyValue("Filler58To69", ref _Filler58To69, value);
            }
        }

        string _AbiAssuntrice;
        [DisplayName("AbiAssuntrice")]
        [Size(5)]
        public string AbiAssuntrice
        {
            get
            {
                return _AbiAssuntrice;
            }
            set
            {
                SetPropertyValue("AbiAssuntrice", ref _AbiAssuntrice, value);
            }
        }

        string _CabAssuntrice;
        [DisplayName("CabAssuntrice")]
        [Size(5)]
        public string CabAssuntrice
        {
            get
            {
                return _CabAssuntrice;
            }
            set
            {
                SetPropertyValue("CabAssuntrice", ref _CabAssuntrice, value);
            }
        }

        string _NumeroConto;
        [DisplayName("NumeroConto")]
        [Size(12)]
        public string NumeroConto
        {
            get
            {
                return _NumeroConto;
            }
            set
            {
                SetPropertyValue("NumeroConto", ref _NumeroConto, value);
            }
        }

        string _SiaCreditrice;
        [DisplayName("SiaCreditrice")]
        [Size(5)]
        public string SiaCreditrice
        {
            get
            {
                return _SiaCreditrice;
            }
            set
            {
                SetPropertyValue("SiaCreditrice", ref _SiaCreditrice, value);
            }
        }

        int _TipoCodiceClienteDebitore;
        /// <summary>
        /// Integer column, kept apart from the 16-character CodiceClienteDebitore below. Nothing in
        /// this file checks that the two agree.
        /// </summary>
        [DisplayName("TipoCodiceClienteDebitore")]
        public int TipoCodiceClienteDebitore
        {
            get
            {
                return _TipoCodiceClienteDebitore;
            }
            set
            {
                SetPropertyValue("TipoCodiceClienteDebitore", ref _TipoCodiceClienteDebitore, value);
            }
        }

        string _CodiceClienteDebitore;
        [DisplayName("CodiceClienteDebitore")]
        [Size(16)]
        public string CodiceClienteDebitore
        {
            get
            {
                return _CodiceClienteDebitore;
            }
            set
            {
                SetPropertyValue("CodiceClienteDebitore", ref _CodiceClienteDebitore, value);
            }
        }

        string _Filler114To119;
        /// <summary>
        /// Size 6 matches the span in the name: 119 − 114 + 1.
        /// </summary>
        [DisplayName("Filler114To119")]
        [Size(6)]
        public string Filler114To119
        {
            get
            {
                return _Filler114To119;
            }
            set
            {
                SetPropertyValue("Filler114To119", ref _Filler114To119, value);
            }
        }

        string _Divisa;
        [DisplayName("Divisa")]
        [Size(1)]
        public string Divisa
        {
            get
            {
                return _Divisa;
            }
            set
            {
                SetPropertyValue("Divisa", ref _Divisa, value);
            }
        }

        DisposizioneMav _DisposizioneMav;
        /// <summary>
        /// The association name must match the one declared on the DisposizioneMav side.
        /// </summary>
        [Association("DisposizioneMav-Record14"), DisplayName("DisposizioneMav")]
        public DisposizioneMav DisposizioneMav
        {
            get
            {
                return _DisposizioneMav;
            }
            set
            {
                SetPropertyValue<DisposizioneMav>("DisposizioneMav", ref _DisposizioneMav, value);
            }
        }

        Soggetto _Soggetto;
        /// <summary>
        /// The association name must match the one declared on the Soggetto side.
        /// </summary>
        [Association("Soggetto-Record14"), DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get
            {
                return _Soggetto;
            }
            set
            {
                SetPropertyValue<Soggetto>("Soggetto", ref _Soggetto, value);
            }
        }

        LogInviiMav _LogInvioMav;
        /// <summary>
        /// Back-reference paired with LogInviiMav.Record14. Setting it is what makes the record
        /// visible to GetRaggruppamentiList on that header.
        /// </summary>
        [Association("LogInviiMav-Record14"), DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get
            {
                return _LogInvioMav;
            }
            set
            {
                SetPropertyValue<LogInviiMav>("LogInvioMav", ref _LogInvioMav, value);
            }
        }

        /// <summary>
        /// Aggregated, so these are deleted together with this record. Unlike the header's
        /// collections there is no DeleteOnRemove, so removing an item only unlinks it.
        /// </summary>
        [Aggregated, Association("Versamento-Record14"), DisplayName("Versamenti")]
        public XPCollection<Versamento> Versamenti
        {
            get
            {
                return GetCollection<Versamento>("Versamenti");
            }
        }

        /// <summary>
        /// Same rules as Versamenti: deleted with the record, only unlinked when removed from the
        /// collection.
        /// </summary>
        [Aggregated, Association("Note-Record14"), DisplayName("LogInviiMavNote")]
        public XPCollection<LogInviiMavNote> LogInviiMavNote
        {
            get
            {
                return GetCollection<LogInviiMavNote>("LogInviiMavNote");
            }
        }
    }

    /// <summary>
    /// Holds bank-account coordinates. CodicePaese, CheckDigit, Cin, Abi, Cab and ContoCorrente
    /// total 2 + 2 + 1 + 5 + 5 + 12 = 27 characters, the parts of an Italian IBAN in order.
    /// </summary>
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord16 : LogInviiMavDettaglio
    {
        public LogRecord16()
        {
        }

        public LogRecord16(Session session)
            : base(session)
        {
        }

        string _Filler1;
        [DisplayName("Filler1")]
        [Size(1)]
        public string Filler1
        {
            get
            {
                return _Filler1;
            }
            set
            {
                SetPropertyValue("Filler1", ref _Filler1, value);
            }
        }

        int _NumeroProgressivo;
        /// <summary>
        /// Plain int column. Nothing in this file sorts by it.
        /// </summary>
        [DisplayName("NumeroProgressivo")]
        public int NumeroProgressivo
        {
            get
            {
                return _NumeroProgressivo;
            }
            set
            {
                SetPropertyValue("NumeroProgressivo", ref _NumeroProgressivo, value);
            }
        }

        string _CodicePaese;
        [DisplayName("CodicePaese")]
        [Size(2)]
        public string CodicePaese
        {
            get
            {
                return _CodicePaese;
            }
            set
            {
                SetPropertyValue("CodicePaese", ref _CodicePaese, value);
            }
        }

        string _CheckDigit;
        [DisplayName("CheckDigit")]
        [Size(2)]
        public string CheckDigit
        {
            get
            {
                return _CheckDigit;
            }
            set
            {
                SetPropertyValue("CheckDigit", ref _CheckDigit, value);
            }
        }

        string _Cin;
        [DisplayName("Cin")]
        [Size(1)]
        public string Cin
        {
            get
            {
                return _Cin;
            }
            set
            {
                SetPropertyValue("Cin", ref _Cin, value);
            }
        }

        string _Abi;
        [DisplayName("Abi")]
        [Size(5)]
        public string Abi
        {
            get
            {
                return _Abi;
            }
            set
            {
                SetPropertyValue("Abi", ref _Abi, value);
            }
        }

        string _Cab;
        [DisplayName("Cab")]
        [Size(5)]
        public string Cab
        {
            get
            {
                return _Cab;
            }
            set
            {
                SetPropertyValue("Cab", ref _Cab, value);
            }
        }

        string _ContoCorrente;
        [DisplayName("ContoCorrente")]
        [Size(12)]
        public string ContoCorrente
        {
            get
            {
                return _ContoCorrente;
            }
            set
            {
                SetPropertyValue("ContoCorrente", ref _ContoCorrente, value);
            }
        }

        string _Filler38To120;
        /// <summary>
        /// Size 83 matches the inclusive span in the name: 120 − 38 + 1.
        /// </summary>
        [DisplayName("Filler38To120")]
        [Size(83)]
        public string Filler38To120
        {
            get
            {
                return _Filler38To120;
            }
            set
            {
                SetPropertyValue("Filler38To120", ref _Filler38To120, value);
            }
        }

        LogInviiMav _LogInvioMav;
        /// <summary>
        /// Back-reference paired with LogInviiMav.Record16 through the shared association name.
        /// </summary>
        [Association("LogInviiMav-Record16"), DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get
            {
                return _LogInvioMav;
            }
            set
            {
                SetPropertyValue<LogInviiMav>("LogInvioMav", ref _LogInvioMav, value);
            }
        }
    }

    /// <summary>
    /// Holds the creditor's description split over four fixed-width lines.
    /// </summary>
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord20 : LogInviiMavDettaglio
    {
        public LogRecord20()
        {
        }

        public LogRecord20(Session session)
            : base(session)
        {
        }

        string _Filler1;
        [DisplayName("Filler1")]
        [Size(1)]
        public string Filler1
        {
            get
            {
                return _Filler1;
            }
            set
            {
                SetPropertyValue("Filler1", ref _Filler1, value);
            }
        }

        int _NumeroProgressivo;
        /// <summary>
        /// Nothing in this file sorts by this number. Only the 14-record's NumeroProgressivo feeds
        /// GetRaggruppamentiList.
        /// </summary>
        [DisplayName("NumeroProgressivo")]
        [Size(1)]
        public int NumeroProgressivo
        {
            get
            {
                return _NumeroProgressivo;
            }
            set
            {
                SetPropertyValue("NumeroProgressivo", ref _NumeroProgressivo, value);
            }
        }

        string _DescrizioneCreditoreRiga1;
        /// <summary>
        /// First of four 24-character lines, 4 × 24 = 96 characters in all. Text longer than 24
        /// does not fit this column.
        /// </summary>
        [DisplayName("DescrizioneCreditoreRiga1")]
        [Size(24)]
        public string DescrizioneCreditoreRiga1
        {
            get
            {
                return _DescrizioneCreditoreRiga1;
            }
            set
            {
                SetPropertyValue("DescrizioneCreditoreRiga1", ref _DescrizioneCreditoreRiga1, value);
            }
        }

        string _DescrizioneCreditoreRiga2;
        [DisplayName("DescrizioneCreditoreRiga2")]
        [Size(24)]
        public string DescrizioneCreditoreRiga2
        {
            get
            {
                return _DescrizioneCreditoreRiga2;
            }
            set
            {
                SetPropertyValue("DescrizioneCreditoreRiga2", ref _DescrizioneCreditoreRiga2, value);
            }
        }

        string _DescrizioneCreditoreRiga3;
        [DisplayName("DescrizioneCreditoreRiga3")]
        [Size(24)]
        public string DescrizioneCreditoreRiga3
        {
            get
            {
                return _DescrizioneCreditoreRiga3;
            }
            set
            {
                SetPropertyValue("DescrizioneCreditoreRiga3", ref _DescrizioneCreditoreRiga3, value);
            }
        }

        string _DescrizioneCreditoreRiga4;
        [DisplayName("DescrizioneCreditoreRiga4")]
        [Size(24)]
        public string DescrizioneCreditoreRiga4
        {
            get
            {
                return _DescrizioneCreditoreRiga4;
            }
            set
            {
                SetPropertyValue("DescrizioneCreditoreRiga4", ref _DescrizioneCreditoreRiga4, value);
            }
        }

        string _Filler107To120;
        /// <summary>
        /// Size 14 matches the span in the name: 120 − 107 + 1.
        /// </summary>
        [DisplayName("Filler107To120")]
        [Size(14)]
        public string Filler107To120
        {
            get
            {
                return _Filler107To120;
            }
            set
            {
                SetPropertyValue("Filler107To120", ref _Filler107To120, value);
            }
        }

        LogInviiMav _LogInvioMav;
        /// <summary>
        /// Back-reference paired with LogInviiMav.Record20 through the shared association name.
        /// </summary>
        [Association("LogInviiMav-Record20"), DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get
            {
                return _LogInvioMav;
            }
            set
            {
                SetPropertyValue<LogInviiMav>("LogInvioMav", ref _LogInvioMav, value);
            }
        }
    }
}
