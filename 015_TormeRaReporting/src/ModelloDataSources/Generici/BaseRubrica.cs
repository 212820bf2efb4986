/*
 * Generic address-book data sources: a list of rows of a RigaRubrica type, extended with either a
 * condominium or a studio header.
 */
using System.Collections.Generic;

namespace TormeRa.Reporting.ModelloDataSources.Generici
{
    public class BaseRubrica<T> : BaseModelloDataSource where T : RigaRubrica
    {
        public List<T> Righe { get; set; }
    }

    public class BaseRubricaCondominio<T> : BaseRubrica<T> where T : RigaRubrica
    {
        public Condominio Condominio { get; set; }
    }

    public class BaseRubricaStudio<T> : BaseRubrica<T> where T : RigaRubrica
    {
        public StudioAmministratori Studio { get; set; }
    }
}
