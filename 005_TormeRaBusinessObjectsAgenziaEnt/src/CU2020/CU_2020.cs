/*
 * Holds one CU_2020 return: Sostituto, Firmatario, PresentazioneTelematica and a list of
 * certifications, plus header flags and dates. Every setter goes through ReactiveUI's
 * RaiseAndSetIfChanged, so a change notification is raised only when the value actually differs.
 * The base-class overrides send dates into DataCertificazione or the PresentazioneTelematica
 * child, total the withholdings across certifications, and apply a batch update to the substitute,
 * signer and intermediary sections. SaveToXml and LoadFromXml round-trip the object graph through
 * YAXLib using the members marked YAXSerializableField.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2020
{
    [Validator(typeof(CU_2020Validator))]
    public class CU_2020 : CUBaseObject
    {
        /// <summary>
        /// The children are created here because SetDataImpegno, GetDataImpegno,
        /// CambiaDatiFirmatario and GetTotaleRitenute all dereference them, and on a fresh object
        /// those calls would otherwise throw a NullReferenceException.
        /// </summary>
        public CU_2020()
        {
            Sostituto = new CU_2020_Sostituto();
            Firmatario = new CU_2020_Firmatario();
            PresentazioneTelematica = new CU_2020_PresentazioneTelematica();
            Certificazioni = new List<CU_2020_Certificazione>();
        }

        private int _annoRiferimento;
        private bool _annullamento;
        private bool _sostituzione;
        private DateTime _dataCertificazione;
        private CU_2020_Sostituto _sostituto;
        private CU_2020_Firmatario _firmatario;
        private CU_2020_PresentazioneTelematica _presentazioneTelematica;
        private List<CU_2020_Certificazione> _certificazioni;

        [YAXSerializableField]
        public int AnnoRiferimento
        {
            get => _annoRiferimento;
            set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
        }

        [YAXSerializableField]
        public bool Annullamento
        {
            get => _annullamento;
            set => this.RaiseAndSetIfChanged(ref _annullamento, value);
        }

        [YAXSerializableField]
        public bool Sostituzione
        {
            get => _sostituzione;
            set => this.RaiseAndSetIfChanged(ref _sostituzione, value);
        }

        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataCertificazione
        {
            get => _dataCertificazione;
            set => this.RaiseAndSetIfChanged(ref _dataCertificazione, value);
        }

        [YAXSerializableField]
        public CU_2020_Sostituto Sostituto
        {
            get => _sostituto;
            set => this.RaiseAndSetIfChanged(ref _sostituto, value);
        }

        [YAXSerializableField]
        public CU_2020_Firmatario Firmatario
        {
            get => _firmatario;
            set => this.RaiseAndSetIfChanged(ref _firmatario, value);
        }

        [YAXSerializableField]
        public CU_2020_PresentazioneTelematica PresentazioneTelematica
        {
            get => _presentazioneTelematica;
            set => this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value);
        }

        [YAXSerializableField]
        public List<CU_2020_Certificazione> Certificazioni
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
            // The commitment date lives only in the PresentazioneTelematica child, and
            // GetDataImpegno reads it back from there, so replacing that child also replaces the
            // stored date.
            PresentazioneTelematica.DataImpegno = data;
        }

        public override DateTime GetDataImpegno()
        {
            return PresentazioneTelematica.DataImpegno;
        }

        public override decimal GetTotaleRitenute()
        {
            // Adds RitenuteAcconto across all certifications, and an empty list gives 0; for
            // example, values of 100.50 and 20 give 120.50.
            return Certificazioni.Sum(x => x.RitenuteAcconto);
        }

        public override string SaveToXml()
        {
            // YAXExceptionHandlingPolicies.DoNotThrow makes YAXLib not raise exceptions for
            // serialization problems.
            var serializer = new YAXSerializer(typeof(CU_2020), YAXExceptionHandlingPolicies.DoNotThrow);
            return serializer.Serialize(this);
        }

        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item)
        {
            // CodiceAttivita is overwritten only when the value is non-blank, so a batch item with
            // an empty code keeps the existing one. The signer and intermediary blocks below copy
            // values as given, so they also copy empty ones.
            if (item.AggiornaDatiCondominio && !string.IsNullOrWhiteSpace(item.CodiceAttivita))
            {
                Sostituto.CodiceAttivita = item.CodiceAttivita;
            }

            if (item.AggiornaDatiFirmatario)
            {
                Firmatario.CodiceFiscale = item.CodiceFiscale;
                Firmatario.CodiceCarica = item.CodiceCarica;
                Firmatario.CodiceFiscaleSocieta = item.CodiceFiscaleSocieta;
                Firmatario.Cognome = item.Cognome;
                Firmatario.Nome = item.Nome;
            }

            if (item.AggiornaDatiIntermediario)
            {
                PresentazioneTelematica.CodiceFiscaleIntermediario = item.CodiceFiscaleIntermediario;
                PresentazioneTelematica.Impegno = item.Impegno;
                PresentazioneTelematica.FirmaIntermediario = item.FirmaIntermediario;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so adding to or removing from the result leaves
        /// Certificazioni unchanged, although the elements are the same objects.
        /// </summary>
        public override List<ICUFornitore> Fornitori => Certificazioni.Cast<ICUFornitore>().ToList();

        public static CU_2020 LoadFromXml(string itemXml)
        {
            var serializer = new YAXSerializer(typeof(CU_2020), YAXExceptionHandlingPolicies.DoNotThrow);
            // The direct cast assumes the deserializer hands back a CU_2020 instance built from
            // the same serializable members that SaveToXml writes.
            return (CU_2020)serializer.Deserialize(itemXml);
        }
    }
}
