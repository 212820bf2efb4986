/*
 * Flattens an incasso distinta and its versamenti into plain objects for a report. The header
 * copies the condominio, the destination funds, the date and a "Numero/Anno" label, plus bank
 * details when the destination fund has a conto corrente. It then builds one row object per
 * versamento, and each row splits the payment into the part in the distinta and the remainder left
 * to cassa.
 */
using System;
using System.Collections.Generic;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Movimenti;
using MoreLinq;

namespace TormeRa.Reporting.Stampe.GestioneIncassi
{
    public class DistintaGestioneIncassiDS
    {
        public DistintaGestioneIncassiDS(Model.Movimenti.DistintaGestioneIncassi item)
        {
            Condominio = item.Condominio;
            // FondoDestinazione is read without a null check, so it must be set; a null
            // FondoDestinazioneCassa just leaves FondoAccreditoCassa null.
            FondoAccredito = item.FondoDestinazione.Descrizione;
            FondoAccreditoCassa = item.FondoDestinazioneCassa?.Descrizione;
            Data = item.Data;
            // For example, Numero 7 and Anno 24 give "7/24".
            NumeroDistinta = $"{item.Numero}/{item.Anno}";

            DescrizioneMovimeno = item.DescrizioneMovimento;
            // Without a conto corrente, IsContoCorrente stays false and Istituto, Filiale and Iban
            // stay null.
            if (item.FondoDestinazione.ContoCorrente != null)
            {
                IsContoCorrente = true;
                Istituto = ((ContoCorrente)item.FondoDestinazione.ContoCorrente).Istituto;
                Filiale = ((ContoCorrente)item.FondoDestinazione.ContoCorrente).Filiale;
                Iban = ((ContoCorrente)item.FondoDestinazione.ContoCorrente).Iban;
            }

            Righe = new List<RigaDistintaGestioneIncassiDS>();
            // MoreLinq ForEach adds the rows in the order of item.Versamenti.
            item.Versamenti.ForEach(x => { Righe.Add(new RigaDistintaGestioneIncassiDS(x)); });
        }

        public List<RigaDistintaGestioneIncassiDS> Righe { get; set; }
        public bool IsContoCorrente { get; set; }
        public Condominio Condominio { get; set; }
        public DateTime Data { get; set; }
        public string NumeroDistinta { get; set; }
        public string DescrizioneMovimeno { get; set; }
        public string FondoAccredito { get; set; }
        public string FondoAccreditoCassa { get; set; }
        public string Istituto { get; set; }
        public string Filiale { get; set; }
        public string Iban { get; set; }
    }

    public class RigaDistintaGestioneIncassiDS
    {
        public RigaDistintaGestioneIncassiDS(Versamento item)
        {
            Data = item.Data;
            // A missing soggetto (and likewise a missing fondo below) yields an empty string
            // rather than null.
            Soggetto = item.Soggetto != null ? item.Soggetto.Denominazione : "";
            InformazioniPagamento = item.InformazioniPagamento;
            // A null ImportoInDistinta falls back to the full amount, so ImportoACassa is zero;
            // ImportoComplessivo 100 with ImportoInDistinta 60 gives Importo 60 and ImportoACassa
            // 40.
            Importo = item.ImportoInDistinta ?? item.ImportoComplessivo;
            ImportoACassa = item.ImportoComplessivo - Importo;
            Fondo = item.Fondo != null ? item.Fondo.Descrizione : "";
        }

        public DateTime Data { get; set; }
        public string Soggetto { get; set; }
        public string InformazioniPagamento { get; set; }
        public decimal Importo { get; set; }
        public decimal ImportoACassa { get; set; }
        public string Fondo { get; set; }
    }
}
