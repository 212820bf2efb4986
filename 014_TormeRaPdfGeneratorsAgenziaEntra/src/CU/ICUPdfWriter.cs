/*
 * Contract for CertificazioneUnica PDFs: one call returns a string and the other a Guid-keyed
 * dictionary of strings, taking boolaggiungiFirmaDigitale, an optional IProgressReporter and
 * StampaPersonalizzta, which defaults to false.
 */
using TormeRa.Common.Interfaces;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.Anagrafiche;
using System;
using System.Collections.Generic;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    public interface ICUPdfWriter
    {
        string GeneraPdf(CertificazioneUnica modello, bool boolaggiungiFirmaDigitale);
        Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool boolaggiungiFirmaDigitale, IProgressReporter log = null, Boolean StampaPersonalizzta = false);
    }
};
