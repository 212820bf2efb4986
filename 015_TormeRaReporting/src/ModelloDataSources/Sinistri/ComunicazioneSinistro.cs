/*
 * Gathers what a claim communication needs into one flat object for a merge template: studio,
 * condominium, recipient, insurance policy, experts, identifiers, texts, dates, amounts and the
 * list of involved subjects. The model constructor copies these from a Sinistro and a separately
 * supplied recipient, wrapping each nested model in its report data-source type. The index
 * constructor builds the same shape from TestData values and fixed numbers. Status and type become
 * text through GetDescrizione, so templates receive descriptions rather than enum values.
 * FillMergeFields mirrors the properties as a tree under parent, with complex nodes for nested
 * objects and a collection node for SoggettiCoinvolti.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Reporting.ModelloDataSources.Polizze;

namespace TormeRa.Reporting.ModelloDataSources.Sinistri
{
    // ReSharper disable InconsistentNaming
    public class ComunicazioneSinistro : BaseModelloDataSource, IModelloDataSource
    {

        /// <summary>
        /// Protocollo takes the current year and all three dates take today, so every date field
        /// has a value; SoggettiCoinvolti gets five entries from GetTestData.
        /// </summary>
        public ComunicazioneSinistro(int i)
        {
            Studio = new StudioAmministratori(i);
            Condominio = new Condominio(i);
            Soggetto = new DestinatarioComunicazione(i);
            Polizza = new PolizzaAssicurativa(i);
            Periti = new PeritiSinistro(i);
            
            Numero = 101;
            Protocollo = DateTime.Today.Year;
            CodiceInternoSinistro = TestData("Cod Sinistro",i);
            NumeroSinistroCompagnia = TestData("Nr Sinistro Compagnia", i);
            NumeroSinistroPerito = TestData("Nr Sinistro Perito", i);
            NumeroSinistroPeritoParte = TestData("Nr Sinistro Perito Parte", i);
            ReferenteInterno = TestData("Referente Interno", i);
            Descrizione = TestData("DEscrizione", i);
            DescrizioneSinistro = TestData("Descrizione Sinistro", i);
            Note = TestData("Note", i);
            DataSinistro = DateTime.Today;
            DataLiquidazione = DateTime.Today;
            DataChiusuraSinistro = DateTime.Today;
            ImportoPeriziato = 1000;
            ImportoLiquidato = 1000;
            Stato = StatoSinistro.Aperto.GetDescrizione();
            Tipo = TipoSinistro.Condominiale.GetDescrizione();
            SoggettiCoinvolti = GetTestData<SoggettoSinistro>(5);
        }

        /// <summary>
        /// The recipient is passed in separately from the claim, so the same Sinistro can be turned
        /// into one communication per recipient by calling this constructor once for each.
        /// </summary>
        public ComunicazioneSinistro(Sinistro item,IDestinatarioComunicazione destinatario)
        {
            // Studio is reached through the claim's condominium, so item.Condominio must be set,
            // or this line throws NullReferenceException.
            Studio = new StudioAmministratori(item.Condominio.Studio);
            Condominio = new Condominio(item.Condominio);
            // A claim without a policy leaves Polizza null instead of holding an empty object.
            if (item.PolizzaAssicurativa != null)
            {
                Polizza = new PolizzaAssicurativa(item.PolizzaAssicurativa);
            }

            // PeritiSinistro receives the whole claim rather than a single expert.
            Periti = new PeritiSinistro(item);

            Soggetto = new DestinatarioComunicazione(destinatario);
            Numero = item.Numero;
            Protocollo = item.Protocollo;

            CodiceInternoSinistro = item.CodiceInternoSinistro;
            NumeroSinistroCompagnia = item.NumeroSinistroCompagnia;
            NumeroSinistroPerito = item.NumeroSinistroPerito;
            NumeroSinistroPeritoParte = item.NumeroSinistroPeritoParte;
            ReferenteInterno = item.ReferenteInterno;
            Descrizione = item.Descrizione;
            DescrizioneSinistro = item.DescrizioneSinistro;
            Note = item.Note;
            DataSinistro = item.DataSinistro;
            DataLiquidazione = item.DataLiquidazione;
            DataChiusuraSinistro = item.DataChiusuraSinistro;
            ImportoPeriziato = item.ImportoPeriziato;
            ImportoLiquidato = item.ImportoLiquidato;
            // Both enums are stored as their descriptions, so Stato and Tipo are plain strings
            // from here on.
            Stato = item.StatoSinistro.GetDescrizione();
            Tipo = item.TipoSinistro.GetDescrizione();
            // Each involved subject is wrapped in its own SoggettoSinistro, and the list keeps the
            // order of item.SoggettiSinistro.
            SoggettiCoinvolti = item.SoggettiSinistro.Select(x => new SoggettoSinistro(x)).ToList();
        }

        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto",  MergeFieldType.Complex));
            
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio",  MergeFieldType.Complex));
            PolizzaAssicurativa.FillMergeFields(new MergeFieldDefinition(parent, "Polizza", "Polizza",  MergeFieldType.Complex));
            PeritiSinistro.FillMergeFields(new MergeFieldDefinition(parent, "Periti", "Periti",  MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "Numero", "Numero");
            new MergeFieldDefinition(parent, "Protocollo", "Protocollo");
            new MergeFieldDefinition(parent, "CodiceInternoSinistro", "CodiceInternoSinistro");
            new MergeFieldDefinition(parent, "NumeroSinistroCompagnia", "Nr. Sinistro Compagnia");
            new MergeFieldDefinition(parent, "NumeroSinistroPerito", "Nr. Sinistro Perito");
            new MergeFieldDefinition(parent, "NumeroSinistroPeritoParte", "Nr. Sinistro Perito di Parte");
            new MergeFieldDefinition(parent, "ReferenteInterno", "Referente Interno");
            new MergeFieldDefinition(parent, "Descrizione", "Descrizione");
            new MergeFieldDefinition(parent, "DescrizioneSinistro", "Descrizione Sinistro");
            new MergeFieldDefinition(parent, "Note", "Note");
            // Date properties go through CreateDateMergeField instead of a plain definition;
            // DataLiquidazione and DataChiusuraSinistro are nullable and may have no value.
            CreateDateMergeField(parent, "DataSinistro", "Data Sinistro");
            CreateDateMergeField(parent, "DataLiquidazione", "Data Liquidazione");
            CreateDateMergeField(parent, "DataChiusuraSinistro", "Data Chiusura Sinistro");

            // Both amounts share one euro format with digit grouping and always two decimals, so
            // 1234.5 is shown grouped and ending in 50 cents; the separator characters depend on
            // the culture used when formatting.
            var dp = new MergeFieldDefinition(parent, "ImportoPeriziato", "Importo Periziato")
            {
                FormatExpression = "€ #,##0.00"
            };

            var dl = new MergeFieldDefinition(parent, "ImportoLiquidato", "Importo Liquidato")
            {
                FormatExpression = "€ #,##0.00"
            };

            new MergeFieldDefinition(parent, "Stato", "Stato");
            new MergeFieldDefinition(parent, "Tipo", "Tipo");

            // SoggettiCoinvolti is registered as a collection node, whose child fields come from
            // SoggettoSinistro.
            SoggettoSinistro.FillMergeFields(new MergeFieldDefinition(parent, "SoggettiCoinvolti", "Soggetti Coinvolti",  MergeFieldType.Collection));
        }

        public StudioAmministratori Studio { get; set; }
        public Condominio Condominio { get; set; }
        public DestinatarioComunicazione Soggetto { get; set; }
        public PolizzaAssicurativa Polizza { get; set; }
        public PeritiSinistro Periti { get; set; }

        public int Numero { get; set; }
        public int Protocollo { get; set; }

        public string CodiceInternoSinistro { get; set; }
        public string NumeroSinistroCompagnia { get; set; }
        public string NumeroSinistroPerito { get; set; }
        public string NumeroSinistroPeritoParte { get; set; }
        public string ReferenteInterno { get; set; }
        public string Descrizione { get; set; }
        public string DescrizioneSinistro { get; set; }
        public string Note { get; set; }

        public DateTime DataSinistro { get; set; }
        public DateTime? DataLiquidazione { get; set; }
        public DateTime? DataChiusuraSinistro { get; set; }

        public decimal ImportoPeriziato { get; set; }
        public decimal ImportoLiquidato { get; set; }
        public string Stato { get; set; }
        public string Tipo { get; set; }
        
        public List<SoggettoSinistro> SoggettiCoinvolti { get; set; }
    }
}
