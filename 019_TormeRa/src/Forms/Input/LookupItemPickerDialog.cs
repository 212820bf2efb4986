/*
 * Reuses ObjectPickerDialog unchanged except for the text of each entry, which comes from
 * DescrizioneLookup through the Testo override.
 */
using System.Collections.Generic;
using TormeRa.Common.Interfaces;

namespace TormeRa.Forms.Input
{
    /// <summary>Picker of one lookup item (entity), shown by its DescrizioneLookup.</summary>
    public class LookupItemPickerDialog<T> : ObjectPickerDialog<T> where T : class, ILookupItem
    {
        public LookupItemPickerDialog(string titolo, IEnumerable<T> elementi, bool includeNullItem, T selectedElement, string nullItemCaption)
            : base(titolo, elementi, includeNullItem, selectedElement, nullItemCaption)
        {
        }

        /// <summary>
        /// Runs from the base constructor, before this class's constructor body, so it may use only
        /// its argument.
        /// </summary>
        protected override string Testo(T elemento) => elemento?.DescrizioneLookup;
    }
}
