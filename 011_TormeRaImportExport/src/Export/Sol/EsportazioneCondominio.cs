/*
 * Data holders for the Sol export: each EsportazioneCondominio pairs a condominio with a
 * string-to-string Settori map and with its people, stored as EsportazioneAnagrafica entries that
 * tie a subject to a unit and a role.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using System.Collections.Generic;

namespace TormeRa.ImportExport.Export.Sol
{
    internal class EsportazioneCondominio
    {
        public EsportazioneCondominio()
        {
            Settori = new Dictionary<string, string>();
            Anagrafiche = new Dictionary<string, EsportazioneAnagrafica>();
        }

        public Condominio Condominio { get; set; }
        public Dictionary<string, string> Settori { get; set; }

        public Dictionary<string, EsportazioneAnagrafica> Anagrafiche { get; set; }
    }

    internal class EsportazioneAnagrafica
    {
        public EsportazioneAnagrafica(Soggetto s,UnitaImmobiliare u,RuoloIntestatario r)
        {
            Soggetto = s;
            Unita = u;
            Ruolo = r;
        }

        public Soggetto Soggetto { get; set; }
        public UnitaImmobiliare Unita { get; set; }
        public RuoloIntestatario Ruolo { get; set; }

        public string Key
        {
            get
            {
                // Combines unit Id and subject Id as unit_subject, so one person holding two units
                // yields two distinct keys.
                return string.Format("{0}_{1}", Unita.Id, Soggetto.Id);
            }
        }
    }
}
