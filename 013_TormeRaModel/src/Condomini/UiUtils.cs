/*
 * Supplies fixed string choices for lookup controls. StringValue pairs a stored Valore with a
 * shown Descrizione and exposes that description through ILookupItem.
 */
namespace TormeRa.Model.Condomini
{
    using System.Collections.Generic;
    using TormeRa.Common.Interfaces;
    using TormeRa.Model.Anagrafiche;
    using DevExpress.Xpo;

    public class StringValue : ILookupItem
    {
        /// <summary> Ottiene o imposta Descrizione </summary>
        public string Descrizione { get; set; }

        /// <summary> Ottiene o imposta Valore </summary>
        public string Valore { get; set; }

        /// <summary>
        /// The lookup text is just the description, with no formatting.
        /// </summary>
        public string DescrizioneLookup => this.Descrizione;
    }

    public static class UIUtils
    {
        /// <summary>
        /// A new list is built on each call, so callers may change it freely. The "-" entry is the
        /// first, placeholder choice.
        /// </summary>
        public static List<StringValue> GetValoriTipoContrattoGecow()
        {
            return new List<StringValue> {
                new StringValue { Valore = "-", Descrizione = "-" },
                new StringValue { Valore = "Semplice", Descrizione = "Semplice" },
                new StringValue { Valore = "Completo", Descrizione = "Completo" }
            };
        }
    }
}
