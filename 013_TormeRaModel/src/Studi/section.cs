/*
 * Section heading edited through component-model metadata, with SectionTitleConverter named as its
 * type converter. It holds a title and the headings of the debit and credit columns. Each property
 * carries a display name, a description and the same PropertyOrder value of 1.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace TormeRa.Model.Studi {
    [TypeConverter(typeof(SectionTitleConverter))]
    public interface section {
        [DisplayName("Titolo")]
        [TormeRa.Common.Attributes.PropertyOrder(1)]
        [Description("Titolo della sezione")]
        string Titolo { get; set; }
        [DisplayName("A debito")]
        [TormeRa.Common.Attributes.PropertyOrder(1)]
        [Description("Titolo colonna dare")]
        string VoceaDebito { get; set; }
        [DisplayName("A credito")]
        [TormeRa.Common.Attributes.PropertyOrder(1)]
        [Description("Titolo colonna avere")]
        string VoceaCredito { get; set; }
    }
}
