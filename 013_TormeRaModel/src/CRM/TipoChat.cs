/*
 * Chat visibility: public (zero, the default) or private.
 */
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using MoreLinq;
using TormeRa.Common.Enums;
using YAXLib;

namespace TormeRa.Model.CRM {
    public enum TipoChat {
        Pubblica,
        Privata,
    }
}
