using TormeRa.Core.Logging;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using System;
using System.Linq;

namespace TormeRa.Utils
{
    /// <summary>
    /// Classe che definisce tutte le utilità per la gestione dei testi personalizzati degli studio.
    /// </summary>
    public static class TestiPersonalizzatiStudio
    {
        private static readonly ILog Log = LogProvider.GetLogger(nameof(TestiPersonalizzatiStudio));

        /// <summary>
        /// Returns the office's custom text for this definition, or the definition's default when
        /// there is none.
        /// </summary>
        public static string GetTesto(Guid idStudio, DefinizioneTestoStudio definizione)
        {
            try
            {
                if (definizione == null) { throw new ArgumentException("definizione non valida"); }

                using (var uow = new UnitOfWork())
                {
                    var testo = uow.Query<StudioAmministratoriTestoPersonalizzato>()
                                    .Where(x => x.Studio.Id == idStudio && x.Identificativo == definizione.Identificativo)
                                    .FirstOrDefault();

                    if (testo == null)
                    {
                        return definizione.DefaultValue;
                    }

                    // A stored row with a null text reads as the default, the same as no row.
                    return (testo.Testo ?? definizione.DefaultValue);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException(nameof(GetTesto), ex);
                // Falls back to the default when the definition is known, otherwise to an empty
                // string; the caller always gets a string, never an exception.
                return (definizione != null ? definizione.DefaultValue : string.Empty);
            }
        }

        /// <summary>
        /// Saves a custom text for an office; the row is created, updated or deleted depending on
        /// whether the text equals the default.
        /// </summary>
        public static void SetTesto(Guid idStudio, DefinizioneTestoStudio definizione, string testo)
        {
            try
            {
                if (definizione == null) { throw new ArgumentException("definizione non valida"); }

                using (var uow = new UnitOfWork())
                {
                    StudioAmministratori studio = uow.GetObjectByKey<StudioAmministratori>(idStudio);
                    // An unknown office aborts the save before any row is created; the exception
                    // is logged below and passed on to the caller.
                    if (studio == null) { throw new ArgumentException("idStudio non valido"); }

                    StudioAmministratoriTestoPersonalizzato modelTesto = uow.Query<StudioAmministratoriTestoPersonalizzato>()
                                                                        .Where(x => x.Studio.Id == idStudio && x.Identificativo == definizione.Identificativo)
                                                                        .FirstOrDefault();

                    if (modelTesto == null)
                    {
                        // Saving the default for an office with no custom text stores nothing, so
                        // only real customizations produce rows.
                        if (definizione.DefaultValue != testo)
                        {
                            modelTesto = new StudioAmministratoriTestoPersonalizzato(uow);
                            modelTesto.Studio = studio;
                            modelTesto.Identificativo = definizione.Identificativo;
                            modelTesto.Testo = testo;
                        }
                    }
                    else if (definizione.DefaultValue == testo)
                    {
                        // Saving the default removes the custom row, so later reads fall back to
                        // the definition's current default.
                        uow.Delete(modelTesto);
                    }
                    else
                    {
                        modelTesto.Testo = testo;
                    }

                    // Runs on every path, including when nothing was staged; errors here are
                    // logged and passed on to the caller.
                    uow.CommitChanges();
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException(nameof(SetTesto), ex);
                throw;
            }
        }
    }

    public sealed class TestiStudio
    {
        public TestiStudio()
        {
        }

        public sealed class Bollettino
        {
            /// <summary>
            /// Definizione del testo principale del bollettino da includere nel testo della mail.
            /// </summary>
            public static readonly DefinizioneTestoStudio TITOLO_1 = new DefinizioneTestoStudio("64EEDA5E-0C27-4046-B91F-DF3895A1ADAD", "BOLLETTINO PAGAMENTO RATE");

            /// <summary>
            /// Definizione del testo principale del bollettino da includere nel nome del file PDF allegato alla mail.
            /// </summary>
            public static readonly DefinizioneTestoStudio TITOLO_2 = new DefinizioneTestoStudio("A76C00F1-97D4-4A22-8F97-AA988328F767", "BOLLETTINO PAGAMENTO RATE");

            /// <summary>
            /// Definizione del testo principale del bollettino da inserire nel documento PDF.
            /// </summary>
            public static readonly DefinizioneTestoStudio TITOLO_3 = new DefinizioneTestoStudio("93F7ADBD-495B-4BFC-9177-DB280EF8EF5E", "BOLLETTINO PAGAMENTO RATE");
        }
    }

    /// <summary>
    /// Pairs a text's identifier, used as the lookup key, with the default shown when an office has
    /// no custom text.
    /// </summary>
    public class DefinizioneTestoStudio
    {
        public DefinizioneTestoStudio(string identificativo, string defaultValue)
        {
            Identificativo = identificativo;
            DefaultValue = defaultValue;
        }

        public string Identificativo { get; private set; }

        public string DefaultValue { get; private set; }
    }
}
