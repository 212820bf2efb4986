/*
 * Deep-copies an XPO object graph from its own session into a target session. It follows reference
 * properties, and collections that are aggregated or marked with ForceClone, recursively. What it
 * copies is limited by three static type lists, by filtriEntita (a Guid per type name, e.g.
 * "Condominio"), and by special rules for suppliers, subjects, reminder configurations and other
 * records tied to a condominium. Each visited source key is remembered in clonedObjects, so shared
 * or cyclic references resolve to one target. Archive documents and non-fictitious suppliers are
 * gathered in public dictionaries for the caller, and with onlyDocuments the walk creates and
 * writes nothing else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Model.CRM;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Documenti;
using TormeRa.Model.Documenti.DTO;
using TormeRa.Model.Fatture;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni.Subentri;
using TormeRa.Model.Logs;
using TormeRa.Model.Modelli;
using TormeRa.Model.Studi;
using TormeRa.Model.Web.Abilitazioni;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using Gestione = TormeRa.Model.Gestioni.Gestione;

namespace TormeRa.ImportExport.Export.Suite
{
    internal class XpoClonerWithFilters
    {
        /// <summary>
        /// Related objects whose exact runtime type is listed here are never followed, whatever
        /// _allowAllType or the other lists say. Matching is by GetType equality, so subclasses do
        /// not match.
        /// </summary>
        private static List<Type> toBeSkippedTypes = new List<Type>
        {
            typeof(PartecipanteChat),
            typeof(VisualizzazioneChatOperatore),
            typeof(Chat),
            typeof(IndirizzoEmail),
            typeof(MessaggioEmail),
            typeof(CartellaEmail),
            typeof(CasellaEmail),
            typeof(LogRecord14)
        };

        /// <summary>
        /// When the source is a Fornitore, Soggetto or ConfigurazioneSollecito, only related
        /// objects of exactly these types are followed. A Soggetto may also follow a
        /// StudioAmministratori reference. A null related object counts as a match through "??
        /// true".
        /// </summary>
        private static List<Type> toBeIncludedTypes = new List<Type>
        {
            typeof(TormeRa.Model.Anagrafiche.Contatto),
            typeof(ContattoStudio),
            typeof(ContattoAmministratore),
            typeof(ContattoSoggetto),
            typeof(ContattoSoggettoPrivato),
            typeof(ContattoFornitore),
            typeof(Indirizzo)
        };

        /// <summary>
        /// Unless _allowAllType is set, a related object must be exactly one of these types to be
        /// cloned. For references a null value passes, so the property is simply set to null. For
        /// collection items a null fails.
        /// </summary>
        private static List<Type> allowedTypes = new List<Type>
        {
            typeof(Indirizzo),

            typeof(StudioAmministratori),
            typeof(Amministratore),
            typeof(Condominio),
            typeof(ClassificazioneUnita),
            typeof(Corpo),
            typeof(UnitaImmobiliare),
            typeof(Gestione),
            typeof(Soggetto),
            typeof(SuddivisioneImportiIntestatario),
            typeof(IntestatarioUnitaImmobiliare),
            typeof(Subentro),
            typeof(IntestatarioSubentro),
            typeof(RegistroPercentuali),
            typeof(TabellaMillesimale),
            typeof(MillesimiIntestatario),
            typeof(MillesimiUnita),
            typeof(MillesimiSubentro),
            typeof(Assemblea),
            typeof(OrdineDelGiorno),
            typeof(ConvocazioneSoggetto),
            typeof(ConvocazioneIntestatario),
            typeof(ModelloDocumento),
            typeof(Sinistro),
            typeof(Contratto)
        };

        /// <summary>
        /// A related object whose short type name is a key here is cloned only if its Guid "id"
        /// equals the stored value. Keys are unique, so each type name filters on at most one Guid.
        /// </summary>
        private Dictionary<string, Guid> filtriEntita = new Dictionary<string, Guid>();
        /// <summary>
        /// Keyed by source Guid and filled even when onlyDocuments is true. It grows across every
        /// Clone call on this instance.
        /// </summary>
        public Dictionary<Guid, IDocumentoArchivio> documentiDaCopiare = new Dictionary<Guid, IDocumentoArchivio>();
        /// <summary>
        /// Suppliers met during the walk, keyed by source Guid, leaving out those flagged
        /// FornitoreFittizio.
        /// </summary>
        public Dictionary<Guid, Fornitore> fornitoriDaAccorpare = new Dictionary<Guid, Fornitore>();

        private Dictionary<Type, XPClassInfo> _classInfoCache;
        /// <summary>
        /// Maps each source key to its clone, or to null in onlyDocuments mode. A later visit of
        /// the same key returns this entry without walking again.
        /// </summary>
        private Dictionary<Guid, object> clonedObjects;
        private Session _targetSession;
        private readonly Action<int> _clonedObjectProgress;
        private readonly Action<int, string> _clonedObjectProgressWithName;
        /// <summary>
        /// Counts objects registered in clonedObjects and drives the progress callbacks every 100
        /// objects.
        /// </summary>
        private int _clonedObjects;
        /// <summary>
        /// Lifts only the allowedTypes check. The skip list and the include rules for suppliers and
        /// subjects still apply.
        /// </summary>
        private bool _allowAllType;

        /// <summary>
        /// The callback receives the running count and the type name of the object just created.
        /// </summary>
        public XpoClonerWithFilters(Session target, Action<int, string> clonedObjectProgress, bool allowAllType = false)
        {
            clonedObjects = new Dictionary<Guid, object>();
            _classInfoCache = new Dictionary<Type, XPClassInfo>();
            _targetSession = target;
            _clonedObjectProgressWithName = clonedObjectProgress;
            _allowAllType = allowAllType;
        }

        public XpoClonerWithFilters(Session target, Action<int> clonedObjectProgress, bool allowAllType = false)
        {
            clonedObjects = new Dictionary<Guid, object>();
            _classInfoCache = new Dictionary<Type, XPClassInfo>();
            _targetSession = target;
            _clonedObjectProgress = clonedObjectProgress;
            _allowAllType = allowAllType;
        }

        /// <summary>
        /// _allowAllType stays false with this constructor.
        /// </summary>
        public XpoClonerWithFilters(UnitOfWork tgtUow, Action<int> clonedObjectProgress, string transferErrorIdentifier)
        {
            clonedObjects = new Dictionary<Guid, object>();
            _classInfoCache = new Dictionary<Type, XPClassInfo>();
            _targetSession = tgtUow;
            _clonedObjectProgress = clonedObjectProgress;
        }

        /// <summary>
        /// Applies whatever filters earlier calls left in filtriEntita.
        /// </summary>
        public T Clone<T>(T source, bool synchronize = false, bool onlyDocuments = false) where T : IXPSimpleObject
        {
            return (T)CloneRecursive(source, _targetSession, synchronize, onlyDocuments, "");
        }

        /// <summary>
        /// Merges the given filters into filtriEntita, where the new value replaces an existing one
        /// for the same key. Filters are never removed, so they also apply to later calls. Example:
        /// holding {"Condominio": A} and passing {"Condominio": B} leaves only B.
        /// </summary>
        public T Clone<T>(T source, bool synchronize = false, Dictionary<string, Guid> _filtriEntita = null, bool onlyDocuments = false) where T : IXPSimpleObject
        {
            if (_filtriEntita != null)
            {
                foreach (var f in _filtriEntita)
                {
                    if (filtriEntita.ContainsKey(f.Key))
                    {
                        filtriEntita.Remove(f.Key);
                    }

                    filtriEntita.Add(f.Key, f.Value);
                }
            }

            return (T)CloneRecursive(source, _targetSession, synchronize, onlyDocuments, "");
        }

        /// <summary>
        /// Returns the target clone, or null when the source is null, its type has no class info in
        /// the target, a rule filters it out, or onlyDocuments is set. processLog collects a "type
        /// | Guid" trail; string is passed by value, so each trail stays local to its call and the
        /// calls below it.
        /// </summary>
        public object CloneRecursive(IXPSimpleObject source, Session targetSession, bool synchronize, bool onlyDocuments, string processLog)
        {
            if (source == null)
            {
                return null;
            }

            var key = source.Session.GetKeyValue(source);
            // The cast throws for any key that is not a Guid, so the Guid checks further down
            // always see a Guid.
            Guid sourceId = (Guid)key;
            // The result is reused whether it is a clone or the null stored in onlyDocuments mode.
            if (clonedObjects.ContainsKey(sourceId))
            {
                return clonedObjects[sourceId];
            }

            Type type = source.GetType();
            XPClassInfo classInfo;
            // Class info comes from the target session's dictionary and is cached per CLR type,
            // including a null result.
            if (_classInfoCache.ContainsKey(type))
            {
                classInfo = _classInfoCache[type];
            }
            else
            {
                classInfo = targetSession.GetClassInfo(type);
                _classInfoCache.Add(type, classInfo);
            }


            // Nothing is registered here, so the next visit repeats this lookup.
            if (classInfo == null)
            {
                return null;
            }

            object target = null;
            
            if (key.GetType() == typeof(Guid))
            {
                processLog += string.Format("{0} | {1}\n", type.Name, (Guid)key);
            }
            // Set for suppliers, subjects and reminder configurations. It narrows the references
            // and collection items that are followed to toBeIncludedTypes.
            bool nonCopySoggETabMillErelative = false;
            // Documents are recorded before any onlyDocuments check, which lets the document-only
            // walk collect them.
            if (source is IDocumentoArchivio documento)
            {
                if (key.GetType() == typeof(Guid) && !documentiDaCopiare.ContainsKey((Guid)key))
                {
                    documentiDaCopiare.Add((Guid)key, documento);
                }
            }
            else if (source is Fattura fatt)
            {
                documentiDaCopiare.Add((Guid)key, (IDocumentoArchivio)fatt);
            }

            // Fictitious suppliers are still walked but are not gathered for merging.
            if (source is Fornitore forn)
            {
                nonCopySoggETabMillErelative = true;
                if (key.GetType() == typeof(Guid) && !fornitoriDaAccorpare.ContainsKey((Guid)key) && !forn.FornitoreFittizio)
                {
                    fornitoriDaAccorpare.Add((Guid)key, forn);
                }
            }
            else if (source is Soggetto)
            {
                nonCopySoggETabMillErelative = true;
            }
            else if (source is ConfigurazioneSollecito)
            {
                nonCopySoggETabMillErelative = true;
                var configSollecito = source as ConfigurazioneSollecito;

                var isOk = false;
                // The configuration is kept when it has no Condominio or when its Condominio Id
                // equals the "Condominio" filter. With no such filter the loop never runs and it
                // is dropped, even with a null Condominio. Example: filter A and configuration for
                // B leads to null.
                foreach (var configSolleciti in filtriEntita.Where(x => x.Key == "Condominio"))
                {
                    if (configSollecito.Condominio == null ||
                        configSolleciti.Value == configSollecito.Condominio.Id)
                    {
                        isOk = true;
                    }
                }

                if (!isOk)
                {
                    return null;
                }
            }
            else if (source is ProspettoDetrazioneImportiPrecompilata pdip)
            {
                // Kept only when the unit's condominium matches the "Condominio" filter. Without
                // that filter this is always rejected.
                if (!filtriEntita.Where(y => y.Key == "Condominio").Select(y => y.Value).Any(x => x == pdip.Unita.Condominio.Id))
                {
                    return null;
                }
            }
            else if (source is ProfiloAbilitazioneSoggetto pas)
            {
                // Same rule as above, applied to the profile's own Condominio.
                if (!filtriEntita.Where(y => y.Key == "Condominio").Select(y => y.Value).Any(x => x == pas.Condominio.Id))
                {
                    return null;
                }
            }

            if (!onlyDocuments)
            {
                if (synchronize)
                {
                    // With synchronize, an existing target object with the same key is reused and
                    // its properties are overwritten below. Otherwise a new object is created.
                    target = targetSession.GetObjectByKey(classInfo, key);
                }

                if (target == null)
                {
                    // For attachment types, a DocumentoArchivio row found in the target for this
                    // key is deleted with direct SQL before the new object is created. Only the
                    // first match is deleted.
                    if (IsSourceTypeDocumentoArchivio(source))
                    {
                        var docs = targetSession.GetObjectsFromQuery<DocumentoArchivioQueryView>(
                                    DocumentoArchivioViewUtils.SelectQuery(key.ToString()))
                                .ToList();


                        if (docs.Any())
                        {
                            var idt = docs.FirstOrDefault()?.Id;

                            if (idt.HasValue && idt != Guid.Empty)
                            {
                                if (idt.HasValue && idt != Guid.Empty)
                                {
                                    targetSession.ExecuteNonQuery($"DELETE FROM [dbo].[DocumentoArchivio] WHERE Id = '{idt}'");
                                }
                            }
                        }
                    }

                    target = classInfo.CreateNewObject(targetSession);
                }
            }

            // The clone is registered before its properties are copied, so a cycle leading back to
            // this source gets this same target instead of recursing forever.
            clonedObjects.Add(sourceId, target);
            _clonedObjects++;
            // Fires when the count reaches a multiple of 100 and a target exists. Example: the
            // 200th registration reports 200. In onlyDocuments mode no callback runs.
            if (target != null && _clonedObjects % 100 == 0)
            {
                if (_clonedObjectProgress != null)
                {
                    _clonedObjectProgress.Invoke(_clonedObjects);
                }

                if (_clonedObjectProgressWithName != null)
                {
                    var t = target.GetType();
                    _clonedObjectProgressWithName.Invoke(_clonedObjects, t.Name);
                }
            }

            if (!onlyDocuments)
            {
                // Found through XPO metadata, so only classes that define this member get the flag
                // set to true on the clone.
                XPMemberInfo ignoreOnSaving = classInfo.FindMember("IgnoreOnSavingChanges");
                if (ignoreOnSaving != null)
                {
                    ignoreOnSaving.SetValue(target, true);
                }
            }

            // XPO service fields are skipped. Every other persistent property is either cloned as
            // a reference or copied as a value.
            foreach (XPMemberInfo property in classInfo.PersistentProperties)
            {
                if (property is ServiceField)
                {
                    continue;
                }

                object targetValue = null;
                if (property.ReferenceType != null)
                {
                    IXPSimpleObject objToClone;
                    objToClone = (IXPSimpleObject)property.GetValue(source);

                    // A reference is followed only when it passes the include rule (or the source
                    // needs no restriction), the allowed-types check and the skip list. If it
                    // fails, targetValue stays null and the target's reference is cleared.
                    // Example: a Soggetto's Condominio reference is not followed and becomes null.
                    if ((toBeIncludedTypes.Any(t => objToClone?.GetType().Equals(t) ?? true) ||
                         !nonCopySoggETabMillErelative || (source is Soggetto && objToClone is StudioAmministratori))
                        && (_allowAllType || allowedTypes.Any(t => objToClone?.GetType().Equals(t) ?? true))
                        && !toBeSkippedTypes.Any(t => objToClone?.GetType().Equals(t) ?? false))
                    {
                        // When the related type has a filter, the clone happens only if its Id
                        // property (found by DisplayName, case-insensitive) holds a Guid equal to
                        // the filter. In any other case the reference is cleared.
                        var allowedTypesIds =
                            filtriEntita.Where(x => x.Key.Equals(objToClone?.GetType().Name))
                                .ToList();
                        if (allowedTypesIds.Any())
                        {
                            var properties = ((IXPClassInfoProvider)objToClone).ClassInfo.PersistentProperties;
                            var idProp = properties.FirstOrDefault(x => x.DisplayName.ToLower().Equals("id"));
                            if (idProp != null)
                            {
                                if (idProp.GetValue(objToClone)?.GetType() == typeof(Guid))
                                {
                                    if (allowedTypesIds.Any(x => x.Value == (Guid)idProp.GetValue(objToClone)))
                                    {
                                        targetValue = CloneRecursive(objToClone, targetSession, synchronize, onlyDocuments, processLog);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A null objToClone reaches this branch, because no key equals null,
                            // and CloneRecursive returns null for it.
                            targetValue = CloneRecursive(objToClone, targetSession, synchronize, onlyDocuments, processLog);
                        }
                    }
                }
                else
                {
                    // Value properties are copied as they are.
                    targetValue = property.GetValue(source);
                }

                // In onlyDocuments mode the walk reads properties only to find documents, and
                // nothing is written.
                if (!onlyDocuments)
                {
                    property.SetValue(target, targetValue);
                }
            }

            foreach (XPMemberInfo memberInfo in classInfo.CollectionProperties)
            {
                // A collection is walked when it is Aggregated and not DoNotClone, or when it is
                // ForceClone.
                if ((memberInfo.HasAttribute(typeof(Aggregated)) &&
                     !memberInfo.HasAttribute(typeof(DoNotCloneAttribute))) ||
                    memberInfo.HasAttribute(typeof(ForceCloneAttribute)))
                {
                    XPBaseCollection targetCollection = null;
                    if (!onlyDocuments)
                    {
                        // The target collection is read only when a target object exists.
                        targetCollection = (XPBaseCollection)memberInfo.GetValue(target);
                    }

                    XPBaseCollection sourceCollection = (XPBaseCollection)memberInfo.GetValue(source);

                    try
                    {
                        foreach (IXPSimpleObject obj in sourceCollection)
                        {
                            // The same gates as for references apply, but null items fail the
                            // allowed-types check and the StudioAmministratori exception is not
                            // used here.
                            if (toBeIncludedTypes.Any(t => obj?.GetType().Equals(t) ?? true) || !nonCopySoggETabMillErelative)
                            {
                                if (_allowAllType || allowedTypes.Any(t => obj?.GetType().Equals(t) ?? false))
                                {
                                    if (!toBeSkippedTypes.Any(t => obj?.GetType().Equals(t) ?? false))
                                    {
                                        var allowedTypesIds =
                                            filtriEntita.Where(x => x.Key.Equals(obj.GetType().Name)).ToList();
                                        if (allowedTypesIds.Any())
                                        {
                                            var properties = ((IXPClassInfoProvider)obj).ClassInfo.PersistentProperties;
                                            var idProp = properties.FirstOrDefault(x => x.DisplayName.ToLower().Equals("id"));
                                            if (idProp != null)
                                            {
                                                if (idProp.GetValue(obj)?.GetType() == typeof(Guid))
                                                {
                                                    if (allowedTypesIds.Any(x => x.Value == (Guid)idProp.GetValue(obj)))
                                                    {
                                                        object newTarget = CloneRecursive(obj, targetSession, synchronize, onlyDocuments, processLog);
                                                        // Items that are filtered out or return null are
                                                        // left out, so the target collection holds only real
                                                        // clones.
                                                        if (!onlyDocuments && newTarget != null)
                                                        {
                                                            targetCollection.BaseAdd(newTarget);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            object newTarget = CloneRecursive(obj, targetSession, synchronize, onlyDocuments, processLog);
                                            if (!onlyDocuments && newTarget != null)
                                            {
                                                targetCollection.BaseAdd(newTarget);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// These attachment types cause an existing DocumentoArchivio row with the same key to be
        /// replaced when a new object is created.
        /// </summary>
        private static bool IsSourceTypeDocumentoArchivio(IXPSimpleObject source)
        {
            return source is AllegatoFattura || source is AllegatoIntervento || source is Allegato;
        }
    }
}
