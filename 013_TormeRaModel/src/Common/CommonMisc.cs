/*
 * CheckedEntity pairs a lookup record with a checked flag. ContattoElencoModel carries an optional
 * TipoContatto and its reference text.
 */
using TormeRa.Common.Enums;
using TormeRa.Common.Interfaces;

namespace TormeRa.Model.Common
{
    public class CheckedEntity<T> where T : class, ILookupItem
    {
        public T Record { get; set; }
        public bool Checked { get; set; }

        public CheckedEntity(T record, bool isChecked)
        {
            Record = record;
            Checked = isChecked;
        }
    }

    public class ContattoElencoModel
    {
        public TipoContatto? Tipologia { get; set; }
        public string Riferimento { get; set; }
    }
}
