/*
 * Builds reminder records (Sollecito) from a list of instalments: Genera groups the instalments by
 * subject, or by subject and unit code when ModalitaGenerazione is 1, and GeneraSolleciti turns
 * each group into one Sollecito in the shared UnitOfWork. Each group's outstanding amount is
 * checked against zero and the optional threshold. The reminder is then linked to its instalments,
 * holders, payment splits and advances, and its sequence number and type come from earlier
 * reminders. The public properties are read during generation, so they must be set before Genera
 * is called. A reminder whose final total is not positive is deleted from the unit of work and not
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni.Versamenti;
using DevExpress.Xpo;
using MoreLinq;
using Rata = TormeRa.Model.Gestioni.Rate.Rata;

namespace TormeRa.Model.Gestioni.Rate.Utils;

public class GenerazioneSolleciti
{
    public DateTime DataGenerazione { get; set; }
    public DateTime? DataProprietario { get; set; }
    /// <summary>
    /// When null, today's date is used both as the cutoff for residual amounts and as the
    /// reminder's VersamentiAl.
    /// </summary>
    public DateTime? DataVersamenti { get; set; }
    public DateTime? DataRate { get; set; }
    /// <summary>
    /// With 0, instalments are grouped by subject and all matching payment splits of the affected
    /// managements are attached. With 1, they are grouped by subject and unit code, and only each
    /// instalment's own splits are attached. Any other value groups as in mode 0 but runs neither
    /// payment-split branch.
    /// </summary>
    public int ModalitaGenerazione { get; set; }
    public UnitOfWork Uow { get; set; }
    /// <summary>
    /// When true, a group whose amount is below SogliaImporto is skipped. With the constructor
    /// defaults (true, 0), only the non-positive check has any effect.
    /// </summary>
    public bool SogliaAttiva { get; set; }
    public decimal SogliaImporto { get; set; }
    public bool CopiaProprietario { get; set; }
    public string Note { get; set; }

    /// <summary>
    /// Sets the defaults: generation date today, mode 0 and an active zero threshold.
    /// </summary>
    public GenerazioneSolleciti(UnitOfWork uow)
    {
        DataGenerazione = DateTime.Today;
        ModalitaGenerazione = 0;
        SogliaAttiva = true;
        SogliaImporto = 0;

        Uow = uow;
    }

    /// <summary>
    /// Each DefinizioneSollecito holds the grouped instalments and the distinct holders of those
    /// instalments. CodiceUnita is filled only in mode 1.
    /// </summary>
    public List<Sollecito> Genera(List<Rata> rate, List<Guid> listaGestioni = null,
        List<Sollecito> sollecitiDaRigenerare = null, bool generazioneManuale = false)
    {
        List<DefinizioneSollecito> sollecitiDaGenerare;

        // Example: one subject with instalments on units A and B gives two definitions in mode 1
        // but one in mode 0.
        if (ModalitaGenerazione == 1)
            sollecitiDaGenerare = (from r in rate
                group r by new { r.Intestatario.Soggetto, CodiceUnita = r.Intestatario.CodiceUnitaInGestione }
                into rG
                select new DefinizioneSollecito
                {
                    Soggetto = rG.Key.Soggetto, CodiceUnita = rG.Key.CodiceUnita,
                    Rate = rG.ToList(), Intestatari = rG.Select(r => r.Intestatario).Distinct().ToList()
                }).ToList();
        else
            sollecitiDaGenerare = (from r in rate
                group r by r.Intestatario.Soggetto
                into rG
                select new DefinizioneSollecito
                {
                    Soggetto = rG.Key, Rate = rG.ToList(),
                    Intestatari = rG.Select(r => r.Intestatario).Distinct().ToList()
                }).ToList();

        return GeneraSolleciti(sollecitiDaGenerare, listaGestioni, sollecitiDaRigenerare, generazioneManuale);
    }

    private List<Sollecito> GeneraSolleciti(IEnumerable<DefinizioneSollecito> sollecitiDaGenerare,
        List<Guid> listaGestioni, List<Sollecito> sollecitiDaRigenerare = null, bool generazioneManuale = false)
    {
        var sollecitiGenerati = new List<Sollecito>();
        // A null filter is treated as an empty one, which means all active managements in the
        // advances query.
        listaGestioni ??= new List<Guid>();

        foreach (var x in sollecitiDaGenerare)
        {
            decimal importoSollecitoAttuale;
            // Manual generation takes the Morosita of the first instalment only. Otherwise the
            // residuals of all the group's instalments are summed at the payments cutoff.
            if (generazioneManuale)
                importoSollecitoAttuale = x.Rate.FirstOrDefault().Morosita;
            else
                importoSollecitoAttuale =
                    x.Rate.Sum(r => r.GetResiduoAl(DataVersamenti.GetValueOrDefault(DateTime.Today)));

            //La soglia è attiva e l'importo del sollecito che si sta generando è minore della soglia
            if (SogliaAttiva && importoSollecitoAttuale < SogliaImporto)
                continue;

            //Se la morosità del soggetto è negativa non mando il sollecito
            if (importoSollecitoAttuale <= 0)
                continue;

            // These are the distinct management ids of the group's instalments, used to pick
            // payment splits in mode 0.
            var idGestioniInteressate = x.Rate.GroupBy(r => r.Intestatario.Gestione).Select(rG => rG.Key.Id);
            // True when no management filter was given. In that case the advances query accepts
            // only managements whose Stato is 0.
            var tutteLeGestioni = listaGestioni == null || !listaGestioni.Any();

            var s = new Sollecito(Uow)
            {
                Soggetto = Uow.GetObjectByKey<Soggetto>(x.Soggetto.Id),
                Stato = StatoSollecito.Generato,
                DataGenerazione = DataGenerazione,
                DataProprietario = DataProprietario,
                InviaCopiaProprietario = CopiaProprietario,
                VersamentiAl = DataVersamenti.GetValueOrDefault(DateTime.Today),
                RateAl = DataRate.GetValueOrDefault(DateTime.Today),
                Note = Note,
                StatoFatturazione = TipoFatturazione.Da_Fatturare
            };

            foreach (var r in x.Rate)
            {
                // The condominium is reassigned for every instalment, so the last instalment's
                // condominium is the one kept.
                s.Condominio = Uow.GetObjectByKey<Condominio>(r.Intestatario.UnitaImmobiliare.Condominio.Id);

                // Objects are loaded by key through Uow so that every new link belongs to the same
                // unit of work as the reminder.
                var ra = new SollecitoRata(Uow)
                {
                    Rata = Uow.GetObjectByKey<Rata>(r.Id),
                    NumeroSollecito =
                        r.Solleciti.MaxOrDefault(rr => rr.NumeroSollecito, 0) + 1,
                    Sollecito = s
                };
                // Both sides of the association are filled so the new reminder is visible from the
                // instalment without reloading.
                ra.Rata.Solleciti.Add(ra);
                s.Rate.Add(ra);

                if (ModalitaGenerazione == 1)
                    foreach (var v in r.Versamenti.Where(v => v.Versamento.Data <= s.VersamentiAl))
                    {
                        var rSov = new SollecitoRipartizioneVersamento(Uow)
                        {
                            Ripartizione = Uow.GetObjectByKey<RipartizioneVersamento>(v.Id),
                            Sollecito = s
                        };
                        rSov.Ripartizione.Solleciti.Add(rSov);
                        s.Ripartizioni.Add(rSov);
                    }
            }

            foreach (var u in x.Intestatari)
            {
                var rSi = new SollecitoIntestatario(Uow)
                {
                    Intestatario = Uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(u.Id), Sollecito = s
                };
                rSi.Intestatario.Solleciti.Add(rSi);
                s.Intestatari.Add(rSi);
            }

            if (ModalitaGenerazione == 0)
            {
                // Mode 0 attaches every split of the subject's payments made up to the cutoff in
                // the involved managements, not only the splits paid against these instalments.
                var ripartizioni = new XPQuery<RipartizioneVersamento>(Uow);
                foreach (var v in from r in ripartizioni
                         //La ripartizione è associata ad una delle gestioni delle rate sollecitate
                         where idGestioniInteressate.Contains(r.Intestatario.Gestione.Id)
                               //Il versamento è di proprietà del soggetto oggetto del sollecito
                               && r.Versamento.Soggetto.Id == x.Soggetto.Id
                               //Il versamento è effettuato entro la data limite dei versamenti impostata
                               && r.Versamento.Data <= s.VersamentiAl
                         select r)
                {
                    var rSov = new SollecitoRipartizioneVersamento(Uow)
                    {
                        Ripartizione = Uow.GetObjectByKey<RipartizioneVersamento>(v.Id),
                        Sollecito = s
                    };
                    rSov.Ripartizione.Solleciti.Add(rSov);
                    s.Ripartizioni.Add(rSov);
                }
            }

            if (((XPBaseCollection)s.Rate).Count == 0)
            {
                //Caso in cui devo generare un rendiconto
                s.NumeroSollecito = 1;
                s.TipoSollecito = TipoSollecito.Primo;
            }
            else
            {
                // Only instalments still owing something at the cutoff count toward the reminder's
                // sequence number.
                var rateNonPagate = s.Rate.Where(r => r.Rata.GetResiduoAl(s.VersamentiAl) > 0);
                var i = 0;
                if (rateNonPagate.Any())
                    i = s.Rate.Where(r => r.Rata.GetResiduoAl(s.VersamentiAl) > 0).Max(r => r.Rata.Solleciti.Count(sp =>
                        sp.Sollecito.DataGenerazione < s.DataGenerazione && sp.Sollecito.Stato != StatoSollecito.Annullato));

                s.NumeroSollecito = i + 1;

                // Example: regenerating with a computed number of 3 lowers it to 2, which is
                // Secondo. A computed 1 is never lowered.
                if (s.NumeroSollecito > 1 && sollecitiDaRigenerare != null && sollecitiDaRigenerare.Any())
                    //Se sto rigenerando un sollecito non devo considerare il sollecito che sto rigenerando nel calcolare il numero del sollecito
                    s.NumeroSollecito--;

                switch (s.NumeroSollecito)
                {
                    case 1:
                        s.TipoSollecito = TipoSollecito.Primo;
                        break;
                    case 2:
                        s.TipoSollecito = TipoSollecito.Secondo;
                        break;
                    default:
                        s.TipoSollecito = TipoSollecito.Successivi;
                        break;
                }
            }

            // Collects the subject's payments on account (TipoVersamento 0) in the reminder's
            // condominium as advances. ImportoSollecito then reflects them.
            var acconti = new XPQuery<RipartizioneVersamento>(Uow);
            var acc = new SollecitoRipartizioneVersamentoAcconto(Uow);
            foreach (var rAcconto in from r in acconti
                     //Versamento in conto rate
                     where r.TipoVersamento == 0
                           //Intestatario del versamento appartiene allo stesso condominio del sollecito
                           && r.Intestatario.Gestione.Condominio.Id == s.Condominio.Id
                           //L'intestatario della ripartizione è il soggetto oggetto del sollecito
                           && r.Intestatario.Soggetto.Id == x.Soggetto.Id
                           //In generazione per unità l'intestatario deve avere lo stesso codice unità
                           && (this.ModalitaGenerazione == 0 ||
                               r.Intestatario.CodiceUnitaInGestione == x.CodiceUnita)
                           //Senza filtri la gestione deve essere attiva, altrimenti compresa nei filtri
                           && ((tutteLeGestioni && r.Intestatario.Gestione.Stato == 0) ||
                               listaGestioni.Contains(r.Intestatario.Gestione.Id))
                     select new SollecitoRipartizioneVersamentoAcconto(Uow)
                         { RipartizioneAcconto = r })
                s.Acconti.Add(rAcconto);

            // The reminder total is checked after advances are attached; when advances cover the
            // instalments nothing is returned for this owner, and the objects already created are
            // removed from the unit of work.
            if (s.ImportoSollecito <= 0)
            {
                // ToList copies each collection first, because entries are removed from the
                // associations while iterating.
                foreach (var ra in s.Rate.ToList())
                {
                    ra.Rata.Solleciti.Remove(ra);
                    Uow.Delete(ra);
                }
                foreach (var rSi in s.Intestatari.ToList())
                {
                    rSi.Intestatario.Solleciti.Remove(rSi);
                    Uow.Delete(rSi);
                }
                foreach (var rSov in s.Ripartizioni.ToList())
                {
                    rSov.Ripartizione.Solleciti.Remove(rSov);
                    Uow.Delete(rSov);
                }
                foreach (var rAcc in s.Acconti.ToList())
                    Uow.Delete(rAcc);
                Uow.Delete(s);
                //Se l'importo delle rate da sollecitare non supera l'importo degli acconti da trasferire non genero nessun sollecito per il soggetto
                continue;
            }

            // Only reminders with a positive total reach the result; the others were deleted
            // above.
            sollecitiGenerati.Add(s);
        }

        return sollecitiGenerati;
    }
}
