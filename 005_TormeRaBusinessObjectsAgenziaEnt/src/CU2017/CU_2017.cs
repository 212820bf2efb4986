/*
 * Holds the 2017 certification (CU_2017) as a reactive object whose serializable properties raise
 * change notifications, and converts it to and from XML through YAXLib. The root carries the
 * header flags and dates, plus a Sostituto, a Firmatario, a PresentazioneTelematica and a list of
 * certifications. The CUBaseObject overrides reach into those sub-objects to set dates, total the
 * withholdings, expose the certifications as suppliers and apply batch updates. Its validation
 * rules are attached through the Validator attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017 {
    [Validator(typeof(CU_2017Validator))]
    public class CU_2017 : CUBaseObject {
        private int _annoRiferimento;
        private bool _annullamento;
        private bool _sostituzione;
        private DateTime _dataCertificazione;
        private CU_2017_Sostituto _sostituto;
        private CU_2017_Firmatario _firmatario;
        private CU_2017_PresentazioneTelematica _presentazioneTelematica;
        private List<CU_2017_Certificazione> _certificazioni;

        /// <summary>
        /// Creates the sub-objects and an empty list up front, because SetDataImpegno,
        /// GetDataImpegno, GetTotaleRitenute, Fornitori and CambiaDatiFirmatario dereference them
        /// without null checks.
        /// </summary>
        public CU_2017() {
            Sostituto = new CU_2017_Sostituto();
            Firmatario = new CU_2017_Firmatario();
            PresentazioneTelematica = new CU_2017_PresentazioneTelematica();
            Certificazioni = new List<CU_2017_Certificazione>();
        }

        [YAXSerializableField]
        public int AnnoRiferimento {
            get => _annoRiferimento; 
            set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
        }
        [YAXSerializableField]
        public bool Annullamento {
            get => _annullamento; 
            set => this.RaiseAndSetIfChanged(ref _annullamento, value);
        }
        [YAXSerializableField]
        public bool Sostituzione {
            get => _sostituzione; 
            set => this.RaiseAndSetIfChanged(ref _sostituzione, value);
        }
        /// <summary>
        /// The "o" format writes the date in round-trip ISO 8601 form, so its full precision and
        /// kind survive SaveToXml followed by LoadFromXml.
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataCertificazione {
            get => _dataCertificazione; 
            set => this.RaiseAndSetIfChanged(ref _dataCertificazione, value);
        }
        [YAXSerializableField]
        public CU_2017_Sostituto Sostituto {
            get => _sostituto; 
            set => this.RaiseAndSetIfChanged(ref _sostituto, value);
        }
        [YAXSerializableField]
        public CU_2017_Firmatario Firmatario {
            get => _firmatario; 
            set => this.RaiseAndSetIfChanged(ref _firmatario, value);
        }
        [YAXSerializableField]
        public CU_2017_PresentazioneTelematica PresentazioneTelematica {
            get => _presentazioneTelematica; 
            set => this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value);
        }
        [YAXSerializableField]
        public List<CU_2017_Certificazione> Certificazioni {
            get => _certificazioni; 
            set => this.RaiseAndSetIfChanged(ref _certificazioni, value);
        }

        public override void SetDataCertificazione(DateTime data) {
            DataCertificazione = data;
        }
        public override void SetDataImpegno(DateTime data) {
            PresentazioneTelematica.DataImpegno = data;
        }
        public override DateTime GetDataImpegno() {
            return PresentazioneTelematica.DataImpegno;
        }

        /// <summary>
        /// Adds RitenuteAcconto over every certification. An empty list gives 0, and two
        /// certifications with 100.50 and 20 give 120.50.
        /// </summary>
        public override decimal GetTotaleRitenute() {
            return Certificazioni.Sum(x => x.RitenuteAcconto);
        }

        public override string SaveToXml() {
            // Under DoNotThrow, serialization errors are not raised as exceptions from this call.
            YAXSerializer serializer = new YAXSerializer(typeof(CU_2017), YAXExceptionHandlingPolicies.DoNotThrow);
            return serializer.Serialize(this);
        }
        /// <summary>
        /// Each of the three flags on the batch item gates its own block independently. The
        /// activity code is replaced only by a non-blank value, while signer and intermediary
        /// fields are copied as they are, so a blank source value clears the target.
        /// </summary>
        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item) {
            if (item.AggiornaDatiCondominio && !string.IsNullOrWhiteSpace(item.CodiceAttivita)) {
                Sostituto.CodiceAttivita = item.CodiceAttivita;
            }
            if (item.AggiornaDatiFirmatario) {
                Firmatario.CodiceFiscale = item.CodiceFiscale;
                Firmatario.CodiceCarica = item.CodiceCarica;
                Firmatario.CodiceFiscaleSocieta = item.CodiceFiscaleSocieta;
                Firmatario.Cognome = item.Cognome;
                Firmatario.Nome = item.Nome;
            }
            if (item.AggiornaDatiIntermediario) {
                PresentazioneTelematica.CodiceFiscaleIntermediario = item.CodiceFiscaleIntermediario;
                PresentazioneTelematica.Impegno = item.Impegno;
                PresentazioneTelematica.FirmaIntermediario = item.FirmaIntermediario;
            }
        }

        /// <summary>
        /// Builds a new list on every read, so adding to or removing from it leaves Certificazioni
        /// unchanged; Cast throws during ToList if an element does not implement ICUFornitore.
        /// </summary>
        public override List<ICUFornitore> Fornitori => Certificazioni.Cast<ICUFornitore>().ToList();

        public static CU_2017 LoadFromXml(string itemXml) {
            YAXSerializer serializer = new YAXSerializer(typeof(CU_2017), YAXExceptionHandlingPolicies.DoNotThrow);
            return (CU_2017)serializer.Deserialize(itemXml);
        }
    }
}
