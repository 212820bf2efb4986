/*
 * Models a split of amounts toward a destination IntestatarioUnitaImmobiliare by Mastro or Conto
 * percentages. SuddivisioneImportiIntestatario keeps the destination only as a Guid key and
 * resolves it on demand through Session.GetObjectByKey. It owns a list of
 * SuddivisioneImportiIntestatarioPercentuale rows, each naming a Mastro or a Conto with a
 * Percentuale. The parent's DescrizioneSuddivisione builds multi-line text from the rows' own
 * descriptions, sorted by each row's OrdinamentoSuddivisione string. Both validators register no
 * rules.
 */
using System;
using DevExpress.Xpo;
using System.Linq;
using DevExpress.Data.Filtering;
using System.Text;
using DevExpress.Xpo.Metadata;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.PianoDeiConti;
using MoreLinq;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Intestatari
{
    public class SuddivisioneImportiIntestatarioValidator : AbstractValidator<SuddivisioneImportiIntestatario>
    {
        public SuddivisioneImportiIntestatarioValidator()
        {
            
        }
    }

    [FluentValidation.Attributes.Validator(typeof(SuddivisioneImportiIntestatarioValidator))]
    public class SuddivisioneImportiIntestatario : TormeRa.Common.ConvertedEntity<Guid>
    {
        /// <summary>
        /// The destination is a raw Guid rather than an association, so XPO does not ensure the
        /// object exists. Each reader below looks it up again and may get null.
        /// </summary>
        private Guid _destinazioneImporti;
        /// <summary>
        /// Another raw Guid; nothing in this class reads it.
        /// </summary>
        private Guid _destinazioneImportiGestioneOrigine;

        public SuddivisioneImportiIntestatario()
        {
        }

        public SuddivisioneImportiIntestatario(Session session) : base(session)
        {
        }

        [DevExpress.Xpo.DisplayName("DestinazioneImporti")]
        public Guid DestinazioneImporti
        {
            get { return _destinazioneImporti; }
            set { SetPropertyValue(nameof(DestinazioneImporti), ref _destinazioneImporti, value); }
        }

        [System.ComponentModel.DisplayName("DestinazioneImportiGestioneOrigine")]
        public Guid DestinazioneImportiGestioneOrigine
        {
            get { return _destinazioneImportiGestioneOrigine; }
            set { SetPropertyValue(nameof(DestinazioneImportiGestioneOrigine), ref _destinazioneImportiGestioneOrigine, value); }
        }

        /// <summary>
        /// Rows are owned: they are saved and deleted with the parent, and deleted when removed
        /// from this collection.
        /// </summary>
        [Aggregated]
        [Association("SuddivisioneImportiIntestatario-SuddivisioneImportiIntestatarioPercentuale")]
        [DeleteOnRemove]
        public XPCollection<SuddivisioneImportiIntestatarioPercentuale> Percentuali
        {
            get { return GetCollection<SuddivisioneImportiIntestatarioPercentuale>(nameof(Percentuali)); }
        }

        public string DescrizioneSuddivisione
        {
            get
            {
                // An empty list returns before any lookup, so the destination is not resolved in
                // that case.
                if (Percentuali.Count == 0)
                    return "nessuna suddivisione personalizzata";

                // GetObjectByKey yields null when no IntestatarioUnitaImmobiliare has this key;
                // the placeholder branch below covers that.
                var intestatario = Session.GetObjectByKey<IntestatarioUnitaImmobiliare>(DestinazioneImporti);
                var result = new StringBuilder();

                if (intestatario == null)
                {
                    result.AppendLine($"Suddivisione importi verso <IMPOSTARE INTESTATARIO> :");
                }
                else
                {
                    result.AppendLine($"Suddivisione importi verso {intestatario.Descrizione} :");

                }

                // Rows sort by their text key. With numeric codes the zero padding keeps the order
                // right: mastro 5 ("05") comes before mastro 12 ("12"), and "05" comes before its
                // conti "05/012". Each row adds one indented line, and AppendLine leaves the
                // result ending in a newline.
                Percentuali.OrderBy(p=>p.OrdinamentoSuddivisione).ForEach(p => { result.AppendLine($" - {p.DescrizioneSuddivisione}"); });
                return result.ToString();
            }
        }

        /// <summary>
        /// Does the same lookup as GetIntestatarioDestinazioneImporti. Each access queries the
        /// session again and may return null.
        /// </summary>
        public IntestatarioUnitaImmobiliare IntestatarioSuddivisione
        {
            get
            {
                return Session.GetObjectByKey<IntestatarioUnitaImmobiliare>(DestinazioneImporti);
            }
        }

        public IntestatarioUnitaImmobiliare GetIntestatarioDestinazioneImporti()
        {
            var destIntestatario = Session.GetObjectByKey<IntestatarioUnitaImmobiliare>(DestinazioneImporti);
            return destIntestatario;
        }
    }

    public class SuddivisioneImportiIntestatarioPercentualeValidator : AbstractValidator<SuddivisioneImportiIntestatarioPercentuale>
    {
        public SuddivisioneImportiIntestatarioPercentualeValidator()
        {
            
        }
    }

    /// <summary>
    /// Each row targets a Mastro or a Conto. If both are set, the Mastro branch wins in every text
    /// property below.
    /// </summary>
    [FluentValidation.Attributes.Validator(typeof(SuddivisioneImportiIntestatarioPercentualeValidator))]
    public class SuddivisioneImportiIntestatarioPercentuale : TormeRa.Common.ConvertedEntity<Guid>
    {
        private SuddivisioneImportiIntestatario _suddivisione;
        private Mastro _mastro;
        private Conto _conto;
        private decimal _percentuale;

        public SuddivisioneImportiIntestatarioPercentuale()
        {
        }

        public SuddivisioneImportiIntestatarioPercentuale(Session session) : base(session)
        {
        }

        [DevExpress.Xpo.DisplayName("Suddivisione")]
        [Association("SuddivisioneImportiIntestatario-SuddivisioneImportiIntestatarioPercentuale")]
        public SuddivisioneImportiIntestatario Suddivisione
        {
            get { return _suddivisione; }
            set { SetPropertyValue(nameof(Suddivisione), ref _suddivisione, value); }
        }

        [Association("Mastro-SuddivisioneImportiIntestatarioPercentuale")]
        [DevExpress.Xpo.DisplayName("Mastro")]
        public Mastro Mastro
        {
            get { return _mastro; }
            set { SetPropertyValue(nameof(Mastro), ref _mastro, value); }
        }

        [Association("Conto-SuddivisioneImportiIntestatarioPercentuale")]
        [DevExpress.Xpo.DisplayName("Conto")]
        public Conto Conto
        {
            get { return _conto; }
            set { SetPropertyValue(nameof(Conto), ref _conto, value); }
        }

        [DevExpress.Xpo.DisplayName("Percentuale")]
        public decimal Percentuale
        {
            get { return _percentuale; }
            set { SetPropertyValue(nameof(Percentuale), ref _percentuale, value); }
        }

        /// <summary>
        /// Sort key for the parent's description. A numeric Mastro code is padded to two digits; a
        /// Conto gives mastro/conto as 2+3 digits, e.g. Conto 7 under mastro 3 gives "03/007". The
        /// Conto branch reads Conto.Mastro, so that must be set.
        /// </summary>
        public string OrdinamentoSuddivisione
        {
            get
            {
                if (Mastro != null)
                    return $"{Mastro.Codice:00}";
                if (Conto != null)
                    return $"{Conto.Mastro.Codice:00}/{Conto.Codice:000}";
                return "-";
            }
        }
        /// <summary>
        /// For example, Mastro 3 at Percentuale 12.5 renders as "Mastro 03 &lt;descrizione&gt; al
        /// 12.50%", with the decimal separator following the current culture. A row with neither
        /// reference yields "&lt;errore&gt;".
        /// </summary>
        public string DescrizioneSuddivisione
        {
            get
            {
                if (Mastro != null)
                    return $"Mastro {Mastro.Codice:00} {Mastro.Descrizione} al {Percentuale:0.00}%";
                if (Conto != null)
                    return $"Conto {Conto.Mastro.Codice:00}/{Conto.Codice:000} {Conto.Descrizione} al {Percentuale:0.00}%";
                return "<errore>";
            }
        }

        /// <summary>
        /// Same as DescrizioneSuddivisione without descriptions or the Mastro/Conto word, e.g.
        /// "03/007 al 50.00%".
        /// </summary>
        public string DescrizioneSuddivisioneSoloCodici
        {
            get
            {
                if (Mastro != null)
                    return $"{Mastro.Codice:00} al {Percentuale:0.00}%";
                if (Conto != null)
                    return $"{Conto.Mastro.Codice:00}/{Conto.Codice:000} al {Percentuale:0.00}%";
                return "<errore>";
            }
        }
    }
}
