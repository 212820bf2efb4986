/*
 * Stores the lines of a MAV flow as persistent log entities in a unit of work supplied by the
 * caller. A log header is created first, then each parsed record is passed to AddDetail in file
 * order, which copies its fields into the matching log entity type. A Record14 opens a new group
 * with a fresh Guid, and the Record20, 30, 51, 59 and 70 entries that follow are tagged with it,
 * so one instance must see a flow's records in sequence. Notes and disposition links attach to the
 * Record14 of the open group. Nothing here commits; saving depends on the caller's unit of work.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;
using TormeRa.Model.Logs;
using TormeRa.Model.Mav;
using TormeRa.Tracciati.Mav.Ricezione;
using TormeRa.Common.Enums;

namespace TormeRa.Services.Logs
{
    public class LogMavServices
    {
        /// <summary>
        /// Every entity built here is created in this unit of work and is saved only when the
        /// caller commits it.
        /// </summary>
        private UnitOfWork _uow;
        /// <summary>
        /// Identifies the group opened by the latest Record14. It stays Guid.Empty until the first
        /// Record14, so detail records seen before then carry an empty group.
        /// </summary>
        private Guid _raggruppamentoMAV;
        /// <summary>
        /// Position of the next Record59 within the current group; it restarts at 0 on each
        /// Record14.
        /// </summary>
        private int _record59Counter;

        public LogMavServices(UnitOfWork extUow)
        {
            _uow = extUow;
        }

        /// <summary>
        /// Called only when a Record14 arrives. The new Guid separates the coming details from the
        /// previous group's, and the Record59 row count restarts.
        /// </summary>
        private void SetNewRaggruppamento()
        {
            _raggruppamentoMAV = Guid.NewGuid();
            _record59Counter = 0;
        }

        public LogInviiMav CreateLogInvio(string fileName, AzioneMav action)
        {
            // The header is returned so the caller can pass it back to AddDetail and AddNotes. The
            // file name goes through SafeLeft(500) before it is stored.
            LogInviiMav log = new LogInviiMav(_uow)
            {
                ProvenienzaLog = action.GetDescrizione(),
                NomeFile = fileName.SafeLeft(500)
            };

            return log;
        }

        /// <summary>
        /// Each branch tests the record's runtime type and adds an entity for each type it matches;
        /// an object of none of these types adds nothing. A disposition, when given, also fills the
        /// header and links the open group's Record14.
        /// </summary>
        public void AddDetail(LogInviiMav log, object record, DisposizioneMav disposizioneMav = null)
        {
            // The header takes its send and condominium from each disposition passed, so the last
            // one seen decides them.
            if(disposizioneMav != null)
            {                
                log.InvioMav = disposizioneMav.InvioMav;
                log.Condominio = disposizioneMav.InvioMav.Condominio;
            }
                      
            // IM, EF and Record10 entries are stored without a group Guid.
            if (record is RecordIM r1)
            {
                log.RecordIM.Add(new LogRecordIM(_uow)
                {                   
                    Filler1 = r1.Filler1,
                    AbiRicevente = r1.AbiRicevente,
                    CampoADisposizione = r1.CampoADisposizione,
                    CampoNonDisponibile = r1.CampoNonDisponibile,
                    DataCreazione = r1.DataCreazione,
                    Divisa = r1.Divisa,
                    NomeSupporto = r1.NomeSupporto,
                    QualificatoreFlusso = r1.QualificatoreFlusso,
                    SiaMittente = r1.SiaMittente,
                    TipoRecord = nameof(RecordIM),
                    Filler46To104 = r1.Filler46To104
                });
            }

            if (record is RecordEF r2)
            {
                log.RecordEF.Add(new LogRecordEF(_uow)
                {                    
                    Filler1 = r2.Filler1,
                    Filler90To113 = r2.Filler90To113,
                    AbiRicevente = r2.AbiRicevente,
                    CampoADisposizione = r2.CampoADisposizione,
                    CampoNonDisponibile = r2.CampoNonDisponibile,
                    DataCreazione = r2.DataCreazione,
                    Divisa = r2.Divisa,
                    NomeSupporto = r2.NomeSupporto,
                    NumeroDisposizioni = r2.NumeroDisposizioni,
                    NumeroRecord = r2.NumeroRecord,
                    SiaMittente = r2.SiaMittente,
                    TipoRecord = "RecordEF",
                    TotImportiNegativi = r2.TotImportiNegativi,
                    TotImportiPositivi = r2.TotImportiPositivi
                });
            }

            if (record is Record10 r3)
            {
                log.Record10.Add(new LogRecord10(_uow)
                {                   
                    Filler1 = r3.Filler1,
                    Filler92to120 = r3.Filler92to120,
                    Filler23to28 = r3.Filler23to28,
                    Filler49 = r3.Filler49,
                    Filler70to79 = r3.Filler70to79,
                    Causale = r3.Causale,
                    DataCreazione = r3.DataCreazione,
                    DataValutaDestinatario = r3.DataValutaDestinatario,
                    Divisa = r3.Divisa,
                    Importo = r3.Importo,
                    NumeroContoMovimentato = r3.NumeroContoMovimentato,
                    NumeroProgressivo = r3.NumeroProgressivo,
                    Riferimento = r3.Riferimento,
                    Segno = r3.Segno,
                    TipoRecord = nameof(Record10)
                });
            }

            if (record is Record14 r4)
            {
                // The group is opened before the entity is built, so this Record14 gets the new
                // Guid and the details that follow share it.
                SetNewRaggruppamento();
                // Blank or whitespace text is stored as 0. Other text goes through int.Parse: "01"
                // gives 1, while non-numeric text such as "A1" throws FormatException.
                int tipoCodiceClienteDebitore = string.IsNullOrWhiteSpace(r4.TipoCodiceClienteDebitore) ? 00 : int.Parse(r4.TipoCodiceClienteDebitore ?? "00");
                LogRecord14 record14 = new LogRecord14(_uow)
                {
                    Raggruppamento = _raggruppamentoMAV,
                    Filler1 = r4.Filler1,
                    Filler114To119 = r4.Filler114To119,
                    Filler11to22 = r4.Filler11to22,
                    Filler58To69 = r4.Filler58To69,
                    AbiAssuntrice = r4.AbiAssuntrice,
                    AbiBanca = r4.AbiBanca,
                    CabAssuntrice = r4.CabAssuntrice,
                    CabBanca = r4.CabBanca,
                    Causale = r4.Causale,
                    CodiceClienteDebitore = r4.CodiceClienteDebitore,
                    DataScadenza = r4.DataScadenza,
                    Divisa = r4.Divisa,
                    Importo = r4.Importo,
                    NumeroConto = r4.NumeroConto,
                    NumeroProgressivo = r4.NumeroProgressivo,
                    TipoCodiceClienteDebitore = tipoCodiceClienteDebitore,
                    TipoRecord = nameof(Record14),
                    Segno = r4.Segno,
                    SiaCreditrice = r4.SiaCreditrice
                };

                log.Record14.Add(record14);
            }

            // Record20, 30, 51, 59 and 70 take the current group Guid, which ties them to the
            // Record14 that preceded them.
            if (record is Record20 r5)
            {
                log.Record20.Add(new LogRecord20(_uow)
                {                   
                    Raggruppamento = _raggruppamentoMAV,
                    Filler1 = r5.Filler1,
                    Filler107To120 = r5.Filler107To120,
                    DescrizioneCreditoreRiga1 = r5.DescrizioneCreditoreRiga1,
                    DescrizioneCreditoreRiga2 = r5.DescrizioneCreditoreRiga2,
                    DescrizioneCreditoreRiga3 = r5.DescrizioneCreditoreRiga3,
                    DescrizioneCreditoreRiga4 = r5.DescrizioneCreditoreRiga4,
                    NumeroProgressivo = r5.NumeroProgressivo,
                    TipoRecord = nameof(Record20)
                });
            }

            if (record is Record30 r6)
            {
                log.Record30.Add(new LogRecord30(_uow)
                {                   
                    Raggruppamento = _raggruppamentoMAV,
                    Filler1 = r6.Filler1,
                    Filler87To120 = r6.Filler87To120,
                    CodiceFiscale = r6.CodiceFiscale,
                    DescrizioneDebitore1 = r6.DescrizioneDebitore1,
                    DescrizioneDebitore2 = r6.DescrizioneDebitore2 ,
                    NumeroProgressivo = r6.NumeroProgressivo,
                    TipoRecord = nameof(Record30),
                });
            }

            if (record is Record51 r7)
            {
                log.Record51.Add(new LogRecord51(_uow)
                {                    
                    Raggruppamento = _raggruppamentoMAV,
                    Filler1 = r7.Filler1,
                    Filler116To120 = r7.Filler116To120,
                    Filler21To74 = r7.Filler21To74,
                    CodiceIdentificativoUnivoco = r7.CodiceIdentificativoUnivoco,
                    DataEffettivaPagamentoString = r7.DataEffettivaPagamentoString,
                    DataValutaString = r7.DataValutaString,
                    Importo = r7.Importo,
                    NumeroDisposizione = r7.NumeroDisposizione,
                    NumeroProgressivo = r7.NumeroProgressivo,
                    RiferimentoRecordRiepilogativo = r7.RiferimentoRecordRiepilogativo,
                    TipoRecord = nameof(Record51)
                });
            }

            if (record is Record59 r8)
            {
                log.Record59.Add(new LogRecord59(_uow)
                {                   
                    Raggruppamento = _raggruppamentoMAV,
                    Filler1 = r8.Filler1,
                    RiferimentiAlDebito1 = r8.RiferimentiAlDebito1,
                    RiferimentiAlDebito2 = r8.RiferimentiAlDebito2,
                    NumeroProgressivo = r8.NumeroProgressivo,
                    Riga = _record59Counter,
                    TipoRecord = nameof(Record59)
                });

                // The counter is raised after use, so the first Record59 of a group gets Riga 0,
                // the second 1, and so on.
                _record59Counter = _record59Counter + 1;
            }

            if (record is Record70 r9)
            {
                log.Record70.Add(new LogRecord70(_uow)
                {                    
                    Raggruppamento = _raggruppamentoMAV,
                    Filler1 = r9.Filler1,
                    Filler11To120 = r9.Filler11To120,
                    NumeroProgressivo = r9.NumeroProgressivo,
                    TipoRecord = nameof(Record70)
                });
            }

            // This runs after the record is stored. When the record is itself a Record14, the
            // lookup finds that new entry; for other records it finds the Record14 that opened the
            // group.
            if (disposizioneMav != null)
            {
                // If no Record14 has opened a group yet, no entry matches and the disposition is
                // not linked.
                LogRecord14 realtedRecord14 = log.Record14.FirstOrDefault(x => x.Raggruppamento == _raggruppamentoMAV);
                if (realtedRecord14 != null)
                {
                    realtedRecord14.DisposizioneMav = disposizioneMav;
                    realtedRecord14.Soggetto = disposizioneMav?.Soggetto;
                }
            }
        }

        /// <summary>
        /// Returns null when the header has no Record14 for the open group, for example before the
        /// first Record14.
        /// </summary>
        public LogRecord14 GetCurrentRaggruppamentoRecord14(LogInviiMav log)
        {
            return log.Record14.FirstOrDefault(x => x.Raggruppamento == _raggruppamentoMAV);
        }

        /// <summary>
        /// The note is created in the unit of work but is not added to any collection of the
        /// header. It is tied only to the group's Record14 and the group Guid, and that Record14 is
        /// null when no group is open.
        /// </summary>
        public void AddNotes(LogInviiMav log, string note)
        {
            LogInviiMavNote logInviiMavNote = new LogInviiMavNote(_uow);
            logInviiMavNote.LogRecord14 = GetCurrentRaggruppamentoRecord14(log);
            logInviiMavNote.Note = note.SafeLeft(500);
            logInviiMavNote.RaggruppamentoDettaglio = _raggruppamentoMAV;
        }
    }
}
