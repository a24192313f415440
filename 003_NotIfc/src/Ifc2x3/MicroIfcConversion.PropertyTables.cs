/*
 * Turns an IFC 2x3 database into property, relation and unit tables for the MicroIfc model. The
 * relation path scans each supported relationship entity type. It keeps a pair only when both ends
 * resolve to the expected entity class and both GlobalIds appear in categoryMap, and imports one
 * RelationKey per pair into a RelationTableImporter, whose Diff is then applied to a new
 * RelationTableState. Property state is built the same way: a modifications object comes first and
 * is applied to an empty PropertyTableState. GenerateUnitContext yields the UnitContext that the
 * property code takes as ctx, so units are built before any property that needs one.
 */
namespace NotIfc.Ifc2x3
{
    using static Obtevia.MicroIfc.PropertyTable;
    using Obtevia.Units;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using NotIfc2.NotIfc.IfcCommon;
    using Obtevia.MicroIfc;
    using static Obtevia.MicroIfc.RelationTable;
    using static MicroIfcTools;
    using UnitImportUtils = Shared.MicroIfcConversion.UnitImportUtils;
    using DerivedUnitEnum = global::Obtevia.Units.IfcDerivedUnitEnum;

    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Gathers property set definitions per object GUID from GetAllRelDefinesByProperties and
        /// GetAllTypeProperties into popd, where each entry holds a set name, the definition and a
        /// flag that both sources set to true. Regroup then splits the gathered data into pset2spd
        /// and pid2spd. Entries of pset2spd go to InsertPropertySetProperty and entries of pid2spd
        /// go to HandlePredefinedPset, and both write into diff using ctx for units.
        /// </summary>
        private static void RunPropertySetDefinitions(
            PropertyTableModifications diff,
            IfcDatabase db,
            Dictionary<global::Obtevia.QGuid, global::Obtevia.QGuid> instanceToType,
            Dictionary<global::Obtevia.QGuid, FullCategoryInfo> categoryMap,
            UnitContext ctx)
        {
            // Collect data from various sources. We do this by guid
            var popd = new Dictionary<global::Obtevia.QGuid, List<(string, IfcPropertySetDefinition, bool)>>();

            foreach (var (guid, name, psd) in GetAllRelDefinesByProperties(db, categoryMap))
            {
                GetList(popd, guid).Add((name, psd, true));
            }

            foreach (var (guid, name, psd) in GetAllTypeProperties(db, categoryMap))
            {
                GetList(popd, guid).Add((name, psd, true));
            }

            // Runs after both source loops, so popd already holds the entries from both sources
            // when instanceToType is applied to it.
            AddTypePsetsToInstance(instanceToType, popd);

            // Regroup the properties by property set
            Regroup(db, popd, out var pset2spd, out var pid2spd);

            // Add the properties to the diff
            foreach (var kv in pset2spd)
                diff.InsertPropertySetProperty(kv.Value.Item2, kv.Value.Item1, kv.Key.Item1, kv.Key.Item2, ctx);

            // Add predefined properties to the diff
            foreach (var kv in pid2spd)
                HandlePredefinedPset(diff, kv.Value.Item2, kv.Value.Item3, ctx);
        }

        /// <summary>
        /// Builds the property modifications and applies them to a newly created state, so the
        /// returned state holds only what this database yields; instanceToType, categoryMap and ctx
        /// are passed straight through.
        /// </summary>
        public static PropertyTableState GeneratePropertyTableState(
            IfcDatabase db,
            Dictionary<global::Obtevia.QGuid, global::Obtevia.QGuid> instanceToType,
            Dictionary<global::Obtevia.QGuid, MicroIfcTools.FullCategoryInfo> categoryMap,
            UnitContext ctx)
        {
            var diff = GeneratePropertyTableModifications(db, instanceToType, categoryMap, ctx);
            var state =  new PropertyTableState();
            // The state starts empty, so applying diff is what fills it; the second argument is
            // false here, as it is in GenerateRelationTableState.
            state.ApplyModifications(diff, false);
            return state;
        }

        /// <summary>
        /// Scans nine IFC relationship entity types plus the instanceToType map and turns each
        /// accepted pair into a RelationKey of relation kind, first GUID and second GUID. Rejected
        /// input is dropped silently through continue: an attribute whose Data is not
        /// DataEntry.Value, a null collection, a reference that resolves to no object or to another
        /// class, or a GUID absent from categoryMap. A bad collection member loses only that pair,
        /// while a bad relating end loses the whole relationship.
        /// </summary>
        private static RelationTableModifications GenerateRelationTableModifications(
            IfcDatabase db,
            Dictionary<global::Obtevia.QGuid, global::Obtevia.QGuid> instanceToType, 
            Dictionary<global::Obtevia.QGuid, MicroIfcTools.FullCategoryInfo> categoryMap)
        {
            // Keys are collected through the importer, and its Diff is what the method returns at
            // the end.
            var diff = new RelationTableImporter();

            foreach (var item in db.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToGroup)
                .Select(x => (IfcRelAssignsToGroup)x))
            {
                var aKey = item.RelatingGroup;
                var aCol = item.RelatedObjects;
                // Both ends must hold a value before they are resolved; any other DataEntry state
                // skips the whole group relationship.
                if (aKey.Data != DataEntry.Value)
                    continue;
                if (aCol.Data != DataEntry.Value)
                    continue;
                if (aCol.Value == null)
                    continue;
                // The as cast turns a reference to a non-group object into null, which is then
                // skipped like a missing one.
                var keyObj = db.GetObject(aKey.Value) as IfcGroup;
                if(keyObj == null)
                    continue;
                // The group itself must be in categoryMap; without it, none of its members gets a
                // relation.
                if (!categoryMap.ContainsKey(keyObj.GlobalId))
                    continue;
                foreach (var valueItem in aCol.Value)
                {
                    var valueObj = db.GetObject(valueItem) as IfcObjectDefinition;
                    if (valueObj == null)
                        continue;
                    if (!categoryMap.ContainsKey(valueObj.GlobalId))
                        continue;
                    // Group first, member second: a group G with members A and B, all in
                    // categoryMap, yields (GroupToObjectDef, G, A) and (GroupToObjectDef, G, B).
                    var relationKey = new RelationKey(
                        GuidRelationEnum.GroupToObjectDef,
                        keyObj.GlobalId,
                        valueObj.GlobalId);
                    diff.Import(relationKey);
                }
            }
            
            // Each relationship gives at most one key, since each end holds a single reference.
            foreach (var item in db.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPortToElement)
                .Select(x => (IfcRelConnectsPortToElement)x))
            {
                var aKey = item.RelatingPort;
                var aRelated = item.RelatedElement;
                if (aKey.Data != DataEntry.Value)
                    continue;
                if (aRelated.Data != DataEntry.Value)
                    continue;
                var keyObj = db.GetObject(aKey.Value) as IfcPort;
                var relatedObj = db.GetObject(aRelated.Value) as IfcElement;
                if (keyObj == null || relatedObj == null)
                    continue;
                if (!categoryMap.ContainsKey(keyObj.GlobalId) || !categoryMap.ContainsKey(relatedObj.GlobalId))
                    continue;
                // The order runs against the IFC attribute names: the related element comes first
                // and the relating port second. This matches the ElementToPort keys made from
                // IfcRelNests below.
                var relationKey = new RelationKey(
                    GuidRelationEnum.ElementToPort,
                    relatedObj.GlobalId,
                    keyObj.GlobalId);
                diff.Import(relationKey);
            }

            foreach (var item in db.GetAllEntitiesOfType(IfcClassId.IfcRelNests)
                .Select(x => (IfcRelNests)x))
            {
                var aKey = item.RelatingObject;
                var aCol = item.RelatedObjects;
                if (aKey.Data != DataEntry.Value)
                    continue;
                if (aCol.Data != DataEntry.Value)
                    continue;
                if (aCol.Value == null)
                    continue;
                var keyObj = db.GetObject(aKey.Value) as IfcObjectDefinition;
                if (keyObj == null)
                    continue;
                if (!categoryMap.ContainsKey(keyObj.GlobalId))
                    continue;
                foreach (var valueItem in aCol.Value)
                {
                    var valueObj =  db.GetObject(valueItem) as IfcObjectDefinition;
                    if (valueObj == null)
                        continue;
                    if (!categoryMap.ContainsKey(valueObj.GlobalId))
                        continue;
                    // Nested ports are filed as ElementToPort rather than NestsWholeToPart. For a
                    // whole W nesting a port P and a part Q, the keys are (ElementToPort, W, P)
                    // and (NestsWholeToPart, W, Q), with the whole first in both.
                    var relationKey = new RelationKey(
                        valueObj is IfcPort ? GuidRelationEnum.ElementToPort : GuidRelationEnum.NestsWholeToPart,
                        keyObj.GlobalId,
                        valueObj.GlobalId);
                    diff.Import(relationKey);
                }
            }

            // Only a spatial structure element is accepted as container and only products as
            // contents; each accepted product gives one SpatialStructureToProduct key with the
            // container first.
            foreach (var item in db.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure)
                .Select(x => (IfcRelContainedInSpatialStructure)x))
            {
                var aKey = item.RelatingStructure;
                var aRelated = item.RelatedElements;
                if (aKey.Data != DataEntry.Value)
                    continue;
                if (aRelated.Data != DataEntry.Value)
                    continue;
                if (aRelated.Value == null)
                    continue;
                var keyObj = db.GetObject(aKey.Value) as IfcSpatialStructureElement;
                if (keyObj == null)
                    continue;
                if (!categoryMap.ContainsKey(keyObj.GlobalId))
                    continue;
                foreach (var valueItem in aRelated.Value)
                {
                    var valueObj = db.GetObject(valueItem) as IfcProduct;
                    if (valueObj == null)
                        continue;
                    if (!categoryMap.ContainsKey(valueObj.GlobalId))
                        continue;
                    var relationKey = new RelationKey(
                        GuidRelationEnum.SpatialStructureToProduct,
                        keyObj.GlobalId,
                        valueObj.GlobalId);
                    diff.Import(relationKey);
                }
            }

            foreach (var item in db.GetAllEntitiesOfType(IfcClassId.IfcRelFillsElement)
                .Select(x => (IfcRelFillsElement)x))
            {
                var aVoid = item.RelatingOpeningElement;
                var aBuilding = item.RelatedBuildingElement;
                if (aVoid.Data != DataEntry.Value)
                    continue;
                if (aBuilding.Data != DataEntry.Value)
                    continue;
                var voidObj = db.GetObject(aVoid.Value) as IfcOpeningElement;
                var buildingObj = db.GetObject(aBuilding.Value) as IfcElement;
                if (voidObj == null || buildingObj == null)
                    continue;
                if (!categoryMap.ContainsKey(voidObj.GlobalId) || !categoryMap.ContainsKey(buildingObj.GlobalId))
                    continue;
                // The opening comes first and the filling element second.
                var relationKey = new RelationKey(
                    GuidRelationEnum.FillsOpeningToElement,
                    voidObj.GlobalId,
                    buildingObj.GlobalId);
                diff.Import(relationKey);
            }

            foreach (var item in db.GetAllEntitiesOfType(IfcClassId.IfcRelVoidsElement)
                .Select(x => (IfcRelVoidsElement)x))
            {
                var aBuilding = item.RelatingBuildingElement;
                var aVoid = item.RelatedOpeningElement;
                if (aBuilding.Data != DataEntry.Value)
                    continue;
                if (aVoid.Data != DataEntry.Value)
                    continue;
                var buildingObj = db.GetObject(aBuilding.Value) as IfcElement;
                // Only a subtraction feature is accepted as the voiding end.
                var voidObj = db.GetObject(aVoid.Value) as IfcFeatureElementSubtraction;
                if (buildingObj == null || voidObj == null)
                    continue;
                if (!categoryMap.ContainsKey(buildingObj.GlobalId) || !categoryMap.ContainsKey(voidObj.GlobalId))
                    continue;
                // Here the building element comes first and the opening second, the reverse of the
                // fills order above.
                var relationKey = new RelationKey(
                    GuidRelationEnum.VoidsElementToSubtraction,
                    buildingObj.GlobalId,
                    voidObj.GlobalId);
                diff.Import(relationKey);
            }

            foreach (var item in db.GetAllEntitiesOfType(IfcClassId.IfcRelAggregates)
                .Select(x => (IfcRelAggregates)x))
            {
                var aDef = item.RelatingObject;
                var aCol = item.RelatedObjects;
                if (aDef.Data != DataEntry.Value)
                    continue;
                if (aCol.Data != DataEntry.Value)
                    continue;
                if (aCol.Value == null)
                    continue;
                var defObj = db.GetObject(aDef.Value) as IfcObjectDefinition;
                if (defObj == null)
                    continue;
                if (!categoryMap.ContainsKey(defObj.GlobalId))
                    continue;
                foreach (var valueItem in aCol.Value)
                {
                    var valueObj = db.GetObject(valueItem) as IfcObjectDefinition;
                    if (valueObj == null)
                        continue;
                    if (!categoryMap.ContainsKey(valueObj.GlobalId))
                        continue;
                    // Whole first, part second; any object definition is accepted at either end.
                    var relationKey = new RelationKey(
                        GuidRelationEnum.AggregatesWholeToPart,
                        defObj.GlobalId,
                        valueObj.GlobalId);
                    diff.Import(relationKey);
                }
            }

            // Each instance-to-type pair becomes a key with the type first and the instance
            // second. Unlike the relationship scans, these pairs are not checked against
            // categoryMap here.
            foreach (var kv in instanceToType)
            {
                var relationKey = new RelationKey(
                    GuidRelationEnum.DefinesTypeToObject,
                    kv.Value,
                    kv.Key);
                diff.Import(relationKey);
            }

            foreach (var item in db.GetAllEntitiesOfType(IfcClassId.IfcRelCoversBldgElements)
                .Select(x => (IfcRelCoversBldgElements)x))
            {
                var aBuilding = item.RelatingBuildingElement;
                var aCoverings = item.RelatedCoverings;
                if (aBuilding.Data != DataEntry.Value)
                    continue;
                if (aCoverings.Data != DataEntry.Value)
                    continue;
                if (aCoverings.Value == null)
                    continue;
                var buildingObj = db.GetObject(aBuilding.Value) as IfcElement;
                if (buildingObj == null)
                    continue;
                if (!categoryMap.ContainsKey(buildingObj.GlobalId))
                    continue;
                foreach (var valueItem in aCoverings.Value)
                {
                    var valueObj = db.GetObject(valueItem) as IfcCovering;
                    if (valueObj == null)
                        continue;
                    if (!categoryMap.ContainsKey(valueObj.GlobalId))
                        continue;
                    // Coverings of a building element are stored under the same
                    // AggregatesWholeToPart kind as IfcRelAggregates pairs, with the element
                    // first.
                    var relationKey = new RelationKey(
                        GuidRelationEnum.AggregatesWholeToPart,
                        buildingObj.GlobalId,
                        valueObj.GlobalId);
                    diff.Import(relationKey);
                }
            }

            foreach (var item in db.GetAllEntitiesOfType(IfcClassId.IfcRelCoversSpaces)
                .Select(x => (IfcRelCoversSpaces)x))
            {
                var aSpace = item.RelatedSpace;
                var aCoverings = item.RelatedCoverings;
                if (aSpace.Data != DataEntry.Value)
                    continue;
                if (aCoverings.Data != DataEntry.Value)
                    continue;
                if (aCoverings.Value == null)
                    continue;
                // The space end is taken from RelatedSpace and must resolve to an IfcSpace.
                var spaceObj = db.GetObject(aSpace.Value) as IfcSpace;
                if (spaceObj == null)
                    continue;
                if (!categoryMap.ContainsKey(spaceObj.GlobalId))
                    continue;
                foreach (var valueItem in aCoverings.Value)
                {
                    var valueObj = db.GetObject(valueItem) as IfcCovering;
                    if (valueObj == null)
                        continue;
                    if (!categoryMap.ContainsKey(valueObj.GlobalId))
                        continue;
                    // Space coverings reuse SpatialStructureToProduct, with the space first and
                    // the covering second.
                    var relationKey = new RelationKey(
                        GuidRelationEnum.SpatialStructureToProduct,
                        spaceObj.GlobalId,
                        valueObj.GlobalId);
                    diff.Import(relationKey);
                }
            }

            return diff.Diff;
        }

        /// <summary>
        /// Follows the same pattern as GeneratePropertyTableState: modifications are built first,
        /// then applied to a new empty RelationTableState.
        /// </summary>
        public static RelationTableState GenerateRelationTableState(
            IfcDatabase db,
            Dictionary<global::Obtevia.QGuid, global::Obtevia.QGuid> instanceToType,
            Dictionary<global::Obtevia.QGuid,MicroIfcTools.FullCategoryInfo> categoryMap)
        {
            var diff = GenerateRelationTableModifications(db, instanceToType, categoryMap);
            var state = new RelationTableState();
            state.ApplyModifications(diff, false);
            return state;
        }

        // Units

        public static UnitContext GenerateUnitContext(IfcDatabase db)
        {
            // Only the first IfcUnitAssignment found is used. With none, units is an empty list
            // and no default is assigned, though the second pass below still converts every unit
            // entity.
            var unitAssignment = db.GetAllEntitiesOfType(IfcClassId.IfcUnitAssignment)
                .OfType<IUnitAssignment>().FirstOrDefault();
            var units = unitAssignment?.AssignedUnits ?? new List<IUnit>();
            var ctx = new UnitContext();
            
            // Create default units
            foreach (var unit in units)
            {
                // A unit becomes a default only when its measure type is known and ToUnit returns
                // a non-null unit. A unit whose measure type cannot be determined is still passed
                // to ToUnit, but it is not assigned as a default.
                var mt = UnitImportUtils.MeasureType(unit);
                var u = UnitImportUtils.ToUnit(unit, ctx);
                if (mt.HasValue && !u.IsNull)
                    ctx.UnitTable.AssignDefaultUnit(mt.Value, u);
            }

            // Convert all unit objects, including those not assigned to any measureType
            foreach (var unit in db.GetAllEntitiesOfType(IfcClassId.IfcNamedUnit)
                .Concat(db.GetAllEntitiesOfType(IfcClassId.IfcDerivedUnit))
                .Concat(db.GetAllEntitiesOfType(IfcClassId.IfcMonetaryUnit))
                .OfType<IUnit>())
            {
                // The returned unit is discarded, so this pass runs only for what ToUnit does with
                // ctx; units already handled from the assignment may be passed here a second time.
                UnitImportUtils.ToUnit(unit, ctx);
            }

            return ctx;
        }

        /// <summary>
        /// Writes the eight window lining attributes of source as double properties on every GUID
        /// in guids, one property path each. Each value takes the unit table's default for its
        /// measure type at the moment of the call, so the attached unit depends on whatever default
        /// is assigned when this runs.
        /// </summary>
        private static void InsertWindowLiningProperties(
            PropertyTableModifications diff,
            IList<global::Obtevia.QGuid> guids, 
            IfcWindowLiningProperties source,
            UnitTable unitTable)
        {
            // LiningDepth is typed IfcLengthValue. The thickness values use
            // IfcPositiveLengthMeasure and the offsets use IfcNormalisedRatioMeasure. Each takes
            // the default unit for its own type, so different defaults for those types give
            // different units on the same window.
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningDepth), source.LiningDepth.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.LiningDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            // An unset attribute is still imported, as DoubleProperty.NoValue, so each of the
            // eight paths gets an entry for every guid. For example, LiningThickness 0.05 gives an
            // IfcPositiveLengthMeasure value of 0.05 with that type's default unit, and an unset
            // MullionThickness gives NoValue. The number is stored as read, with no scaling in
            // this method.
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningThickness), source.LiningThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.LiningThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_TransomThickness), source.TransomThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.TransomThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_MullionThickness), source.MullionThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.MullionThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            
            // The offsets are stored as ratios with no conversion. For
            // example, 0.5 stays 0.5.
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_FirstTransomOffset), source.FirstTransomOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.FirstTransomOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            // All four offsets draw on one default, so changing the IfcNormalisedRatioMeasure
            // default changes the unit attached to every offset.
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_SecondTransomOffset), source.SecondTransomOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.SecondTransomOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_FirstMullionOffset), source.FirstMullionOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.FirstMullionOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_SecondMullionOffset), source.SecondMullionOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.SecondMullionOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
        }
    }
}
