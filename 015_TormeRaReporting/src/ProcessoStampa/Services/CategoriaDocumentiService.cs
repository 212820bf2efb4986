using System.Linq;
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;

namespace TormeRa.Reporting.ProcessoStampa.Services
{
    /// <summary>A condominium's document categories looked up by title in the given unit of work (the caller commits).</summary>
    public class CategoriaDocumentiService
    {
        private readonly UnitOfWork _uow;

        public CategoriaDocumentiService(UnitOfWork uow)
        {
            _uow = uow;
        }

        public bool ExistCategoriaDocumento(string titolo, Condominio condominio) => Trova(titolo, condominio, null) != null;

        /// <summary>The category with that title (under the given parent, when there is one), created when missing.</summary>
        public CategoriaDocumenti CreateIfNotExist(string titolo, Condominio condominio, CategoriaDocumenti categoriaSuperiore)
        {
            return Trova(titolo, condominio, categoriaSuperiore) ?? new CategoriaDocumenti(_uow)
            {
                Titolo = titolo,
                Condominio = _uow.GetObjectByKey<Condominio>(condominio.Id),
                CategoriaSuperiore = categoriaSuperiore,
            };
        }

        private CategoriaDocumenti Trova(string titolo, Condominio condominio, CategoriaDocumenti superiore)
        {
            var idCondominio = condominio.Id;
            return _uow.Query<CategoriaDocumenti>().Where(c => c.Condominio != null && c.Condominio.Id == idCondominio && c.Titolo == titolo).ToList()
                .FirstOrDefault(c => superiore == null || c.CategoriaSuperiore?.Id == superiore.Id);
        }
    }
}
