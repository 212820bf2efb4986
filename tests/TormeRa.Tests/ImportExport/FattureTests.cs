/*
 * Tests for the supplier-invoice readers. Each test writes sample input to a temp file with
 * Scrivi, runs one reader on it and compares the supplier and invoice fields with amounts worked
 * out by hand. The readers covered are FatturaPAUtils for ordinary and simplified XML,
 * EasyFattUtils, FatturaCsvUtils and DocumentiPostaliUtils. The tests also cover the cost split of
 * a deserialized MdReportSingle and DrarotorFtpDownloader, which fetches a file over SFTP from a
 * served folder.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using TormeRa.ImportExport.Import.Fatture.DocumentiPostali;
using TormeRa.ImportExport.Import.Fatture.Drarotor;
using TormeRa.ImportExport.Import.Fatture.EasyFatt;
using TormeRa.ImportExport.Import.Fatture.FatturaPA.v121;
using TormeRa.ImportExport.Import.Fatture.Multidialogo;

namespace TormeRa.Tests.ImportExport
{
    public class FattureTests
    {
        /// <summary>
        /// Writes the text to a new, uniquely named file in the temp folder and returns its path,
        /// because every reader here takes a file path.
        /// </summary>
        static string Scrivi(string testo, string estensione)
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + estensione);
            File.WriteAllText(file, testo);
            return file;
        }

        /// <summary>
        /// Ordinary invoice with a 200.00 line at 22% subject to withholding, a 10.00 line with
        /// Natura N1 and 40.00 withheld. The expected totals are: Imponibile 200, RimborsiSenzaIva
        /// 10, TotaleIva 44, Ritenute 40, gross 254 = 200 + 10 + 44, and net 214 = 254 − 40, which
        /// equals ImportoPagamento. Numero contains a '|', expected back as '/'.
        /// </summary>
        const string FatturaPA12 = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<p:FatturaElettronica versione=""FPR12"" xmlns:p=""http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2"">
  <FatturaElettronicaHeader>
    <CedentePrestatore>
      <DatiAnagrafici>
        <IdFiscaleIVA><IdPaese>IT</IdPaese><IdCodice>IT01234567890</IdCodice></IdFiscaleIVA>
        <Anagrafica><Nome>Luca</Nome><Cognome>Verdi</Cognome></Anagrafica>
        <RegimeFiscale>RF01</RegimeFiscale>
      </DatiAnagrafici>
      <Sede><Indirizzo>Via Po 3</Indirizzo><CAP>10100</CAP><Comune>Torino</Comune><Provincia>TO</Provincia><Nazione>IT</Nazione></Sede>
    </CedentePrestatore>
    <CessionarioCommittente>
      <DatiAnagrafici><CodiceFiscale>90000000001</CodiceFiscale><Anagrafica><Denominazione>Condominio Aurora</Denominazione></Anagrafica></DatiAnagrafici>
    </CessionarioCommittente>
  </FatturaElettronicaHeader>
  <FatturaElettronicaBody>
    <DatiGenerali>
      <DatiGeneraliDocumento>
        <TipoDocumento>TD01</TipoDocumento><Divisa>EUR</Divisa><Data>2024-03-15</Data><Numero>12|A</Numero>
        <DatiRitenuta><TipoRitenuta>RT01</TipoRitenuta><ImportoRitenuta>40.00</ImportoRitenuta><AliquotaRitenuta>20.00</AliquotaRitenuta></DatiRitenuta>
        <ImportoTotaleDocumento>254.00</ImportoTotaleDocumento>
      </DatiGeneraliDocumento>
    </DatiGenerali>
    <DatiBeniServizi>
      <DettaglioLinee><NumeroLinea>1</NumeroLinea><Descrizione>Riparazione pompa</Descrizione><PrezzoTotale>200.00</PrezzoTotale><AliquotaIVA>22.00</AliquotaIVA><Ritenuta>SI</Ritenuta></DettaglioLinee>
      <DettaglioLinee><NumeroLinea>2</NumeroLinea><Descrizione>Marca da bollo</Descrizione><PrezzoTotale>10.00</PrezzoTotale><AliquotaIVA>0.00</AliquotaIVA><Natura>N1</Natura></DettaglioLinee>
      <DatiRiepilogo><AliquotaIVA>22.00</AliquotaIVA><ImponibileImporto>200.00</ImponibileImporto><Imposta>44.00</Imposta></DatiRiepilogo>
      <DatiRiepilogo><AliquotaIVA>0.00</AliquotaIVA><Natura>N1</Natura><ImponibileImporto>10.00</ImponibileImporto><Imposta>0.00</Imposta></DatiRiepilogo>
    </DatiBeniServizi>
    <DatiPagamento>
      <CondizioniPagamento>TP02</CondizioniPagamento>
      <DettaglioPagamento><ModalitaPagamento>MP05</ModalitaPagamento><DataScadenzaPagamento>2024-04-15</DataScadenzaPagamento><ImportoPagamento>214.00</ImportoPagamento></DettaglioPagamento>
    </DatiPagamento>
  </FatturaElettronicaBody>
</p:FatturaElettronica>";

        /// <summary>
        /// Simplified document of type TD08 with one 50.00 item and no payment section; the reader
        /// is expected to turn the amount negative, add /Nc to the number and use the document date
        /// as due date.
        /// </summary>
        const string FatturaSemplificata = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<p:FatturaElettronicaSemplificata versione=""FSM10"" xmlns:p=""http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.0"">
  <FatturaElettronicaHeader>
    <CedentePrestatore>
      <IdFiscaleIVA><IdPaese>IT</IdPaese><IdCodice>09876543210</IdCodice></IdFiscaleIVA>
      <Denominazione>Ferramenta Bianchi</Denominazione>
      <Sede><Indirizzo>Via Roma 1</Indirizzo><CAP>20100</CAP><Comune>Milano</Comune><Provincia>MI</Provincia><Nazione>IT</Nazione></Sede>
      <RegimeFiscale>RF01</RegimeFiscale>
    </CedentePrestatore>
    <CessionarioCommittente>
      <IdentificativiFiscali><CodiceFiscale>90000000001</CodiceFiscale></IdentificativiFiscali>
      <AltriDatiIdentificativi><Denominazione>Condominio Aurora</Denominazione></AltriDatiIdentificativi>
    </CessionarioCommittente>
  </FatturaElettronicaHeader>
  <FatturaElettronicaBody>
    <DatiGenerali><DatiGeneraliDocumento><TipoDocumento>TD08</TipoDocumento><Divisa>EUR</Divisa><Data>2024-05-02</Data><Numero>7</Numero></DatiGeneraliDocumento></DatiGenerali>
    <DatiBeniServizi><Descrizione>Reso lampadine</Descrizione><Importo>50.00</Importo><DatiIVA><Aliquota>22.00</Aliquota></DatiIVA></DatiBeniServizi>
  </FatturaElettronicaBody>
</p:FatturaElettronicaSemplificata>";

        /// <summary>
        /// One document with no withholding: Numbering is expected as Serie and Number as Numero,
        /// and the net equals Total, 366 = 300 + 66.
        /// </summary>
        const string EasyFatt = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<EasyfattDocuments AppVersion=""2"">
  <Company><Name>Giardini Neri</Name><Address>Via Verdi 5</Address><Postcode>00100</Postcode><City>Roma</City><Province>RM</Province><Country>Italia</Country><FiscalCode>NRIGNN70A01H501X</FiscalCode><VatCode>01122334455</VatCode></Company>
  <Documents>
    <Document>
      <DocumentType>I</DocumentType><Date>2024-06-30</Date><Number>21</Number><Numbering>/G</Numbering>
      <CustomerName>Condominio Aurora</CustomerName><CustomerFiscalCode>90000000001</CustomerFiscalCode>
      <CostAmount>0</CostAmount><CostVatCode Perc=""22"">22</CostVatCode>
      <TotalWithoutTax>300</TotalWithoutTax><VatAmount>66</VatAmount><WithholdingTaxAmount>0</WithholdingTaxAmount><Total>366</Total>
      <PricesIncludeVat>false</PricesIncludeVat>
      <Rows>
        <Row><Description>Potatura</Description><VatCode Perc=""22"">22</VatCode><Total>300</Total><WithholdingTax>false</WithholdingTax></Row>
      </Rows>
    </Document>
  </Documents>
</EasyfattDocuments>";

        [Fact]
        public void IE8_LettoriFattureFornitori()
        {
            // The supplier name is built from Nome and Cognome; the expected PartitaIva lacks the
            // IT that starts IdCodice.
            var pa = FatturaPAUtils.ReadXml(Scrivi(FatturaPA12, ".xml"));
            Assert.Equal(("Luca Verdi", "01234567890", "Torino"), (pa.Fornitore.Denominazione, pa.Fornitore.PartitaIva, pa.Fornitore.Comune));
            var f = Assert.Single(pa.Fatture);
            // VersioneFattura is expected as 1.2 for an FPR12 document; the customer name and
            // fiscal code come from CessionarioCommittente.
            Assert.Equal(("1.2", "12/A", "Condominio Aurora", "90000000001"), (f.VersioneFattura, f.Numero, f.Denominazione, f.CodiceFiscale));
            Assert.Equal((200m, 10m, 44m, 40m, 254m, 214m), (f.Imponibile, f.RimborsiSenzaIva, f.TotaleIva, f.Ritenute, f.TotaleImportoLordo, f.NettoAPagare));
            // The due date is taken from DataScadenzaPagamento.
            Assert.Equal(new DateTime(2024, 4, 15), f.Scadenza);

            // Simplified credit note: amounts turn negative and the number gets "/Nc".
            var nc = FatturaPAUtils.ReadXml(Scrivi(FatturaSemplificata, ".xml"));
            Assert.Equal("Ferramenta Bianchi", nc.Fornitore.Denominazione);
            var n = Assert.Single(nc.Fatture);
            // With no DatiPagamento, Scadenza is expected to have a value equal to the document
            // date.
            Assert.Equal(("1.0", "7/Nc", new DateTime(2024, 5, 2)), (n.VersioneFattura, n.Numero, n.Scadenza.Value));
            Assert.Equal(-50m, n.Imponibile);
            // customer with a VAT number and no fiscal code: the VAT number takes its place
            var senzaCf = FatturaPAUtils.ReadXml(Scrivi(FatturaSemplificata.Replace("<CodiceFiscale>90000000001</CodiceFiscale>",
                "<IdFiscaleIVA><IdPaese>IT</IdPaese><IdCodice>01234567891</IdCodice></IdFiscaleIVA>"), ".xml"));
            Assert.Equal("01234567891", Assert.Single(senzaCf.Fatture).CodiceFiscale);

            // Supplier name comes from Company Name and PartitaIva from Company VatCode.
            var ef = EasyFattUtils.ReadXml(Scrivi(EasyFatt, ".xml"));
            Assert.Equal(("Giardini Neri", "01122334455"), (ef.Fornitore.Denominazione, ef.Fornitore.PartitaIva));
            var e = Assert.Single(ef.Fatture);
            Assert.Equal(("21", "/G", 300m, 66m, 366m), (e.Numero, e.Serie, e.Imponibile, e.TotaleIva, e.NettoAPagare));

            // A header plus two rows with the same supplier VAT number, so ReadCsv must yield one
            // supplier with two invoices. Expected nets: 127,50 − 20,00 = 107,50 and 61,00 − 0 =
            // 61,00, so comma decimals are parsed. The first row has 1 in its fourteenth field and
            // the second has 0; only the first is checked for AddebitoAutomatico.
            var csv = FatturaCsvUtils.ReadCsv(Scrivi("CodiceAgente;Agente;...\n" +
                "AG1;Agente;AM1;Amministratore;T;RSSMRA70A01F205X;01234567890;90000000001;Condominio Aurora;15/03/2024;12;A;15/04/2024;1;100,00;0;0;0;0;0;0;5,50;20,00;22,00;127,50;Pulizie;;f1.pdf\n" +
                "AG1;Agente;AM1;Amministratore;T;RSSMRA70A01F205X;01234567890;90000000002;Condominio Borea;16/03/2024;13;A;16/04/2024;0;50,00;0;0;0;0;0;0;0;0;11,00;61,00;Pulizie;;f2.pdf\n", ".csv"));
            var fornitore = Assert.Single(csv);
            Assert.Equal("01234567890", fornitore.Fornitore.PartitaIva);
            Assert.Equal(new[] { 107.5m, 61m }, fornitore.Fatture.Select(x => x.NettoAPagare));
            Assert.True(fornitore.Fatture[0].AddebitoAutomatico);
        }

        [Fact]
        public void IE8_DocumentiPostaliEMultidialogo()
        {
            // These ids are embedded in the Reference and libero1 strings and must come back
            // unchanged in the parsed split.
            Guid rossi = Guid.NewGuid(), bianchi = Guid.NewGuid(), invio = Guid.NewGuid();
            // Postal document: printing (taxable), stamps (no VAT, no withholding rate) and a handling fee; one shipment
            // list with two recipients, the second referenced through libero1 and with its own comment.
            var dp = DocumentiPostaliUtils.ReadXml(Scrivi($@"<?xml version=""1.0"" encoding=""UTF-8""?>
<EasyfattDocuments>
  <Company><Name>Poste Rapide</Name><VatCode>05566778899</VatCode></Company>
  <Documents><Document>
    <CustomerName>Condominio Aurora</CustomerName><Date>2024-05-10</Date><Number>55</Number><Numbering>/P</Numbering>
    <DocumentPaymenttype>payed</DocumentPaymenttype><DocumentPaymentDate>2024-05-12</DocumentPaymentDate>
    <TotalWithoutTax>31.5</TotalWithoutTax><VatAmount>2.2</VatAmount><WithholdingTaxAmount>0</WithholdingTaxAmount><WithholdingTaxPerc>0</WithholdingTaxPerc>
    <Rows>
      <Row><Description>Stampa</Description><WithholdingTax>true</WithholdingTax><VatCode Perc=""22"">22</VatCode><Total>10</Total></Row>
      <Row><Description>Francobolli</Description><WithholdingTax>true</WithholdingTax><VatCode Perc=""0"">N1</VatCode><Total>20</Total></Row>
      <Row><Description>Diritti</Description><WithholdingTax>false</WithholdingTax><VatCode Perc=""0"">N1</VatCode><Total>1.5</Total></Row>
    </Rows>
    <ShipmentLists><ShipmentList><Number>12</Number><Date>2024-05-09</Date><Comment>Convocazione</Comment><Subjects>
      <Subject><OccupantName>Rossi Mario</OccupantName><Amount>15.75</Amount><Reference>SOGGETTO={rossi};INVIO={invio}</Reference></Subject>
      <Subject><OccupantName>Bianchi Anna</OccupantName><Amount>15.75</Amount><libero1>SOGGETTO={bianchi};INVIO={invio}</libero1><LineComment>Sollecito</LineComment></Subject>
    </Subjects></ShipmentList></ShipmentLists>
  </Document></Documents>
</EasyfattDocuments>", ".xml"));
            Assert.Equal(("Poste Rapide", "05566778899"), (dp.Fornitore.Denominazione, dp.Fornitore.PartitaIva));
            var f = Assert.Single(dp.Fatture);
            // Stampa, 10 at 22%, is taxable. Francobolli, 20 with N1 and WithholdingTax true, goes
            // to RimborsiSenzaIva. Diritti, 1.5 with N1 and WithholdingTax false, goes to
            // SpeseSenzaIva. The net is TotalWithoutTax plus VatAmount, 31.5 + 2.2, and the payed
            // document is expected as AddebitoAutomatico.
            Assert.Equal((10m, 20m, 1.5m, 31.5m + 2.2m, true), (f.Imponibile, f.RimborsiSenzaIva, f.SpeseSenzaIva, f.NettoAPagare, f.AddebitoAutomatico));
            // ShipmentList Number 12 becomes the only distinta number.
            Assert.Equal(new[] { 12 }, f.NumeriDistinte);
            // Rossi's id comes from Reference and takes the list Comment; Bianchi's comes from
            // libero1, and its LineComment replaces the list comment.
            Assert.Equal(new[] { (rossi, "Convocazione"), (bianchi, "Sollecito") }, f.SuddivisioneImporti.Select(x => (x.IdSoggetto, x.NoteDistinta)));
            // Both subjects carry the same INVIO id, which must appear only once.
            Assert.Equal(new[] { invio }, f.IdInvii);
            // Descrizione joins the notes of the split, in order, with a comma and a space.
            Assert.Equal("Convocazione, Sollecito", f.Descrizione);

            // Multidialogo report: each recipient's cost is the sum of its items cut (not rounded) to cents; prices with
            // a VAT rate are taxable, the others (a rate that is not a whole number included) go to expenses without VAT.
            var md = JsonConvert.DeserializeObject<MdReportSingle>($@"{{ ""status"": ""OK"", ""report"": {{
                ""sendcode"": ""MD-77"", ""delivery_iso"": ""2024-05-10T09:00:00"", ""memo"": ""Convocazione"",
                ""print_price"": ""1,20"", ""print_price_iva"": ""22%"", ""inserts_price"": ""0.50"", ""inserts_price_iva"": ""22%"",
                ""postage_price_pt"": ""2.50"", ""postage_price_pt_iva"": ""0%"", ""extra_price"": ""1"", ""extra_price_iva"": ""22,5"",
                ""dest"": [
                  {{ ""denominazione"": ""Rossi Mario"", ""costo"": {{ ""stampa"": ""0,60"", ""affrancatura"": ""1.25"", ""inserti"": ""x"" }}, ""custom"": [ {{ ""nome"": ""RIFERIMENTO"", ""valore"": ""{rossi}"" }} ] }},
                  {{ ""denominazione"": ""Bianchi Anna"", ""costo"": {{ ""stampa"": ""0.339"", ""affrancatura"": ""1.257"" }} }}
                ] }} }}").report;
            var quote = md.GetSuddivisioneImporti();
            // Rossi: 0,60 + 1.25 = 1.85, the comma decimal read and the unparsable inserti adding
            // nothing. Bianchi: 0.339 + 1.257 = 1.596, cut to 1.59 where rounding would give 1.60.
            // Rossi's id comes from the RIFERIMENTO custom entry; Bianchi has none and gets
            // Guid.Empty.
            Assert.Equal(new[] { ("Rossi Mario", 1.85m, rossi), ("Bianchi Anna", 1.59m, Guid.Empty) }, quote.Select(x => (x.Denominazione, x.Importo, x.IdSoggetto)));
            // Every share carries sendcode as RifDistinta and memo as NoteDistinta.
            Assert.All(quote, x => Assert.Equal(("MD-77", "Convocazione"), (x.RifDistinta, x.NoteDistinta)));
            // Imponibile is 1,20 + 0.50 = 1.70 from the two 22% prices; SpeseSenzaIva is 2.50 at
            // 0% plus extra 1 at 22,5, which gives 3.50.
            Assert.Equal((1.70m, 3.50m), (md.GetImponibile(md), md.GetSpeseSenzaIva(md)));
        }

        [Fact]
        public void IE8_DrarotorScaricaDaSftp()
        {
            // tests/servers.sh serves $TORMERA_SERVERS/sftp over SFTP on 127.0.0.1:2222 (App.config: DrarotorFtp*).
            var cartella = Path.Combine(Environment.GetEnvironmentVariable("TORMERA_SERVERS") ?? "/tmp/tormera-servers", "sftp");
            var nome = "fattura-" + Guid.NewGuid().ToString("N") + ".pdf";
            // Random bytes make sure the comparison cannot match content left by another run.
            var contenuto = Guid.NewGuid().ToByteArray();
            File.WriteAllBytes(Path.Combine(cartella, nome), contenuto);

            // The file is written straight into the served folder, so GetDocument fetches it by
            // bare name and must return identical bytes.
            Assert.Equal(contenuto, DrarotorFtpDownloader.GetDocument(nome));
            // A name absent from the folder is expected to return null rather than throw.
            Assert.Null(DrarotorFtpDownloader.GetDocument("mancante-" + nome));
        }
    }
}
