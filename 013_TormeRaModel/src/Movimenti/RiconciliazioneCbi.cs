/*
 * Models the matching of a MovimentoCbi against records of the application. An abstract
 * RiconciliazioneCbi holds the link, the amount and the sign, and three subclasses tie it to a
 * Versamento, a Pagamento or a Movimento. Each subclass sets its default sign in AfterConstruction
 * and exposes the linked record's date, amount, origin label, description and extra information
 * through the abstract read-only members. When no record is attached, these fall back to null,
 * zero, an empty string or a fixed "not linked" label. ImportoDare and ImportoAvere split Importo
 * by sign through XPO persistent aliases, and the validator classes bound through Validator
 * attributes add no rules.
 */
using TormeRa.Core.Logging;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Pagamenti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;

namespace TormeRa.Model.Movimenti
{
    /// <summary>
    /// Generic base of the three validators. Rules placed in this constructor would apply to every
    /// subclass validator, because each subclass passes its own entity type as T.
    /// </summary>
    public class RiconciliazioneCbiValidator<T> : AbstractValidator<T>
        where T : RiconciliazioneCbi 
    {
        public RiconciliazioneCbiValidator()
        {
           

        }
    }


    /// <summary>
    /// Bound to RiconciliazioneVersamentoCbi through its Validator attribute. It adds no rules of
    /// its own beyond those of the generic base.
    /// </summary>
    public class RiconciliazioneVersamentoCbiValidator : RiconciliazioneCbiValidator<RiconciliazioneVersamentoCbi>
    {
        public RiconciliazioneVersamentoCbiValidator()
        {


        }
    }

    public class RiconciliazionePagamentoCbiValidator : RiconciliazioneCbiValidator<RiconciliazionePagamentoCbi>
    {
        public RiconciliazionePagamentoCbiValidator()
        {


        }
    }

    public class RiconciliazioneMovimentoCbiValidator : RiconciliazioneCbiValidator<RiconciliazioneMovimentoCbi>
    {
        public RiconciliazioneMovimentoCbiValidator()
        {


        }
    }


    /// <summary>
    /// Never instantiated directly. XPO stores the common fields here, while each subclass, mapped
    /// with OwnTable, keeps its own fields in a separate table joined to this one.
    /// </summary>
    public abstract class RiconciliazioneCbi : TormeRa.Common.TrackedEntity<Guid>
    {

        #region Properties

        [Association("MovimentoCbi-RiconciliazioneCbi")]
        [DisplayName("MovimentoCbi")]
        public MovimentoCbi MovimentoCbi
        {
            get
            {
                return _movimentoCbi;
            }
            set
            {
                SetPropertyValue("MovimentoCbi", ref this._movimentoCbi, value);
            }
        }
        private MovimentoCbi _movimentoCbi;

        [System.ComponentModel.DisplayName("Importo")]
        public decimal Importo
        {
            get
            {
                return this._importo;
            }
            set
            {
                base.SetPropertyValue("Importo", ref this._importo, value);
            }
        }
        private decimal _importo;


        /// <summary>
        /// Direction of the amount. Each subclass sets it in AfterConstruction, and the Movimento
        /// subclass also sets it from its setter. The two aliases below compare it only with -1 and
        /// 1.
        /// </summary>
        public SegnoMovimento Segno
        {
            get
            {
                return this._segno;
            }
            set
            {
                base.SetPropertyValue("Segno", ref this._segno, value);
            }
        }
        private SegnoMovimento _segno;

        /// <summary>
        /// The value comes from the alias expression through EvaluateAlias, so the same rule holds
        /// in XPO queries and in memory: Importo when Segno equals -1, otherwise 0. For example,
        /// Importo 150 with Segno -1 gives ImportoDare 150 and ImportoAvere 0. A Segno other than
        /// -1 or 1 gives 0 in both.
        /// </summary>
        [PersistentAlias("Iif(Segno == -1, Importo, 0m)")]
        public decimal ImportoDare
        {
            get
            {
                return Convert.ToDecimal(EvaluateAlias("ImportoDare"));
            }
        }

        /// <summary>
        /// Mirror of ImportoDare: it takes Importo only when Segno equals 1.
        /// </summary>
        [PersistentAlias("Iif(Segno == 1, Importo, 0m)")]
        public decimal ImportoAvere
        {
            get
            {
                return Convert.ToDecimal(EvaluateAlias("ImportoAvere"));
            }
        }


        /// <summary>
        /// 
        /// DataOriginale 
        /// 
        /// </summary>
        public abstract DateTime? DataOriginale { get; }

        /// <summary>
        /// 
        /// ImportoOriginale 
        /// 
        /// </summary>
        public abstract decimal ImportoOriginale { get; }

        /// <summary>
        /// 
        /// Origine 
        /// 
        /// </summary>
        public abstract string Origine { get; }
        /// <summary>
        /// 
        /// Descrizione 
        /// 
        /// </summary>
        public abstract string Descrizione { get; }
        /// <summary>
        /// 
        /// InformazioniAggiuntive 
        /// 
        /// </summary>
        public abstract string InformazioniAggiuntive { get; }

        #endregion


        #region Ctor 

        /// <summary>
        /// Both constructors only pass through to the base, and the Session overload is the one
        /// that attaches the object to an XPO Session.
        /// </summary>
        protected RiconciliazioneCbi() {  }

        protected RiconciliazioneCbi(Session session)
            : base(session)
        {

        } // RiconciliazioneCbi() 

        #endregion



    } // RiconciliazioneCbi 










    [MapInheritance(MapInheritanceType.OwnTable)]
    [Validator(typeof(RiconciliazioneVersamentoCbiValidator))]
    public class RiconciliazioneVersamentoCbi : RiconciliazioneCbi
    {
        #region constants

        /// <summary>
        /// One logger per class, used here only to record exceptions caught in
        /// InformazioniAggiuntive.
        /// </summary>
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        #endregion


        #region Properties

        [Association("Versamento-RiconciliazioneVersamentoCbi")]
        [DisplayName("Versamento")]
        public Versamento Versamento
        {
            get
            {
                return _versamento;
            }
            set
            {
                SetPropertyValue("Versamento", ref this._versamento, value);
            }
        }
        private Versamento _versamento;





        #endregion


        #region Ctor 

        public RiconciliazioneVersamentoCbi() {  }

        public RiconciliazioneVersamentoCbi(Session session) : base(session) {  }

        #endregion


        #region Override

        /// <summary>
        /// New records start as Entrata. XPO calls AfterConstruction for newly created objects and
        /// not for loaded ones, so a Segno read from the database is not overwritten.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            this.Segno = SegnoMovimento.Entrata;
        }  
        
        public override string Origine
        {
            get
            {
                return "VERSAMENTO";
            }
        }  

        /// <summary>
        /// Uses the Versamento's ImportoComplessivo, or 0 when none is linked, so an unlinked
        /// record reads as zero without failing.
        /// </summary>
        public override decimal ImportoOriginale
        {
            get
            {
                if(this.Versamento != null)
                {
                    return this.Versamento.ImportoComplessivo;
                }

                else
                {
                    return 0M;
                }
    
            }
        }  

        /// <summary>
        /// Returns the Versamento's Data, or null when none is linked.
        /// </summary>
        public override DateTime? DataOriginale
        {
            get
            {
                if(this.Versamento != null)
                {
                    return this.Versamento.Data;
                }

                else
                {
                    return null;
                }
            }
        }

        public override string Descrizione
        {
            get
            {
                if(this.Versamento == null)
                {
                    return "VERSAMENTO NON AGGANCIATO";
                }

                else
                {
                    // Builds "Denominazione (EffettuatoDa)". The bracket part is dropped when
                    // EffettuatoDa equals the subject's name ignoring case, and Trim then removes
                    // the trailing space that the empty part leaves behind.
                    return string.Format("{0} {1}", this.Versamento.Soggetto.Denominazione,
                                                    this.Versamento.Soggetto.Denominazione.Equals(this.Versamento.EffettuatoDa, StringComparison.InvariantCultureIgnoreCase) ? "" : "(" + this.Versamento.EffettuatoDa + ")").Trim();
                }
           
            }
        }  

        public override string InformazioniAggiuntive
        {
            get
            {
                // Nothing to describe without a linked Versamento, so the result is an empty
                // string and not an error message.
                if(this.Versamento == null)
                {
                    return string.Empty;
                }

                try
                {
                    // Lists each Ripartizione with a non-zero Importo as "[unit code] label
                    // amount". The label is the Rata's short description for TipoVersamento.Rata
                    // and "versamento in acconto" otherwise. The amount is formatted with a euro
                    // sign, digit grouping and two decimals under the current culture, and the
                    // parts are joined by ", ". Aggregate without a seed throws on an empty
                    // sequence, so a Versamento whose shares are all zero reaches the catch below.
                    string info = this.Versamento.Ripartizioni.Where(x => x.Importo != 0)
                                                               .Select(x => string.Format("[{1}] {0} {2:€ #,##0.00}", x.TipoVersamento == TipoVersamento.Rata ? x.Rata.DescrizioneBreve : "versamento in acconto", x.Intestatario.CodiceUnitaInGestione, x.Importo))                                           
                                                               .Aggregate((cur, next) => cur + ", " + next);

                    return info;
                }

                catch (Exception ex)
                {
                    // silent (log only);
                    Log.ErrorException("InformazioniAggiuntive", ex);
                    // Any exception raised while building the text, including one from an absent
                    // related object, is logged and replaced by this fixed message instead of
                    // propagating.
                    return "errore decodifica informazioni aggiuntive";
                }


            }
        }    
        #endregion


    } // RiconciliazioneVersamentoCbi 








    [MapInheritance(MapInheritanceType.OwnTable)]
    [Validator(typeof(RiconciliazionePagamentoCbiValidator))]
    public class RiconciliazionePagamentoCbi : RiconciliazioneCbi
    {
        #region constants

        private static ILog Log = LogProvider.GetCurrentClassLogger();

        #endregion

        #region Ctor 

        public RiconciliazionePagamentoCbi() {  }

        public RiconciliazionePagamentoCbi(Session session) : base(session) {  }

        #endregion

        #region Properties

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Payments start as Uscita. Unlike the Movimento subclass, changing Pagamento does not
            // update Segno afterwards.
            this.Segno = SegnoMovimento.Uscita;
        }
        
        [Association("Pagamento-RiconciliazionePagamentoCbi")]
        [DisplayName("Pagamento")]
        public Pagamento Pagamento
        {
            get
            {
                return _pagamento;
            }
            set
            {
                SetPropertyValue("Pagamento", ref this._pagamento, value);
            }
        }
        private Pagamento _pagamento;



        #endregion

        /// <summary>
        /// Chooses the label from what the Pagamento carries. It returns F24 when ModelloF24 is
        /// set, even if a Bonifico is set as well, and BONIFICO when only Bonifico is set. It
        /// returns PAGAMENTO when neither is set or no Pagamento is linked.
        /// </summary>
        public override string Origine
        {
            get
            {
                if(this.Pagamento == null || (this.Pagamento.ModelloF24 == null && this.Pagamento.Bonifico == null))
                {
                    return "PAGAMENTO";
                }
                else
                {
                    if(this.Pagamento.ModelloF24 != null)
                    {
                        return "F24";
                    }

                    else
                    {
                        return "BONIFICO";
                    }
                }

            }
        }

        /// <summary>
        /// Uses the linked Pagamento's Importo, or 0 when none is linked.
        /// </summary>
        public override decimal ImportoOriginale
        {
            get
            {
                if (this.Pagamento != null)
                {
                    return this.Pagamento.Importo;
                }

                else
                {
                    return 0M;
                }
              
            }
        }

        /// <summary>
        /// Uses the payment's DataPagamento, not a creation date, or null when no Pagamento is
        /// linked.
        /// </summary>
        public override DateTime? DataOriginale
        {
            get
            {
                if (this.Pagamento != null)
                {
                    return this.Pagamento.DataPagamento;
                }

                else
                {
                    return null;
                }
            }
        }

        public override string Descrizione
        {
            get
            {
                if (this.Pagamento == null)
                {
                    return "PAGAMENTO NON AGGANCIATO";
                }

                else
                {
                    return this.Pagamento.Descrizione;
                }

            }
        }

        public override string InformazioniAggiuntive
        {
            get
            {
                if (this.Pagamento == null)
                {
                    return string.Empty;
                }

                // An empty PagamentiScadenzeFattura collection returns early, before the try block
                // is reached.
                if (Pagamento.PagamentiScadenzeFattura.Count.Equals(0))
                {
                    return string.Empty;
                }

                try
                {
                   // Keeps entries where Importo or ImportoRitenute is non-zero and prints
                   // "[NumeroAnnoProtocollo] supplier name total", where the total is Importo plus
                   // ImportoRitenute. For example, 800 plus 200 prints 1,000.00 after the euro
                   // sign under a culture that uses those separators. If every entry is filtered
                   // out, the unseeded Aggregate throws and the catch returns the error text.
                   string info = this.Pagamento.PagamentiScadenzeFattura.Where(x => x.Importo != 0 || x.ImportoRitenute != 0).Select(x => string.Format("[{1}] {0} {2:€ #,##0.00}", x.Scadenza.Fattura.Fornitore.Denominazione, x.Scadenza.Fattura.NumeroAnnoProtocollo, x.Importo + x.ImportoRitenute )).Aggregate((cur, next) => cur + ", " + next) ;
                   
                    return info;
                }

                catch (Exception ex)
                {
                    // silent (log only);
                    Log.ErrorException("InformazioniAggiuntive", ex);
                    return "errore decodifica informazioni aggiuntive";
                }


            }
        }
    } // RiconciliazionePagamentoCbi 









    [MapInheritance(MapInheritanceType.OwnTable)]
    [Validator(typeof(RiconciliazioneMovimentoCbiValidator))]
    public class RiconciliazioneMovimentoCbi : RiconciliazioneCbi
    {
        #region constants

        /// <summary>
        /// Per-class logger, used only by the catch in InformazioniAggiuntive.
        /// </summary>
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        #endregion

        #region Ctor 

        public RiconciliazioneMovimentoCbi() {  }

        public RiconciliazioneMovimentoCbi(Session session) : base(session) {  }

        #endregion

        #region Properties

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Default sign before any Movimento is attached; the Movimento setter replaces it once
            // a link is set.
            this.Segno = SegnoMovimento.Uscita;
        }

        [Association("Movimento-RiconciliazioneMovimentoCbi")]
        [DisplayName("Movimento")]
        public Movimento Movimento
        {
            get
            {
                return this._movimento;
            }
            set
            {
                base.SetPropertyValue("Movimento", ref this._movimento, value);

                // Skipped while XPO is loading the object, so the stored Segno stays as read from
                // the database. On any other assignment, a null Movimento resets Segno to Uscita
                // and a linked one copies its Segno, which keeps the sign in step with the source
                // record.
                if (!IsLoading)
                {
                    if (this._movimento == null)
                    {
                        this.Segno = SegnoMovimento.Uscita;
                    }
                    else
                    {
                        this.Segno = this._movimento.Segno;
                    }
                }
            
            }
        }
        private Movimento _movimento;

        #endregion


        #region Overridded

        public override string Origine
        {
            get
            {
                return "MOVIMENTO";
            }
        }

        /// <summary>
        /// Amount and date below both come from the linked Movimento, with 0 and null respectively
        /// when none is linked.
        /// </summary>
        public override decimal ImportoOriginale
        {
            get
            {
                if(this.Movimento != null)
                {
                    return this.Movimento.Importo;
                }

                else
                {
                    return 0M;
                }
            }
        }

        public override DateTime? DataOriginale
        {
            get
            {
                if(this.Movimento != null)
                {
                    return this.Movimento.Data;
                }

                else
                {
                    return null;
                }
            }
        }

        public override string Descrizione
        {
            get
            {
                if(this.Movimento == null)
                {
                    return "MOVIMENTO NON AGGANCIATO";
                }
                else
                {
                    return this.Movimento.Descrizione;
                }
                
            }
        }

        public override string InformazioniAggiuntive
        {
            get
            {
                if (this.Movimento == null)
                {
                    return string.Empty;
                }

                try
                {
                   // When Fondo is null, reading its Descrizione throws here. The catch logs the
                   // exception and returns the fixed error text.
                   return string.Format("Fondo = {0}" , this.Movimento.Fondo.Descrizione);
                }

                catch (Exception ex)
                {
                    // silent (log only);
                    Log.ErrorException("InformazioniAggiuntive", ex);
                    return "errore decodifica informazioni aggiuntive";
                }


            }
        }
        #endregion



    } // RiconciliazioneMovimentoCbi 

}
