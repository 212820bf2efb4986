/*
 * Who raised a report: a subject (0), the administrator (1) or a supplier (2).
 */
namespace TormeRa.Model.Scadenzario.Interventi {
    public enum TipoSegnalazione {
        Soggetto=0,
        Amministratore = 1,
        Fornitore = 2
    }
}
