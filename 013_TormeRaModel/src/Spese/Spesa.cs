/*
 * Models an abstract persisted expense of a Condominio, with a gross amount and a withholding
 * share (ImportoRitenute). It owns three aggregated child collections: payments, allocations per
 * Gestione (SpeseGestione) and tax-deduction links. Subclasses supply reference data through the
 * abstract Info members. The query methods sum PagamentoSpesa amounts, or their per-Gestione
 * RipartizionePagamentoSpesa rows, to get paid totals, settlement dates and imbalances. CopiaDa
 * clones allocations and, optionally, payments from another expense into this object's Session.
 * AggiornaRipartizionePagamento splits one payment across the allocated gestioni in proportion to
 * their amounts.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Pagamenti;

namespace TormeRa.Model.Spese
{
    public abstract class Spesa : ConvertedEntity<Guid>
    {
        public Spesa()
        {
        }

        /// <summary>
        /// Binds the object to an XPO Session; children created later by CopiaDa and
        /// AggiornaRipartizionePagamento are created in this same Session.
        /// </summary>
        public Spesa(Session session) : base(session) { }

        public abstract DateTime InfoDataRiferimento { get; }

        public abstract string InfoRiferimentoSpesa { get; }

        public abstract string InfoRiferimentoDebito { get; }

        public abstract Fornitore InfoFornitore { get; }

        public abstract string InfoNumeroFattura { get; }

        public abstract string InfoRiferimentoDocumento { get; }

        public abstract TipologiaInterventoDetrazione? InfoTipologiaDetrazione { get; }

        public abstract void RestTipologiaDetrazione();

        #region Altri campi

        [DisplayName("Condominio")]
        [Association("Condominio-Spesa")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set
            {
                // SetPropertyValue stores the value and raises XPO change notification, so the
                // object is marked modified and saved with its unit of work; the other setters
                // follow the same pattern.
                SetPropertyValue(nameof(Condominio), ref _condominio, value);
            }
        }

        [DisplayName("Importo")]
        public decimal Importo
        {
            get
            {
                return _importo;
            }

            set
            {
                SetPropertyValue(nameof(Importo), ref _importo, value);
            }
        }

        [DisplayName("ImportoRitenute")]
        public decimal ImportoRitenute
        {
            get
            {
                return _importoRitenute;
            }

            set
            {
                SetPropertyValue(nameof(ImportoRitenute), ref _importoRitenute, value);
            }
        }

        [DisplayName("AutomatismoUtilizzato")]
        [Size(50)]
        public string AutomatismoUtilizzato
        {
            get
            {
                return _automatismoUtilizzato;
            }

            set
            {
                SetPropertyValue(nameof(AutomatismoUtilizzato), ref _automatismoUtilizzato, value);
            }
        }

        [DisplayName("Descrizione")]
        [Size(SizeAttribute.Unlimited)]
        public string Descrizione
        {
            get
            {
                return _descrizione;
            }

            set
            {
                SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
            }
        }

        [System.ComponentModel.DisplayName("Segnalazione")]
        public SegnalazioneSpesa Segnalazione
        {
            get
            {
                return _segnalazione;
            }

            set
            {
                SetPropertyValue(nameof(Segnalazione), ref _segnalazione, value);
            }
        }

        /// <summary>
        /// Maps to a non-nullable column, so stored rows always hold true or false.
        /// </summary>
        [DevExpress.Xpo.Nullable(false)]
        [DevExpress.Xpo.DisplayName("Escludi da conteggi per studi di settore")]
        public bool EscludiStudiSettore
        {
            get
            {
                return _EscludiStudiSettore;
            }
            set
            {
                SetPropertyValue(nameof(EscludiStudiSettore), ref _EscludiStudiSettore, value);
            }
        }
        #endregion
        #region Collezioni
        /// <summary>
        /// Aggregated children are deleted along with the expense, and DeleteOnRemove deletes a
        /// child when it is removed from the collection rather than just unlinking it.
        /// </summary>
        [Association("Spesa-PagamentoSpesa")]
        [Aggregated]
        [DeleteOnRemove]
        public XPCollection<PagamentoSpesa> Pagamenti => GetCollection<PagamentoSpesa>(nameof(Pagamenti));

        [Association("Spesa-SpesaGestione")]
        [Aggregated]
        [DeleteOnRemove]
        public XPCollection<SpesaGestione> SpeseGestione => GetCollection<SpesaGestione>(nameof(SpeseGestione));

        [Association("Spesa-SpesaDetrazione")]
        [Aggregated]
        [DeleteOnRemove]
        public XPCollection<SpesaDetrazione> SpeseDetrazione => GetCollection<SpesaDetrazione>(nameof(SpeseDetrazione));
        #endregion
        protected override void OnDeleting()
        {
            RimuoviRelazione(SpeseDetrazione);
            base.OnDeleting();
        }

        /// <summary>
        /// Opens its own UnitOfWork on the same data layer, so it reads committed database state
        /// and not unsaved changes in this object's Session. Among years linked to this expense
        /// through a SpesaDetrazione with ImportoUtilizzato above zero, it picks those with the
        /// modification block set. It returns the most recently updated one, then the most recently
        /// created, or null if none matches. Every read runs the query again.
        /// </summary>
        public AnnoDetrazione AnnoDetrazioneLocking
        {
            get
            {
                using (var unitOfWork = new UnitOfWork(Session.DataLayer))
                {
                    return (from sd in unitOfWork.Query<SpesaDetrazione>()
                            join ad in unitOfWork.Query<AnnoDetrazione>() on sd.Anno.Id equals ad.Id
                            where sd.Spesa.Id == Id && ad.StatoBloccoModifiche == true && sd.ImportoUtilizzato > 0
                            select ad).OrderByDescending(x => x.Updated).ThenByDescending(x => x.Created).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Each evaluation runs the AnnoDetrazioneLocking database query.
        /// </summary>
        public bool IsLockedByAnnoDetrazione => AnnoDetrazioneLocking != null ? true : false;

        /// <summary>
        /// A zero-amount expense with no payments counts as settled on its reference date.
        /// Otherwise the result is null until the summed payments reach Importo. Example: Importo
        /// 100, paid 60 on day 10 and 40 on day 20, gives a total of 100, which is at least 100, so
        /// the result is day 20. A zero amount with payments returns the latest payment date.
        /// </summary>
        public DateTime? GetDataSaldoSpesa()
        {
            if (Importo == 0 && Pagamenti.Count == 0)
                return InfoDataRiferimento;

            if (!IsPagataInteramente() || Pagamenti.Count == 0)
                return null;

            return Pagamenti.Max(x => x.Pagamento.DataPagamento);
        }

        /// <summary>
        /// The required amount is net of withholding, but the paid total checked still counts
        /// payments of every type. The date returned is the latest Normale payment, and the result
        /// is null when there is no Normale payment. Example: Importo 1000 and ImportoRitenute 200
        /// need at least 800 paid.
        /// </summary>
        public DateTime? GetDataSaldoSpesaNoRitenuta()
        {
            if (Importo == 0 && Pagamenti.Count == 0)
                return InfoDataRiferimento;

            if (!IsPagataInteramente(escludiRitenute: true) || Pagamenti.All(x => x.Pagamento.Tipo != TipoPagamento.Normale))
                return null;

            return Pagamenti.Where(x => x.Pagamento.Tipo == TipoPagamento.Normale).Max(x => x.Pagamento.DataPagamento);
        }

        /// <summary>
        /// Only Ritenute-type payments count here, both for the check against ImportoRitenute and
        /// for the date returned.
        /// </summary>
        public DateTime? GetDataSaldoRitenuta()
        {
            if (ImportoRitenute == 0)
                return null;

            if (!IsPagataInteramenteRitenuta() || Pagamenti.All(x => x.Pagamento.Tipo != TipoPagamento.Ritenute))
                return null;

            return Pagamenti.Where(x => x.Pagamento.Tipo == TipoPagamento.Ritenute).Max(x => x.Pagamento.DataPagamento);
        }

        public DateTime? GetDataUltimoPagamento()
        {
            if (Pagamenti.Count == 0)
                return null;

            return Pagamenti.Max(x => x.Pagamento.DataPagamento);
        }

        /// <summary>
        /// Keeps payments that have at least one allocation row for g, matched by Id. g must not be
        /// null.
        /// </summary>
        public DateTime? GetDataUltimoPagamento(Gestione g)
        {
            if (Pagamenti.Count == 0)
                return null;

            return Pagamenti.Where(x => x.Ripartizioni.Any(p => p.Gestione.Id == g.Id)).MaxOrDefault(x => x.Pagamento.DataPagamento);
        }

        /// <summary>
        /// Sums every payment regardless of type, including withholding payments.
        /// </summary>
        public decimal GetImportoPagato()
        {
            return Pagamenti.Sum(x => x.Importo);
        }

        /// <summary>
        /// With escludiRitenute the bar drops to Importo minus ImportoRitenute. Example: 1000 and
        /// 200 with 800 paid is false by default and true when withholding is excluded.
        /// </summary>
        public bool IsPagataInteramente(bool escludiRitenute = false)
        {
            var decimalNeessario = Importo;
            if (escludiRitenute)
                decimalNeessario -= ImportoRitenute;
            return GetImportoPagato() >= decimalNeessario;
        }

        public decimal GetImportoRitenutaPagato()
        {
            return Pagamenti.Where(x => x.Pagamento.Tipo == TipoPagamento.Ritenute).Sum(x => x.Importo);
        }

        public bool IsPagataInteramenteRitenuta()
        {
            return GetImportoRitenutaPagato() >= ImportoRitenute;
        }


        /// <summary>
        /// Both bounds are inclusive, and the comparison includes the time of day, so an aData at
        /// midnight leaves out payments made later that same day.
        /// </summary>
        public decimal GetImportoPagatoPeriodo(DateTime daData, DateTime aData)
        {
            return Pagamenti.Where(x => x.Pagamento.DataPagamento <= aData && x.Pagamento.DataPagamento >= daData).Sum(x => x.Importo);
        }

        /// <summary>
        /// Sums the per-Gestione allocation rows of the payments in range, not the payment totals.
        /// </summary>
        public decimal GetImportoPagatoPeriodo(Gestione g, DateTime daData, DateTime aData)
        {
            return Pagamenti.Where(x => x.Pagamento.DataPagamento <= aData && x.Pagamento.DataPagamento >= daData).SelectMany(x => x.Ripartizioni.Where(r => r.Gestione.Id == g.Id)).Sum(x => x.Importo);
        }
        public List<RipartizionePagamentoSpesa> GetPagamentiPeriodo(Gestione g, DateTime daData, DateTime aData)
        {
            return Pagamenti.Where(x => x.Pagamento.DataPagamento <= aData && x.Pagamento.DataPagamento >= daData).SelectMany(x => x.Ripartizioni.Where(r => r.Gestione.Id == g.Id)).ToList();
        }

        /// <summary>
        /// Counts only the allocation rows for g, across all payment types and dates.
        /// </summary>
        public decimal GetImportoPagato(Gestione g)
        {
            return Pagamenti.SelectMany(x => x.Ripartizioni.Where(r => r.Gestione.Id == g.Id)).Sum(x => x.Importo);
        }

        /// <summary>
        /// The date limit is inclusive and is compared with the time of day.
        /// </summary>
        public decimal GetImportoPagato(Gestione g, DateTime dataLimite)
        {
            return Pagamenti.Where(x => x.Pagamento.DataPagamento <= dataLimite).SelectMany(x => x.Ripartizioni.Where(r => r.Gestione.Id == g.Id)).Sum(x => x.Importo);
        }

        public decimal GetImportoPagatoPerTipo(TipoPagamento tipo)
        {
            return Pagamenti.Where(x => x.Pagamento.Tipo == tipo).Sum(x => x.Importo);
        }

        /// <summary>
        /// Combines the type filter on the payment with the per-Gestione allocation rows.
        /// </summary>
        public decimal GetImportoPagatoPerTipo(Gestione g, TipoPagamento tipo)
        {
            return Pagamenti.Where(x => x.Pagamento.Tipo == tipo).SelectMany(x => x.Ripartizioni.Where(r => r.Gestione.Id == g.Id)).Sum(x => x.Importo);
        }

        public decimal GetImportoPagatoPerTipo(Gestione g, TipoPagamento tipo, DateTime dataLimite)
        {
            return Pagamenti.Where(x => x.Pagamento.Tipo == tipo && x.Pagamento.DataPagamento <= dataLimite).SelectMany(x => x.Ripartizioni.Where(r => r.Gestione.Id == g.Id)).Sum(x => x.Importo);
        }
        /// <summary>
        /// A positive result is still owed and a negative one is overpaid. Example: Importo 500
        /// with 520 paid gives -20.
        /// </summary>
        public decimal GetSbilancio()
        {
            return Importo - GetImportoPagato();
        }

        /// <summary>
        /// Compares the gross allocation for g, meaning Importo plus Ritenute of its SpesaGestione
        /// rows, with the allocated payments for g. Example: allocation 300 + 60 with 200 paid
        /// gives 160.
        /// </summary>
        public decimal GetSbilancio(Gestione g)
        {
            return SpeseGestione.Where(x => x.Gestione.Id == g.Id).Sum(x => x.Importo + x.Ritenute) - GetImportoPagato(g);
        }

        /// <summary>
        /// Copies the scalar fields and appends new child objects created in this Session; any
        /// existing SpeseGestione and Pagamenti are kept, not cleared. Segnalazione and
        /// EscludiStudiSettore are not copied.
        /// </summary>
        public void CopiaDa(Spesa spesa, bool registrazioneContabileSconto = false)
        {
            AutomatismoUtilizzato = spesa.AutomatismoUtilizzato;
            Condominio = spesa.Condominio;
            Descrizione = spesa.Descrizione;
            Importo = spesa.Importo;
            ImportoRitenute = spesa.ImportoRitenute;

            foreach (var sg in spesa.SpeseGestione.ToList())
            {
                // In discount-registration mode, allocations that are not valid are dropped.
                if (registrazioneContabileSconto && !sg.IsValid)
                    continue;

                // Gestione amounts are rounded to two decimals, while the ripartizione amounts
                // below are copied unrounded.
                var sgNew = new SpesaGestione(Session)
                {
                    Detrazione = sg.Detrazione,
                    ForzaRegistrazioneZero = sg.ForzaRegistrazioneZero,
                    Gestione = sg.Gestione,
                    Importo = sg.Importo.Round(2),
                    Ritenute = sg.Ritenute.Round(2),
                    TipoSuddivisione = sg.TipoSuddivisione
                };


                foreach (var r in sg.Ripartizioni.ToList())
                {
                    // In discount-registration mode only ripartizioni with an explicit deduction
                    // type other than TIPO_99 are carried over.
                    if (registrazioneContabileSconto && (!r.TipologiaDetrazione.HasValue || r.TipologiaDetrazione == TipologiaInterventoDetrazione.TIPO_99))
                        continue;

                    var rNew = new RipartizioneSpesaGestione(Session)
                    {
                        AutomatismoApplicato = r.AutomatismoApplicato,
                        Conto = r.Conto,
                        Descrizione = r.Descrizione,
                        Importo = r.Importo,
                        Intestatario = r.Intestatario,
                        OmettiDescrizione = r.OmettiDescrizione,
                        Percentuale = r.Percentuale,
                        Raggruppamento = r.Raggruppamento,
                        SpesaGestione = sgNew
                    };
                    sgNew.Ripartizioni.Add(rNew);
                }


                SpeseGestione.Add(sgNew);
            }

            // Payments are cloned only outside discount-registration mode. Each new PagamentoSpesa
            // points at the same Pagamento object as the source.
            if (!registrazioneContabileSconto)
            {
                foreach (var p in spesa.Pagamenti.ToList())
                {
                    var pNew = new PagamentoSpesa(Session)
                    {
                        Importo = p.Importo.Round(2),
                        Pagamento = p.Pagamento
                    };

                    foreach (var rp in p.Ripartizioni.ToList())
                    {
                        var rpNew = new RipartizionePagamentoSpesa(Session)
                        {
                            Gestione = rp.Gestione,
                            Importo = rp.Importo,
                            Pagamento = pNew
                        };
                        pNew.Ripartizioni.Add(rpNew);
                    }

                    Pagamenti.Add(pNew);
                }
            }
        }

        /// <summary>
        /// Only valid SpeseGestione contribute. The empty-list fallback applies only when the
        /// collection itself is null.
        /// </summary>
        public IEnumerable<RipartizioneSpesaGestione> Ripartizioni =>
            SpeseGestione
                ?.Where(r => r.IsValid)
                .SelectMany(sg => sg.Ripartizioni) ?? new List<RipartizioneSpesaGestione>();

        public decimal SommaImportoRipartizioni => Ripartizioni?.Sum(r => r.Importo) ?? 0;

        /// <summary>
        /// Lifted comparison makes a null PercentualeDetrazione fail the &gt; 0 test, so such rows
        /// are excluded.
        /// </summary>
        public decimal SommaImportoRipartizioniDetrazione => Ripartizioni?.Where(x => x.PercentualeDetrazione > 0)?.Sum(r => r.Importo) ?? 0;
        /// <summary>
        /// Null percentages are reported as 0 and duplicates are removed.
        /// </summary>
        public IEnumerable<int> PercentualeDetrazioneList => Ripartizioni?.Select(p => p.PercentualeDetrazione ?? 0).Distinct() ?? new List<int>();

        public IEnumerable<TipologiaInterventoDetrazione> TipologiaDetrazioneList => Ripartizioni?.Select(p => p.TipologiaDetrazione ?? TipologiaInterventoDetrazione.TIPO_99).Distinct() ?? new List<TipologiaInterventoDetrazione>();

        /// <summary>
        /// Groups the ripartizione amounts by percentage, with null treated as 0. Example: 60 at
        /// 50% and 40 with no percentage gives {50: 60, 0: 40}.
        /// </summary>
        public Dictionary<int, decimal> PercentualeDetrazioneImporto => PercentualeDetrazioneList?.ToList()?.ToDictionary(k => k, v => Ripartizioni?.Where(x => (x.PercentualeDetrazione ?? 0) == v).Sum(x => x.Importo) ?? 0) ?? new Dictionary<int, decimal>();

        /// <summary>
        /// Keys are the integer values of the deduction type, and a missing type is counted under
        /// TIPO_99.
        /// </summary>
        public Dictionary<int, decimal> TipologiaDetrazioneImporto => TipologiaDetrazioneList?.ToList()?.ToDictionary(k => (int)k, v => Ripartizioni?.Where(x => (x.TipologiaDetrazione ?? TipologiaInterventoDetrazione.TIPO_99) == v).Sum(x => x.Importo) ?? 0) ?? new Dictionary<int, decimal>();
        /// <summary>
        /// Weights each amount by its percentage. Example: 200 at 50% plus 100 at 65% gives 100 +
        /// 65 = 165.
        /// </summary>
        public decimal SommaImportoRipartizioniDetrazionePerPercentuale => Ripartizioni?.Where(x => x.PercentualeDetrazione > 0)?.Sum(r => r.Importo * (r.PercentualeDetrazione ?? 0) / 100) ?? 0;
        /// <summary>
        /// Unlike Ripartizioni, this does not filter on IsValid; it takes every SpesaGestione for
        /// the given gestione, matched by Id.
        /// </summary>
        public decimal SommaImportoRipartizioniDetrazionePerPercentualePerGestione(Gestione gestione) => SpeseGestione.Where(x => x.Gestione.Id == gestione.Id).SelectMany(x => x.Ripartizioni)?.Where(x => x.PercentualeDetrazione > 0)?.Sum(r => r.Importo * (r.PercentualeDetrazione ?? 0) / 100) ?? 0;

        #region DateTrack di supporto per il salvataggio dettagli
        /// <summary>
        /// Returns the ripartizione updated most recently. When there is none it returns a new
        /// RipartizioneSpesaGestione built with the parameterless constructor instead of null.
        /// </summary>
        public RipartizioneSpesaGestione LastEditRipartizioni => Ripartizioni?.OrderByDescending(x => x.Updated).FirstOrDefault() ?? new RipartizioneSpesaGestione();

        #endregion

        private Condominio _condominio;
        private decimal _importo;
        private decimal _importoRitenute;
        private string _automatismoUtilizzato;
        private string _descrizione;
        private SegnalazioneSpesa _segnalazione;
        private bool _EscludiStudiSettore;

        /// <summary>
        /// Recomputes the per-Gestione shares of every payment from the current allocation amounts.
        /// </summary>
        public void ForzaAggiornamentoRipartizionePagamenti()
        {
            foreach (var p in Pagamenti)
            {
                AggiornaRipartizionePagamento(p, true);
            }
        }

        /// <summary>
        /// For each allocated gestione it makes sure the payment has an allocation row, creating
        /// one with amount 0 when it is missing. It then optionally recomputes that row. Rows for
        /// gestioni that are no longer allocated are left unchanged. Example: Importo 1000,
        /// Ritenute 200, gestione A at 600 and B at 200; a Normale payment of 400 gives A
        /// 400*600/800 = 300 and B 100.
        /// </summary>
        public void AggiornaRipartizionePagamento(PagamentoSpesa ps, bool ricalcolaRipartizione)
        {
            foreach (var spesaGestione in SpeseGestione)
            {
                // Only the first row matching the gestione Id is reused.
                var ripartizionePagamento = ps.Ripartizioni.FirstOrDefault(x => x.Gestione.Id == spesaGestione.Gestione.Id);
                if (ripartizionePagamento == null)
                {
                    ripartizionePagamento = new RipartizionePagamentoSpesa(Session)
                    {
                        Pagamento = ps,
                        Gestione = spesaGestione.Gestione,
                        Importo = 0
                    };
                    ps.Ripartizioni.Add(ripartizionePagamento);
                }

                if (ricalcolaRipartizione)
                {
                    // The net amount is the denominator, so checking that it is nonzero avoids
                    // division by zero. A Ritenute payment of 200, with A holding 150 of 200
                    // withholding, gives A 150.
                    if ((Importo - ImportoRitenute) != 0 && ps.Pagamento.Tipo == TipoPagamento.Normale)
                    {
                        // Blocco se il pagamento non è una ritenuta
                        ripartizionePagamento.Importo = Math.Round((ps.Importo * spesaGestione.Importo) / (Importo - ImportoRitenute), 2);
                    }
                    else if (ImportoRitenute != 0 && ps.Pagamento.Tipo == TipoPagamento.Ritenute)
                    {
                        // Blocco se il pagamento è una ritenuta
                        ripartizionePagamento.Importo = Math.Round((ps.Importo * spesaGestione.Ritenute) / ImportoRitenute, 2);
                    }
                    else
                    {
                        // Other payment types, and payments against a zero net amount or zero
                        // withholding, get no share when recalculating.
                        ripartizionePagamento.Importo = 0;
                    }
                }
            }
        }
    }
}
