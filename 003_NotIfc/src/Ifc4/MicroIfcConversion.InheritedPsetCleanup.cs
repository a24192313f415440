/*
 * Strips from each instance's property groups the properties its type already defines, then builds
 * IfcPropertySet entities for every object's remaining groups. CleanUpInheritedPsetProperties
 * edits the instance sets in place and throws when an instance lacks a non-empty group its type
 * has. FillPsetCache gives one set to each distinct group and records, per object guid, the ids in
 * _psetCache.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Obtevia;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4;


public static partial class MicroIfcConversion
{
    public sealed partial class ExportContext
    {
        /// <summary>
        /// Types with no entry in psetProperties are skipped, so their instances keep every
        /// property.
        /// </summary>
        static void CleanUpInheritedPsetProperties(
            Dictionary<QGuid,QGuid> instanceToType,
            Dictionary<QGuid,Dictionary<string,HashSet<IfcId>>> psetProperties
            )
        {
            foreach (var instanceAndType in instanceToType)
            {
                var instanceGuid = instanceAndType.Key;
                var typeGuid = instanceAndType.Value;
                if (!psetProperties.TryGetValue(typeGuid,out var typePsetProperties))
                    continue;
                if (!psetProperties.TryGetValue(instanceGuid,out var instancePsetProperties))
                {
                    // Counts groups, not properties, so a type holding only empty groups still
                    // raises this error for an instance without an entry.
                    if (typePsetProperties.Count > 0)
                    {
                        var error = $"Instance {instanceGuid.IfcGuid} defined by type {typeGuid.IfcGuid}, but lacks Pset properties of type???";
                        Messages.Handle(Messages.Type.Error, error);
                        throw new Exception(error);
                    }
                    continue;
                }
                foreach (var typeGroup in typePsetProperties)
                {
                    var groupName = typeGroup.Key;
                    var groupProperties = typeGroup.Value;
                    // An empty type group removes nothing, so the instance need not have that
                    // group.
                    if (groupProperties.Count == 0)
                        continue;
                    if (!instancePsetProperties.TryGetValue(groupName,out var instanceProperties)
                        || instanceProperties.Count == 0)
                    {
                        var error = $"Instance {instanceGuid.IfcGuid} defined by type {typeGuid.IfcGuid}, but lacks Pset properties of type???";
                        Messages.Handle(Messages.Type.Error, error);
                        throw new Exception(error);
                    }
                    // Removing an absent property does nothing; for type {A,B} and instance
                    // {A,B,C} the instance keeps {C}, and a group emptied here is skipped later.
                    foreach (var property in groupProperties)
                        instanceProperties.Remove(property);
                }
            }
        }

        void FillPsetCache(
            Dictionary<QGuid,Dictionary<string,HashSet<IfcId>>> psetProperties
            )
        {
            // Lives for this call only, so one property set is reused whenever an equal PropGroup
            // comes up again among the objects.
            var groupCache = new Dictionary<PropGroup,IfcId>();
            foreach (var objProperties in psetProperties)
            {
                var objGuid = objProperties.Key;
                var properties = objProperties.Value;
                var psetIds = new List<IfcId>();
                // Add throws if _psetCache already holds this guid.
                _psetCache.Add(objGuid, psetIds);
                foreach (var groupEntry in properties)
                {
                    var groupName = groupEntry.Key;
                    var groupPropertySet = groupEntry.Value;
                    if (groupPropertySet.Count == 0)
                        continue;
                    var group = new PropGroup(groupName, groupPropertySet);
                    if (!groupCache.TryGetValue(group, out var psetId))
                    {
                        var psetGuid = GetUnusedQGuid();
                        psetId = new IfcPropertySet(Database, NextMaxIfcId, psetGuid, OwnerHistory(psetGuid),
                            new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(Database, groupName).IfcId),
                            new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                            new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(group.Properties))).IfcId;
                        groupCache.Add(group, psetId);
                    }
                    psetIds.Add(psetId);
                }
                // Objects whose groups were all empty get no cache entry at all.
                if (psetIds.Count == 0)
                    _psetCache.Remove(objGuid);
            }
        }
    }
}
