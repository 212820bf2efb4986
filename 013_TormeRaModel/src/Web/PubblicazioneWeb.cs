using System.Drawing.Design;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.Web.UI;
using TormeRa.Model.Medias;
using System.Linq.Expressions;
using FluentValidation;

namespace TormeRa.Model.Web {
    /// <summary>
    /// Pubblicazione del sito web
    /// Completa: Tutti gli aggiornamenti vengono visualizzati nella sezione, tutti possono accedere e leggere tutto
    /// Limitata: Tutti gli aggiornamenti vengono visualizzati nella sezione, ma vengono visualizzati i dettagli (file allegati e commenti) solo del soggetto web che ha caricato l'aggiornamento
    /// Criptata: Solo il soggetto web può visualizzare
    /// </summary>
    public enum PubblicazioneWeb {
        /// <summary>
        /// Nessuna is fixed at 99, which leaves it apart from the real publishing levels.
        /// </summary>
        Completa=0,
        Limitata=1,
        Criptata=2,
        Nessuna = 99
    }
    
}
