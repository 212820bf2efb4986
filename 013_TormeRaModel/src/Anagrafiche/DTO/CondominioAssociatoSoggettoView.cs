/*
 * A non-persistent XPO view row carrying a subject id, plus a plain DTO built from it that copies
 * that id; a null source makes the constructor throw.
 */
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Anagrafiche.DTO
{
    [NonPersistent]
    public class CondominioAssociatoSoggettoView : XPLiteObject
    {
        public CondominioAssociatoSoggettoView(Session session) : base(session) { }

        public Guid IdSoggetto { get; set; }
    }

    public class SoggettoEvidenziatoDTO
    {
        public SoggettoEvidenziatoDTO(CondominioAssociatoSoggettoView source)
        {
            IdSoggetto = source.IdSoggetto;
        }

        public Guid IdSoggetto { get; set; }
    }
}
