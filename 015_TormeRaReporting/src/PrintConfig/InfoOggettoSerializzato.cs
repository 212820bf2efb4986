/*
 * Stores and retrieves per-user objects in the configuration database as JSON rows, keyed by the
 * user and the full name of the object's type. GetOggettiSerializzati reads and deserialises the
 * rows for one type, SalvaOggettoSerializzato always adds a new row, and
 * EliminaOggettoSerializzato removes one row by Id. Each method opens and disposes its own unit of
 * work. Reading and writing share Impostazioni, so objects are read back with the same contract
 * they were written with. Matching uses Type.FullName, so renaming or moving a saved type leaves
 * its old rows unmatched.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TormeRa.ConfigModel;

namespace TormeRa.Reporting.PrintConfig
{
    /// <summary>A saved user object read back from the configuration database.</summary>
    public class InfoOggettoSerializzato<T>
    {
        public Guid Id { get; set; }
        public string DescrizioneUtente { get; set; }
        public T Oggetto { get; set; }
    }

    /// <summary>
    /// The current user's saved objects (OggettoSerializzato in the configuration database), kept
    /// as JSON under the type's full name.
    /// </summary>
    public static class OggettiSerializzatiUtils
    {
        /// <summary>Print configurations carry an expandable TypeConverter (for the property grid), which Json.NET would otherwise use to write them as plain text.</summary>
        private static readonly JsonSerializerSettings Impostazioni = new JsonSerializerSettings { ContractResolver = new ResolverOggetti(), ObjectCreationHandling = ObjectCreationHandling.Replace };

        /// <summary>
        /// Json.NET asks for a contract for every type it meets, nested property types included, so
        /// nested objects with such a converter are written property by property too.
        /// </summary>
        private sealed class ResolverOggetti : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType) =>
                TypeDescriptor.GetConverter(objectType) is ExpandableObjectConverter ? CreateObjectContract(objectType) : base.CreateContract(objectType);
        }

        /// <summary>
        /// Impostazioni uses ObjectCreationHandling.Replace, so collections and objects that a
        /// constructor pre-fills are replaced by the saved values instead of being merged with
        /// them.
        /// </summary>
        public static List<InfoOggettoSerializzato<T>> GetOggettiSerializzati<T>()
        {
            // With no logged-in user the result is an empty list, not an error.
            if (SuiteApp.CurrentUtente == null) return new List<InfoOggettoSerializzato<T>>();
            var idUtente = SuiteApp.CurrentUtente.Id;
            var tipo = typeof(T).FullName;
            using (var uow = SuiteApp.CreateConfigUow())
            {
                // The database query filters by user and type. Ordering by description and JSON
                // deserialisation run in memory after the first ToList, and the final ToList
                // completes them before the unit of work is disposed.
                return uow.Query<OggettoSerializzato>()
                    .Where(o => o.Utente != null && o.Utente.Id == idUtente && o.TypeFullName == tipo).ToList()
                    .OrderBy(o => o.DescrizioneUtente)
                    .Select(o => new InfoOggettoSerializzato<T> { Id = o.Id, DescrizioneUtente = o.DescrizioneUtente, Oggetto = JsonConvert.DeserializeObject<T>(o.ObjectData, Impostazioni) })
                    .ToList();
            }
        }

        /// <summary>
        /// The current user's Id is read without a check, so a logged-in user is required. Saving
        /// under an existing description adds a second row instead of replacing the first.
        /// </summary>
        public static void SalvaOggettoSerializzato<T>(T oggetto, string descrizione)
        {
            using (var uow = SuiteApp.CreateConfigUow())
            {
                new OggettoSerializzato(uow)
                {
                    // The user is loaded in this same unit of work, because XPO references must
                    // belong to the session that saves the object.
                    Utente = uow.GetObjectByKey<Utente>(SuiteApp.CurrentUtente.Id),
                    TypeFullName = typeof(T).FullName,
                    Tipo = TipoOggettoSerializzato.Utente,
                    DescrizioneUtente = descrizione,
                    ObjectData = JsonConvert.SerializeObject(oggetto, Impostazioni),
                };
                // Nothing is written until CommitChanges, so leaving the using block without it
                // discards the new row.
                uow.CommitChanges();
            }
        }

        public static void EliminaOggettoSerializzato(Guid id)
        {
            using (var uow = SuiteApp.CreateConfigUow())
            {
                var o = uow.GetObjectByKey<OggettoSerializzato>(id);
                // An unknown Id is ignored silently.
                if (o == null) return;
                uow.Delete(o);
                uow.CommitChanges();
            }
        }
    }
}
