/*
 * Reads SMTP settings without mapping a table. Smtp_server is a non-persistent XPO object with
 * three nullable strings, and SmtpServerViewUtils returns raw SQL whose selected columns match
 * those property names. The query keeps only rows whose Attivo is 1, treating a null Attivo as 0,
 * and reads WITH (NOLOCK), so it can return uncommitted rows.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;

namespace TormeRa.ConfigModel
{
    [DevExpress.Xpo.NonPersistent]
    public class Smtp_server : DevExpress.Xpo.XPLiteObject
    {
        [DevExpress.Xpo.Size(150)]
        [DevExpress.Xpo.Nullable(true)]
        public String SmtpServer { get; set; }

        [DevExpress.Xpo.Size(150)]
        [DevExpress.Xpo.Nullable(true)]
        public String Username { get; set; }

        [DevExpress.Xpo.Size(150)]
        [DevExpress.Xpo.Nullable(true)]
        public String Password { get; set; }


        public Smtp_server(DevExpress.Xpo.Session session) : base(session)
        {
        }
    }

    public class SmtpServerViewUtils
    {
        public static string SelectQuery()
        {

            return @"
                   SELECT 
                         SS.SmtpServer
                        ,SS.Username
                        ,SS.Password
                    FROM	[dbo].[Smtp_server] SS WITH (NOLOCK)
                    WHERE ISNULL(SS.Attivo, 0) = 1";

        }
    }
}
