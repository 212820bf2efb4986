/*
 * Fills a text template with values taken from a data object using SmartFormat placeholders.
 */
using TormeRa.ConfigModel;
using TormeRa.Utility;
using DevExpress.Xpo;
using SmartFormat;

namespace TormeRa.Mail {
    public static class MailTemplate  {
 
        public static string Merge(string template, object templateData) {
            return Smart.Format(template, templateData);
        }

    }
}
