/*
 * Deep-copies an XPO object graph into a target session with no type or entity filtering. It
 * follows every reference and every collection that is aggregated (unless DoNotClone) or
 * ForceClone. Each source object is registered in clonedObjects with its clone before its
 * properties are copied, so shared and cyclic references resolve to a single target. With
 * synchronize, target objects that share the source key are reused and overwritten, and otherwise
 * new ones are created.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace TormeRa.ImportExport.Export.Suite
{
    public class XpoClonerWithoutCollections
    {
        private Dictionary<Type, XPClassInfo> _classInfoCache;
        /// <summary>
        /// Keyed by the source object itself, using the equality of the persistent classes.
        /// </summary>
        private Dictionary<object, object> clonedObjects;
        private Session _targetSession;
        private readonly Action<int> _clonedObjectProgress;
        private int _clonedObjects;
        private List<string> lsource = new List<string>();

        public XpoClonerWithoutCollections(Session target, Action<int> clonedObjectProgress)
        {
            clonedObjects = new Dictionary<object, object>();
            _classInfoCache = new Dictionary<Type, XPClassInfo>();
            _targetSession = target;
            _clonedObjectProgress = clonedObjectProgress;
        }

        public T Clone<T>(T source, bool synchronize = false) where T : IXPSimpleObject
        {
            return (T)CloneRecursive(source, _targetSession, synchronize);
        }

        /// <summary>
        /// Returns null for a null source or for a type that has no class info in the target.
        /// Neither case is registered.
        /// </summary>
        public object CloneRecursive(IXPSimpleObject source, Session targetSession, bool synchronize)
        {
            if (source == null)
            {
                return null;
            }

            // A source already visited returns its earlier clone, which ends cycles.
            if (clonedObjects.ContainsKey(source))
            {
                return clonedObjects[source];
            }

            Type type = source.GetType();
            XPClassInfo classInfo;
            if (_classInfoCache.ContainsKey(type))
            {
                classInfo = _classInfoCache[type];
            }
            else
            {
                // Looked up in the target session's dictionary once per CLR type, and cached even
                // when the result is null.
                classInfo = targetSession.GetClassInfo(type);
                _classInfoCache.Add(type, classInfo);
            }


            if (classInfo == null)
            {
                return null;
            }

            object target = null;
            if (synchronize)
            {
                target = targetSession.GetObjectByKey(classInfo, source.Session.GetKeyValue(source));
            }

            if (target == null)
            {
                target = classInfo.CreateNewObject(targetSession);
            }

            // The clone is registered before the recursion below, so references back to this
            // source find this target.
            clonedObjects.Add(source, target);
            _clonedObjects++;
            // Example: the 500th and 1000th registrations each report their count.
            if (_clonedObjectProgress != null && _clonedObjects % 500 == 0)
            {
                _clonedObjectProgress.Invoke(_clonedObjects);
            }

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
                    // Every reference is followed. A null reference comes back as null and clears
                    // the target property.
                    targetValue = CloneRecursive(objToClone, targetSession, synchronize);
                }
                else
                {
                    targetValue = property.GetValue(source);
                }

                property.SetValue(target, targetValue);
            }

            foreach (XPMemberInfo memberInfo in classInfo.CollectionProperties)
            {
                if ((memberInfo.HasAttribute(typeof(Aggregated)) &&
                     !memberInfo.HasAttribute(typeof(DoNotCloneAttribute))) ||
                    memberInfo.HasAttribute(typeof(ForceCloneAttribute)))
                {
                    XPBaseCollection targetCollection = (XPBaseCollection)memberInfo.GetValue(target);
                    XPBaseCollection sourceCollection = (XPBaseCollection)memberInfo.GetValue(source);

                    try
                    {
                        foreach (IXPSimpleObject obj in sourceCollection)
                        {
                            // Each source item is cloned and added to the target collection in
                            // source order. Items already cloned are reused, not copied again.
                            targetCollection.BaseAdd(CloneRecursive(obj, targetSession, synchronize));
                        }
                    }

                    catch
                    {
                        throw;
                    }
                    
                }
            }

            return target;
        }
    }
}
