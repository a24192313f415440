/*
 * Turns the model's declarations and stored GUID relations into IFC4 relationship entities in the
 * export database. ExportObjectDefinitions must run first: it fills _objDefCache, mapping each
 * exported GlobalId to its new IfcId and class, and every relation exporter resolves both ends
 * through that cache. An endpoint that never made it into the cache is dropped from a relation,
 * and a relation left with no usable end is not written. Each created relation gets a fresh GUID
 * from GetUnusedQGuid, an owner history built from that GUID, and the next IfcId from
 * NextMaxIfcId.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Units;

#nullable enable

namespace NotIfc.Ifc4;

public static partial class MicroIfcConversion
{
    public sealed partial class ExportContext
    {
        /// <summary>
        /// Exports every object definition first, then any export-scope GUID still missing,
        /// recording GlobalId to (IfcId, class) for the relation passes.
        /// </summary>
        private void ExportObjectDefinitions()
        {
            foreach (var id in Declarations.Get(new ObjectId(IfcObjectDefinitionEnum.IfcObjectDefinition)))
            {
                var objDef = ExportObjectDefinition(id, this);
                // ExportObjectDefinition can return null; such objects get no cache entry, so
                // later relations silently leave them out.
                if (objDef != null)
                {
                    _objDefCache.Add(objDef.GlobalId, (objDef.IfcId, objDef.ClassId()));
                }
            }

            // Also process elements in the export scope that were not already processed
            foreach (var guid in _exportScope)
            {
                // The ContainsKey check keeps a scope GUID that the first loop already exported
                // from being exported and cached a second time.
                if (!_objDefCache.ContainsKey(guid))
                {
                    var objDef = ExportObjectDefinition(guid, this);
                    if (objDef != null)
                    {
                        _objDefCache.Add(objDef.GlobalId, (objDef.IfcId, objDef.ClassId()));
                    }
                }
            }
        }

        /// <summary>
        /// Writes one IfcRelDefinesByType per type, listing the instances mapped to it in
        /// _instanceToTypeCache. For example, A→T, B→T and C→T with A uncached give one relation on
        /// T holding B and C.
        /// </summary>
        private void ExportIfcRelDefinesByType()
        {
            foreach (var group in _instanceToTypeCache
                .Select(kvp => (instance: kvp.Key, type: kvp.Value))
                .GroupBy(pair => pair.type))
            {
                var typeGuid = group.Key;

                // The group is skipped if the type was not exported or its class is not an
                // IfcTypeObject kind.
                if (!_objDefCache.TryGetValue(typeGuid, out var typeInfo) || !ImportIO.IsAKindOf(typeInfo.classId, IfcClassId.IfcTypeObject))
                    continue;

                // Only cached instances of an IfcObject kind are kept; the second lookup re-reads
                // the IfcId that the first filter already confirmed.
                var relatedIds = group.Select(pair => pair.instance)
                    .Where(instance => _objDefCache.TryGetValue(instance, out var info) && ImportIO.IsAKindOf(info.classId, IfcClassId.IfcObject))
                    .Select(instance => _objDefCache.TryGetValue(instance, out var info) ? info.id : IfcId.Null)
                    .Where(id => !id.IsNull)
                    .ToArray();

                if (relatedIds.Length > 0)
                {
                    var createGuid = GetUnusedQGuid();
                    // The two Null entries leave the two optional attributes after the owner
                    // history unset; the related list comes before the relating type.
                    _ = new IfcRelDefinesByType(Database, NextMaxIfcId, createGuid, OwnerHistory(createGuid),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(relatedIds)),
                        new Entry<IfcId>(DataEntry.Value, typeInfo.id));
                }
            }
        }

        /// <summary>
        /// Inverts _psetCache, which maps an object GUID to its property-set ids, so there is one
        /// relation per property set. For example, X:{P1,P2} and Y:{P1} give P1→[X,Y] and P2→[X].
        /// </summary>
        private void ExportIfcRelDefinesByProperties()
        {
            // Objects that are uncached or of an IfcTypeObject kind map to IfcId.Null and are
            // filtered out, so type objects never appear here.
            var psetGroups = _psetCache
                .Select(kvp => (related: _objDefCache.TryGetValue(kvp.Key, out var info) && !ImportIO.IsAKindOf(info.classId, IfcClassId.IfcTypeObject) ? info.id : IfcId.Null, psets: kvp.Value))
                .Where(pair => !pair.related.IsNull)
                .SelectMany(pair => pair.psets.Select(psetId => (relatedId: pair.related, psetId)))
                .GroupBy(pair => pair.psetId);

            foreach (var group in psetGroups)
            {
                var psetId = group.Key;
                // A property-set id listed twice for the same object appears twice in this list.
                var relatedIds = group.Select(pair => pair.relatedId).ToArray();

                if (relatedIds.Length > 0)
                {
                    var createGuid = GetUnusedQGuid();
                    _ = new IfcRelDefinesByProperties(Database, NextMaxIfcId, createGuid, OwnerHistory(createGuid),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(relatedIds)),
                        new Entry<IfcId>(DataEntry.Value, psetId));
                }
            }
        }

        /// <summary>
        /// Writes one IfcRelAssignsToGroup per group, built from GroupToObjectDef pairs.
        /// </summary>
        private void ExportIfcRelAssignsToGroup()
        {
            // Only process In-Scope IfcRelAssignsToGroup relations
            var groupGroups = Relations.GetEnumerator(GuidRelationEnum.GroupToObjectDef)
                .Select(pair => (group: pair.Item1, instance: pair.Item2))
                .Where(pair => _exportScope.Contains(pair.group) && _exportScope.Contains(pair.instance))
                .GroupBy(pair => pair.group);

            foreach (var group in groupGroups)
            {
                // The group must be cached and be of an IfcGroup kind; otherwise all of its pairs
                // are ignored.
                if (!_objDefCache.TryGetValue(group.Key, out var groupInfo) || !ImportIO.IsAKindOf(groupInfo.classId, IfcClassId.IfcGroup))
                    continue;

                var relatedIds = group.Select(pair => pair.instance)
                    .Select(instance => _objDefCache.TryGetValue(instance, out var info) ? info.id : IfcId.Null)
                    .Where(id => !id.IsNull && id != groupInfo.id)
                    .ToArray();

                if (relatedIds.Length > 0)
                {
                    var createGuid = GetUnusedQGuid();
                    // The related-objects type is passed as Null, with IfcObjectTypeEnum.NULL as
                    // the placeholder value.
                    _ = new IfcRelAssignsToGroup(Database, NextMaxIfcId, createGuid, OwnerHistory(createGuid),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(relatedIds)),
                        new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL),
                        new Entry<IfcId>(DataEntry.Value, groupInfo.id));
                }
            }
        }

        /// <summary>
        /// Unlike the grouped exporters, each stored port/element pair becomes its own relation.
        /// </summary>
        private void ExportIfcRelConnectsPortToElement()
        {
            // Export IfcRelConnectsPortToElement relationships
            foreach (var (portGuid, elementGuid) in Relations.GetEnumerator(GuidRelationEnum.PortToElement))
            {
                // The port must be an IfcPort kind and the element an IfcDistributionElement kind,
                // and both must be cached; failing pairs are skipped.
                if (_objDefCache.TryGetValue(portGuid, out var portInfo) && 
                    ImportIO.IsAKindOf(portInfo.classId, IfcClassId.IfcPort) &&
                    _objDefCache.TryGetValue(elementGuid, out var elementInfo) &&
                    ImportIO.IsAKindOf(elementInfo.classId, IfcClassId.IfcDistributionElement))
                {
                    var createGuid = GetUnusedQGuid();
                    _ = new IfcRelConnectsPortToElement(Database, NextMaxIfcId, createGuid, OwnerHistory(createGuid),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<IfcId>(DataEntry.Value, portInfo.id), new Entry<IfcId>(DataEntry.Value, elementInfo.id));
                }
            }
        }

        /// <summary>
        /// Groups NestsWholeToPart pairs by whole, so each nesting parent gets one IfcRelNests
        /// listing its parts.
        /// </summary>
        private void ExportIfcRelNests()
        {
            var nestsGroups = Relations.GetEnumerator(GuidRelationEnum.NestsWholeToPart)
                .Select(pair => (whole: pair.Item1, part: pair.Item2))
                .GroupBy(pair => pair.whole);

            foreach (var group in nestsGroups)
            {
                // The whole only needs to be cached; no class check is made on either end.
                if (!_objDefCache.TryGetValue(group.Key, out var wholeInfo))
                    continue;

                // Uncached parts and a part equal to the whole are removed. For example, W→[W, P,
                // Q] with Q uncached yields [P].
                var relatedIds = group.Select(pair => pair.part)
                    .Select(part => _objDefCache.TryGetValue(part, out var info) ? info.id : IfcId.Null)
                    .Where(id => !id.IsNull && id != wholeInfo.id)
                    .ToArray();

                if (relatedIds.Length > 0)
                {
                    var createGuid = GetUnusedQGuid();
                    // Here the relating whole comes before the related list, which is the reverse
                    // of the defines and contained-in relations.
                    _ = new IfcRelNests(Database, NextMaxIfcId, createGuid, OwnerHistory(createGuid),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<IfcId>(DataEntry.Value, wholeInfo.id),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(relatedIds)));
                }
            }
        }

        /// <summary>
        /// Follows the same steps as ExportIfcRelNests, but reads AggregatesWholeToPart and writes
        /// IfcRelAggregates.
        /// </summary>
        private void ExportIfcRelAggregates()
        {
            var aggregatesGroups = Relations.GetEnumerator(GuidRelationEnum.AggregatesWholeToPart)
                .Select(pair => (whole: pair.Item1, part: pair.Item2))
                .GroupBy(pair => pair.whole);

            foreach (var group in aggregatesGroups)
            {
                if (!_objDefCache.TryGetValue(group.Key, out var wholeInfo))
                    continue;

                var relatedIds = group.Select(pair => pair.part)
                    .Select(part => _objDefCache.TryGetValue(part, out var info) ? info.id : IfcId.Null)
                    .Where(id => !id.IsNull && id != wholeInfo.id)
                    .ToArray();

                if (relatedIds.Length > 0)
                {
                    var createGuid = GetUnusedQGuid();
                    _ = new IfcRelAggregates(Database, NextMaxIfcId, createGuid, OwnerHistory(createGuid),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<IfcId>(DataEntry.Value, wholeInfo.id),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(relatedIds)));
                }
            }
        }

        /// <summary>
        /// Each pair is stored as (opening, filling) and produces its own IfcRelFillsElement.
        /// </summary>
        private void ExportIfcRelFillsElement()
        {
            // Export IfcRelFillsElement relationships
            var fillsElementRelations = Relations.GetEnumerator(GuidRelationEnum.FillsOpeningToElement)
                .Select(pair => (opening: pair.Item1, filling: pair.Item2))
                .ToArray();

            // The pairs are copied to an array before any relation entity is created.
            foreach (var (openingGuid, fillingGuid) in fillsElementRelations)
            {
                // The opening must be an IfcOpeningElement kind and the filling an IfcElement
                // kind, and both must be cached.
                if (!_objDefCache.TryGetValue(openingGuid, out var openingInfo) || 
                    !ImportIO.IsAKindOf(openingInfo.classId, IfcClassId.IfcOpeningElement) ||
                    !_objDefCache.TryGetValue(fillingGuid, out var fillingInfo) ||
                    !ImportIO.IsAKindOf(fillingInfo.classId, IfcClassId.IfcElement))
                    continue;

                var createGuid = GetUnusedQGuid();
                _ = new IfcRelFillsElement(Database, NextMaxIfcId, createGuid, OwnerHistory(createGuid),
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcId>(DataEntry.Value, openingInfo.id),
                    new Entry<IfcId>(DataEntry.Value, fillingInfo.id));
            }
        }

        /// <summary>
        /// Each pair is stored as (host, opening); the host is the element being voided.
        /// </summary>
        private void ExportIfcRelVoidsElement()
        {
            // Export IfcRelVoidsElement relationships
            var voidsElementRelations = Relations.GetEnumerator(GuidRelationEnum.VoidsElementToSubtraction)
                .Select(pair => (host: pair.Item1, opening: pair.Item2))
                .ToArray();

            foreach (var (hostGuid, openingGuid) in voidsElementRelations)
            {
                // The host must be an IfcElement kind and the opening an
                // IfcFeatureElementSubtraction kind, and both must be cached.
                if (!_objDefCache.TryGetValue(hostGuid, out var hostInfo) || 
                    !ImportIO.IsAKindOf(hostInfo.classId, IfcClassId.IfcElement) ||
                    !_objDefCache.TryGetValue(openingGuid, out var openingInfo) ||
                    !ImportIO.IsAKindOf(openingInfo.classId, IfcClassId.IfcFeatureElementSubtraction))
                    continue;

                var createGuid = GetUnusedQGuid();
                _ = new IfcRelVoidsElement(Database, NextMaxIfcId, createGuid, OwnerHistory(createGuid),
                    new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    new Entry<IfcId>(DataEntry.Value, hostInfo.id),
                    new Entry<IfcId>(DataEntry.Value, openingInfo.id));
            }
        }

        /// <summary>
        /// Groups SpatialStructureToProduct pairs by structure, so each spatial container gets one
        /// relation listing its products.
        /// </summary>
        private void ExportIfcRelContainedInSpatialStructure()
        {
            var containedGroups = Relations.GetEnumerator(GuidRelationEnum.SpatialStructureToProduct)
                .Select(pair => (structure: pair.Item1, product: pair.Item2))
                .GroupBy(pair => pair.structure);

            foreach (var group in containedGroups)
            {
                // Only the structure's presence in the cache is checked, not its class.
                if (!_objDefCache.TryGetValue(group.Key, out var spatialStructureInfo))
                    continue;

                // Uncached products are dropped, and so is the structure if it is listed as its
                // own product.
                var relatedIds = group.Select(pair => pair.product)
                    .Select(product => _objDefCache.TryGetValue(product, out var info) ? info.id : IfcId.Null)
                    .Where(id => !id.IsNull && id != spatialStructureInfo.id)
                    .ToArray();

                if (relatedIds.Length > 0)
                {
                    var createGuid = GetUnusedQGuid();
                    // The related products come before the relating structure, matching the
                    // argument order used for IfcRelDefinesByType.
                    _ = new IfcRelContainedInSpatialStructure(Database, NextMaxIfcId, createGuid, OwnerHistory(createGuid),
                        new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                        new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(relatedIds)),
                        new Entry<IfcId>(DataEntry.Value, spatialStructureInfo.id));
                }
            }
        }

        /// <summary>
        /// Passes the select property to ExportIfcValue with this context's Database and Units and
        /// a fixed true flag, and returns the IfcId it creates.
        /// </summary>
        private IfcId ExportSelectValue(SelectProperty p) => ExportIfcValue(Database, p, true, Units);
    }
}
