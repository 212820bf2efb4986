/*
 * Gives non-persistent XPO view objects a Guid key, so result rows stay distinct without being
 * mapped to a table.
 */
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Common
{
    [NonPersistent()]
    public class BaseQueryView : XPLiteObject
    {
        [Key()]
        public Guid Id { get; set; }

        public BaseQueryView(Session session)
            : base(session)
        {
        }
    }
}
