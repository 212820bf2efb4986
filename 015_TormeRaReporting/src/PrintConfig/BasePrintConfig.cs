/*
 * Empty print-configuration base that is Observable, implements IStampaConfig and uses
 * PropertySorter as its type converter.
 */
using System.ComponentModel;
using TormeRa.Common;
using TormeRa.Common.Attributes;

namespace TormeRa.Reporting.PrintConfig
{
    [TypeConverter(typeof(PropertySorter))]
    public class BasePrintConfig : Observable, IStampaConfig
    {
    }
}
