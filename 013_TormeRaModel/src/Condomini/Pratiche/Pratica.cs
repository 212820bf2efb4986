/*
 * Models a legal case of a condominium as an XPO persistent object. It holds the protocol number,
 * court data, billing state, lawyer, parent and child cases, and owned collections of
 * counterparts, attachments, activity log entries and linked instalments. Computed properties
 * rebuild display strings and totals from these collections on each read, with nothing cached. New
 * instances get a default type and grade in AfterConstruction, and PraticaValidator checks that
 * only certain types carry instalments.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Documenti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using System.Linq;

namespace TormeRa.Model.Condomini.Pratiche
{
    using EnumExtensions = TormeRa.Common.Extensions.EnumExtensions;
    [Validator(typeof(PraticaValidator))]
    public class Pratica : ConvertedEntity<Guid>
    {
        Condominio _condominio;
        string _numeroPratica;
        string _descrizione;
        string _tribunale;
        string _sentenza;
        string _note;
        DateTime _dataPratica;
        DateTime? _dataChiusuraPratica;
        Int32 _numeroProtocollo;
        Int32 _annoProtocollo;
        GradoPratica _gradoPratica;
        TipoPratica _tipoPratica;
        [DevExpress.Xpo.DisplayName("StatoPratica")]
        StatoPratica _statoPratica;
        TipoFatturazione _statoFatturazione;
        string _numeroFattura;

        Anagrafiche.Fornitore _legale;
        Pratica _praticaPadre;

        /// <summary>
        /// Returns "Pratica" when no condominium is set, otherwise a subfolder path under it; for
        /// example, Denominazione "Via Roma" gives "Pratica\Via Roma".
        /// </summary>
        public string GetCartellaEsportazione()
        {
            var condominio = Condominio;
            if (condominio == null)
                return "Pratica";
            
            return @"Pratica\" + condominio.Denominazione;
        }
 
        /// <summary>
        /// Unset values give "0/0", and NumeroProtocollo 7 with AnnoProtocollo 24 gives "7/24".
        /// </summary>
        public string NumeroAnnoProtocollo => $"{NumeroProtocollo}/{AnnoProtocollo}";

        /// <summary>
        /// Only the first child case in collection order, or null when there is none.
        /// </summary>
        public Pratica PraticaFiglia => PraticheFiglie.FirstOrDefault();

        /// <summary>
        /// Each total sums the linked instalments on every read and is 0 when there are none. Since
        /// each Residuo is Importo minus Versato, TotaleResiduo equals TotaleRate minus
        /// TotaleVersato.
        /// </summary>
        public decimal TotaleRate => RateCollegate.Sum(x => x.ImportoPratica);

        public decimal TotaleVersato => RateCollegate.Sum(x => x.VersatoTotaleAttuale);

        public decimal TotaleResiduo => RateCollegate.Sum(x => x.Residuo);

        /// <summary>
        /// Lists free-text counterparts first, then registered ones, each group sorted by type and
        /// then by description and joined with ", ". For example, free "A" and "B" with registered
        /// "C" give "A, B, C".
        /// </summary>
        public string DescrizioneControparti
        {
            get
            {
                string retVal = "";

                // Any is checked first because Aggregate without a seed throws on an empty
                // sequence.
                if (ContropartiPratica.Any())
                {
                    retVal += ContropartiPratica
                             .OrderBy(x => x.TipoContropartePratica).ThenBy(x => x.Descrizione)
                             .Select(x => x.Descrizione)
                             .Aggregate((cur, next) => $"{cur}, {next}");
                }
                if (ContropartiCensitePratica.Any())
                {
                    // The separator is added only when the first group produced visible text.
                    if (!string.IsNullOrWhiteSpace(retVal))
                        retVal += ", ";
                    retVal += ContropartiCensitePratica
                        .OrderBy(x => x.TipoContropartePratica).ThenBy(x => x.DescrizioneControparte)
                        .Select(x => x.DescrizioneControparte)
                        .Aggregate((cur, next) => $"{cur}, {next}");
                }

                // Also applies when the joined descriptions come out empty or blank, not only when
                // both collections are empty.
                if (string.IsNullOrWhiteSpace(retVal))
                    retVal = "nessuna controparte";

                return retVal;
            }
        }

        /// <summary>
        /// Returns the current grade plus one in the enum's underlying value. When the grade equals
        /// the value from GetMaxValue, it is returned unchanged, so the last grade does not step
        /// past itself.
        /// </summary>
        public GradoPratica GetGradoSuccessivo()
        {
            var gradoFinale = EnumExtensions.GetMaxValue<GradoPratica>(GradoPratica);
            return GradoPratica == gradoFinale ? gradoFinale : GradoPratica + 1;
        }

        public sealed class FieldSizes
        {
        }

        #region Constructor

        public Pratica() { }
        public Pratica(Session session) : base(session) { }

        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the database, so
        /// these defaults never overwrite stored values.
        /// </summary>
        public override void AfterConstruction()
        {
            TipoPratica = TipoPratica.Altro;
            GradoPratica = GradoPratica.Altro;
        }

        #endregion

        #region Properties

        [Association("Condominio-Pratica")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
        }

        /// <summary>
        /// Aggregated deletes attachments together with the case. DeleteOnRemove deletes an
        /// attachment when it is removed from this collection, rather than just unlinking it.
        /// </summary>
        [Aggregated]
        [Association("Pratica-AllegatoPratica")]
        [DeleteOnRemove]
        public XPCollection<AllegatoPratica> AllegatiPratica => GetCollection<AllegatoPratica>(nameof(AllegatiPratica));


        [Size(100)]
        public String NumeroPratica
        {
            get { return _numeroPratica; }
            set { SetPropertyValue(nameof(NumeroPratica), ref _numeroPratica, value); }
        }

        [Size(200)]
        public String Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        [Size(200)]
        public String Tribunale
        {
            get { return _tribunale; }
            set { SetPropertyValue(nameof(Tribunale), ref _tribunale, value); }
        }

        [Size(200)]
        public String Sentenza
        {
            get { return _sentenza; }
            set { SetPropertyValue(nameof(Sentenza), ref _sentenza, value); }
        }

        /// <summary>
        /// Note allows up to 4000 characters, the longest of the sized text fields here.
        /// </summary>
        [Size(4000)]
        public String Note
        {
            get { return _note; }
            set { SetPropertyValue(nameof(Note), ref _note, value); }
        }

        public DateTime DataPratica
        {
            get { return _dataPratica; }
            set { SetPropertyValue(nameof(DataPratica), ref _dataPratica, value); }
        }

        /// <summary>
        /// Null means the case is still open; a closing date in the future also counts as open for
        /// RataPratica.IsOpen.
        /// </summary>
        public DateTime? DataChiusuraPratica
        {
            get
            {
                return  _dataChiusuraPratica;
            }
            set { SetPropertyValue(nameof(DataChiusuraPratica), ref _dataChiusuraPratica, value); }
        }

        public Int32 NumeroProtocollo
        {
            get { return _numeroProtocollo; }
            set { SetPropertyValue(nameof(NumeroProtocollo), ref _numeroProtocollo, value); }
        }

        public Int32 AnnoProtocollo
        {
            get { return _annoProtocollo; }
            set { SetPropertyValue(nameof(AnnoProtocollo), ref _annoProtocollo, value); }
        }

        public GradoPratica GradoPratica
        {
            get { return _gradoPratica; }
            set { SetPropertyValue(nameof(GradoPratica), ref _gradoPratica, value); }
        }


        public TipoPratica TipoPratica
        {
            get { return _tipoPratica; }
            set { SetPropertyValue(nameof(TipoPratica), ref _tipoPratica, value); }
        }

        public StatoPratica StatoPratica
        {
            get { return _statoPratica; }
            set { SetPropertyValue(nameof(StatoPratica), ref _statoPratica, value); }
        }

        [System.ComponentModel.DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue(nameof(StatoFatturazione), ref _statoFatturazione, value); }
        }

        [System.ComponentModel.DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value); }
        }

        [Association("Fornitore-Pratica")]
        public Anagrafiche.Fornitore Legale
        {
            get { return _legale; }
            set { SetPropertyValue(nameof(Legale), ref _legale, value); }
        }

        /// <summary>
        /// Shares its association name with PraticheFiglie, which forms a single self-referencing
        /// one-to-many link. Setting PraticaPadre on a child adds it to the parent's
        /// PraticheFiglie.
        /// </summary>
        [Association("Pratica-PraticaPadre")]
        public Pratica PraticaPadre
        {
            get { return _praticaPadre; }
            set { SetPropertyValue(nameof(PraticaPadre), ref _praticaPadre, value); }
        }

        [Association("Pratica-PraticaPadre")]
        public XPCollection<Pratica> PraticheFiglie => GetCollection<Pratica>(nameof(PraticheFiglie));

        [Aggregated]
        [Association("Pratica-ContropartePratica")]
        [DeleteOnRemove]
        public XPCollection<ContropartePratica> ContropartiPratica => GetCollection<ContropartePratica>(nameof(ContropartiPratica));

        [Aggregated]
        [Association("Pratica-ControparteCensitaPratica")]
        [DeleteOnRemove]
        public XPCollection<ControparteCensitaPratica> ContropartiCensitePratica => GetCollection<ControparteCensitaPratica>(nameof(ContropartiCensitePratica));

        [Aggregated]
        [Association("Pratica-RegistroAttivitaPratica")]
        [DeleteOnRemove]
        public XPCollection<RegistroAttivitaPratica> RegistroAttivitaPratica => GetCollection<RegistroAttivitaPratica>(nameof(RegistroAttivitaPratica));

        /// <summary>
        /// Not aggregated, unlike the owned collections, so invoices are not deleted with the case.
        /// </summary>
        [Association("Pratica-Fattura")]
        public XPCollection<Fatture.Fattura> Fatture => GetCollection<Fatture.Fattura>(nameof(Fatture));

        /// <summary>
        /// PraticaValidator rejects any entries here unless TipoPratica is Decreto or MessaInMora.
        /// </summary>
        [Aggregated]
        [Association("Pratica-RataPratica")]
        [DeleteOnRemove]
        public XPCollection<RataPratica> RateCollegate => GetCollection<RataPratica>(nameof(RateCollegate));
        #endregion
    }
}
