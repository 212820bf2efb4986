/*
 * Use of a property unit: residential (0) or commercial (1).
 */
using TormeRa.Common.Attributes;
using System.ComponentModel.DataAnnotations.Schema;

namespace TormeRa.Model.Studi {
    public enum UtilizzoUnitaImmobiliare {
        Abitativo=0,
        Commericiale =1
    }
}
