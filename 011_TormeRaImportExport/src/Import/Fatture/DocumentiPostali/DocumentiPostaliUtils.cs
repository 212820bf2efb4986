/*
 * Reads an XML invoice export into a DecodificaFatture. The issuing company fills the supplier
 * fields, each document becomes a Fattura whose row totals are bucketed by withholding flag and
 * VAT percentage, and each shipment-list subject becomes a SuddivisioneImporto. A subject's
 * reference string is a semicolon-separated list of key=value pairs, and GetIdSoggetto and
 * GetIdInvio pull the GUIDs stored under SOGGETTO and INVIO from it. Those helpers return
 * Guid.Empty on any parsing error, while ReadXml has no catch, so file and deserialization errors
 * reach the caller.
 */
#region

using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.ImportExport.Fatture.DocumentiPostali;

#endregion

namespace TormeRa.ImportExport.Import.Fatture.DocumentiPostali
{
    public class DocumentiPostaliUtils
    {
        public static DecodificaFatture ReadXml(string fileName)
        {
            var decodifica = new DecodificaFatture();
            var serializer =
                new XmlSerializer(typeof (EasyfattDocuments));
            // The file is opened read-only, and the using block closes it even if deserialization
            // throws.
            using (var reader = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                var documents = (EasyfattDocuments) serializer.Deserialize(reader);
                decodifica.Fornitore.Denominazione = documents.Company.Name;
                decodifica.Fornitore.Indirizzo = documents.Company.Address;
                decodifica.Fornitore.Cap = documents.Company.Postcode;
                decodifica.Fornitore.Comune = documents.Company.City;
                decodifica.Fornitore.Provincia = documents.Company.Province;
                decodifica.Fornitore.Nazione = documents.Company.Country;
                decodifica.Fornitore.CodiceFiscale = documents.Company.FiscalCode;
                decodifica.Fornitore.PartitaIva = documents.Company.VatCode;

                foreach (var document in documents.Documents)
                {
                    var fattura = new Fattura();
                    fattura.Denominazione = document.CustomerName;
                    fattura.CodiceFiscale = document.CustomerFiscalCode;
                    fattura.Data = document.Date;
                    fattura.Numero = document.Number;
                    fattura.Serie = document.Numbering;

                    // Each row's Total goes into exactly one of five buckets, chosen by the row's
                    // withholding flag, its VAT percentage and the document's withholding
                    // percentage.
                    foreach (var row in document.Rows)
                    {
                        // A zero-VAT withholding row counts as a reimbursement: with document
                        // WithholdingTaxPerc 20 and Total 10 it adds 10 to RimborsiRitenuteConIva,
                        // with percentage 0 it adds to RimborsiSenzaIva, and a row with nonzero
                        // VAT adds to Imponibile.
                        if (row.WithholdingTax)
                        {
                            if (row.VatCode.Perc == 0 && document.WithholdingTaxPerc != 0)
                                fattura.RimborsiRitenuteConIva += row.Total;
                            else if (row.VatCode.Perc == 0 && document.WithholdingTaxPerc == 0)
                                fattura.RimborsiSenzaIva += row.Total;
                            else
                                fattura.Imponibile += row.Total;
                        }
                        else
                        {
                            // Rows without withholding are plain expenses, split only by whether
                            // their VAT percentage is zero.
                            if (row.VatCode.Perc == 0)
                                fattura.SpeseSenzaIva += row.Total;
                            else
                                fattura.SpeseConIva += row.Total;
                        }
                    }

                    // Gross total is taxable plus VAT; net payable also subtracts withholding,
                    // e.g. 100 + 22 VAT - 20 withholding = 102.
                    fattura.TotaleImportoLordo = document.TotalWithoutTax + document.VatAmount;
                    fattura.TotaleIva = document.VatAmount;
                    fattura.Ritenute = document.WithholdingTaxAmount;
                    fattura.NettoAPagare = document.TotalWithoutTax + document.VatAmount
                                           - document.WithholdingTaxAmount;
                    // The payment type is upper-cased before comparing, so "payed" or "Payed" also
                    // mark the invoice as automatic debit.
                    fattura.AddebitoAutomatico =
                        document.DocumentPaymenttype.SafeUpper() == "PAYED";
                    fattura.DataPagamento = document.DocumentPaymentDate;

                    foreach (var shipmentList in document.ShipmentLists)
                    {
                        int riferimentoDistinta;
                        // A non-numeric list number is recorded as 0, and one entry is added per
                        // shipment list, so repeated numbers stay duplicated.
                        fattura.NumeriDistinte.Add(int.TryParse(shipmentList.Number, out riferimentoDistinta)
                            ? riferimentoDistinta
                            : 0);

                        foreach (var subject in shipmentList.Subjects)
                        {
                            var suddivisioneImporto = new SuddivisioneImporto();

                            int riferimentoDistintaSuddivisione;
                            // The same list number is parsed again per subject, so every split
                            // carries its list reference, with 0 for a non-numeric number.
                            suddivisioneImporto.RiferimentoDistinta =
                                int.TryParse(shipmentList.Number,
                                    out riferimentoDistintaSuddivisione)
                                    ? riferimentoDistintaSuddivisione
                                    : 0;

                            suddivisioneImporto.DataDistinta = shipmentList.Date;

                            // The subject's trimmed line comment comes first, with the list
                            // comment as the fallback passed to FirstNotNullNotEmpty.
                            suddivisioneImporto.NoteDistinta =
                                StringUtils.FirstNotNullNotEmpty(new[]
                                {
                                    subject.LineComment.SafeTrim(),
                                    shipmentList.Comment.SafeTrim()
                                });

                            suddivisioneImporto.Denominazione =
                                subject.OccupantName;
                            suddivisioneImporto.Indirizzo =
                                subject.OccupantAddress;
                            suddivisioneImporto.Cap =
                                subject.OccupantPostcode;
                            suddivisioneImporto.Comune =
                                subject.OccupantCity;
                            suddivisioneImporto.Provincia =
                                subject.OccupantProvince;
                            suddivisioneImporto.Nazione =
                                subject.OccupantCountry;
                            suddivisioneImporto.Importo = subject.Amount;
                            // A blank Reference falls back to libero1, and the chosen string then
                            // feeds both GUID lookups below.
                            suddivisioneImporto.Riferimento =
                                string.IsNullOrWhiteSpace(subject.Reference)
                                    ? subject.libero1
                                    : subject.Reference;
                            suddivisioneImporto.IdSoggetto =
                                GetIdSoggetto(suddivisioneImporto.Riferimento);
                            suddivisioneImporto.TrackNumber = subject.TrackNumber;
                            fattura.SuddivisioneImporti.Add(suddivisioneImporto);
                            // IdInvii gathers each distinct non-empty send id; the Contains check
                            // keeps one entry when several subjects share the same INVIO.
                            var idInvio = GetIdInvio(suddivisioneImporto.Riferimento);
                            if (idInvio != Guid.Empty)
                            {
                                if (!fattura.IdInvii.Contains(idInvio))
                                {
                                    fattura.IdInvii.Add(idInvio);
                                }
                            }
                        }
                    }

                    // The guard is required because Aggregate without a seed throws on an empty
                    // sequence; notes "B", "A", "B" produce "A, B".
                    if (fattura.SuddivisioneImporti.Any())
                    {
                        fattura.Descrizione = fattura.SuddivisioneImporti.Select(x => x.NoteDistinta).OrderBy(x => x)
                                                     .Distinct().Aggregate((cur, next) => $"{cur}, {next}");
                    }

                    decodifica.Fatture.Add(fattura);
                }
            }

            return decodifica;
        }

        /// <summary>
        /// Parses a string such as "SOGGETTO=&lt;guid&gt;;INVIO=&lt;guid&gt;" into a key-value map
        /// with case-sensitive keys. A segment without '=' (y[1] out of range), a repeated key, a
        /// null input or a malformed GUID all throw inside the try and end as Guid.Empty. A value
        /// that itself contains '=' keeps only the text before its second '='.
        /// </summary>
        public static Guid GetIdSoggetto(string riferimento)
        {
            try
            {
                var dict = riferimento.Split(';')
                                      .Select(x => x.Split('='))
                                      .ToDictionary(y => y[0],
                                          y => y[1]);

                return dict.ContainsKey("SOGGETTO") ? Guid.Parse(dict["SOGGETTO"]) : Guid.Empty;
            }
            catch
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Follows the same parsing and failure rules as GetIdSoggetto but reads the INVIO key, so
        /// a missing key or any parse error returns Guid.Empty, which ReadXml skips.
        /// </summary>
        public static Guid GetIdInvio(string riferimento)
        {
            try
            {
                var dict = riferimento.Split(';')
                                      .Select(x => x.Split('='))
                                      .ToDictionary(y => y[0],
                                          y => y[1]);

                return dict.ContainsKey("INVIO") ? Guid.Parse(dict["INVIO"]) : Guid.Empty;
            }
            catch
            {
                return Guid.Empty;
            }
        }
    }
}
