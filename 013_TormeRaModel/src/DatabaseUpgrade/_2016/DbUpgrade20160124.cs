/*
 * Renames one supplier and overwrites its address and bank details. Suppliers are matched only by
 * a fixed PartitaIva value. For each match, the denomination, both addresses and the coordinates
 * of every current account are replaced with constants. The changes are only tracked in the unit
 * of work, and nothing here commits them.
 */
using System.Linq;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2016
{
    public class DbUpgrade20160124 : IDbUpgrade
    {
        public double Versione => 20160124;

        public void Execute(UnitOfWork uow)
        {
            // ToList loads the matches before the loop changes them. If no supplier carries this
            // PartitaIva, the upgrade changes nothing.
            var fornitori = uow.Query<Anagrafiche.Fornitore>().Where(f => f.PartitaIva == "03596650279").ToList();
            foreach (var fornitore in fornitori)
            {
                fornitore.Denominazione = "DOCUMENTI POSTALI Srl";
                
                fornitore.Indirizzo.Via = "Via Pio XII";
                fornitore.Indirizzo.Civico = "141bis";
                // Localita becomes an empty string, not null, in both addresses.
                fornitore.Indirizzo.Localita = "";
                fornitore.Indirizzo.Cap = "35010";
                fornitore.Indirizzo.Comune = "VIGONZA";
                fornitore.Indirizzo.SiglaProvincia = "PD";
                
                fornitore.IndirizzoFiscale.Via = "Via Pio XII";
                fornitore.IndirizzoFiscale.Civico = "141bis";
                fornitore.IndirizzoFiscale.Localita = "";
                fornitore.IndirizzoFiscale.Cap = "35010";
                fornitore.IndirizzoFiscale.Comune = "VIGONZA";
                fornitore.IndirizzoFiscale.SiglaProvincia = "PD";
                // Both addresses get identical values, and the flag is set so that the fiscal
                // address follows the ordinary one.
                fornitore.IndirizzoFiscaleUsaIndirizzoNormale = true;
                // Every account of the supplier gets the same coordinates, so a supplier with
                // several accounts ends up with identical ones.
                foreach (var cc in fornitore.ContiCorrenti)
                {
                    cc.Istituto = "UNICREDIT BANCA S.P.A.";
                    cc.Filiale = "Corso Stati Uniti";
                    cc.Paese = "IT";
                    cc.CinNumerico = "98";
                    cc.Cin = "D";
                    cc.Abi = "02008";
                    cc.Cab = "12102";
                    cc.NumeroConto = "000040712128";
                }
            }
        }
    }
}
