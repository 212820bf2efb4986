/*
 * Builds a dictionary from the DpStampa enum that maps each constant's Description attribute text
 * to its XmlDescription attribute text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TormeRa.Common.Attributes;
using TormeRa.ConfigModel;
using TormeRa.Model;

namespace TormeRa.Reporting.Postalizzazione.DocumentiPostali
{
    public static class DpStampaUtils
    {
        public static Dictionary<string, string> DpStampaToDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            var dpStampaType = typeof(DpStampa);
            // Enum.GetValues returns one entry per declared constant, so two constants with the
            // same value both resolve to one name through GetName, and the second Add throws.
            foreach (var val in Enum.GetValues(dpStampaType))
            {
                // lookup the name of the enum constant
                string name = Enum.GetName(dpStampaType, val);
                // map the memberinfo
                System.ComponentModel.DescriptionAttribute desc = dpStampaType.GetField(name).GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
                XmlDescriptionAttribute value = dpStampaType.GetField(name).GetCustomAttribute<XmlDescriptionAttribute>();
                // Each constant needs both attributes, since a missing one leaves desc or value
                // null and reading Description throws; duplicate Description texts also make Add
                // throw.
                dictionary.Add(desc.Description, value.Description);
            }
            return dictionary;
        }

    }
}
