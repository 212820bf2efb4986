using System.IO;
using System.Linq;
using TormeRa.ImportExport.Import.Fatture.Drarotor;
using TormeRa.ImportExport.Import.Fatture.EasyFatt;
using TormeRa.ImportExport.Import.Fatture.FatturaPA.v121;

namespace TormeRa.Tests.ImportExport
{
    public class FattureTests
    {
        static string Scrivi(string testo, string estensione)
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + estensione);
            File.WriteAllText(file, testo);
            return file;
        }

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
            var pa = FatturaPAUtils.ReadXml(Scrivi(FatturaPA12, ".xml"));
            Assert.Equal(("Luca Verdi", "01234567890", "Torino"), (pa.Fornitore.Denominazione, pa.Fornitore.PartitaIva, pa.Fornitore.Comune));
            var f = Assert.Single(pa.Fatture);
            Assert.Equal(("1.2", "12/A", "Condominio Aurora", "90000000001"), (f.VersioneFattura, f.Numero, f.Denominazione, f.CodiceFiscale));
            Assert.Equal((200m, 10m, 44m, 40m, 254m, 214m), (f.Imponibile, f.RimborsiSenzaIva, f.TotaleIva, f.Ritenute, f.TotaleImportoLordo, f.NettoAPagare));
            Assert.Equal(new DateTime(2024, 4, 15), f.Scadenza);

            // Simplified credit note: amounts turn negative and the number gets "/Nc".
            var nc = FatturaPAUtils.ReadXml(Scrivi(FatturaSemplificata, ".xml"));
            Assert.Equal("Ferramenta Bianchi", nc.Fornitore.Denominazione);
            var n = Assert.Single(nc.Fatture);
            Assert.Equal(("1.0", "7/Nc", new DateTime(2024, 5, 2)), (n.VersioneFattura, n.Numero, n.Scadenza.Value));
            Assert.Equal(-50m, n.Imponibile);

            var ef = EasyFattUtils.ReadXml(Scrivi(EasyFatt, ".xml"));
            Assert.Equal(("Giardini Neri", "01122334455"), (ef.Fornitore.Denominazione, ef.Fornitore.PartitaIva));
            var e = Assert.Single(ef.Fatture);
            Assert.Equal(("21", "/G", 300m, 66m, 366m), (e.Numero, e.Serie, e.Imponibile, e.TotaleIva, e.NettoAPagare));

            var csv = FatturaCsvUtils.ReadCsv(Scrivi("CodiceAgente;Agente;...\n" +
                "AG1;Agente;AM1;Amministratore;T;RSSMRA70A01F205X;01234567890;90000000001;Condominio Aurora;15/03/2024;12;A;15/04/2024;1;100,00;0;0;0;0;0;0;5,50;20,00;22,00;127,50;Pulizie;;f1.pdf\n" +
                "AG1;Agente;AM1;Amministratore;T;RSSMRA70A01F205X;01234567890;90000000002;Condominio Borea;16/03/2024;13;A;16/04/2024;0;50,00;0;0;0;0;0;0;0;0;11,00;61,00;Pulizie;;f2.pdf\n", ".csv"));
            var fornitore = Assert.Single(csv);
            Assert.Equal("01234567890", fornitore.Fornitore.PartitaIva);
            Assert.Equal(new[] { 107.5m, 61m }, fornitore.Fatture.Select(x => x.NettoAPagare));
            Assert.True(fornitore.Fatture[0].AddebitoAutomatico);
        }
    }
}
