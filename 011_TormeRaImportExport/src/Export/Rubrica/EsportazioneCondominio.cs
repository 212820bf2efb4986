/*
 * Data holders for the address book export: EsportazioneCondominio pairs a condominio with the
 * people to list for it, keyed by subject Id so each person is stored once, and each
 * EsportazioneAnagrafica carries the subject and the role written to the RUBRICA column.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using System;
using System.Collections.Generic;

namespace TormeRa.ImportExport.Export.Rubrica
{
    internal class EsportazioneCondominio
    {
        public EsportazioneCondominio()
        {
            Anagrafiche = new Dictionary<Guid, EsportazioneAnagrafica>();
        }

        public Condominio Condominio { get; set; }

        public Dictionary<Guid, EsportazioneAnagrafica> Anagrafiche { get; set; }
    }

    internal class EsportazioneAnagrafica
    {
        public EsportazioneAnagrafica(Soggetto s, UnitaImmobiliare u, RuoloIntestatario r)
        {
            Soggetto = s;
            Ruolo = r;
        }

        public Soggetto Soggetto { get; set; }
        public RuoloIntestatario Ruolo { get; set; }
    }
}
