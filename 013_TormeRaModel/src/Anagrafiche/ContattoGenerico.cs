using TormeRa.Common.Enums;

namespace TormeRa.Model.Anagrafiche
{
    /// <summary>
    /// A contact (phone, email, PEC…) copied out of a subject's or supplier's contacts, so report
    /// recipients of either kind can be read the same way.
    /// </summary>
    public class ContattoGenerico
    {
        public ContattoGenerico(string riferimento, TipoContatto tipologia, bool utilizzaPerComunicazioni)
        {
            Riferimento = riferimento;
            Tipologia = tipologia;
            UtilizzaPerComunicazioni = utilizzaPerComunicazioni;
        }

        public string Riferimento { get; }
        public TipoContatto Tipologia { get; }
        public bool UtilizzaPerComunicazioni { get; }
    }
}
