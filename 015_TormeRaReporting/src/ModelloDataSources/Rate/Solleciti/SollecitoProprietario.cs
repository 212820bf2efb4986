/*
 * Reminder data source that adds a Proprietario recipient to what the Sollecito base supplies.
 * FillMergeFields puts the recipient fields in a complex node and then lets the base add its own
 * fields under the same parent. Both constructors pass through to the base and build Proprietario.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Solleciti;

namespace TormeRa.Reporting.ModelloDataSources.Rate.Solleciti
{
    public class SollecitoProprietario : Sollecito
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent,
                nameof(Proprietario), nameof(Proprietario), MergeFieldType.Complex));
            Sollecito.FillMergeFields(parent);
                }

        public SollecitoProprietario(int index) : base(index)
        {
            Proprietario = new DestinatarioComunicazione(index);
        }

        public SollecitoProprietario(Soggetto proprietario, TormeRa.Model.Gestioni.Solleciti.Sollecito item) : base(item, proprietario)
        {
            Proprietario = new DestinatarioComunicazione(proprietario);
        }

        public DestinatarioComunicazione Proprietario { get; set; }

        /// <summary>
        /// Only Proprietario is rebuilt from soggetto here, and the base method is not called.
        /// </summary>
        public override void CambiaDestinatario(Soggetto soggetto)
        {
            Proprietario = new DestinatarioComunicazione(soggetto);
        }
    }
}
