/*
 * Describes each kind of deductible work with a fixed settings record: every attribute constructor
 * builds a new TipologiaInterventoDetrazioneConfig from its arguments and stores it in Config,
 * which is all that readers take from the attribute. The overloads differ only in which fields
 * they fill, so a member's settings depend on which overload its attribute uses, and parent lists
 * come from parsing a string argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// Per-value config placed on TipologiaInterventoDetrazione members and read through
    /// GetAttribute. Each constructor overload sets only its own fields; the rest keep defaults,
    /// such as ParentList left null and Order 0.
    /// </summary>
    public class TipologiaInterventoDetrazioneConfigAttribute : Attribute
    {
        /// <summary>
        /// Has a public setter, so the record read from an attribute can be replaced or changed by
        /// whoever holds it.
        /// </summary>
        public TipologiaInterventoDetrazioneConfig Config { get; set; }

        /// <summary>
        /// Only IsEnabled is set: both percentages stay 0, every other flag is false, and
        /// ParentList is null.
        /// </summary>
        public TipologiaInterventoDetrazioneConfigAttribute(bool isEnabled)
        {
            Config = new TipologiaInterventoDetrazioneConfig
            {
                IsEnabled = isEnabled
            };
        }

        /// <summary>
        /// Full settings without order: Order and Tipo stay 0, IsMasterItem is false, and
        /// ParentList is null.
        /// </summary>
        public TipologiaInterventoDetrazioneConfigAttribute(bool isEnabled, bool interventoSuperbonus, int percentualeDetrazione, int percentualeDetrazioneSuperbonus, bool isTrainante, bool isCessioneCreditoEnabled)
        {
            Config = new TipologiaInterventoDetrazioneConfig
            {
                IsEnabled = isEnabled,
                InterventoSuperbonus = interventoSuperbonus,
                PercentualeDetrazione = percentualeDetrazione,
                PercentualeDetrazioneSuperbonus = percentualeDetrazioneSuperbonus,
                IsTrainante = isTrainante,
                IsCessioneCreditoEnabled = isCessioneCreditoEnabled,
            };
        }

        /// <summary>
        /// Same as the six-value overload plus Order; tipo is optional, so leaving it out stores 0.
        /// </summary>
        public TipologiaInterventoDetrazioneConfigAttribute(bool isEnabled, bool interventoSuperbonus, int percentualeDetrazione, int percentualeDetrazioneSuperbonus, bool isTrainante, bool isCessioneCreditoEnabled, int order, int tipo = 0)
        {
            Config = new TipologiaInterventoDetrazioneConfig
            {
                IsEnabled = isEnabled,
                InterventoSuperbonus = interventoSuperbonus,
                PercentualeDetrazione = percentualeDetrazione,
                PercentualeDetrazioneSuperbonus = percentualeDetrazioneSuperbonus,
                IsTrainante = isTrainante,
                IsCessioneCreditoEnabled = isCessioneCreditoEnabled,
                Order = order,
                Tipo = tipo
            };
        }
        /// <summary>
        /// Like the six-value overload but with parents; a null parentList throws on Split, while
        /// an empty one parses to nothing and leaves ParentList an empty list rather than null.
        /// </summary>
        public TipologiaInterventoDetrazioneConfigAttribute(bool isEnabled, bool interventoSuperbonus, int percentualeDetrazione, int percentualeDetrazioneSuperbonus, bool isTrainante, bool isCessioneCreditoEnabled, string parentList)
        {
            // Comma-separated parent type numbers. Parts that are not numbers are skipped, so "3,
            // x,4" gives [3] because " 4" with a space still parses but "x" does not. Each number
            // is cast to the enum without a range check.
            var parents = parentList.Split(',').Where(x => int.TryParse(x, out _)).Select(int.Parse).ToList();
            // Order is not set here and stays 0.
            Config = new TipologiaInterventoDetrazioneConfig
            {
                IsEnabled = isEnabled,
                InterventoSuperbonus = interventoSuperbonus,
                PercentualeDetrazione = percentualeDetrazione,
                PercentualeDetrazioneSuperbonus = percentualeDetrazioneSuperbonus,
                IsTrainante = isTrainante,
                IsCessioneCreditoEnabled = isCessioneCreditoEnabled,
                ParentList = parents.Select(i => (TipologiaInterventoDetrazione)i).ToList()
            };
        }
        public TipologiaInterventoDetrazioneConfigAttribute(bool isEnabled, bool interventoSuperbonus, int percentualeDetrazione, int percentualeDetrazioneSuperbonus, bool isTrainante, bool isCessioneCreditoEnabled, string parentList, int order)
        {
            // int.TryParse accepts surrounding whitespace, so for example "1, 2" splits into "1"
            // and " 2" and gives [1, 2].
            var parents = parentList.Split(',').Where(x => int.TryParse(x, out _)).Select(int.Parse).ToList();
            // Same record as the parent-list overload, with Order also set.
            Config = new TipologiaInterventoDetrazioneConfig
            {
                IsEnabled = isEnabled,
                InterventoSuperbonus = interventoSuperbonus,
                PercentualeDetrazione = percentualeDetrazione,
                PercentualeDetrazioneSuperbonus = percentualeDetrazioneSuperbonus,
                IsTrainante = isTrainante,
                IsCessioneCreditoEnabled = isCessioneCreditoEnabled,
                ParentList = parents.Select(i => (TipologiaInterventoDetrazione)i).ToList(),
                Order = order
            };
        }
        /// <summary>
        /// For grouping (master) items: no percentages are set, so both stay 0.
        /// </summary>
        public TipologiaInterventoDetrazioneConfigAttribute(bool isEnabled, bool interventoSuperbonus, bool isMasterItem, bool isCessioneCreditoEnabled)
        {
            // IsTrainante stays false and ParentList null; only the four flags given are set.
            Config = new TipologiaInterventoDetrazioneConfig
            {
                IsEnabled = isEnabled,
                InterventoSuperbonus = interventoSuperbonus,
                IsMasterItem = isMasterItem,
                IsCessioneCreditoEnabled = isCessioneCreditoEnabled
            };
        }
        /// <summary>
        /// Master-item overload plus Order; the percentages are still 0.
        /// </summary>
        public TipologiaInterventoDetrazioneConfigAttribute(bool isEnabled, bool interventoSuperbonus, bool isMasterItem, bool isCessioneCreditoEnabled, int order)
        {
            Config = new TipologiaInterventoDetrazioneConfig
            {
                IsEnabled = isEnabled,
                InterventoSuperbonus = interventoSuperbonus,
                IsMasterItem = isMasterItem,
                IsCessioneCreditoEnabled = isCessioneCreditoEnabled,
                Order = order
            };
        }
    }

    /// <summary>
    /// Percentages are whole numbers, for example 50 for 50%. ParentList is null unless a
    /// parentList overload was used, and callers check for that.
    /// </summary>
    public class TipologiaInterventoDetrazioneConfig
    {
        public bool IsEnabled { get; set; }
        public bool InterventoSuperbonus { get; set; }
        /// <summary>
        /// Whole percentage for the ordinary deduction, 0 when the overload used takes no
        /// percentages.
        /// </summary>
        public int PercentualeDetrazione { get; set; }
        public int PercentualeDetrazioneSuperbonus { get; set; }
        public bool IsTrainante { get; set; }
        public bool IsMasterItem { get; set; }
		public bool IsCessioneCreditoEnabled { get; set; }
        /// <summary>
        /// Built in the order the numbers appear in parentList; duplicates are kept.
        /// </summary>
        public List<TipologiaInterventoDetrazione> ParentList { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// Set only by the overload with a tipo argument; 0 everywhere else.
        /// </summary>
        public int Tipo { get; set; }
    }
}
