/*
 * Who concluded an intervention: nobody (0), an operator (1) or a supplier (2).
 */
namespace TormeRa.Model.Scadenzario.Interventi {
    public enum ConclusioneIntervento {
        Nessuna=0,
        Operatore=1,
        Fornitore=2
    }
}
