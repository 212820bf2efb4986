/*
 * Links one holder of a property unit (Intestatario) to a takeover (Subentro) as an XPO entity. It
 * stores the holder's percentages in two parallel sets of values, the Originale set and the
 * Subentro set, and owns aggregated child collections of millesimi, quote, ripartizioni, rate,
 * saldi and balance transfers. Its balance and instalment figures read the parent Subentro's
 * Preventivo.Parametri, using EscludiVersamenti and the UltimoVersamento cutoff. The day-weighted
 * percentage methods walk the holder's own RegistriPercentuali up to the day before DataSubentro.
 * The Azzera methods clear generated children before they are rebuilt, while AzzeraRate keeps
 * saldi and transfers flagged Originale.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Segnalazioni;
using TormeRa.Common.Utils;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Versamenti;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Gestioni.Subentri
{
    /// <summary>
    /// FluentValidation picks up IntestatarioSubentroValidator through this attribute whenever an
    /// instance is validated.
    /// </summary>
    [ValidatorAttribute(typeof(IntestatarioSubentroValidator))]
    public class IntestatarioSubentro : TrackedEntity<Guid>
    {
        /// <summary>
        /// Each backing field below is written only through SetPropertyValue in its property, so
        /// XPO sees the change and marks the object dirty.
        /// </summary>
        private Subentro _subentro;
        private IntestatarioUnitaImmobiliare _intestatario;
        private TipoIntestatarioSubentro _tipo;
        private decimal _conduzioneOriginale;
        private decimal _proprietaOriginale;
        private decimal _usufruttoOriginale;
        private decimal _nudaProprietaOriginale;
        private decimal _nucleoFamiliareOriginale;
        private decimal _ruoloOriginale;
        private RuoloIntestatario _tipoRuoloOriginale;
        private decimal _conduzioneSubentro;
        private decimal _proprietaSubentro;
        private decimal _usufruttoSubentro;
        private decimal _nudaProprietaSubentro;
        private decimal _nucleoFamiliareSubentro;
        private decimal _ruoloSubentro;
        private decimal _totaleVersamentiPreventivoOriginale;
        private decimal _residuoAccontiPreventivoOriginale;
        private decimal _creditoPreventivoOriginale;
        private RuoloIntestatario _tipoRuoloSubentro;
        private decimal _totaleVersamenti;
        /// <summary>
        /// Both Guid lists stay null until assigned, and are persisted as single values through
        /// GuidValueConverter.
        /// </summary>
        private List<Guid> _raggruppamentiOriginali;
        private List<Guid> _raggruppamentiSubentro;

        /// <summary>
        /// Starts from the non-Originale SaldiSubentro, subtracts transfers where this holder is
        /// the origin and adds transfers where it is the destination; for example, saldo 100 with
        /// 30 transferred out and 10 in gives 80. A transfer whose origin and destination are both
        /// this holder is subtracted and added, so it nets to zero.
        /// </summary>
        public decimal GetSaldoSubentro()
        {
            decimal saldo = 0;

            if (SaldiSubentro.Any(x => !x.Originale))
            {
                saldo += SaldiSubentro.Where(x => !x.Originale).Sum(x => x.Importo);
            }

            // Holders are matched by Id rather than by reference, so transfers whose holder was
            // loaded as a different object instance still match.
            if (TrasferimentiSaldoSubentro.Any(x => !x.Originale && x.IntestatarioOrigine.Id == Intestatario.Id))
            {
                saldo += TrasferimentiSaldoSubentro.Where(x => !x.Originale && x.IntestatarioOrigine.Id == Intestatario.Id).Sum(x => -1 * x.Importo);
            }

            if (TrasferimentiSaldoSubentro.Any(x => !x.Originale && x.IntestatarioDestinazione.Id == Intestatario.Id))
            {
                saldo += TrasferimentiSaldoSubentro.Where(x => !x.Originale && x.IntestatarioDestinazione.Id == Intestatario.Id).Sum(x => x.Importo);
            }

            return saldo;
        }

        public decimal TotaleRipartizioni => Ripartizioni.Sum(x => x.Importo);
        /// <summary>
        /// Same total as TotaleRipartizioni with the non-Originale balance and transfers of
        /// GetSaldoSubentro added on top.
        /// </summary>
        public decimal TotaleSaldoRipartizioni => Ripartizioni.Sum(x => x.Importo) + GetSaldoSubentro();

        /// <summary>
        /// Sums the holder's payments dated on or before UltimoVersamento (inclusive). It returns 0
        /// when payments are excluded or no cutoff date is set.
        /// </summary>
        public decimal TotaleVersamentiAcconto
        {
            get
            {
                if (Subentro.Preventivo.Parametri.EscludiVersamenti || !Subentro.Preventivo.Parametri.UltimoVersamento.HasValue)
                {
                    return 0;
                }

                return Intestatario.Versamenti.Where(x => x.Versamento.Data <= Subentro.Preventivo.Parametri.UltimoVersamento).Sum(x => x.Importo);
            }
        }

        /// <summary>
        /// Equals payments up to the cutoff minus the part of the acconto instalments already
        /// covered, which is their total minus ResiduoAcconti. For example, payments 500, acconto
        /// rate total 600 and residuo 200 give 500 - (600 - 200) = 100. A positive result means the
        /// holder paid more than what had been settled.
        /// </summary>
        public decimal CreditoPreventivo
        {
            get
            {
                if (Subentro.Preventivo.Parametri.EscludiVersamenti || !Subentro.Preventivo.Parametri.UltimoVersamento.HasValue)
                {
                    return 0;
                }

                // Under the same guard as TotaleVersamentiAcconto, so both terms use the same
                // cutoff date.
                return TotaleVersamentiAcconto - (Intestatario.Rate.Where(x => x.Tipo == TipoRata.Acconto).Sum(r => r.TotaleRata) - ResiduoAcconti);
            }
        }

        /// <summary>
        /// Sums only the Acconto rate of the holder. With no cutoff, or with payments excluded, the
        /// whole TotaleRata is counted as outstanding. Otherwise each rata reports its residue at
        /// UltimoVersamento.
        /// </summary>
        public decimal ResiduoAcconti
        {
            get
            {
                if (Subentro.Preventivo.Parametri.EscludiVersamenti || !Subentro.Preventivo.Parametri.UltimoVersamento.HasValue)
                {
                    return Intestatario.Rate.Where(x => x.Tipo == TipoRata.Acconto).Sum(r => r.TotaleRata);
                }
                else
                {
                    return Intestatario.Rate.Where(x => x.Tipo == TipoRata.Acconto).Sum(r => r.GetResiduoAl(Subentro.Preventivo.Parametri.UltimoVersamento.Value));
                }
            }
        }

        /// <summary>
        /// Removes from index 0 until the collection is empty, re-reading Count each pass because
        /// every Remove shrinks it. A foreach over the live collection would fail once the
        /// collection is modified. DeleteOnRemove on the association makes each removal delete the
        /// child object as well.
        /// </summary>
        public void AzzeraMillesimi()
        {
            while (MillesimiSubentro.Count > 0)
            {
                MillesimiSubentro.Remove(MillesimiSubentro[0]);
            }
        }

        /// <summary>
        /// Same drain loop as AzzeraMillesimi, applied to QuoteSubentro.
        /// </summary>
        public void AzzeraQuote()
        {
            while (QuoteSubentro.Count > 0)
            {
                QuoteSubentro.Remove(QuoteSubentro[0]);
            }
        }

        /// <summary>
        /// Same drain loop, applied to Ripartizioni; TotaleRipartizioni reads 0 afterwards.
        /// </summary>
        public void AzzeraRipartizioni()
        {
            while(Ripartizioni.Count > 0)
            {
                Ripartizioni.Remove(Ripartizioni[0]);
            }
        }

        /// <summary>
        /// Deletes every rata, but only the saldi and transfers not flagged Originale. After this,
        /// GetSaldoSubentro returns 0 while the original records remain.
        /// </summary>
        public void AzzeraRate()
        {
            while (Rate.Count > 0)
            {
                Rate.Remove(Rate[0]);
            }

            // ToList takes a snapshot first, so removing items does not disturb the enumeration of
            // the filtered sequence.
            foreach (var s in SaldiSubentro.Where(x => !x.Originale).ToList())
            {
                SaldiSubentro.Remove(s);
            }

            foreach (var tc in TrasferimentiSaldoSubentro.Where(x => !x.Originale).ToList())
            {
                TrasferimentiSaldoSubentro.Remove(tc);
            }
        }

        /// <summary>
        /// Rejects Ruolo and throws. For other types it computes day-weighted ownership: each
        /// registry entry's percentage applies from its DataRiferimento to the next entry's date.
        /// Spans are clipped to start no earlier than the gestione start and to end no later than
        /// the day before the subentro. Percentages are on a 0-100 scale, so a span at 50 counts
        /// half its days. With no registry entries the result is 0.
        /// </summary>
        public decimal GetGiorniPercentualeADataSubentro(TipoPercentuale tipoPercentuale)
        {
            if (tipoPercentuale == TipoPercentuale.Ruolo)
            {
                throw new Exception("Invalid argument tipoPercentuale");
            }

            DateTime inizioGestione = Intestatario.Gestione.Inizio;
            // The cutoff is the last day the outgoing holder is responsible for, namely the day
            // before DataSubentro.
            DateTime dataFineSubentroPrecedente = Subentro.DataSubentro.AddDays(-1);

            decimal giorni = 0;
            decimal giorniPeriodo = 0;
            DateTime? dataUltimaVariazione = null;
            decimal percentualeProprietario = 0;

            // Ordering by date and then NumeroRiga makes entries on the same date apply in row
            // order, so the later row's percentage is the one carried forward. The first entry
            // only sets the starting percentage; nothing is counted until a following entry closes
            // its span.
            foreach (RegistroPercentuali rp in Intestatario.RegistriPercentuali.OrderBy(x => x.DataRiferimento).ThenBy(x => x.NumeroRiga).ToList())
            {
                if (dataUltimaVariazione.HasValue)
                {
                    DateTime inizio = DateUtils.GetMax(dataUltimaVariazione.Value, inizioGestione);
                    DateTime fine = DateUtils.GetMin(rp.DataRiferimento, dataFineSubentroPrecedente);

                    // The closing flag is true only when the span's end was clipped to the cutoff
                    // rather than taken from the next entry's date.
                    giorniPeriodo = DateUtils.GetGiorniPeriodo(inizio, fine, fine == dataFineSubentroPrecedente);

                    // Trace with gestione starting on day 1, entry A at 100 on day 1, entry B at
                    // 50 on day 11 and subentro on day 21. When B is reached, the span from day 1
                    // to day 11 is added at 100/100.
                    giorni += giorniPeriodo * percentualeProprietario / 100;
                }

                dataUltimaVariazione = rp.DataRiferimento;
                percentualeProprietario = rp.GetPercentualeByTipo(tipoPercentuale);
            }

            // The last entry's percentage runs from its date up to the cutoff. In the trace above,
            // this adds the days from day 11 to day 20 at 50/100.
            if (dataUltimaVariazione.HasValue)
            {
                DateTime inizio = DateUtils.GetMax(dataUltimaVariazione.Value, inizioGestione);
                DateTime fine = dataFineSubentroPrecedente;

                giorniPeriodo = DateUtils.GetGiorniPeriodo(inizio, fine, fine == dataFineSubentroPrecedente);

                giorni += giorniPeriodo * percentualeProprietario / 100;
            }

            return giorni;
        }

        /// <summary>
        /// Same walk as the overload above, but each span is measured by its intersection with the
        /// given PeriodoGestione instead of being clipped to the gestione start. This gives the
        /// weighted days that fall inside that period.
        /// </summary>
        public decimal GetGiorniPercentualeADataSubentro(TipoPercentuale tipoPercentuale, PeriodoGestione periodo)
        {
            if (tipoPercentuale == TipoPercentuale.Ruolo)
            {
                throw new Exception("Invalid argument tipoPercentuale");
            }

            decimal giorni = 0;
            decimal giorniPeriodo = 0;
            DateTime? dataUltimaVariazione = null;
            decimal percentualeProprietario = 0;

            foreach (RegistroPercentuali rp in Intestatario.RegistriPercentuali.OrderBy(x => x.DataRiferimento).ThenBy(x => x.NumeroRiga).ToList())
            {
                if (dataUltimaVariazione.HasValue)
                {
                    // The previous entry's date is passed as a nullable; the span end is the
                    // earlier of the next entry's date and the day before the subentro.
                    giorniPeriodo = periodo.GetGiorniIntersezione(dataUltimaVariazione, DateUtils.GetMin(rp.DataRiferimento, Subentro.DataSubentro.AddDays(-1)));

                    giorni += giorniPeriodo * percentualeProprietario / 100;
                }

                dataUltimaVariazione = rp.DataRiferimento;
                percentualeProprietario = rp.GetPercentualeByTipo(tipoPercentuale);
            }

            if (dataUltimaVariazione.HasValue)
            {
                // The trailing span ends on the day before the subentro.
                giorniPeriodo = periodo.GetGiorniIntersezione(dataUltimaVariazione, Subentro.DataSubentro.AddDays(-1));

                giorni += giorniPeriodo * percentualeProprietario / 100;
            }

            return giorni;
        }


        /// <summary>
        /// Lists convocations from the present moment onward through the holder's subject,
        /// including the current time of day.
        /// </summary>
        public List<ConvocazioneSoggetto> GetConvocazioniFuture()
        {
            DateTime oggi = DateTime.Now;

            return Intestatario.Soggetto.GetConvocazioni(da: oggi);
        }

        /// <summary>
        /// Distinct collapses several convocations of the same Assemblea object into one entry.
        /// </summary>
        public List<Assemblea> GetAssembleeFuture()
        {
            List<ConvocazioneSoggetto> convocazioni = GetConvocazioniFuture();

            return convocazioni.Select(cs => cs.Assemblea).Distinct().ToList();
        }

        /// <summary>
        /// Builds one warning per future convocation of the outgoing subject, so the user can see
        /// assemblies still addressed to them.
        /// </summary>
        public List<Segnalazione> GetSegnalazioniConvocazioniFuture()
        {
            DateTime oggi = DateTime.Now;

            List<Segnalazione> segnalazioni = new List<Segnalazione>();

            foreach (ConvocazioneSoggetto cs in GetConvocazioniFuture())
            {
                // Shows the first-call date while it has not passed yet, and otherwise the
                // second-call date. The comparison uses the current time, so a first call earlier
                // today already counts as passed.
                DateTime dataConvocazione = cs.Assemblea.PrimaConvocazioneData >= oggi ? cs.Assemblea.PrimaConvocazioneData : cs.Assemblea.SecondaConvocazioneData;

                segnalazioni.Add(new Segnalazione("Presente convocazione futura su soggetto uscente", $"Assemblea \"{cs.Assemblea.Descrizione}\" in data \"{dataConvocazione:dd/MM/yyyy}\""));
            }

            return segnalazioni;
        }

        /// <summary>
        /// Parameterless constructor, delegating to the base entity; the second constructor binds
        /// the object to an XPO Session.
        /// </summary>
        public IntestatarioSubentro()
            : base() { }

        public IntestatarioSubentro(Session session)
            : base(session) { }

        /// <summary>
        /// Paired with the Subentro side of the named association, so setting this property also
        /// places the object in that Subentro's collection.
        /// </summary>
        [Association("Subentro-IntestatarioSubentro")]
        [DisplayName("Subentro")]
        public Subentro Subentro
        {
            get { return _subentro; }
            set { SetPropertyValue("Subentro", ref _subentro, value); }
        }

        /// <summary>
        /// Every computed member of this class dereferences Intestatario, so it must be set before
        /// any of them is read.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-IntestatarioSubentro")]
        [DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue("Intestatario", ref _intestatario, value); }
        }

        [DisplayName("Tipo")]
        public TipoIntestatarioSubentro Tipo
        {
            get { return _tipo; }
            set { SetPropertyValue("Tipo", ref _tipo, value); }
        }

        [DisplayName("ConduzioneOriginale")]
        public decimal ConduzioneOriginale
        {
            get { return _conduzioneOriginale; }
            set { SetPropertyValue("ConduzioneOriginale", ref _conduzioneOriginale, value); }
        }

        [DisplayName("ProprietaOriginale")]
        public decimal ProprietaOriginale
        {
            get { return _proprietaOriginale; }
            set { SetPropertyValue("ProprietaOriginale", ref _proprietaOriginale, value); }
        }

        [DisplayName("UsufruttoOriginale")]
        public decimal UsufruttoOriginale
        {
            get { return _usufruttoOriginale; }
            set { SetPropertyValue("UsufruttoOriginale", ref _usufruttoOriginale, value); }
        }

        [DisplayName("NudaProprietaOriginale")]
        public decimal NudaProprietaOriginale
        {
            get { return _nudaProprietaOriginale; }
            set { SetPropertyValue("NudaProprietaOriginale", ref _nudaProprietaOriginale, value); }
        }

        [DisplayName("NucleoFamiliareOriginale")]
        public decimal NucleoFamiliareOriginale
        {
            get { return _nucleoFamiliareOriginale; }
            set { SetPropertyValue("NucleoFamiliareOriginale", ref _nucleoFamiliareOriginale, value); }
        }

        [DisplayName("RuoloOriginale")]
        public decimal RuoloOriginale
        {
            get { return _ruoloOriginale; }
            set { SetPropertyValue("RuoloOriginale", ref _ruoloOriginale, value); }
        }

        [DisplayName("TipoRuoloOriginale")]
        public RuoloIntestatario TipoRuoloOriginale
        {
            get { return _tipoRuoloOriginale; }
            set { SetPropertyValue("TipoRuoloOriginale", ref _tipoRuoloOriginale, value); }
        }

        [DisplayName("ConduzioneSubentro")]
        public decimal ConduzioneSubentro
        {
            get { return _conduzioneSubentro; }
            set { SetPropertyValue("ConduzioneSubentro", ref _conduzioneSubentro, value); }
        }

        [DisplayName("ProprietaSubentro")]
        public decimal ProprietaSubentro
        {
            get { return _proprietaSubentro; }
            set { SetPropertyValue("ProprietaSubentro", ref _proprietaSubentro, value); }
        }

        [DisplayName("UsufruttoSubentro")]
        public decimal UsufruttoSubentro
        {
            get { return _usufruttoSubentro; }
            set { SetPropertyValue("UsufruttoSubentro", ref _usufruttoSubentro, value); }
        }

        [DisplayName("NudaProprietaSubentro")]
        public decimal NudaProprietaSubentro
        {
            get { return _nudaProprietaSubentro; }
            set { SetPropertyValue("NudaProprietaSubentro", ref _nudaProprietaSubentro, value); }
        }

        [DisplayName("NucleoFamiliareSubentro")]
        public decimal NucleoFamiliareSubentro
        {
            get { return _nucleoFamiliareSubentro; }
            set { SetPropertyValue("NucleoFamiliareSubentro", ref _nucleoFamiliareSubentro, value); }
        }

        [DisplayName("RuoloSubentro")]
        public decimal RuoloSubentro
        {
            get { return _ruoloSubentro; }
            set { SetPropertyValue("RuoloSubentro", ref _ruoloSubentro, value); }
        }

        [DisplayName("TotaleVersamentiPreventivoOriginale")]
        public decimal TotaleVersamentiPreventivoOriginale
        {
            get { return _totaleVersamentiPreventivoOriginale; }
            set { SetPropertyValue("TotaleVersamentiPreventivoOriginale", ref _totaleVersamentiPreventivoOriginale, value); }
        }

        [DisplayName("ResiduoAccontiPreventivoOriginale")]
        public decimal ResiduoAccontiPreventivoOriginale
        {
            get { return _residuoAccontiPreventivoOriginale; }
            set { SetPropertyValue("ResiduoAccontiPreventivoOriginale", ref _residuoAccontiPreventivoOriginale, value); }
        }

        [DisplayName("CreditoPreventivoOriginale")]
        public decimal CreditoPreventivoOriginale
        {
            get { return _creditoPreventivoOriginale; }
            set { SetPropertyValue("CreditoPreventivoOriginale", ref _creditoPreventivoOriginale, value); }
        }

        [DisplayName("TipoRuoloSubentro")]
        public RuoloIntestatario TipoRuoloSubentro
        {
            get { return _tipoRuoloSubentro; }
            set { SetPropertyValue("TipoRuoloSubentro", ref _tipoRuoloSubentro, value); }
        }

        [DisplayName("TotaleVersamenti")]
        public decimal TotaleVersamenti
        {
            get { return _totaleVersamenti; }
            set { SetPropertyValue("TotaleVersamenti", ref _totaleVersamenti, value); }
        }

        /// <summary>
        /// Aggregated makes these children part of this object, saved and deleted with it.
        /// DeleteOnRemove deletes a child when it is removed from the collection, which the Azzera
        /// methods rely on.
        /// </summary>
        [DeleteOnRemove]
        [Aggregated]
        [Association("IntestatarioSubentro-RegistroPercentuali")]
        public XPCollection<RegistroPercentuali> RegistriPercentuali
        {
            get { return GetCollection<RegistroPercentuali>("RegistriPercentuali"); }
        }

        [DeleteOnRemove]
        [Aggregated]
        [Association("IntestatarioSubentro-MillesimiSubentro")]
        public XPCollection<MillesimiSubentro> MillesimiSubentro
        {
            get { return GetCollection<MillesimiSubentro>("MillesimiSubentro"); }
        }

        [DeleteOnRemove]
        [Aggregated]
        [Association("IntestatarioSubentro-QuotaSubentro")]
        public XPCollection<QuotaSubentro> QuoteSubentro
        {
            get { return GetCollection<QuotaSubentro>("QuoteSubentro"); }
        }

        [DeleteOnRemove]
        [Aggregated]
        [Association("IntestatarioSubentro-RipartizioneSubentro")]
        public XPCollection<RipartizioneSubentro> Ripartizioni
        {
            get { return GetCollection<RipartizioneSubentro>("Ripartizioni"); }
        }

        /// <summary>
        /// Instalments generated for the subentro; AzzeraRate empties this collection entirely.
        /// </summary>
        [DeleteOnRemove]
        [Aggregated]
        [Association("IntestatarioSubentro-RataSubentro")]
        public XPCollection<RataSubentro> Rate
        {
            get { return GetCollection<RataSubentro>("Rate"); }
        }

        /// <summary>
        /// Holds both Originale and generated balances; only the generated ones enter
        /// GetSaldoSubentro.
        /// </summary>
        [DeleteOnRemove]
        [Aggregated]
        [Association("IntestatarioSubentro-SaldoSubentro")]
        public XPCollection<SaldoSubentro> SaldiSubentro
        {
            get { return GetCollection<SaldoSubentro>("SaldiSubentro"); }
        }

        /// <summary>
        /// A transfer counts toward GetSaldoSubentro only when this holder is its origin or
        /// destination and it is not Originale.
        /// </summary>
        [DeleteOnRemove]
        [Aggregated]
        [Association("IntestatarioSubentro-TrasferimentoSaldoSubentro")]
        public XPCollection<TrasferimentoSaldoSubentro> TrasferimentiSaldoSubentro
        {
            get { return GetCollection<TrasferimentoSaldoSubentro>("TrasferimentiSaldoSubentro"); }
        }

        [DeleteOnRemove]
        [Aggregated]
        [Association("IntestatarioSubentro-TrasferimentoSaldoPreventivo")]
        public XPCollection<TrasferimentoSaldoPreventivo> TrasferimentiSaldoPreventivo
        {
            get { return GetCollection<TrasferimentoSaldoPreventivo>("TrasferimentiSaldoPreventivo"); }
        }

        [DeleteOnRemove]
        [Aggregated]
        [Association("IntestatarioSubentro-SuddivisioneImportiIntestatarioSubentro")]
        public XPCollection<SuddivisioneImportiIntestatarioSubentro> SuddivisioneImportiPersonalizzati
        {
            get { return GetCollection<SuddivisioneImportiIntestatarioSubentro>("SuddivisioneImportiPersonalizzati"); }
        }

        /// <summary>
        /// Persisted through GuidValueConverter; Size(-1) asks XPO for an unlimited-length column
        /// so long lists fit.
        /// </summary>
        [DisplayName("RaggruppamentiOriginali")]
        [Persistent]
        [ValueConverter(typeof(GuidValueConverter))]
        [Size(-1)]
        public List<Guid> RaggruppamentiOriginali
        {
            get { return _raggruppamentiOriginali; }
            set { SetPropertyValue("RaggruppamentiOriginali", ref _raggruppamentiOriginali, value); }
        }

        [DisplayName("RaggruppamentiSubentro")]
        [Persistent]
        [ValueConverter(typeof(GuidValueConverter))]
        [Size(-1)]
        public List<Guid> RaggruppamentiSubentro
        {
            get { return _raggruppamentiSubentro; }
            set { SetPropertyValue("RaggruppamentiSubentro", ref _raggruppamentiSubentro, value); }
        }

        /// <summary>
        /// Read-only shortcuts through Intestatario and its Soggetto; they throw if either
        /// reference is null.
        /// </summary>
        public string DenominazioneSoggetto => Intestatario.Soggetto.Denominazione;

        public Guid IdSoggetto => Intestatario.Soggetto.Id;

        public int CodiceIntestatario => Intestatario.Codice;
    }
}
