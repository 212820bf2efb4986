/*
 * Holds one CU return in memory: its year, cancel and replace flags, certification date,
 * withholding agent, signer, telematic submission data and list of certifications, with each
 * property raising change notifications through ReactiveUI. The overrides expose these parts to
 * shared code through the base type, for example the commitment date stored inside the submission
 * data, or withholdings totalled over all certifications. YAXLib writes the whole object to XML
 * and reads it back, and the attached validator checks it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2018
{
    /// <summary>
    /// Links the type to CU_2018Validator so that attribute-based FluentValidation lookup finds the
    /// rules for this class.
    /// </summary>
    [Validator(typeof(CU_2018Validator))]
    public class CU_2018 : CUBaseObject
    {
        private int _annoRiferimento;
        private bool _annullamento;
        private bool _sostituzione;

        private DateTime _dataCertificazione;

        private CU_2018_Sostituto _sostituto;
        private CU_2018_Firmatario _firmatario;
        private CU_2018_PresentazioneTelematica _presentazioneTelematica;
        private List<CU_2018_Certificazione> _certificazioni;

        /// <summary>
        /// The nested objects and the list start non-null, so delegating members such as
        /// SetDataImpegno, GetDataImpegno and GetTotaleRitenute work on a new instance.
        /// </summary>
        public CU_2018()
        {
            Sostituto = new CU_2018_Sostituto();
            Firmatario = new CU_2018_Firmatario();
            PresentazioneTelematica = new CU_2018_PresentazioneTelematica();
            Certificazioni = new List<CU_2018_Certificazione>();
        }

        [YAXSerializableField]
        public int AnnoRiferimento
        {
            get => _annoRiferimento;
            // RaiseAndSetIfChanged stores the value and raises the change notification only when
            // it differs from the current one.
            set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
        }

        [YAXSerializableField] public bool Annullamento
        {
            get => _annullamento;
            set => this.RaiseAndSetIfChanged(ref _annullamento, value);
        }

        [YAXSerializableField] public bool Sostituzione
        {
            get => _sostituzione;
            set => this.RaiseAndSetIfChanged(ref _sostituzione, value);
        }

        /// <summary>
        /// The "o" round-trip format writes the date as ISO 8601 text at full precision, so
        /// LoadFromXml can restore the same value.
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataCertificazione
        {
            get => _dataCertificazione;
            set => this.RaiseAndSetIfChanged(ref _dataCertificazione, value);
        }

        [YAXSerializableField] public CU_2018_Sostituto Sostituto
        {
            get => _sostituto;
            set => this.RaiseAndSetIfChanged(ref _sostituto, value);
        }

        [YAXSerializableField] public CU_2018_Firmatario Firmatario
        {
            get => _firmatario;
            set => this.RaiseAndSetIfChanged(ref _firmatario, value);
        }

        [YAXSerializableField] public CU_2018_PresentazioneTelematica PresentazioneTelematica
        {
            get => _presentazioneTelematica;
            set => this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value);
        }

        [YAXSerializableField] public List<CU_2018_Certificazione> Certificazioni
        {
            get => _certificazioni;
            set => this.RaiseAndSetIfChanged(ref _certificazioni, value);
        }

        public override void SetDataCertificazione(DateTime data)
        {
            DataCertificazione = data;
        }

        public override void SetDataImpegno(DateTime data)
        {
            PresentazioneTelematica.DataImpegno = data;
        }

        public override DateTime GetDataImpegno()
        {
            return PresentazioneTelematica.DataImpegno;
        }

        public override decimal GetTotaleRitenute()
        {
            // Adds RitenuteAcconto over all certifications: an empty list gives 0, and
            // certifications of 100.50 and 49.50 give 150.00.
            return Certificazioni.Sum(x => x.RitenuteAcconto);
        }

        public override string SaveToXml()
        {
            var serializer = new YAXSerializer(typeof(CU_2018),
                YAXExceptionHandlingPolicies.DoNotThrow);
            return serializer.Serialize(this);
        }

        /// <summary>
        /// Applies a batch update in three independent groups, each gated by its own flag. The
        /// activity code is overwritten only when the new one is not blank, but signer and
        /// intermediary fields are copied as given, so empty values in the item clear the current
        /// ones.
        /// </summary>
        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item)
        {
            // condominio
            if (item.AggiornaDatiCondominio)
                if (!string.IsNullOrWhiteSpace(item.CodiceAttivita))
                    Sostituto.CodiceAttivita = item.CodiceAttivita;

            // firmatario
            if (item.AggiornaDatiFirmatario)
            {
                Firmatario.CodiceFiscale = item.CodiceFiscale;
                Firmatario.CodiceCarica = item.CodiceCarica;
                Firmatario.CodiceFiscaleSocieta = item.CodiceFiscaleSocieta;
                Firmatario.Cognome = item.Cognome;
                Firmatario.Nome = item.Nome;
            }

            // intermediario
            if (item.AggiornaDatiIntermediario)
            {
                PresentazioneTelematica.CodiceFiscaleIntermediario = item.CodiceFiscaleIntermediario;
                PresentazioneTelematica.Impegno = item.Impegno;
                PresentazioneTelematica.FirmaIntermediario = item.FirmaIntermediario;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so adding to it or removing from it leaves
        /// Certificazioni unchanged; a certification that does not implement ICUFornitore makes the
        /// cast throw InvalidCastException.
        /// </summary>
        public override List<ICUFornitore> Fornitori => Certificazioni.Cast<ICUFornitore>().ToList();

        public static CU_2018 LoadFromXml(string itemXml)
        {
            // Uses the same type and policy as SaveToXml, so text produced there loads back into a
            // CU_2018.
            var serializer = new YAXSerializer(typeof(CU_2018), YAXExceptionHandlingPolicies.DoNotThrow);
            return (CU_2018)serializer.Deserialize(itemXml);
        }
    }
}
