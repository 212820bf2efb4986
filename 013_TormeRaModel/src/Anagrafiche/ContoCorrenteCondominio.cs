/*
 * Bank account of a condominium, persisted with XPO in its parent ContoCorrente table and
 * validated by ContoCorrenteCondominioValidator. After each save it makes sure the condominium has
 * a Fondo pointing at this account, working in a separate UnitOfWork, and before each save it
 * rewrites the description of the linked funds. Deletion is refused while bonifici, F24 models or
 * gestioni are linked; otherwise the funds and CBI movements are passed to RimuoviRelazione before
 * the base delete. It also keeps MAV/896 and authorization codes and resolves the SIA and CUC
 * codes by falling back to the condominium and then to its studio.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Pagamenti.Bonifici;
using TormeRa.Model.Pagamenti.F24;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using System.Linq;

namespace TormeRa.Model.Anagrafiche
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    [ValidatorAttribute(typeof(ContoCorrenteCondominioValidator))]
    public class ContoCorrenteCondominio : ContoCorrente
    {
        private Condominio _condominio;
        private string _portafoglioMav;
        private string _codiceAggancioMav;
        private string _portafoglio896;
        private string _codiceAggancio896;
        private string _aut2;
        private string _aut4;
        private string _aut1;
        private string _aut5;
        private DateTime _autDate;
        private string _intestazioneContoCorrente;
        private bool _ContoCorrenteChiuso;
        private string _codiceBic;
        private string _codiceCUC;

        /// <summary>
        /// Requires Condominio to be set, because its Id is read. Both the condominium and this
        /// account are reloaded by key in a new UnitOfWork on the same data layer, so the fund is
        /// created and committed there rather than in the caller's session.
        /// </summary>
        protected override void OnSaved()
        {
            base.OnSaved();
            using (UnitOfWork uow = new UnitOfWork(Session.DataLayer))
            {
                Condominio condominioSaved = uow.GetObjectByKey<Condominio>(Condominio.Id);
                ContoCorrenteCondominio contoCorrenteSaved = uow.GetObjectByKey<ContoCorrenteCondominio>(this.Id);

                // The match is on the account Id, so a second save finds the fund created the
                // first time and adds nothing; an existing fund is not changed here.
                Fondo fondo = condominioSaved.Fondi.FirstOrDefault(f => f.ContoCorrente != null && f.ContoCorrente.Id == Id);
                if (fondo == null)
                {
                    fondo = new Fondo(uow);
                    fondo.Tipologia = "Conto Corrente";
                    fondo.ContoCorrente = contoCorrenteSaved;
                    // For example, Istituto "Banca" and NumeroConto "123" give "Banca c/c 123",
                    // cut to 400 characters by SafeLeft; OnSaving rebuilds the same text on later
                    // saves.
                    fondo.Descrizione = String.Format("{0} c/c {1}", Istituto, NumeroConto).SafeLeft(400);
                    fondo.DettaglioPagamentiPatrimoniale = false;
                    fondo.DettaglioVersamentiPatrimoniale = false;
                    fondo.Ordinamento = 1;
                    condominioSaved.Fondi.Add(fondo);
                }
                uow.CommitChanges();
            }

        }

        /// <summary>
        /// Rewrites the description of every fund linked to this account with the same format used
        /// when the fund is created, so a changed institute or account number reaches the funds on
        /// the next save.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            foreach (Fondo fondo in this.Fondi)
            {
                fondo.Descrizione = String.Format("{0} c/c {1}", Istituto, NumeroConto).SafeLeft(400);
            }
        }

        /// <summary>
        /// Repeats the first three checks of OnDeleting, so callers can tell beforehand whether a
        /// delete would throw.
        /// </summary>
        public override bool IsDeletable()
        {
            if (Bonifici.Count > 0 || ModelliF24.Count > 0 || Gestioni.Count>0)
                return false;

            return base.IsDeletable();
        }

        /// <summary>
        /// The checks run before anything is detached, so a refused delete throws a ModelException
        /// naming the first linked kind found and leaves the relations untouched.
        /// </summary>
        protected override void OnDeleting()
        {
            if (Bonifici.Count > 0)
                throw new ModelException(this, "Conto corrente con bonifici collegati");

            if (ModelliF24.Count > 0)
                throw new ModelException(this, "Conto corrente con modelli F24 collegati");

            if (Gestioni.Count > 0)
                throw new ModelException(this, "Conto corrente associato a gestioni");

            RimuoviRelazione<Fondo>(this.Fondi);

            RimuoviRelazione<MovimentoCbi>(this.MovimentiCbi);

            base.OnDeleting();
        }

        /// <summary>
        /// Picks the fund whose Descrizione equals this account's Descrizione; when none matches it
        /// falls back to the first linked fund, and returns null when there are none.
        /// </summary>
        public Fondo Fondo
        {
            get
            {
                var fondo = Fondi.FirstOrDefault(f => f.Descrizione.Equals(this.Descrizione));
                if (fondo == null)
                    fondo = Fondi.FirstOrDefault();
                return fondo;
            }
        }

        /// <summary>
        /// Runs a query in this object's Session for a CodiceSottoservizioSondrio that belongs to
        /// this account and has the given code; it returns true as soon as one exists.
        /// </summary>
        public Boolean AnyCodiceSottoservizioSondrio(String codiceSottoservizio)
        {
            return new XPQuery<CodiceSottoservizioSondrio>(Session).Any(x => x.ContoCorrenteCondominio != null && x.ContoCorrenteCondominio.Id == this.Id && x.CodiceSottoServizio == codiceSottoservizio);
        }

        #region Proprietà

        public ContoCorrenteCondominio()
          : base()
        {
        }

        public ContoCorrenteCondominio(Session session)
            : base(session)
        {
        }

        [DevExpress.Xpo.Association("Condominio-ContoCorrenteCondominio")]
        [DevExpress.Xpo.DisplayName("Condominio")]
        public Condominio Condominio
        {
            get
            {
                return _condominio;
            }
            set
            {
                SetPropertyValue("Condominio", ref _condominio, value);
            }
        }
        [Size(12)]
        [DevExpress.Xpo.DisplayName("PortafoglioMav")]
        public string PortafoglioMav
        {
            get
            {
                return _portafoglioMav;
            }
            set
            {
                SetPropertyValue("PortafoglioMav", ref _portafoglioMav, value);
            }
        }
        [Size(12)]
        [System.ComponentModel.DisplayName("CodiceAggancioMav")]
        public string CodiceAggancioMav
        {
            get
            {
                return _codiceAggancioMav;
            }
            set
            {
                SetPropertyValue("CodiceAggancioMav", ref _codiceAggancioMav, value);
            }
        }
        [Size(12)]
        [DevExpress.Xpo.DisplayName("Portafoglio896")]
        public string Portafoglio896
        {
            get
            {
                return _portafoglio896;
            }
            set
            {
                SetPropertyValue("Portafoglio896", ref _portafoglio896, value);
            }
        }
        [Size(12)]
        [System.ComponentModel.DisplayName("CodiceAggancio896")]
        public string CodiceAggancio896
        {
            get
            {
                return _codiceAggancio896;
            }
            set
            {
                SetPropertyValue("CodiceAggancio896", ref _codiceAggancio896, value);
            }
        }
        /// <summary>
        /// The Size values fix the stored column lengths of the four authorization parts: 2, 4, 3
        /// and 5 characters.
        /// </summary>
        [Size(2)]
        public string Aut2
        {
            get
            {
                return _aut2;
            }
            set
            {
                SetPropertyValue("Aut2", ref _aut2, value);
            }
        }

        [Size(4)]
        public string Aut4
        {
            get
            {
                return _aut4;
            }
            set
            {
                SetPropertyValue("Aut4", ref _aut4, value);
            }
        }

        [Size(3)]
        public string Aut1
        {
            get
            {
                return _aut1;
            }
            set
            {
                SetPropertyValue("Aut1", ref _aut1, value);
            }
        }

        [Size(5)]
        public string Aut5
        {
            get
            {
                return _aut5;
            }
            set
            {
                SetPropertyValue("Aut5", ref _aut5, value);
            }
        }

        public DateTime AutDate
        {
            get
            {
                return _autDate;
            }
            set
            {
                SetPropertyValue("AutDate", ref _autDate, value);
            }
        }

        [Size(250)]
        [DevExpress.Xpo.DisplayName("IntestazioneContoCorrente")]
        public string IntestazioneContoCorrente
        {
            get
            {
                return _intestazioneContoCorrente;
            }
            set
            {
                SetPropertyValue("IntestazioneContoCorrente", ref _intestazioneContoCorrente, value);
            }
        }

        [Size(250)]
        [DevExpress.Xpo.DisplayName("ContoCorrenteChiuso")]
        public bool ContoCorrenteChiuso
        {
            get
            {
                return _ContoCorrenteChiuso;
            }
            set
            {
                SetPropertyValue("ContoCorrenteChiuso", ref _ContoCorrenteChiuso, value);
            }
        }
        /// <summary>
        /// Returns just "AUT." unless all four parts are non-blank and AutDate has a year of at
        /// least 1000; an unset DateTime has year 1, so a missing date also gives the bare title.
        /// With Aut2 "AB", Aut4 "1234", Aut1 "XYZ", Aut5 "12345" the result is "AUT. AB/1234/XYZ
        /// 12345 del " followed by the date as dd/MM/yyyy.
        /// </summary>
        [NonPersistent]
        public String Aut
        {
            get
            {
                String title = "AUT.";
                if ((Aut2 ?? "").Trim().Equals(""))
                    return title;
                if ((Aut4 ?? "").Trim().Equals(""))
                    return title;
                if ((Aut1 ?? "").Trim().Equals(""))
                    return title;
                if ((Aut5 ?? "").Trim().Equals(""))
                    return title;
                if (this.AutDate.Year < 1000 )
                    return title;
                return String.Format("{0} {1}/{2}/{3} {4} del {5:dd/MM/yyyy}", title, Aut2, Aut4, Aut1, Aut5, AutDate);
            }
        }
        [Size(11)]
        [System.ComponentModel.DisplayName("CodiceBic")]
        public String CodiceBic
        {
            get
            {
                return _codiceBic;
            }
            set
            {
                SetPropertyValue("CodiceBic", ref _codiceBic, value);
            }
        }
        [Size(8)]
        [System.ComponentModel.DisplayName("CodiceCUC")]
        public String CodiceCUC
        {
            get
            {
                return _codiceCUC;
            }
            set
            {
                SetPropertyValue("CodiceCUC", ref _codiceCUC, value);
            }
        }
        /// <summary>
        /// Aggregated makes XPO treat the funds as parts of this account, saved and deleted with
        /// it.
        /// </summary>
        [Aggregated]
        [Association("ContoCorrenteCondominio-Fondo")]
        public XPCollection<Fondo> Fondi
        {
            get { return GetCollection<Fondo>("Fondi"); }
        }

        [Aggregated]
        [Association("ContoCorrenteCondominio-Bonifico")]
        public XPCollection<Bonifico> Bonifici
        {
            get
            {
                return GetCollection<Bonifico>("Bonifici");
            }
        }

        [Aggregated]
        [Association("ContoCorrenteCondominio-ModelloF24")]
        public XPCollection<ModelloF24> ModelliF24
        {
            get
            {
                return GetCollection<ModelloF24>("ModelliF24");
            }
        }

        /// <summary>
        /// DeleteOnRemove deletes a movement from storage when it is removed from this collection,
        /// not only unlinks it.
        /// </summary>
        [Aggregated]
        [Association("ContoCorrenteCondominio-MovimentoCbi")]
        [DeleteOnRemove]
        public XPCollection<MovimentoCbi> MovimentiCbi
        {
            get
            {
                return GetCollection<MovimentoCbi>("MovimentiCbi");
            }
        }

        /// <summary>
        /// Unlike the other collections this one is not aggregated: gestioni only refer to the
        /// account, and OnDeleting blocks deletion while any exist.
        /// </summary>
        [Association("ContoCorrenteCondominio-Gestione")]
        public XPCollection<Gestione> Gestioni
        {
            get
            {
                return GetCollection<Gestione>("Gestioni");
            }
        }

        #endregion

        /// <summary>
        /// When the given account becomes the default and the condominium is known, clears
        /// Predefinito on every other account of the same condominium, leaving the given account as
        /// its only default.
        /// </summary>
        protected override void ChangedPredefinito(ContoCorrente conto)
        {
            if (conto.Predefinito && Condominio != null)
                foreach (var cc in Condominio.ContiCorrenti)
                    if (!cc.Equals(conto))
                        cc.Predefinito = false;
        }

        /// <summary>
        /// Returns the first non-null, non-empty value among the account, the condominium and the
        /// studio. All three arguments are evaluated before the call, so Condominio and its Studio
        /// must be non-null even when the account has its own code.
        /// </summary>
        public override String GetCodiceSia()
        {
            return StringUtils.FirstNotNullNotEmpty(this.CodiceSia, this.Condominio.CodiceSia, this.Condominio.Studio.CodiceSia);
        }

        /// <summary>
        /// Same fallback order as GetCodiceSia, applied to the CUC code, with the same need for a
        /// non-null Condominio and Studio.
        /// </summary>
        public String GetCodiceCuc()
        {
            return StringUtils.FirstNotNullNotEmpty(this.CodiceCUC, this.Condominio.CodiceCUC, this.Condominio.Studio.CodiceCUC);
        }

        /// <summary>
        /// Appends the BIC only when it is not blank, giving "IBAN: x - BIC: y" or else just "IBAN:
        /// x".
        /// </summary>
        [NonPersistent]
        public String CoordinateInternazionali
        {
            get
            {
                if (String.IsNullOrWhiteSpace(this.CodiceBic))
                    return String.Format("IBAN: {0}", this.Iban);
                return String.Format("IBAN: {0} - BIC: {1}", this.Iban, this.CodiceBic);
            }
        }
    }

}
