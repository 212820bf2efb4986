/*
 * Imports a small Danea handover file with DaneaImport, answering its dialogs through
 * Dialoghi.Rispondi, and then reads back what was created. The file holds two registry entries
 * (one a supplier), one condominium with two management periods, and units, a thousandths table
 * and a balance only in the second period. The assertions show that only that period is imported,
 * linked to the office from Ambiente. They also show that comma-decimal amounts are parsed and
 * that the balance sign is flipped.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using TormeRa.Forms;
using TormeRa.ImportExport;
using TormeRa.ImportExport.Import.Danea.DaneaXML;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;

namespace TormeRa.Tests.ImportExport
{
    [Collection("XpoDefault")]
    public class DaneaXmlTests
    {
        /// <summary>
        /// The dates are day counts, converted by ImportUtils.GetDataGiorni. The amounts use a
        /// comma decimal separator with dot thousands, so "1.000,00" is read as 1000.
        /// </summary>
        const string Passaggio = @"<Root><DomuStudio Versione=""1"">
  <T_Anagrafica ID=""A1"" DESCR=""Rossi Mario"" CODFISC=""RSSMRA70A01F205X"" EMAIL=""mario@example.it"" FORNITORE=""0"" />
  <T_Anagrafica ID=""F1"" DESCR=""Idraulica Verdi"" PIVA=""01234567890"" CODFISC=""01234567890"" FORNITORE=""1"" />
  <TUnita_Tipi ID=""1"" TIPO=""Appartamento"" />
  <T_Condomini_Generale ID=""5"" INTESTAZIONE=""Condominio Aurora"" INDIRIZZO=""Via Roma 10"" CAP=""20100"" CITTA=""Milano"" PROV=""MI"" CODFISC=""90000000001"">
    <T_Condomini ID=""10"" DATAAPERTURA=""44927"" DATACHIUSURA=""45291"" DESCRIZIONE=""Ordinaria 2023"" />
    <T_Condomini ID=""11"" DATAAPERTURA=""45292"" DATACHIUSURA=""45657"" DESCRIZIONE=""Ordinaria 2024"">
      <T_Palazzine ID=""1"" CODICE=""A"" DESCR=""Palazzina A"">
        <T_Unita_Gruppi ID=""2"" CODICE=""A"" DESCR=""Scala A"">
          <T_Unita ID=""3"" TIPOID=""1"" SUBALTERNO=""1"" PIANO=""1"" DATI_CATASTALI=""Appartamento 1"">
            <T_Unita_Proprieta ID=""4"" UNITAID=""3"" ANAGRID=""A1"" DAL=""0"" />
          </T_Unita>
        </T_Unita_Gruppi>
      </T_Palazzine>
      <T_Tabelle ID=""7"" DESCR=""Generale"" SORTID=""1"" PER_PERSONA_ON=""0""><T_Tabelle_Coeff UNITAID=""3"" ANAGRID=""A1"" COEFFICIENTE=""1.000,00"" /></T_Tabelle>
      <T_Saldi_UnitaAnagr UNITAID=""3"" ANAGRID=""A1"" IMPORTO=""150,00"" />
    </T_Condomini>
  </T_Condomini_Generale>
</DomuStudio></Root>";

        [Fact]
        public void IE4_PassaggioDiConsegneDanea()
        {
            using (var amb = new Ambiente())
            {
                var file = amb.File("danea.xml");
                File.WriteAllText(file, Passaggio);
                var log = new ExecutionLogDialog("Importazione");
                // A new condominium (No to "existing"), the preselected (last) management period.
                var visti = Dialoghi.Rispondi(() =>
                {
                    using (var uow = new UnitOfWork())
                        new DaneaImport(log).Execute(file, amb.Studio(uow), TipoImportazioneDanea.Tutto);
                }, f => f.GetType().Name.StartsWith("MessageBox") ? DialogResult.No : DialogResult.OK);

                // The import signals success with this line in its log.
                Assert.Contains("OPERAZIONE COMPLETATA!!!", log.Righe);
                using (var uow = new UnitOfWork())
                {
                    var c = uow.Query<Condominio>().Single();
                    Assert.Equal(("Condominio Aurora", "Milano", amb.IdStudio), (c.Denominazione, c.Indirizzo.Comune, c.Studio.Id));
                    Assert.Equal(("A", "Scala A", "Palazzina A"), (c.Corpi.Single().Codice, c.Corpi.Single().Descrizione, c.Corpi.Single().Gruppo));
                    var g = c.Gestioni.Single();
                    // The expected dates come from the same conversion the import uses, so the
                    // test does not depend on how day counts map to calendar dates.
                    Assert.Equal(("Ordinaria 2024", ImportUtils.GetDataGiorni(45292), ImportUtils.GetDataGiorni(45657)), (g.Descrizione, g.Inizio, g.Fine));
                    var i = g.Intestatari.Single();
                    Assert.Equal(("Rossi Mario", "Appartamento 1"), (i.Soggetto.Denominazione, i.UnitaImmobiliare.Descrizione));
                    Assert.Contains(i.Soggetto.Contatti, x => x.Riferimento == "mario@example.it");
                    // The 150,00 balance of the XML is stored as −150.
                    Assert.Equal(-150m, i.SaldiGestioniPrecedenti.Single().Importo);
                    Assert.Equal(1000m, g.TabelleMillesimali.Single().MillesimiUnita.Single().Millesimi);
                    // The entry with FORNITORE="1" becomes a Fornitore, not an ordinary registry
                    // subject.
                    Assert.Equal("Idraulica Verdi", uow.Query<Fornitore>().Single().Denominazione);
                }
            }
        }
    }
}
