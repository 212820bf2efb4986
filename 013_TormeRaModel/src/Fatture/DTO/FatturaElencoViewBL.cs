/*
 * Holds a flat row of invoice-list data: protocol numbers, amounts, supplier and condominium
 * details, and payment and expense totals. A business-layer subclass fills that row from a query
 * view, field by field. The subclass then derives the values used for archiving and listing:
 * export folder, file names for the document and its XML, taxable bases, expense status and
 * settlement date. It also exposes its AllegatoFattura attachments through the archive interfaces,
 * so the invoice can be exported with them.
 */
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Fornitori;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Fatture.DTO
{
    /// <summary>
    /// Plain data holder with no behaviour; the derived values live in FatturaElencoViewBL.
    /// </summary>
    public class FatturaElencoView
    {
        public FatturaElencoView() { }

        /// <summary>
        /// Marks Id as the key that XPO uses to identify rows of this view.
        /// </summary>
        [DevExpress.Xpo.KeyAttribute]
        public Guid Id { get; set; }


        public DetrazioniFiscali.TipologiaInterventoDetrazione? TipologiaDetrazione { get; set; }
        public bool Verificata { get; set; }
        public int NumeroProtocollo { get; set; }
        public int AnnoProtocollo { get; set; }
        public bool? SoggettoRegimeMinimiOLDART27 { get; set; }
        public bool SospendiRegistrazioneSpesa { get; set; }
        public decimal TotaleImportoLordo { get; set; }
        public bool? Superbonus { get; set; }
        public DateTime Created { get; set; }
        public decimal Ritenute { get; set; }
        public bool Detrazione { get; set; }
        public TipoFattura? TipoFattura { get; set; }
        public string NumeroFattura { get; set; }
        public DateTime DataFattura { get; set; }
        public string SerieFattura { get; set; }
        public string CodiceTributo { get; set; }
        public decimal RimborsiSenzaIva { get; set; }
        public decimal SpeseSenzaIva { get; set; }
        public decimal Imponibile { get; set; }
        public decimal RimborsiRitenuteConIva { get; set; }
        public decimal RimborsiRitenuteSenzaIva { get; set; }
        public decimal RimborsiConIva { get; set; }
        public decimal SpeseConIva { get; set; }
        public decimal CassaPrevidenziale { get; set; }
        public decimal TotaleIva { get; set; }
        public decimal? ContributoScontoImporto { get; set; }
        public decimal NettoAPagare { get; set; }
        public bool FuoriPreventivo { get; set; }
        public bool EsisteDocumento { get; set; }
        public string Note { get; set; }
        public bool InAttesaNotadiCredito { get; set; }
        public bool ProtocollazioneVirtuale { get; set; }
        public bool Contestata { get; set; }
        public CheckFattura checkPerUfficioTecnico { get; set; }
        public string Incaricato { get; set; }
        public bool RegimeMinimi { get; set; }
        public bool FatturaPagabile { get; set; }
        public string EstensioneFile { get; set; }
        public string FornitoreDenominazione { get; set; }
        public Guid FornitoreId { get; set; }
        public bool FornitoreConvenzionato { get; set; }
        public string FornitoreElencoSettoriAttivita { get; set; }
        public string CondominioDenominazione { get; set; }
        public Guid CondominioId { get; set; }
        public string CondominioAmministratoreDescrizione { get; set; }
        public ExportFilenameFattura FatturaFilenameExport { get; set; }
        public int NumeroAllegati { get; set; }
        public bool ScadenzePagate { get; set; }
        public DateTime? UltimaDataPagamento { get; set; }
        public bool? PresenzaIntervento { get; set; }
        public decimal SpeseRegistrateImporto { get; set; }
        public decimal SpeseRegistrateRitenute { get; set; }
        public bool AnnoDetrazioneLocking { get; set; }
        public DateTime? UltimaDataRitenute { get; set; }
        public decimal TotalePagato { get; set; }
        public decimal RitenutePagate { get; set; }
        public bool NoteCompilate { get; set; }
        public bool ScadenzeSospese { get; set; }
        public decimal TotaleScadenzeNormali { get; set; }
        public decimal TotaleScadenzeRitenute { get; set; }
        public int NumeroSpese { get; set; }
        public DateTime? DataSaldoMax { get; set; }

    }

    /// <summary>
    /// Adds the archive and naming logic over the flat row; Allegati and NomeFileTemporaneo are
    /// left unset by the copying constructor.
    /// </summary>
    public class FatturaElencoViewBL : FatturaElencoView, IDocumentoArchivioConCondominio, IDocumentoArchivioTemporaneo, IDocumentoConAllegati, IDocumentoArchivioXMLConCondominio
    {
        /// <summary>
        /// Folder by protocol year only, used when the condominium is deliberately left out.
        /// </summary>
        public string GetCartellaEsportazioneSenzaCondominio() => $@"Fatture\{AnnoProtocollo}";
        /// <summary>
        /// Falls back to the year-only folder when the condominium name is blank; otherwise the
        /// name is stripped of invalid file-name characters and placed before the year.
        /// </summary>
        public string GetCartellaEsportazione()
        {
            if (string.IsNullOrWhiteSpace(CondominioDenominazione))
            {
                return $@"Fatture\{AnnoProtocollo}";
            }

            return $@"Fatture\{CondominioDenominazione.SafeRemoveFileNameInvalidChars()}\{AnnoProtocollo}";
        }

        public string NomeFileTemporaneo { get; set; }
        public Guid IdDoc => Id;

        /// <summary>
        /// Name chosen by FatturaFilenameExport. By default, protocol number 42 with ".pdf" gives
        /// {AnnoProtocollo}-00042.pdf, the number being padded to five digits.
        /// </summary>
        public string NomeFileConEstensione
        {
            get
            {
                ExportFilenameFattura filename = FatturaFilenameExport;
                switch (filename)
                {
                    default:
                        return $"{AnnoProtocollo}-{NumeroProtocollo:00000}{EstensioneFile}".SafeRemoveFileNameInvalidChars();
                    // The invoice date is written as four-digit year, month and day separated by
                    // spaces. The whole name is then cleaned of invalid characters.
                    case ExportFilenameFattura.DataNumeroFatturaNomeFornitore:
                        return $"{NumeroFattura}-{DataFattura:yyyy MM dd}-{FornitoreDenominazione}{EstensioneFile}".SafeRemoveFileNameInvalidChars();
                }
            }
        }

        public List<AllegatoFattura> Allegati { get; set; }

        /// <summary>
        /// Allegati must be assigned before this is read, as Cast is called on it directly; a new
        /// list is built on each access.
        /// </summary>
        public List<IDocumentoArchivio> AllegatiDocumento => Allegati.Cast<IDocumentoArchivio>().ToList();

        public string XmlAdditionalName => "-xml";

        /// <summary>
        /// Blob name for the XML is the invoice Id followed by "-xml", so it never collides with
        /// the document blob named by Id.
        /// </summary>
        public string NomeFileBlobXml => $"{IdDoc}{XmlAdditionalName}";

        /// <summary>
        /// Same naming rule as NomeFileConEstensione, but always ending in ".xml" instead of
        /// EstensioneFile.
        /// </summary>
        public string NomeFileUtenteXml
        {
            get
            {
                ExportFilenameFattura filename = FatturaFilenameExport;

                switch (filename)
                {
                    default:
                        return $"{AnnoProtocollo}-{NumeroProtocollo:00000}.xml".SafeRemoveFileNameInvalidChars();
                    case ExportFilenameFattura.DataNumeroFatturaNomeFornitore:
                        return $"{NumeroFattura}-{DataFattura:yyyy MM dd}-{FornitoreDenominazione}.xml".SafeRemoveFileNameInvalidChars();
                }
            }
        }

        public FatturaElencoViewBL() { }
        /// <summary>
        /// Copies every field from the query view. It also copies TipoRegistrazioneSpesa and
        /// DataRegistrazioneAutomaticaSpesa, which are declared only on this subclass.
        /// </summary>
        public FatturaElencoViewBL(FatturaElencoQueryView item)
        {
            Id = item.Id;
            TipologiaDetrazione = item.TipologiaDetrazione;
            Verificata = item.Verificata;
            NumeroProtocollo = item.NumeroProtocollo;
            AnnoProtocollo = item.AnnoProtocollo;
            SoggettoRegimeMinimiOLDART27 = item.SoggettoRegimeMinimiOLDART27;
            SospendiRegistrazioneSpesa = item.SospendiRegistrazioneSpesa;
            TotaleImportoLordo = item.TotaleImportoLordo;
            Superbonus = item.Superbonus;
            Created = item.Created;
            Ritenute = item.Ritenute;
            Detrazione = item.Detrazione;
            TipoFattura = item.TipoFattura;
            NumeroFattura = item.NumeroFattura;
            DataFattura = item.DataFattura;
            SerieFattura = item.SerieFattura;
            CodiceTributo = item.CodiceTributo;
            RimborsiSenzaIva = item.RimborsiSenzaIva;
            SpeseSenzaIva = item.SpeseSenzaIva;
            Imponibile = item.Imponibile;
            RimborsiRitenuteConIva = item.RimborsiRitenuteConIva;
            RimborsiRitenuteSenzaIva = item.RimborsiRitenuteSenzaIva;
            RimborsiConIva = item.RimborsiConIva;
            SpeseConIva = item.SpeseConIva;
            CassaPrevidenziale = item.CassaPrevidenziale;
            TotaleIva = item.TotaleIva;
            ContributoScontoImporto = item.ContributoScontoImporto;
            NettoAPagare = item.NettoAPagare;
            FuoriPreventivo = item.FuoriPreventivo;
            EsisteDocumento = item.EsisteDocumento;
            Note = item.Note;
            InAttesaNotadiCredito = item.InAttesaNotadiCredito;
            ProtocollazioneVirtuale = item.ProtocollazioneVirtuale;
            Contestata = item.Contestata;
            checkPerUfficioTecnico = item.checkPerUfficioTecnico;
            Incaricato = item.Incaricato;
            RegimeMinimi = item.RegimeMinimi;
            FatturaPagabile = item.FatturaPagabile;
            EstensioneFile = item.EstensioneFile;
            FornitoreDenominazione = item.FornitoreDenominazione;
            FornitoreId = item.FornitoreId;
            FornitoreConvenzionato = item.FornitoreConvenzionato;
            FornitoreElencoSettoriAttivita = item.FornitoreElencoSettoriAttivita;
            CondominioDenominazione = item.CondominioDenominazione;
            CondominioId = item.CondominioId;
            CondominioAmministratoreDescrizione = item.CondominioAmministratoreDescrizione;
            FatturaFilenameExport = item.FatturaFilenameExport;
            NumeroAllegati = item.NumeroAllegati;
            ScadenzePagate = item.ScadenzePagate;
            UltimaDataPagamento = item.UltimaDataPagamento;
            PresenzaIntervento = item.PresenzaIntervento;
            SpeseRegistrateImporto = item.SpeseRegistrateImporto;
            SpeseRegistrateRitenute = item.SpeseRegistrateRitenute;
            AnnoDetrazioneLocking = item.AnnoDetrazioneLocking;
            UltimaDataRitenute = item.UltimaDataRitenute;
            TotalePagato = item.TotalePagato;
            RitenutePagate = item.RitenutePagate;
            NoteCompilate = item.NoteCompilate;
            ScadenzeSospese = item.ScadenzeSospese;
            TotaleScadenzeNormali = item.TotaleScadenzeNormali;
            TotaleScadenzeRitenute = item.TotaleScadenzeRitenute;
            NumeroSpese = item.NumeroSpese;
            DataSaldoMax = item.DataSaldoMax;
            TipoRegistrazioneSpesa = item.TipoRegistrazioneSpesa;
            DataRegistrazioneAutomaticaSpesa = item.DataRegistrazioneAutomaticaSpesa;
        }

        /// <summary>
        /// A null Superbonus reads as false.
        /// </summary>
        public bool SuperbonusNotNull => Superbonus.GetValueOrDefault();
        public bool SoggettoRegimeMinimiOLDART27NotNull => SoggettoRegimeMinimiOLDART27.GetValueOrDefault();

        public bool IsLockedByAnnoDetrazione => AnnoDetrazioneLocking;

        /// <summary>
        /// Example: Imponibile 1000, RimborsiRitenuteConIva 50 and RimborsiRitenuteSenzaIva 20 give
        /// 1070.
        /// </summary>
        public decimal ImponibileIrpef => Imponibile + RimborsiRitenuteConIva + RimborsiRitenuteSenzaIva;
        /// <summary>
        /// Example: Imponibile 1000, RimborsiConIva 30, SpeseConIva 20, RimborsiRitenuteConIva 50
        /// and CassaPrevidenziale 40 give 1140.
        /// </summary>
        public decimal ImponibileIva => Imponibile + RimborsiConIva + SpeseConIva + RimborsiRitenuteConIva + CassaPrevidenziale;

        /// <summary>
        /// Checks are ordered: suspension first, then no expenses, then an exact match, then an
        /// excess. For a gross total of 1000, registered 1000 with equal withholdings gives Ok;
        /// 1200 gives Errore; 800 gives Attenzione.
        /// </summary>
        public StatoGenerico StatoSpese
        {
            get
            {
                FatturaElencoView toCheck = this;

                if (toCheck.SospendiRegistrazioneSpesa)
                {
                    return StatoGenerico.Speciale;
                }

                if (toCheck.NumeroSpese == 0)
                {
                    return StatoGenerico.Nessuno;
                }
                if (toCheck.TotaleImportoLordo == toCheck.SpeseRegistrateImporto &&
                    toCheck.Ritenute == SpeseRegistrateRitenute)
                {
                    return StatoGenerico.Ok;
                }
                // Compares absolute values, so negative totals are judged by size in the same way
                // as positive ones.
                if (Math.Abs(toCheck.SpeseRegistrateImporto) > Math.Abs(toCheck.TotaleImportoLordo) ||
                    Math.Abs(toCheck.SpeseRegistrateRitenute) > Math.Abs(toCheck.Ritenute))
                {
                    return StatoGenerico.Errore;
                }

                return StatoGenerico.Attenzione;
            }
        }

        /// <summary>
        /// Reports the latest settlement date only once the due instalments are marked paid;
        /// otherwise null.
        /// </summary>
        public DateTime? DataSaldo
        {
            get
            {
                if (ScadenzePagate)
                {
                    return DataSaldoMax;
                }

                return null;
            }
        }

        public Spese.AutomatismiSuddivisione.TipoAutomatismo TipoRegistrazioneSpesa { get; set; }
        public DateTime? DataRegistrazioneAutomaticaSpesa { get; set; }
        /// <summary>
        /// Combines the registration type with the automatic registration date through
        /// SpesaFatturaUtils.
        /// </summary>
        public Spese.AutomatismiSuddivisione.TipoAutomatismoEsteso TipoRegistrazioneSpesaEsteso => Spese.SpesaFatturaUtils.GetTipoRegistrazioneSpesaEsteso(TipoRegistrazioneSpesa, DataRegistrazioneAutomaticaSpesa);
    }
}
