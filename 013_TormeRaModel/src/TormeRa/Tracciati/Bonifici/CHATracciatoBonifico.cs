/*
 * Builds a fixed-length bank transfer file made of one PC header record, a group of records per
 * disposition and one EF trailer record, each 120 characters wide. CreaBonifico must run first: it
 * copies the sender, receiver, date and media name into both header and trailer, wraps each
 * distinta in a numbered Disposizione and derives the trailer totals. GeneraFile then writes the
 * header, overwriting the file, and appends each disposition's records in a fixed order before the
 * trailer.
 */
using TormeRa.Common.Utils;
using TormeRa.Model.FattWeb;
using TormeRa.Tracciati.Bonifici;
using TormeRa.Tracciati.Converters;
using FileHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Tracciati.Bonifici
{
    /// <summary>
    /// FileHelpers writes the fields in declaration order, and with ExactLength every line must be
    /// exactly 2+7+1+15+5+7+5+27+1+30+10+1+1+8 = 120 characters; changing any width breaks that
    /// total.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Record70
    {
        [FieldFixedLength(2), FieldAlign(AlignMode.Left)]
        public readonly string TipoRecord;
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler11To25 = "";
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')]
        public readonly string CampoNonDisponibile = "";
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public readonly string QualificatoreFlusso = "";
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')]
        public readonly string CodiceMp = "";
        [FieldFixedLength(27), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler43To69 = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string FlagRichiesta = "";
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string CodiceUnivoco = "";
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler101To110 = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string CinCoordinateBancarie = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler112 = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')]
        public readonly string ChiaviDiControllo = "";

        public Record70()
        {
            // The readonly record type can only be set here or in its initializer, so every
            // Record70 starts with "70".
            TipoRecord = "70";
        }
    }

    /// <summary>
    /// Trailer record; its widths also add up to 120 characters, and its totals are filled by
    /// CreaBonifico from the dispositions.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordEF
    {
        [FieldFixedLength(2), FieldAlign(AlignMode.Left)]
        public readonly string TipoRecord;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left)]
        public string Mittente;
        /// <summary>
        /// Right-aligned with zero padding, so a four-digit ABI such as 3069 is written as 03069.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Ricevente;
        /// <summary>
        /// Written as day, month and two-digit year in six characters.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, '0'), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataCreazione;
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSupporto;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
        public string Filler40To45;
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroDisposizioni;
        /// <summary>
        /// Readonly and never assigned, so it always stays zero and is written as fifteen zeros.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))]
        public readonly decimal TotImportiNegativi;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))]
        public decimal TotImportiPositivi;
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroRecord;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
        public string Filler115To120;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";
        [FieldFixedLength(23), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler90To112 = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string FlagPriorita = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string CodiceDivisa = "E";
        public RecordEF()
        {
            TipoRecord = "EF";
            CodiceDivisa = "E";
        }
    }

    /// <summary>
    /// Header record, 120 characters wide like the trailer; it shares Mittente, Ricevente,
    /// DataCreazione and NomeSupporto with it.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordPC
    {
        [FieldFixedLength(2), FieldAlign(AlignMode.Left)]
        public readonly string TipoRecord;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left)]
        public string Mittente;
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Ricevente;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, '0'), FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataCreazione;
        [FieldFixedLength(20), FieldAlign(AlignMode.Left)]
        public string NomeSupporto;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left)]
        public string CampoADisposizione;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";
        [FieldFixedLength(59), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler46To104 = "";
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')]
        public readonly string QualificatoreFlusso = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler112 = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string FlagPriorita = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string CodiceDivisa = "E";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler115 = "";
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler116To120 = "";

        public RecordPC()
        {
            TipoRecord = "PC";
            CodiceDivisa = "E";
        }
    }

    public sealed class CHATracciatoBonifico
    {

        public RecordPC Testata { get; set; }
        public RecordEF Coda { get; set; }
        public List<Disposizione> Disposizioni { get; set; }

        public CHATracciatoBonifico()
        {
            Testata = new RecordPC();
            Coda = new RecordEF();
            Disposizioni = new List<Disposizione>();
        }

        public void CreaBonifico(List<CHABonifico> bonifici)
        {
            // An empty list is rejected here because the header data is taken from the first
            // transfer; a null list fails on Count.
            if (bonifici.Count == 0)
                throw new Exception("Nessun bonifico rilevato");
            var bonifico = bonifici.First();
            // Chained assignments keep header and trailer identical, and both use only the first
            // transfer's account even when several transfers are passed.
            Coda.Mittente = Testata.Mittente = bonifico.ContoCorrente.CodiceSia;
            Coda.Ricevente = Testata.Ricevente = bonifico.ContoCorrente.Abi;
            Coda.DataCreazione = Testata.DataCreazione = DateTime.Today;
            // The media name is "BON", six date digits, four time digits and five random
            // characters, 18 characters in all, left-aligned in the 20-character field.
            Coda.NomeSupporto = Testata.NomeSupporto = string.Format("BON{0:ddMMyy}{0:HHmm}{1}", DateTime.Now, StringUtils.GetRandomString("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890", 5));

            // The progressive number starts at 1 and keeps counting across every transfer, so the
            // distinte of a second transfer continue after those of the first.
            int index = 1;
            foreach (var b in bonifici)
            {
                foreach (var d in b.Distinte)
                {
                    // Disposizioni is never cleared, so a second call adds to the dispositions
                    // already built.
                    Disposizioni.Add(new Disposizione(d, index++));
                }
            }

            Coda.TotImportiPositivi = Disposizioni.Sum(x => x.Record10.Importo);
            Coda.NumeroDisposizioni = Disposizioni.Count;
            // The 2 counts the header and trailer; with three dispositions of eight records each
            // the trailer reports 2 + 24 = 26.
            Coda.NumeroRecord = 2 + Disposizioni.Sum(x => x.GetNumeroRecord());
        }

        /// <summary>
        /// Single-transfer shortcut that goes through the same path as a list of one.
        /// </summary>
        public void CreaBonificoNormale(CHABonifico bonifico)
        {
            CreaBonifico(new List<CHABonifico>() { bonifico });
        }

        public void GeneraFile(string nomeFile)
        {
            FixedFileEngine FileBasicDataEngine = null;
            FileBasicDataEngine = new FixedFileEngine(typeof(RecordPC));
            // WriteFile creates or overwrites the file, so the header is always the first line and
            // any earlier content is lost.
            FileBasicDataEngine.WriteFile(nomeFile, new RecordPC[] { Testata });

            foreach (var d in Disposizioni)
            {
                // Each engine is bound to one record class, so a new one is created for each
                // record type before appending.
                FileBasicDataEngine = new FixedFileEngine(typeof(Record10));
                FileBasicDataEngine.AppendToFile(nomeFile, (object)d.Record10);

                FileBasicDataEngine = new FixedFileEngine(typeof(Record16));
                FileBasicDataEngine.AppendToFile(nomeFile, (object)d.Record16);

                FileBasicDataEngine = new FixedFileEngine(typeof(Record17));
                FileBasicDataEngine.AppendToFile(nomeFile, (object)d.Record17);

                FileBasicDataEngine = new FixedFileEngine(typeof(Record20));
                FileBasicDataEngine.AppendToFile(nomeFile, (object)d.Record20);

                FileBasicDataEngine = new FixedFileEngine(typeof(Record30));
                FileBasicDataEngine.AppendToFile(nomeFile, (object)d.Record30);

                FileBasicDataEngine = new FixedFileEngine(typeof(Record40));
                FileBasicDataEngine.AppendToFile(nomeFile, (object)d.Record40);

                // A disposition gets either one Record50, when it has no Record60 lines, or all of
                // its Record60 lines and no Record50.
                if (d.ListRecord60.Count == 0)
                {
                    FileBasicDataEngine = new FixedFileEngine(typeof(Record50));
                    FileBasicDataEngine.AppendToFile(nomeFile, (object)d.Record50);
                }
                else
                {
                    FileBasicDataEngine = new FixedFileEngine(typeof(Record60));
                    d.ListRecord60.ForEach(r => FileBasicDataEngine.AppendToFile(nomeFile, (object)r));
                }


                FileBasicDataEngine = new FixedFileEngine(typeof(Record70));
                FileBasicDataEngine.AppendToFile(nomeFile, (object)d.Record70);
            }

            // The trailer is appended last, after every disposition group.
            FileBasicDataEngine = new FixedFileEngine(typeof(RecordEF));
            FileBasicDataEngine.AppendToFile(nomeFile, (object)Coda);
        }
    }
}
