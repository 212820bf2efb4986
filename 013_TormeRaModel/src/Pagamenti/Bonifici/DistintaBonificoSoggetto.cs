/*
 * Models one subject's share of a Bonifico as an XPO entity, linked to the Soggetto, the
 * ContoCorrenteSoggetto to be paid and the ProspettoDetrazione records in
 * ProspettiDetrazioneRimborsoCessione. PopolaCausale builds the Causale text from a list of
 * prospetti, reading a supplier name through the given UnitOfWork when a prospetto has no
 * DenominazioneCessionario. It then trims the text to the 450-character column size.
 * DistintaBonificoSoggettoValidator, bound by the Validator attribute, checks the finished row.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Fatture;
using TormeRa.Model.Spese;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Pagamenti.Bonifici
{
    [Validator(typeof(DistintaBonificoSoggettoValidator))]
    public class DistintaBonificoSoggetto : TrackedEntity<Guid>
    {
        private Bonifico _bonifico;
        private Soggetto _soggetto;
        private ContoCorrenteSoggetto _contoCorrente;
        private string _causale;
        private decimal _importoDistinta;

        private TipoEsito _tipoEsito;

        /// <summary>
        /// Overwrites any earlier Causale with the fixed prefix followed by one "name date" entry
        /// per prospetto, in list order. With an empty list Causale is just the prefix. The
        /// UnitOfWork is used only for the Spesa lookup.
        /// </summary>
        public void PopolaCausale(UnitOfWork uow, List<ProspettoDetrazione> prospetti)
        {
            Causale = "Rimborso cessione ";
            var i = 1;
            foreach (var prospetto in prospetti)
            {
                // A missing DataEsercizioOpzione is printed as DateTime.MaxValue, that is
                // 31/12/9999.
                var data = prospetto.DataEsercizioOpzione ?? DateTime.MaxValue;
                var beneficiario = prospetto.DenominazioneCessionario;
                if (string.IsNullOrWhiteSpace(beneficiario))
                {
                    beneficiario = "";
                    // Only Sconto entries fall back to the supplier of the linked invoice. Other
                    // entries with no assignee keep an empty name, so only their date is written.
                    if (prospetto.Sconto)
                    {
                        // CodiceRiferimento must hold GUID text here, because Guid.Parse throws on
                        // anything else.
                        var codiceRiferimento = Guid.Parse(prospetto.CodiceRiferimento);
                        var spesa = uow.GetObjectByKey<Spesa>(codiceRiferimento);
                        if (spesa != null && spesa is SpesaFattura spesaFattura && spesaFattura != null)
                        {
                            beneficiario = spesaFattura?.Fattura?.Fornitore?.Denominazione ?? "";
                        }
                    }
                }
                Causale += string.Format("{0} {1:dd/MM/yyyy}", beneficiario, data);
                // The separator goes only between entries, so two entries give "Rimborso cessione
                // A d1, B d2" with no trailing comma.
                if (i < prospetti.Count())
                {
                    Causale += ", ";
                }
                i++;
            }
            // This matches the Size(450) attribute on Causale, and it can cut the last entry in
            // the middle.
            if (Causale.Length > 450)
            {
                Causale = Causale.Substring(0, 450);
            }
        }

        public DistintaBonificoSoggetto()
        {
        }

        public DistintaBonificoSoggetto(Session session) : base(session)
        {
        }

        [Association("Bonifico-DistintaBonificoSoggetto")]
        [DisplayName("Bonifico")]
        public Bonifico Bonifico
        {
            get { return _bonifico; }
            set { SetPropertyValue(nameof(Bonifico), ref _bonifico, value); }
        }

        [Association("Soggetto-DistintaBonifico")]
        [DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
        }

        [Association("ContoCorrenteSoggetto-DistintaBonifico")]
        [DisplayName("ContoCorrente")]
        public ContoCorrenteSoggetto ContoCorrente
        {
            get { return _contoCorrente; }
            set { SetPropertyValue(nameof(ContoCorrente), ref _contoCorrente, value); }
        }

        [Size(450)]
        [DisplayName("Causale")]
        public string Causale
        {
            get { return _causale; }
            set { SetPropertyValue(nameof(Causale), ref _causale, value); }
        }

        [DisplayName("ImportoDistinta")]
        public decimal ImportoDistinta
        {
            get { return _importoDistinta; }
            set { SetPropertyValue(nameof(ImportoDistinta), ref _importoDistinta, value); }
        }

        [DisplayName("TipoEsito")]
        public TipoEsito TipoEsito
        {
            get { return _tipoEsito; }
            set { SetPropertyValue(nameof(TipoEsito), ref _tipoEsito, value); }
        }

        /// <summary>
        /// This has no setter: rows are added to or removed from the collection returned by
        /// GetCollection.
        /// </summary>
        [DoNotClone]
        [Association("DistintaBonificoSoggetto-ProspettoDetrazione")]
        public XPCollection<ProspettoDetrazione> ProspettiDetrazioneRimborsoCessione
        {
            get { return GetCollection<ProspettoDetrazione>(nameof(ProspettiDetrazioneRimborsoCessione)); }
        }
    }
}
