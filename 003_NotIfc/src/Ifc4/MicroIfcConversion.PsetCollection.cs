/*
 * Gathers property set definitions for the objects and types listed in a category map.
 * GetAllRelDefinesByProperties walks every IfcRelDefinesByProperties relation and yields one
 * (guid, name, definition) triple per related mapped object, expanding definition sets into their
 * members. GetAllTypeProperties does the same for the HasPropertySets of mapped type objects.
 * GetPsetName supplies the name, and a null name drops the set. GetList and AddTypePsetsToInstance
 * maintain a guid-to-list dictionary; AddTypePsetsToInstance appends a type's sets to each of its
 * instances.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.Messages;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        #region PropertySetDefinitions

        /// <summary>
        /// Returns the list stored for guid, first adding an empty one to the dictionary when
        /// absent, so callers can append without checking.
        /// </summary>
        private static List<(string name, IfcPropertySetDefinition def, bool isType)> GetList(this Dictionary<QGuid,List<(string name, IfcPropertySetDefinition def, bool isType)>> dict, QGuid guid)
        {
            if (!dict.TryGetValue(guid, out List<(string name, IfcPropertySetDefinition def, bool isType)> psets))
            {
                psets = new List<(string name, IfcPropertySetDefinition def, bool isType)>();
                dict.Add(guid, psets);
            }
            return psets;
        }
        /// <summary>
        /// Names a definition: a property set by its Name string, a predefined set by its class id
        /// text, and a quantity set by null, which the callers treat as a set to skip.
        /// </summary>
        private static string GetPsetName(IfcPropertySetDefinition pset)
        {
            if (pset is IfcPropertySet ps)
            {
                return ps.Name.HasValue ? ps.Database.GetString(ps.Name.Value) : null;
            }
            else if (pset is IfcPreDefinedPropertySet psd)
            {
                return psd.ClassId().ToString();
            }
            else if (pset is IfcQuantitySet qs)
            {
                return null;
            }
            // Any other subtype is reported through Handle as an error and also yields null.
            Handle(Type.Error, "Unknown IfcPropertySetDefinition type : "+pset.ClassId().ToString());
            return null;
        }

        /// <summary>
        /// Iteration is lazy; relations with no definition, a null definition id, or no related
        /// objects yield nothing.
        /// </summary>
        private static IEnumerable<(QGuid guid, string name, IfcPropertySetDefinition def)> GetAllRelDefinesByProperties(IfcDatabase db, Dictionary<QGuid,MicroIfcTools.FullCategoryInfo> categoryMap)
        {
            foreach (IfcRelDefinesByProperties relDef in db.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByProperties).Select(x=>(IfcRelDefinesByProperties)x))
            {
                Entry<ReadOnlyCollection<IfcId>> guids = relDef.RelatedObjects;
                Entry<IfcId> id = relDef.RelatingPropertyDefinition;
                if (id.Data == DataEntry.Value)
                {
                    var definitionId = id.Value;
                    if (!definitionId.IsNull)
                    {
                        if(guids.Data == DataEntry.Value && guids.Value != null && guids.Value.Count > 0)
                        {
                            // Related ids that are not object definitions, and objects whose
                            // GlobalId is not a key of categoryMap, are dropped. This query is
                            // deferred and is evaluated again each time it is enumerated below.
                            IEnumerable<QGuid> allGuids =
                                 guids.Value
                                .Select(objId => db.GetObject(objId) as IfcObjectDefinition)
                                .Where(objDef => objDef != null)
                                .Select(objDef => objDef.GlobalId)
                                .Where(guid => categoryMap.ContainsKey(guid))
                                ;
                            IfcBase defBase = db.GetObject(id.Value);
                            // The definition is either a single property set definition or a set
                            // of them; any other object is ignored.
                            if (defBase is IfcPropertySetDefinition psetDataDef && psetDataDef is IfcPropertySetDefinition psetDef)
                            {
                                string psetName = GetPsetName(psetDef);
                                // For a single definition, an empty name is skipped as well as a
                                // null one.
                                if (psetName != null && psetName.Length > 0)
                                {
                                    foreach (QGuid guid in allGuids)
                                    {
                                        yield return (guid, psetName, psetDef);
                                    }
                                }
                            }
                            else if(defBase is IfcPropertySetDefinitionSet psetDefSet && psetDefSet != null && psetDefSet.Value!=null)
                            {
                                // Each member of the set is resolved separately and paired with
                                // every related guid, so one relation can yield several sets for
                                // the same object.
                                foreach(IfcId setId in psetDefSet.Value)
                                {
                                    IfcBase setPsetBase = db.GetObject(setId);
                                    if (setPsetBase is IfcPropertySetDefinition psetDataDef2 && psetDataDef2 is IfcPropertySetDefinition psetDef2)
                                    {
                                        string psetName = GetPsetName(psetDef2);
                                        if (psetName != null)
                                        {
                                            foreach (QGuid guid in allGuids)
                                            {
                                                yield return (guid, psetName, psetDef2);
                                            }
                                        }
                                    }
                                } 
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Yields the sets attached directly to mapped type objects, keyed by the type's own
        /// GlobalId; null ids, non-definition objects, and sets with a null or empty name are
        /// skipped.
        /// </summary>
        private static IEnumerable<(QGuid guid, string name, IfcPropertySetDefinition def)> GetAllTypeProperties(IfcDatabase db, Dictionary<QGuid,MicroIfcTools.FullCategoryInfo> categoryMap)
        { 
            foreach (IfcTypeObject type in db.GetAllEntitiesOfType(IfcClassId.IfcTypeObject).Select(x=>(IfcTypeObject)x))
            {
                if (categoryMap.ContainsKey(type.GlobalId))
                {
                    Entry<ReadOnlyCollection<IfcId>> psets = type.HasPropertySets;
                    if (psets.Data == DataEntry.Value && psets.Value != null && psets.Value.Count > 0)
                    {
                        foreach (var pset in psets.Value)
                        {
                            if (!pset.IsNull)
                            {
                                if (db.GetObject(pset) is IfcPropertySetDefinition psetDef)
                                {
                                    string psetName = GetPsetName(psetDef);
                                    if (psetName != null && psetName.Length > 0)
                                    {
                                        yield return (type.GlobalId, psetName, psetDef);
                                    }
                                }
                            }
                        }
                    }
                }
                
            }
        }

        /// <summary>
        /// For each instance-to-type pair whose type has collected sets, appends copies of those
        /// entries to the instance's list, creating that list if needed. Instances whose type has
        /// no entry are left unchanged, and the copies are not deduplicated against sets the
        /// instance already has.
        /// </summary>
        private static void AddTypePsetsToInstance(Dictionary<QGuid,QGuid> instanceToType, Dictionary<QGuid,List<(string name, IfcPropertySetDefinition def, bool isType)>> psets)
        {
            foreach(var set in instanceToType) 
            {
                QGuid inst = set.Key;
                QGuid type = set.Value;

                if (psets.TryGetValue(type, out List<(string name, IfcPropertySetDefinition, bool isType)> sets))
                {
                    if (!psets.TryGetValue(inst, out List<(string name, IfcPropertySetDefinition, bool isType)> thisInstSets))
                    {
                        thisInstSets = new List<(string name, IfcPropertySetDefinition, bool isType)>();
                        psets.Add(inst, thisInstSets);
                    }
                    // Copied entries keep their name and definition but carry isType false; the
                    // type's own list is not changed.
                    thisInstSets.AddRange(sets.Select(t => (t.name, t.Item2, false)));
                }
            }
        }

        #endregion
    }
}
