/*
 * Computes dates and short Italian labels for deadlines and interventions from an interval kind
 * and a count. AggiungiIntervallo is the single date step, and all three date calculations call
 * it: the warning date of a ScadenzaManuale (with the count negated to move back), the warning
 * date of an Intervento, and the next periodic deadline. Intervento warnings are counted in days
 * from insertion, taken from the intervention's category or, when it has none, from a fixed table
 * per priority. A null input returns today's date instead of throwing.
 */
using System;
using TormeRa.Common.Extensions;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Scadenzario.Scadenze;

namespace TormeRa.Model.Scadenzario
{
    public static class IntervalloUtils
    {
        /// <summary>
        /// An empty kind or a zero count both give "alla scadenza". Otherwise the result is the
        /// count, then the kind's text from GetDescrizione, then "prima". Negative counts are not
        /// special-cased and are printed as they are.
        /// </summary>
        public static string GetDescrizioneAvviso(TipoIntervallo tipo, int intervallo)
        {
            if (tipo == TipoIntervallo.Nessuno || intervallo == 0)
            {
                return "alla scadenza";
            }
            return $"{intervallo} {tipo.GetDescrizione()} prima";
        }

        /// <summary>
        /// Follows the same rule as GetDescrizioneAvviso but ends with "dopo", for an interval
        /// after the deadline.
        /// </summary>
        public static string GetDescrizioneScadenza(TipoIntervallo tipo, int intervallo)
        {
            if (tipo == TipoIntervallo.Nessuno || intervallo == 0)
            {
                return "alla scadenza";
            }
            return $"{intervallo} {tipo.GetDescrizione()} dopo";
        }

        /// <summary>
        /// Negative counts move the date back. Nessuno and any other unlisted kind return the date
        /// unchanged. AddMonths and AddYears clamp to the month's last day, so the 31st plus one
        /// month lands on the 28th or 29th when the next month is February.
        /// </summary>
        public static DateTime AggiungiIntervallo(DateTime dataRiferimento, TipoIntervallo tipo, int intervallo)
        {
            switch (tipo)
            {
                case TipoIntervallo.Giorni:
                    return dataRiferimento.AddDays(intervallo);
                case TipoIntervallo.Mesi:
                    return dataRiferimento.AddMonths(intervallo);
                case TipoIntervallo.Anni:
                    return dataRiferimento.AddYears(intervallo);
                default:
                    return dataRiferimento;
            }
        }

        /// <summary>
        /// calcolo data partendo solamente dalla data di scadenza, in quanto nella scadenza manuale non c'è l'effetto di attenzione nel periodo precedente la scadenza
        /// </summary>
        public static DateTime CalcolaDataAvviso(ScadenzaManuale scadenza)
        {
            if (scadenza == null)
            {
                return DateTime.Today;
            }
            // The count is negated to move back from the deadline: kind Mesi with count 2 gives
            // the date two months before DataScadenza. With Avviso set to Nessuno, the warning
            // falls on the deadline itself.
            return AggiungiIntervallo(scadenza.DataScadenza, scadenza.Avviso, -1 * scadenza.AvvisoIntervallo);
        }

        /// <summary>
        /// calcolo data partendo solamente dalla data di inserimento in quanto nell'intervento la data di scadenza puo' essere messa in automatico o manualmente
        /// </summary>
        public static DateTime CalcolaDataAvviso(Intervento intervento)
        {
            if (intervento == null)
            {
                return DateTime.Today;
            }
            // Always steps in days from DataInserimento: a Normale intervention without a category
            // gets a warning date 5 days after it was inserted.
            return AggiungiIntervallo(intervento.DataInserimento, TipoIntervallo.Giorni, GetGiorniPerPriorita(intervento));
        }

        /// <summary>
        /// Without a category, a fixed table applies, from 1 day for Urgente up to 365 for Nessuna
        /// or any unlisted priority. With a category, its matching GiorniScadenza value is used,
        /// falling back to GiorniScadenzaNessuna.
        /// </summary>
        private static int GetGiorniPerPriorita(Intervento intervento)
        {
            if(intervento.Categoria == null)
                switch (intervento.Priorita)
                {
                    case PrioritaScadenzario.Nessuna:
                        return 365;
                    case PrioritaScadenzario.Bassa:
                        return 15;
                    case PrioritaScadenzario.Normale:
                        return 5;
                    case PrioritaScadenzario.Alta:
                        return 3;
                    case PrioritaScadenzario.Urgente:
                        return 1;
                    default:
                        return 365;
                }

            switch (intervento.Priorita)
            {
                case PrioritaScadenzario.Nessuna:
                    return intervento.Categoria.GiorniScadenzaNessuna;
                case PrioritaScadenzario.Bassa:
                    return intervento.Categoria.GiorniScadenzaBassa;
                case PrioritaScadenzario.Normale:
                    return intervento.Categoria.GiorniScadenzaNormale;
                case PrioritaScadenzario.Alta:
                    return intervento.Categoria.GiorniScadenzaAlta;
                case PrioritaScadenzario.Urgente:
                    return intervento.Categoria.GiorniScadenzaUrgente;
                default:
                    return intervento.Categoria.GiorniScadenzaNessuna;
            }
        }

        public static DateTime CalcolaDataProssimaScadenza(ScadenzaManuale scadenza)
        {
            if (scadenza == null)
            {
                return DateTime.Today;
            }
            // A null Periodicita is treated as Nessuno, so a non-periodic deadline returns its own
            // DataScadenza. A count of 0 gives the same result.
            return AggiungiIntervallo(scadenza.DataScadenza, scadenza.Periodicita ?? TipoIntervallo.Nessuno, scadenza.PeriodicitaIntervallo);
        }
    }
}
