/*
 * QuoteTabellaRiparto snapshots the five share fields of an owner's allocation, taken from either
 * a QuotaIntestatario or a MillesimiIntestatario, and compares snapshots field by field.
 * RisultatoVerifica pairs a TabellaRiparto and an owner with an original and a current snapshot.
 * Its Risultato reports MillesimiDifferenti when the two disagree.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using FluentValidation;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi
{
    public class QuoteTabellaRiparto
    {
        public decimal Conduzione { get; set; }
        public decimal Proprieta { get; set; }
        public decimal Usufrutto { get; set; }
        public decimal NudaProprieta { get; set; }
        public decimal QuotaUnica { get; set; }

        public QuoteTabellaRiparto()
        {
        }

        /// <summary>
        /// A null item leaves all five fields at zero, the same as the parameterless constructor.
        /// </summary>
        public QuoteTabellaRiparto(QuotaIntestatario item)
        {
            if (item != null)
            {
                Conduzione = item.QuotaConduzione;
                Proprieta = item.QuotaProprieta;
                Usufrutto = item.QuotaUsufrutto;
                NudaProprieta = item.QuotaNudaProprieta;
                QuotaUnica = item.QuotaUnica;
            }
        }

        public QuoteTabellaRiparto(MillesimiIntestatario item)
        {
            if (item != null)
            {
                Conduzione = item.QuotaConduzione;
                Proprieta = item.QuotaProprieta;
                Usufrutto = item.QuotaUsufrutto;
                NudaProprieta = item.QuotaNudaProprieta;
                // This source has no single share, so QuotaUnica is fixed at 0. Compared with a
                // snapshot built from a QuotaIntestatario that has a nonzero QuotaUnica, it will
                // not match.
                QuotaUnica = 0;
            }
        }

        /// <summary>
        /// Uses exact decimal equality on all five fields; a null argument returns false.
        /// </summary>
        public bool CoincideCon(QuoteTabellaRiparto item)
        {
            if (item == null)
            {
                return false;
            }

            return Conduzione == item.Conduzione &&
                   Proprieta == item.Proprieta &&
                   Usufrutto == item.Usufrutto &&
                   NudaProprieta == item.NudaProprieta &&
                   QuotaUnica == item.QuotaUnica;
        }
    }

    public class RisultatoVerifica
    {
        public TabellaRiparto TabellaRiparto { get; }

        public IntestatarioUnitaImmobiliare Intestatario { get; }

        public QuoteTabellaRiparto Originale { get; set; }

        public QuoteTabellaRiparto Corrente { get; set; }

        internal TipoRusiltatoVerifica Risultato
        {
            get
            {
                //impostazione quote di default
                var corrente = Corrente ?? new QuoteTabellaRiparto();
                var originale = Originale ?? new QuoteTabellaRiparto();

                // Since a missing side becomes an all-zero snapshot, two nulls give Ok, and so
                // does a null compared with an all-zero snapshot.
                if (!corrente.CoincideCon(originale))
                {
                    return TipoRusiltatoVerifica.MillesimiDifferenti;
                }

                return TipoRusiltatoVerifica.Ok;
            }
        }

        /// <summary>
        /// Both snapshots start as null and are filled in by the caller; until then Risultato
        /// reports Ok.
        /// </summary>
        public RisultatoVerifica(TabellaRiparto tabella, IntestatarioUnitaImmobiliare intestatario)
        {
            TabellaRiparto = tabella;
            Intestatario = intestatario;
            Originale = null;
            Corrente = null;
        }
    }

    public class TabellaRipartoValidator : AbstractValidator<TabellaRiparto>
    {
        public TabellaRipartoValidator()
        {
        }
    }
}
