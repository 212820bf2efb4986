/*
 * Persists one CHA_ModelloF24 record through XPO, with links to a StudioAmministratori, an
 * Amministratore and a ContoCorrenteStudio, a DataVersamento, three flags, four amounts and an
 * owned collection of CHARigaErarioF24 rows. Every setter goes through SetPropertyValue, so a new
 * value is stored in its backing field and reported to XPO under the name given there.
 * GetCodiceSiaPerInvio reads CodiceSia from the account first and from the studio second, so both
 * links have to be set before it is called.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Utils;
using TormeRa.Model.Studi;
using TormeRa.Model.Anagrafiche;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Movimenti;

namespace TormeRa.Model.FattWeb {
    /// <summary>
    /// Maps the class to table CHA_ModelloF24, and the Validator attribute links it to
    /// ModelloF24Validator for attribute-based validation.
    /// </summary>
    [Validator(typeof(ModelloF24Validator))]
    [Persistent("CHA_ModelloF24")]
    public class CHAModelloF24 : ConvertedEntity<Guid> {
        public CHAModelloF24() {
        }

        /// <summary>
        /// Use this constructor inside an XPO Session; the session is handed on to the base class,
        /// which handles loading and saving.
        /// </summary>
        public CHAModelloF24(Session session)
            : base(session) {
        }

        /// <summary>
        /// Studio is not part of any XPO association, unlike Amministratore. GetCodiceSiaPerInvio
        /// reads its CodiceSia as the second choice.
        /// </summary>
        private StudioAmministratori _studio;
        [DisplayName("Studio")]
        public StudioAmministratori Studio {
            get { return _studio; }
            set { SetPropertyValue<StudioAmministratori>("Studio", ref _studio, value); }
        }
        private Amministratore _amministratore;
        /// <summary>
        /// XPO pairs this end with the other end that carries the same association name, so
        /// renaming the string on one side alone breaks the link.
        /// </summary>
        [Association("Amministratore-CHAModelloF24")]
        [DisplayName("Amministratore")]
        public Amministratore Amministratore {
            get { return _amministratore; }
            set { SetPropertyValue<Amministratore>("Amministratore", ref _amministratore, value); }
        }

        private ContoCorrenteStudio _contoCorrente;
        [DisplayName("ContoCorrente")]
        public ContoCorrenteStudio ContoCorrente {
            get { return _contoCorrente; }
            set { SetPropertyValue<ContoCorrenteStudio>("ContoCorrente", ref _contoCorrente, value); }
        }
        /// <summary>
        /// This date is not nullable, so a record whose date was never set holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        private DateTime _dataVersamento;
        [DisplayName("DataVersamento")]
        public DateTime DataVersamento {
            get { return _dataVersamento; }
            set { SetPropertyValue("DataVersamento", ref _dataVersamento, value); }
        }
        private bool _periodoImpostaCoincide;
        [DisplayName("PeriodoImpostaCoincide")]
        public bool PeriodoImpostaCoincide {
            get { return _periodoImpostaCoincide; }
            set { SetPropertyValue("PeriodoImpostaCoincide", ref _periodoImpostaCoincide, value); }
        }

        private bool _invioConfermato;
        [DisplayName("InvioConfermato")]
        public bool InvioConfermato {
            get { return _invioConfermato; }
            set { SetPropertyValue("InvioConfermato", ref _invioConfermato, value); }
        }


        private bool _sospendiRegistrazioneSpesa;
        [DisplayName("SospendiRegistrazioneSpesa")]
        public bool SospendiRegistrazioneSpesa {
            get { return _sospendiRegistrazioneSpesa; }
            set { SetPropertyValue("SospendiRegistrazioneSpesa", ref _sospendiRegistrazioneSpesa, value); }
        }

        /// <summary>
        /// The four amounts are independent stored values. Nothing here recomputes ImportoTotale
        /// when ImportoInteressi, ImportoNormali or ImportoRavvedimenti change, so any agreement
        /// between them is left to the code that sets them.
        /// </summary>
        private decimal _importototale;
        [DisplayName("ImportoTotale")]
        public decimal ImportoTotale {
            get { return _importototale; }
            set { SetPropertyValue("ImportoTotale", ref _importototale, value); }
        }

        private decimal _importoInteressi;
        [DisplayName("ImportoInteressi")]
        public decimal ImportoInteressi {
            get { return _importoInteressi; }
            set { SetPropertyValue("ImportoInteressi", ref _importoInteressi, value); }
        }

        private decimal _importoNormali;
        [DisplayName("ImportoNormali")]
        public decimal ImportoNormali {
            get { return _importoNormali; }
            set { SetPropertyValue("ImportoNormali", ref _importoNormali, value); }
        }

        private decimal _importoRavvedimenti;
        [DisplayName("ImportoRavvedimenti")]
        public decimal ImportoRavvedimenti {
            get { return _importoRavvedimenti; }
            set { SetPropertyValue("ImportoRavvedimenti", ref _importoRavvedimenti, value); }
        }

        /// <summary>
        /// Passes the account's CodiceSia first and the studio's second to
        /// StringUtils.FirstNotNullNotEmpty. Both ContoCorrente and Studio are dereferenced before
        /// that call, so a null in either throws a NullReferenceException, even when the other one
        /// could supply a value.
        /// </summary>
        public string GetCodiceSiaPerInvio() {
            return StringUtils.FirstNotNullNotEmpty(ContoCorrente.CodiceSia, Studio.CodiceSia);
        }

        /// <summary>
        /// Aggregated ties the rows' lifetime to this record. DeleteOnRemove deletes a row from the
        /// database when it is removed from the collection, instead of only clearing its link back
        /// to this record.
        /// </summary>
        [Association("CHAModelloF24-CHARigaErarioF24"), Aggregated, DeleteOnRemove]
        public XPCollection<CHARigaErarioF24> RigheErario => GetCollection<CHARigaErarioF24>("RigheErario");
    }
}
