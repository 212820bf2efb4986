/*
 * Intervention visibility: public (0), personal (1) or private (2).
 */
namespace TormeRa.Model.Scadenzario.Interventi {
    public enum VisibilitaIntervento {
        Pubblico=0,
        Personale=1,
        Privato=2
    }
}
