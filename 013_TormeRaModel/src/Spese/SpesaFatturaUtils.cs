/*
 * Maps the stored automatism type and the optional registration date to the extended status shown
 * for an invoice expense.
 */
using System;

namespace TormeRa.Model.Spese
{
    public static class SpesaFatturaUtils
    {
        public static AutomatismiSuddivisione.TipoAutomatismoEsteso GetTipoRegistrazioneSpesaEsteso(AutomatismiSuddivisione.TipoAutomatismo tipoAutomatismo, DateTime? dataRegistrazione)
        {
            AutomatismiSuddivisione.TipoAutomatismoEsteso retValue;

            switch (tipoAutomatismo)
            {
                // Automatic registration maps straight across, whatever the date.
                case AutomatismiSuddivisione.TipoAutomatismo.REGISTRAZIONE_AUTOMATICA:
                    retValue = AutomatismiSuddivisione.TipoAutomatismoEsteso.REGISTRAZIONE_AUTOMATICA;
                    break;

                case AutomatismiSuddivisione.TipoAutomatismo.MANUALE:
                    // A MANUALE expense that still carries an automatic registration date was
                    // registered automatically and then edited; with no date it is plainly manual.
                    if (dataRegistrazione.HasValue)
                        retValue = AutomatismiSuddivisione.TipoAutomatismoEsteso.REGISTRAZIONE_AUTOMATICA_MODIFICATA;
                    else if(dataRegistrazione.HasValue == false)
                        retValue = AutomatismiSuddivisione.TipoAutomatismoEsteso.MANUALE;
                    else
                        retValue = AutomatismiSuddivisione.TipoAutomatismoEsteso.MANUALE;
                    break;

                // Any other enum value falls back to MANUALE.
                default:
                    retValue = AutomatismiSuddivisione.TipoAutomatismoEsteso.MANUALE;
                    break;
            }

            return retValue;
        }
    }
}
