/*
 * Abstract base for the yearly 770 forms. It persists the fields shared across years: owning
 * condominium, generation date, reference year, sent and locked flags, and billing state. It also
 * declares the totals and update operations each year class must supply. Callers can work against
 * this type and IDocumentoEsportabile without knowing the year, and the export file name is built
 * from the shared fields.
 */
using System;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;


namespace TormeRa.Model.AgenziaEntrate.M770 {
    public abstract class Modello770Base : TrackedEntity<Guid>, IDocumentoEsportabile {
        /// <summary>
        /// Every year's form exports into the same fixed folder name.
        /// </summary>
        public string GetCartellaEsportazione() => "770";

        Condominio _condominioModello;
        /// <summary>
        /// Many forms can point to one condominium through this association, whose other end is
        /// declared on Condominio.
        /// </summary>
        [Association("Condominio-Modello770Base")]
        [DisplayName("CondominioModello")]
        public Condominio CondominioModello {
            get { return _condominioModello; }
            set { SetPropertyValue("CondominioModello", ref _condominioModello, value); }
        }

        DateTime _dataGenerazione;
        [System.ComponentModel.DisplayName("DataGenerazione")]
        public DateTime DataGenerazione {
            get { return _dataGenerazione; }
            set { SetPropertyValue("DataGenerazione", ref _dataGenerazione, value); }
        }

        int _annoRiferimento;
        [System.ComponentModel.DisplayName("AnnoRiferimento")]
        public int AnnoRiferimento {
            get { return _annoRiferimento; }
            set { SetPropertyValue("AnnoRiferimento", ref _annoRiferimento, value); }
        }

        bool _inviato;
        [DisplayName("Inviato")]
        public bool Inviato {
            get { return _inviato; }
            set { SetPropertyValue("Inviato", ref _inviato, value); }
        }

        bool _bloccato;
        [System.ComponentModel.DisplayName("Bloccato")]
        public bool Bloccato {
            get { return _bloccato; }
            set { SetPropertyValue("Bloccato", ref _bloccato, value); }
        }

        TipoFatturazione _statoFatturazione;
        [System.ComponentModel.DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione {
            get { return _statoFatturazione; }
            set { SetPropertyValue(nameof(StatoFatturazione), ref _statoFatturazione, value); }
        }

        string _numeroFattura;
        [System.ComponentModel.DisplayName("NumeroFattura")]
        public string NumeroFattura {
            get { return _numeroFattura; }
            set { SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value); }
        }

        public Modello770Base() : base() { }
        public Modello770Base(Session session) : base(session) { }

        /// <summary>
        /// Requires CondominioModello to be set. Denominazione "Condominio Aurora" with
        /// AnnoRiferimento 2024 gives "Condominio Aurora - 770-2024.pdf", which then passes through
        /// SafeRemoveFileNameInvalidChars before use as a file name.
        /// </summary>
        public string NomeFileConEstensione => string.Format("{0} - 770-{1}.pdf", CondominioModello.Denominazione, AnnoRiferimento).SafeRemoveFileNameInvalidChars();

        /// <summary>
        /// The date is exposed through a get and set method pair rather than a property. The 2025
        /// form backs the pair with its DataImpegno property.
        /// </summary>
        public abstract DateTime? GetDataImpegno();
        public abstract void SetDataImpegno(DateTime? data);

        /// <summary>
        /// The 2025 form returns zero here and derives the other totals from its RigheST rows on
        /// each read.
        /// </summary>
        public abstract decimal RitenuteInFattura { get; }

        public abstract decimal TotaleInteressi { get; }

        public abstract decimal TotaleVersato { get; }

        public abstract int NumeroFornitori { get; }


        public abstract int NumeroRigheST { get; }

        /// <summary>
        /// In the 2025 form this reads a value stored by AggiornaSX, so it is current only after
        /// that method has run.
        /// </summary>
        public abstract decimal CreditiDaUtilizzare { get; }
        public abstract decimal VersamentiInEccesso { get; }
        public abstract decimal RitenuteOperate { get; }

        /// <summary>
        /// Aggiorna i dati del firmatario del modello finale
        /// </summary>
        public abstract void AggiornaDatiFirmatario(DatiFirmatario nuovidatiFirmatario);

        /// <summary>
        /// Aggiorna i dati dell'intermediario del modello finale
        /// </summary>
        public abstract void AggiornaDatiIntermediario(DatiIntermediario nuoviDatiIntermediario);
        /// <summary>
        /// In the 2025 form this recomputes the SX summary from the rows and stores the credit
        /// later read by CreditiDaUtilizzare.
        /// </summary>
        public abstract void AggiornaSX();
        public abstract void SetCodiceAttivita(string codiceAttivitaAteco);
    }
}
