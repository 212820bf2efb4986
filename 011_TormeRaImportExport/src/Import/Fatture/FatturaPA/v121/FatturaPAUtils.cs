/*
 * Reads an electronic invoice XML file and turns it into a DecodificaFatture holding supplier data
 * and one Fattura per invoice body. ReadXml loads the file and tries the FatturaElettronicaType
 * schema first, then the v121S schema, and stores the JSON of whichever object deserialized in
 * ret.Xml. If the first schema succeeded, ElaboraFatturaElettronica fills the result; otherwise
 * ReadXml fills it with its own loop. Both paths copy the CedentePrestatore fields once, then for
 * each body sort amounts into buckets (Imponibile, SpeseSenzaIva, RimborsiSenzaIva, and
 * SpeseConIva on one path) and sum TotaleIva. They also default the due date, flip positive totals
 * negative for one document type, and fall back to the IVA code when CodiceFiscale is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using DevExpress.XtraPrinting;

namespace TormeRa.ImportExport.Import.Fatture.FatturaPA.v121
{
    /// <summary>
    /// Holds only static methods and keeps no state, so results depend only on the input file.
    /// ReadXml is the public entry point, and it is the only caller of ElaboraFatturaElettronica.
    /// </summary>
    public class FatturaPAUtils
    {
        /// <summary>
        /// Returns a DecodificaFatture for the file at fileName. It throws if neither schema
        /// deserializes the content, and file or XML parse errors surface before either attempt. It
        /// writes to ret.Fornitore and ret.Fatture without checks, so it relies on new
        /// DecodificaFatture() creating both.
        /// </summary>
        public static DecodificaFatture ReadXml(string fileName)
        {
            DecodificaFatture ret = new DecodificaFatture();
            // v10 is true only when the first schema fails and the v121S schema succeeds. It
            // decides which of the two filling branches runs.
            bool v10 = false;
            string versioneFattura;
            FatturaElettronicaType fatturaElettronica = null;
            v121S.FatturaElettronicaType fatturaElettronicaV10 = null;

            System.Xml.Linq.XDocument xmlNew;
            // The stream is opened read-only and closed as soon as the XDocument is built. Each
            // Deserialize attempt then works on the re-serialized string, not on the file.
            using (var fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                xmlNew = System.Xml.Linq.XDocument.Load(fileStream);
            }
            
            try
            {
                // First attempt. On success the result is labelled "1.2", and that label also
                // selects what ret.Xml serializes.
                fatturaElettronica = FatturaElettronicaType.Deserialize(xmlNew.ToString());
                versioneFattura = "1.2";

            }
            catch (Exception)
            {
                try
                {
                    // Fallback attempt, reached only if the first Deserialize threw. On success
                    // the result is labelled "1.0".
                    fatturaElettronicaV10 = v121S.FatturaElettronicaType.Deserialize(xmlNew.ToString());
                    v10 = true;
                    versioneFattura = "1.0";
                }
                catch (Exception)
                {
                    
                    // If both schemas fail, the second exception is rethrown with its stack trace,
                    // and the first exception is discarded.
                    throw;
                }
              

            }
            // ret.Xml receives JSON of the deserialized object, not the XML text. Only one of the
            // two objects is non-null here, and versioneFattura picks it.
            ret.Xml = versioneFattura == "1.2"
                ? Newtonsoft.Json.JsonConvert.SerializeObject(fatturaElettronica)
                : Newtonsoft.Json.JsonConvert.SerializeObject(fatturaElettronicaV10);


            if (!v10)
            {
                ElaboraFatturaElettronica(ret, versioneFattura, fatturaElettronica);
            }

            if (v10)
            {
                // In the v121S schema the supplier fields hang directly off CedentePrestatore,
                // with no DatiAnagrafici level. The name parts in Items are joined with single
                // spaces, so ["A","B"] becomes "A B". Unlike the other path, PartitaIva is copied
                // without truncation.
                ret.Fornitore.Denominazione = string.Join(" ", fatturaElettronicaV10.FatturaElettronicaHeader.CedentePrestatore.Items);
                ret.Fornitore.Indirizzo = fatturaElettronicaV10.FatturaElettronicaHeader.CedentePrestatore.Sede.Indirizzo;
                ret.Fornitore.Cap = fatturaElettronicaV10.FatturaElettronicaHeader.CedentePrestatore.Sede.CAP;
                ret.Fornitore.Comune = fatturaElettronicaV10.FatturaElettronicaHeader.CedentePrestatore.Sede.Comune;
                ret.Fornitore.Provincia = fatturaElettronicaV10.FatturaElettronicaHeader.CedentePrestatore.Sede.Provincia;
                ret.Fornitore.Nazione = fatturaElettronicaV10.FatturaElettronicaHeader.CedentePrestatore.Sede.Nazione;
                ret.Fornitore.CodiceFiscale = fatturaElettronicaV10.FatturaElettronicaHeader.CedentePrestatore.CodiceFiscale;
                ret.Fornitore.PartitaIva = fatturaElettronicaV10.FatturaElettronicaHeader.CedentePrestatore.IdFiscaleIVA.IdCodice;
                // The tax regime is read once from the header and applies to every body of the
                // file.
                var regimeFiscaleType = fatturaElettronicaV10.FatturaElettronicaHeader.CedentePrestatore.RegimeFiscale;
                var moltiplicatore = 1;
                // The header JSON is computed once and the same string is shared by every Fattura
                // built in the loop.
                var xml = Newtonsoft.Json.JsonConvert.SerializeObject(fatturaElettronicaV10.FatturaElettronicaHeader);

                // Each FatturaElettronicaBody produces one Fattura, appended to ret.Fatture in
                // body order.
                foreach (var fatb in fatturaElettronicaV10.FatturaElettronicaBody)
                {
                    // moltiplicatore is set again for every body, so a TD08 body does not carry
                    // its sign over to the next one.
                    if (fatb.DatiGenerali.DatiGeneraliDocumento.TipoDocumento == v121S.TipoDocumentoType.TD08)
                    {
                        moltiplicatore = -1;
                    }
                    else
                    {
                        moltiplicatore = 1;
                    }

                    Fattura fattura = new Fattura();
                    fattura.XmlHeaderContent = xml;
                    fattura.XmlBodyContent = Newtonsoft.Json.JsonConvert.SerializeObject(fatb);
                    fattura.VersioneFattura = versioneFattura;
                    // This branch reads no payment data, so AddebitoAutomatico is always false
                    // here.
                    fattura.AddebitoAutomatico = false;

                    // The customer name comes from AltriDatiIdentificativi.Items, and the fiscal
                    // code from IdentificativiFiscali.
                    fattura.Denominazione = string.Join(" ", fatturaElettronicaV10.FatturaElettronicaHeader.CessionarioCommittente.AltriDatiIdentificativi.Items);
                    fattura.CodiceFiscale = fatturaElettronicaV10.FatturaElettronicaHeader.CessionarioCommittente.IdentificativiFiscali.CodiceFiscale;
                    fattura.Data = fatb.DatiGenerali.DatiGeneraliDocumento.Data;
                    // String interpolation turns Numero into text, and a null Numero becomes an
                    // empty string.
                    fattura.Numero = $@"{fatb.DatiGenerali.DatiGeneraliDocumento.Numero}";
                    
                    if (fatb.DatiGenerali.DatiGeneraliDocumento.TipoDocumento == v121S.TipoDocumentoType.TD08)
                    {
                        // The number is trimmed before the suffix is added, so " 15 " becomes
                        // "15/Nc".
                        fattura.Numero = fattura.Numero.Trim() + "/Nc";
                    }

                    fattura.Serie = null;

                    // Regimeminimi is set to true only for RF02 or RF19. For any other regime it
                    // keeps the value a new Fattura starts with.
                    if (regimeFiscaleType == v121S.RegimeFiscaleType.RF02)
                    {
                        fattura.Regimeminimi = true;
                    }

                    if (regimeFiscaleType == v121S.RegimeFiscaleType.RF19)
                    {
                        fattura.Regimeminimi = true;
                    }

                    var tot = (decimal)0;
                    fattura.RimborsiSenzaIva += tot;

                    foreach (var bene in fatb.DatiBeniServizi)
                    {

                        // Each line's Importo goes to exactly one bucket. Under RF02/RF19 the IVA
                        // rate is ignored: Natura N1 goes to RimborsiSenzaIva and everything else
                        // to Imponibile.
                        if (regimeFiscaleType == v121S.RegimeFiscaleType.RF02 ||
                            regimeFiscaleType == v121S.RegimeFiscaleType.RF19)
                        {
                            switch (bene.Natura)
                            {
                                case v121S.NaturaType.N1:
                                    fattura.RimborsiSenzaIva += bene.Importo;
                                    break;
                                
                                default:
                                    fattura.Imponibile += bene.Importo;
                                    break;
                            }
                            

                        }
                        else if (bene.DatiIVA.Aliquota == 0)
                        {
                            // With rate 0 outside RF02/RF19, N1 goes to RimborsiSenzaIva and N2 to
                            // N13 go to SpeseSenzaIva. For example, RF01 with Aliquota 0, Natura
                            // N4 and Importo 50 adds 50 to SpeseSenzaIva.
                            switch (bene.Natura)
                            {
                                case v121S.NaturaType.N1:
                                    fattura.RimborsiSenzaIva += bene.Importo;
                                    break;
                                case v121S.NaturaType.N2:
                                case v121S.NaturaType.N3:
                                case v121S.NaturaType.N4:
                                case v121S.NaturaType.N5:
                                case v121S.NaturaType.N6:
                                case v121S.NaturaType.N7:
                                case v121S.NaturaType.N8:
                                case v121S.NaturaType.N9:
                                case v121S.NaturaType.N10:
                                case v121S.NaturaType.N11:
                                case v121S.NaturaType.N12:
                                case v121S.NaturaType.N13:
                                    fattura.SpeseSenzaIva += bene.Importo;
                                    break;
                                // A zero-rate line whose Natura is outside N1 to N13 is still
                                // counted as Imponibile.
                                default:
                                    fattura.Imponibile += bene.Importo;
                                     break;

                            }

                        }
                        else
                        {
                            // Any line with a non-zero rate counts fully as Imponibile, whatever
                            // its Natura.
                            fattura.Imponibile += bene.Importo;

                        }

                       
                            // Every line's description is appended in document order, whichever
                            // bucket the amount went to.
                            fattura.AccodaDescrizione(bene.Descrizione);
                    }
                    decimal diffImponibileDegliArrotondamenti = 0;
                    // TotaleIva adds each line's DatiIVA.Imposta onto the value a new Fattura
                    // starts with. No reset happens in this branch.
                    foreach (var riepi in fatb.DatiBeniServizi)
                    {
                        fattura.TotaleIva = fattura.TotaleIva + riepi.DatiIVA.Imposta;
                    }

                    fattura.Imponibile = fattura.Imponibile - diffImponibileDegliArrotondamenti;

                    // Ritenute is made non-negative here, so the sign step below is the only thing
                    // that can make it negative.
                    if (fattura.Ritenute < 0)
                    {
                        fattura.Ritenute = fattura.Ritenute * -1;
                    }


                    // The gross total here is the sum of the line amounts, not a document-level
                    // total.
                    fattura.TotaleImportoLordo = fatb.DatiBeniServizi.Sum(x => x.Importo);


                    // Scadenza is not read from the document in this branch. It falls back to Data
                    // when it is null.
                    if (fattura.Scadenza == null)
                    {
                        fattura.Scadenza = fattura.Data;
                    }

                    // Year "0001" is the year of an unset DateTime, and it is treated like null.
                    if (fattura.Scadenza.Value.ToString("yyyy") == "0001")
                    {
                        fattura.Scadenza = fattura.Data;
                    }

                    // Each amount is negated only when it is positive, so values already negative
                    // keep their sign. For example, a TD08 body with Imponibile 100 ends at -100,
                    // while a -5 stays -5.
                    if (moltiplicatore == -1 && fattura.Imponibile > 0)
                    {
                        fattura.Imponibile = fattura.Imponibile * moltiplicatore;
                    }

                    if (moltiplicatore == -1 && fattura.RimborsiSenzaIva > 0)
                    {
                        fattura.RimborsiSenzaIva = fattura.RimborsiSenzaIva * moltiplicatore;
                    }

                    if (moltiplicatore == -1 && fattura.SpeseSenzaIva > 0)
                    {
                        fattura.SpeseSenzaIva = fattura.SpeseSenzaIva * moltiplicatore;
                    }

                    if (moltiplicatore == -1 && fattura.TotaleIva > 0)
                    {
                        fattura.TotaleIva = fattura.TotaleIva * moltiplicatore;
                    }

                    if (moltiplicatore == -1 && fattura.TotaleImportoLordo > 0)
                    {
                        fattura.TotaleImportoLordo = fattura.TotaleImportoLordo * moltiplicatore;
                    }

                    if (moltiplicatore == -1 && fattura.Ritenute > 0)
                    {
                        fattura.Ritenute = fattura.Ritenute * moltiplicatore;
                    }


                    // When the customer has no CodiceFiscale, the IVA IdCodice under
                    // IdentificativiFiscali is used instead.
                    if (fattura.CodiceFiscale == null)
                    {
                        fattura.CodiceFiscale = fatturaElettronicaV10.FatturaElettronicaHeader
                           .CessionarioCommittente.IdentificativiFiscali.IdFiscaleIVA.IdCodice;
                    }

                    // The Fattura is added only after all its amounts and the sign step are final.
                    ret.Fatture.Add(fattura);
                }

                                
            }

            return ret;
        }

        /// <summary>
        /// Fills ret from a FatturaElettronicaType document. It reads the supplier from
        /// DatiAnagrafici and Sede, then builds one Fattura per body from the line details, or from
        /// DatiRiepilogo for the one supplier checked below. It adds payment, withholding,
        /// pension-fund and due-date data. ReadXml calls it only when the first schema
        /// deserialized, and passes "1.2" as versioneFattura.
        /// </summary>
        private static void ElaboraFatturaElettronica(DecodificaFatture ret, string versioneFattura, FatturaElettronicaType fatturaElettronica)
        {
            ret.Fornitore.Denominazione = string.Join(" ", fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.DatiAnagrafici.Anagrafica.Items);
            ret.Fornitore.Indirizzo = fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.Sede.Indirizzo;
            ret.Fornitore.Cap = fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.Sede.CAP;
            ret.Fornitore.Comune = fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.Sede.Comune;
            ret.Fornitore.Provincia = fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.Sede.Provincia;
            ret.Fornitore.Nazione = fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.Sede.Nazione;
            ret.Fornitore.CodiceFiscale = fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.DatiAnagrafici.CodiceFiscale;
            string partitaIva =
                fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.DatiAnagrafici.IdFiscaleIVA.IdCodice;

            // Only the last 11 characters are kept when the value is longer than that, so a
            // 13-character code loses its first 2 characters. Null, blank or shorter values pass
            // through unchanged.
            if (!String.IsNullOrWhiteSpace(partitaIva) && partitaIva.Length > 11)
            {
               partitaIva = partitaIva.Substring(partitaIva.Length - 11, 11);
            }

            ret.Fornitore.PartitaIva = partitaIva;
            // The regime is read once from the supplier header and governs the N22 handling in
            // every body.
            var regimeFiscaleType = fatturaElettronica.FatturaElettronicaHeader.CedentePrestatore.DatiAnagrafici
                .RegimeFiscale;


            var moltiplicatore = 1;
            var xml = Newtonsoft.Json.JsonConvert.SerializeObject(fatturaElettronica.FatturaElettronicaHeader);
            foreach (var fatb in fatturaElettronica.FatturaElettronicaBody)
            {
                // TD04 bodies get moltiplicatore -1. The flag is set again for every body.
                if (fatb.DatiGenerali.DatiGeneraliDocumento.TipoDocumento == TipoDocumentoType.TD04)
                {
                    moltiplicatore = -1;
                }
                else
                {
                    moltiplicatore = 1;
                }

                Fattura fattura = new Fattura();
                fattura.XmlHeaderContent = xml;
                fattura.XmlBodyContent = Newtonsoft.Json.JsonConvert.SerializeObject(fatb);
                fattura.VersioneFattura = versioneFattura;
                // The buckets are reset for every Fattura. SpeseSenzaIva starts at the document's
                // Arrotondamento, so that rounding is always counted once as expenses without IVA.
                fattura.RimborsiSenzaIva = 0;
                fattura.SpeseSenzaIva = fatb.DatiGenerali.DatiGeneraliDocumento.Arrotondamento;
                fattura.Imponibile = 0;
                fattura.TotaleIva = 0;
                // AddebitoAutomatico looks only at the first DettaglioPagamento of the first
                // DatiPagamento. ModalitaPagamento's ToString text must equal one of the listed
                // codes exactly. With no payment data it is false.
                if (fatb.DatiPagamento.Count() != 0)
                {
                    var AddebitoAuto = new List<String> {
                            "MP09",
                            "MP10",
                            "MP11",
                            "MP16",
                            "MP17",
                            "MP19",
                            "MP20",
                            "MP21"
                            };
                    if (AddebitoAuto.Contains(fatb.DatiPagamento[0].DettaglioPagamento[0].ModalitaPagamento.ToString()))
                    {
                        fattura.AddebitoAutomatico = true;
                    }
                    else
                    {
                        fattura.AddebitoAutomatico = false;
                    }
                }
                else
                {
                    fattura.AddebitoAutomatico = false;
                }

                // The customer name parts are joined with spaces, as for the supplier.
                fattura.Denominazione = string.Join(" ", fatturaElettronica.FatturaElettronicaHeader.CessionarioCommittente.DatiAnagrafici.Anagrafica.Items);
                fattura.CodiceFiscale = fatturaElettronica.FatturaElettronicaHeader.CessionarioCommittente.DatiAnagrafici.CodiceFiscale;
                fattura.Data = fatb.DatiGenerali.DatiGeneraliDocumento.Data;
                // "|" is replaced with "/" before the TD04 suffix is added, so "12|A" on a TD04
                // body becomes "12/A/Nc".
                fattura.Numero = $@"{fatb.DatiGenerali.DatiGeneraliDocumento.Numero.SafeReplace("|", "/")}";
              
                if (fatb.DatiGenerali.DatiGeneraliDocumento.TipoDocumento == TipoDocumentoType.TD04)
                {
                    fattura.Numero = fattura.Numero.Trim() + "/Nc";
                }
                
                fattura.Serie = null;

                if (regimeFiscaleType == RegimeFiscaleType.RF02)
                {
                    fattura.Regimeminimi = true;
                }

                if (regimeFiscaleType == RegimeFiscaleType.RF19)
                {
                    fattura.Regimeminimi = true;
                }

                // Descriptions always come from the line details, even when the amounts are taken
                // from DatiRiepilogo below.
                foreach (var riepi in fatb.DatiBeniServizi.DettaglioLinee)
                {
                    fattura.AccodaDescrizione(riepi.Descrizione);
                }

                #region arrotondamenti
                /*
                 * Per questo fornitore si prende l'imponibile arrotondato dai DatiRiepilogo
                 * e non quello delle singole linee, escludendo la riga pari all'arrotondamento.
                 */
                if (ret.Fornitore.CodiceFiscale == "03429130234")
                {
                    // Summary rows whose ImponibileImporto equals a non-zero document
                    // Arrotondamento are skipped completely: no IVA, no bucket and no row
                    // rounding. For example, with Arrotondamento 0.02 a row of 0.02 is ignored.
                    // With Arrotondamento 0 no row is skipped.
                    var diffImponibileDegliArrotondamenti = fatb.DatiGenerali.DatiGeneraliDocumento.Arrotondamento;

                    // This flag is shared across all summary rows of the body, so the TC22
                    // contribution is added to Imponibile at most once.
                    var arrotondamentoDaMetteInUnaDatiRiepilogo = false;
                    foreach (var riepilogh in fatb.DatiBeniServizi.DatiRiepilogo)
                    {
                        decimal imponile = riepilogh.ImponibileImporto;
                        if (diffImponibileDegliArrotondamenti != 0 && imponile == diffImponibileDegliArrotondamenti)
                        {
                            continue;
                        }
                        
                        // In this branch TotaleIva comes from the Imposta of the summary rows that
                        // were not skipped.
                        fattura.TotaleIva += riepilogh.Imposta;

                        // Zero-rate rows are split by Natura. Rows with a non-zero rate all go to
                        // SpeseConIva, so Imponibile grows here only through N22 rows under
                        // RF02/RF19.
                        if (riepilogh.AliquotaIVA == 0)
                        {
                            switch (riepilogh.Natura)
                            {
                                case NaturaType.N1:
                                    fattura.RimborsiSenzaIva += imponile;
                                    break;

                                // Under RF02/RF19 every break in this block leaves the switch, so
                                // the row never reaches SpeseSenzaIva. Under any other regime the
                                // N22 row falls through to SpeseSenzaIva.
                                case NaturaType.N22:

                                    if ((regimeFiscaleType == RegimeFiscaleType.RF19 || regimeFiscaleType == RegimeFiscaleType.RF02))
                                    {
                                        if (imponile != 0)
                                        {
                                            // Every non-zero N22 summary row under RF02 or RF19
                                            // is added to Imponibile, alongside any contribution
                                            // added once below.
                                            fattura.Imponibile += imponile;
                                        }

                                        if (arrotondamentoDaMetteInUnaDatiRiepilogo)
                                        {
                                            break;
                                        }

                                        // The null-safe chain gives null when the list is missing,
                                        // and "!= true" treats that the same as "no TC22
                                        // contribution".
                                        if (fatb?.DatiGenerali?.DatiGeneraliDocumento?.DatiCassaPrevidenziale?.Any(dcp =>
                                            dcp.TipoCassa == TipoCassaType.TC22 && dcp.ImportoContributoCassa != 0) != true)
                                        {
                                            break;
                                        }

                                        arrotondamentoDaMetteInUnaDatiRiepilogo = true;

                                        // Every TC22 entry with a non-zero contribution is added,
                                        // so entries of 4 and 6 add 10 to Imponibile.
                                        foreach (var riepi in fatb?.DatiGenerali?.DatiGeneraliDocumento?.DatiCassaPrevidenziale?.Where(dcp =>
                                                     dcp.TipoCassa == TipoCassaType.TC22 && dcp.ImportoContributoCassa != 0).ToList() ?? new List<DatiCassaPrevidenzialeType>())
                                        {
                                            fattura.Imponibile += riepi?.ImportoContributoCassa?? 0;
                                        }

                                        break;
                                    }


                                    fattura.SpeseSenzaIva += imponile;
                                    break;
                                default:
                                    fattura.SpeseSenzaIva += imponile;
                                    break;
                            }
                        }
                        else
                        {
                            fattura.SpeseConIva += imponile;
                        }

                        // Each row's own Arrotondamento is added to SpeseSenzaIva, on top of the
                        // document-level rounding set at the start, whatever the row's rate.
                        fattura.SpeseSenzaIva += riepilogh.Arrotondamento; /*aggiunta in caso di fatture elettroniche con arrotondamenti potrebbero portare fuori l'importo dovuto*/
                    }
                }
                else
                {
                    #endregion

                    // Each line is bucketed by PrezzoTotale. The continue statements in the N22
                    // case have the same effect as break, but only because nothing follows the
                    // if/else inside this loop.
                    var arrotondamentoDaMetteInUnaDatiRiepilogo = false;
                    foreach (var riepi in fatb.DatiBeniServizi.DettaglioLinee)
                    {
                        decimal prezzoTotale = riepi.PrezzoTotale;
                        if (riepi.AliquotaIVA == 0)
                        {
                            switch (riepi.Natura)
                            {
                                case NaturaType.N1:
                                    fattura.RimborsiSenzaIva += prezzoTotale;
                                    break;

                                case NaturaType.N22:
                                        
                                    // N22 lines under RF02/RF19 go to Imponibile and may trigger
                                    // the one-time TC22 addition. Under any other regime they go
                                    // to SpeseSenzaIva.
                                    if ((regimeFiscaleType == RegimeFiscaleType.RF19 || regimeFiscaleType == RegimeFiscaleType.RF02))
                                    {
                                        if (prezzoTotale != 0)
                                        {
                                            fattura.Imponibile += prezzoTotale;
                                        }

                                        if (arrotondamentoDaMetteInUnaDatiRiepilogo)
                                        {
                                            continue;
                                        }

                                        if (fatb?.DatiGenerali?.DatiGeneraliDocumento?.DatiCassaPrevidenziale?.Any(dcp =>
                                            dcp.TipoCassa == TipoCassaType.TC22 && dcp.ImportoContributoCassa != 0) != true)
                                        {
                                            continue;
                                        }

                                        arrotondamentoDaMetteInUnaDatiRiepilogo = true;

                                        foreach (var riepilogh in fatb?.DatiGenerali?.DatiGeneraliDocumento?.DatiCassaPrevidenziale?.Where(dcp =>
                                                     dcp.TipoCassa == TipoCassaType.TC22 && dcp.ImportoContributoCassa != 0).ToList() ?? new List<DatiCassaPrevidenzialeType>())
                                        {
                                            fattura.Imponibile += riepilogh?.ImportoContributoCassa ?? 0;
                                        }

                                        continue;
                                    }


                                    fattura.SpeseSenzaIva += prezzoTotale;
                                    break;
                                default:
                                    fattura.SpeseSenzaIva += prezzoTotale;
                                    break;
                            }
                        }
                        else if (riepi.RitenutaSpecified && riepi.Ritenuta == RitenutaType.SI)
                        {
                            // Taxed lines marked with Ritenuta SI go to Imponibile and can also
                            // trigger the one-time TC22 addition. Other taxed lines go to
                            // SpeseConIva. For example, a taxed 1000 with Ritenuta SI, a taxed 20
                            // without it, and an N1 line of 2 give Imponibile 1000, SpeseConIva 20
                            // and RimborsiSenzaIva 2.
                            fattura.Imponibile += prezzoTotale;

                            if (!arrotondamentoDaMetteInUnaDatiRiepilogo && fatb?.DatiGenerali?.DatiGeneraliDocumento?.DatiCassaPrevidenziale?.Any(dcp =>
                                    dcp.TipoCassa == TipoCassaType.TC22 && dcp.ImportoContributoCassa != 0) == true)
                            {
                                arrotondamentoDaMetteInUnaDatiRiepilogo = true;

                                foreach (var riepilogh in fatb?.DatiGenerali?.DatiGeneraliDocumento?.DatiCassaPrevidenziale?.Where(dcp =>
                                             dcp.TipoCassa == TipoCassaType.TC22 && dcp.ImportoContributoCassa != 0).ToList() ?? new List<DatiCassaPrevidenzialeType>())
                                {
                                    fattura.Imponibile += riepilogh?.ImportoContributoCassa ?? 0;
                                }
                            }
                        }
                        else
                        {
                            fattura.SpeseConIva += prezzoTotale;
                        }
                    }

                    // TotaleIva sums the Imposta of every summary row, independently of how the
                    // lines were bucketed.
                    foreach (var riepi in fatb.DatiBeniServizi.DatiRiepilogo)
                    {
                        fattura.TotaleIva += riepi.Imposta;
                    }
                }

                // CassaPrevidenziale is recomputed only when the first entry has ImponibileCassa
                // and is not TC22. It then sums every entry, including later TC22 ones. Otherwise
                // it keeps the value a new Fattura starts with, and TC22 amounts reach Imponibile
                // through the earlier additions instead.
                if (fatb?.DatiGenerali?.DatiGeneraliDocumento?.DatiCassaPrevidenziale?.FirstOrDefault()?.ImponibileCassa != null)
                {
                    if (fatb?.DatiGenerali?.DatiGeneraliDocumento?.DatiCassaPrevidenziale?.FirstOrDefault()?.TipoCassa != TipoCassaType.TC22)
                    {
                        fattura.CassaPrevidenziale = 0;

                        foreach (var dcp in fatb.DatiGenerali.DatiGeneraliDocumento.DatiCassaPrevidenziale)
                        {
                            fattura.CassaPrevidenziale += dcp.ImportoContributoCassa;
                        }

                    }
                }

                // The withholding amount is always copied. Its rate is kept only for TD06
                // documents and is 0 for every other type.
                fattura.Ritenute = fatb.DatiGenerali.DatiGeneraliDocumento.DatiRitenuta.ImportoRitenuta;
                fattura.PercentualeRitenute = fatb.DatiGenerali.DatiGeneraliDocumento.TipoDocumento ==
                                              TipoDocumentoType.TD06
                    ? fatb.DatiGenerali.DatiGeneraliDocumento.DatiRitenuta.AliquotaRitenuta
                    : 0;
                // Ritenute is made non-negative here; the sign step below may negate it again for
                // TD04.
                if (fattura.Ritenute < 0)
                {
                    fattura.Ritenute = fattura.Ritenute * -1;
                }

                // Unlike the other schema, the gross total is the document's own
                // ImportoTotaleDocumento.
                fattura.TotaleImportoLordo = fatb.DatiGenerali.DatiGeneraliDocumento.ImportoTotaleDocumento;


                // NettoAPagare sums ImportoPagamento across all payment details except MP14. For
                // example, details of 100 and MP14 22 give 100. It is reset to 0 only when payment
                // data exist.
                if (fatb.DatiPagamento.Count() != 0)
                {
                    fattura.NettoAPagare = 0;
                    foreach (var dp in fatb.DatiPagamento)
                    {
                        foreach (var dptp in dp.DettaglioPagamento)
                        {
                            if (dptp.ModalitaPagamento.ToString() != "MP14")
                            {
                                fattura.NettoAPagare += dptp.ImportoPagamento;
                            }
                        }
                    }
                }


                // A due date is taken only when the first DatiPagamento has exactly one detail.
                // Split payments leave Scadenza to the fallbacks below.
                if (fatb.DatiPagamento.Count > 0 &&
                    fatb.DatiPagamento.FirstOrDefault().DettaglioPagamento.Count == 1)
                {
                    fattura.Scadenza = fatb.DatiPagamento.FirstOrDefault().DettaglioPagamento.FirstOrDefault()
                        .DataScadenzaPagamento;
                }

                if (fattura.Scadenza == null)
                {
                    fattura.Scadenza = fattura.Data;
                }

                // An unset DateTime formats its year as "0001", so it is replaced by the document
                // date.
                if (fattura.Scadenza.Value.ToString("yyyy") == "0001")
                {
                    fattura.Scadenza = fattura.Data;
                }

                // As in ReadXml, only positive amounts are negated for TD04. This path also covers
                // SpeseConIva, NettoAPagare and CassaPrevidenziale.
                if (moltiplicatore == -1 && fattura.Imponibile > 0)
                {
                    fattura.Imponibile = fattura.Imponibile * moltiplicatore;
                }

                if (moltiplicatore == -1 && fattura.SpeseConIva > 0)
                {
                    fattura.SpeseConIva = fattura.SpeseConIva * moltiplicatore;
                }

                if (moltiplicatore == -1 && fattura.RimborsiSenzaIva > 0)
                {
                    fattura.RimborsiSenzaIva = fattura.RimborsiSenzaIva * moltiplicatore;
                }

                if (moltiplicatore == -1 && fattura.SpeseSenzaIva > 0)
                {
                    fattura.SpeseSenzaIva = fattura.SpeseSenzaIva * moltiplicatore;
                }

                if (moltiplicatore == -1 && fattura.TotaleIva > 0)
                {
                    fattura.TotaleIva = fattura.TotaleIva * moltiplicatore;
                    
                }
                if (moltiplicatore == -1 && fattura.TotaleImportoLordo > 0)
                {
                    fattura.TotaleImportoLordo = fattura.TotaleImportoLordo * moltiplicatore;
                }

                // This multiplication always runs when NettoAPagare is positive, but with
                // moltiplicatore 1 it leaves the value unchanged, so only TD04 bodies are
                // affected.
                if (
                    fatb.DatiPagamento.Count() != 0 &&
                    fattura.NettoAPagare > 0)
                {
                    fattura.NettoAPagare = fattura.NettoAPagare * moltiplicatore;                   
                }

                if (moltiplicatore == -1 && fattura.Ritenute > 0)
                {
                    fattura.Ritenute = fattura.Ritenute * moltiplicatore;
                }

                if (moltiplicatore == -1 && fattura.CassaPrevidenziale > 0)
                {
                    fattura.CassaPrevidenziale = fattura.CassaPrevidenziale * moltiplicatore;
                }

                // When the customer has no CodiceFiscale, the IVA IdCodice from DatiAnagrafici is
                // used instead.
                if (fattura.CodiceFiscale == null)
                {
                    fattura.CodiceFiscale = fatturaElettronica.FatturaElettronicaHeader
                        .CessionarioCommittente.DatiAnagrafici.IdFiscaleIVA.IdCodice;
                }
           
                // The Fattura is appended only after all its amounts, dates and signs are final.
                ret.Fatture.Add(fattura);
            }
        }
    }
}
