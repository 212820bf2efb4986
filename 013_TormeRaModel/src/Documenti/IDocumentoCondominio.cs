/*
 * Lets a document return its Condominio through a method rather than a property.
 */
using TormeRa.Model.Condomini;

namespace TormeRa.Model.Documenti
{
    public interface IDocumentoCondominio
    {
        Condominio GetCondominio();
    }
}
