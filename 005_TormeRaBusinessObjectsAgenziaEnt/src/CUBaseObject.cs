/*
 * Base type for the year-specific CU documents; each subclass supplies dates, the withholding
 * total, XML saving, suppliers and signer changes. The static GetCUObject maps a reference year to
 * the type of the following year and deserializes the XML into it. Years 2014 to 2021 go through
 * each type's own LoadFromXml, and 2022 to 2024 go through the generic YAXLib loader below.
 * Callers must null-check the result: both an unknown year and a thrown exception yield null.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common.Validation;
using TormeRa.Core.Logging;
using ReactiveUI;
using System;
using System.Collections.Generic;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU
{
    public abstract class CUBaseObject : BusinessObject
    {
        /// <summary>
        /// Shared by every subclass instance; only GetCUObject writes to it, and only when loading
        /// throws.
        /// </summary>
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        public abstract void SetDataCertificazione(DateTime data);
        public abstract void SetDataImpegno(DateTime data);
        public abstract DateTime GetDataImpegno();

        public abstract decimal GetTotaleRitenute();

        public abstract string SaveToXml();

        public abstract List<ICUFornitore> Fornitori { get; }
        public abstract void CambiaDatiFirmatario(AggiornamentoBatchCU item);
        /// <summary>
        /// Example: annoRiferimento 2024 loads CU_2025 and 2016 loads CU_2017. 2013 or 2025 fall to
        /// default and return null without logging anything.
        /// </summary>
        public static CUBaseObject GetCUObject(int annoRiferimento, string xmlData)
        {
            try
            {
                switch (annoRiferimento)
                {
                    case 2014: return BusinessObjects.AgenziaEntrate.CU.CU2015.CU_2015.LoadFromXml(xmlData);
                    case 2015: return BusinessObjects.AgenziaEntrate.CU.CU2016.CU_2016.LoadFromXml(xmlData);
                    case 2016: return BusinessObjects.AgenziaEntrate.CU.CU2017.CU_2017.LoadFromXml(xmlData);
                    case 2017: return BusinessObjects.AgenziaEntrate.CU.CU2018.CU_2018.LoadFromXml(xmlData);
                    case 2018: return BusinessObjects.AgenziaEntrate.CU.CU2019.CU_2019.LoadFromXml(xmlData);
                    case 2019: return BusinessObjects.AgenziaEntrate.CU.CU2020.CU_2020.LoadFromXml(xmlData);
                    case 2020: return BusinessObjects.AgenziaEntrate.CU.CU2021.CU_2021.LoadFromXml(xmlData);
                    case 2021: return BusinessObjects.AgenziaEntrate.CU.CU2022.CU_2022.LoadFromXml(xmlData);
                    case 2022: return LoadFromXml<BusinessObjects.AgenziaEntrate.CU.CU2023.CU_2023>(xmlData);
                    case 2023: return LoadFromXml<BusinessObjects.AgenziaEntrate.CU.CU2024.CU_2024>(xmlData);
                    case 2024: return LoadFromXml<BusinessObjects.AgenziaEntrate.CU.CU2025.CU_2025>(xmlData);
                    default:
                        return null;
                }

            }
            catch (Exception e)
            {
                Log.ErrorException("GetCUObject", e);
                return null;
            }

        }

        public static T LoadFromXml<T>(string itemXml) where T : class
        {
            // Under DoNotThrow, YAXLib records parse problems instead of throwing. Malformed XML
            // can therefore come back as null or as a partly filled object without ever reaching
            // the catch in GetCUObject.
            var serializer = new YAXSerializer(typeof(T), YAXExceptionHandlingPolicies.DoNotThrow);
            // Casting a null result gives null, so this line does not throw when deserialization
            // fails.
            return (T)serializer.Deserialize(itemXml);
        }
    }
}
