/*
 * Builds the property table, the relation table and the unit context that the rest of the
 * conversion reads from an IFC database. Property set definitions are gathered per object GUID
 * from instance and type sources. Type sets are then carried over to their instances through
 * instanceToType and regrouped so that each shared property is written once for every GUID that
 * carries it. Relations are found by scanning several IFC relationship kinds, and a pair is kept
 * only when both of its objects have GUIDs in categoryMap. The property path takes a UnitContext,
 * such as the one GenerateUnitContext builds, so that measures get their default units.
 */
using NotIfc.IfcCommon;
using NotIfc2.NotIfc.IfcCommon;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Units;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Collects every property set definition that applies to each object and writes them into
        /// diff. It runs in three stages: it fills a queue keyed by GUID, regroups that queue, and
        /// then emits plain properties and predefined sets separately. ctx is passed only to the
        /// emit stage.
        /// </summary>
        private static void RunPropertySetDefinitions(PropertyTableModifications diff, IfcDatabase db, Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap, UnitContext ctx)
        {
            // Maps an object or type GUID to the sets attached to it, each entry holding the set
            // name, its definition and an active flag. Every entry added in this method sets the
            // flag to true.
            var propertySetDefQueue = new Dictionary<QGuid, List<(string, IfcPropertySetDefinition, bool active)>>();

            // Each tuple from GetAllRelDefinesByProperties is read by position as GUID, set name
            // and definition. categoryMap is passed through to the lookup.
            foreach (var r in GetAllRelDefinesByProperties(db, categoryMap))
            {
                var guid = r.Item1;
                var name = r.Item2;
                var pSetDef = r.Item3;
                // Appends to the queue entry for this GUID through GetList. Several sets on one
                // object therefore share one list.
                GetList(propertySetDefQueue, guid).Add((name, pSetDef, true));
            }
            // Type-level sets are queued under the type's own GUID, in the same tuple shape as
            // instance sets.
            foreach (var r in GetAllTypeProperties(db, categoryMap))
            {
                var guid = r.Item1;
                var name = r.Item2;
                var pSetDef = r.Item3;
                GetList(propertySetDefQueue, guid).Add((name, pSetDef, true));
            }
            // Runs only after both loops have filled the queue, so it sees the type entries as
            // well as the instance entries. instanceToType maps an instance GUID (key) to its type
            // GUID (value).
            AddTypePsetsToInstance(instanceToType, propertySetDefQueue);

            // Key is set name, property name and property IfcId. The value holds one property
            // together with every GUID that carries it, so a property shared by many objects is
            // inserted once with all of their GUIDs.
            Dictionary<(string pSetName, string propName, IfcId propId), (IfcProperty prop, List<QGuid> guid)> inserts;
            // Predefined (non-property-list) set definitions are keyed by their IfcId. Each keeps
            // its name, its definition and the GUIDs it applies to.
            Dictionary<IfcId, (string name, IfcPropertySetDefinition pSetDef, List<QGuid> guids)> predefinedPset;

            // Regroup turns the per-GUID queue into the two per-definition groupings that the
            // loops below read.
            Regroup(db, propertySetDefQueue, out inserts, out predefinedPset);

            // One insert call per distinct property key, passing its whole GUID list.
            foreach (var pair in inserts)
                MicroIfcTools.InsertPropertySetProperty(diff, pair.Value.guid, pair.Value.prop, pair.Key.pSetName, pair.Key.propName, ctx);

            // Each predefined set is handled once for all its GUIDs. The name kept in the grouping
            // is not passed on.
            foreach (var pair in predefinedPset)
                HandlePredefinedPset(diff, pair.Value.pSetDef, pair.Value.guids, ctx);
        }

        /// <summary>
        /// Produces the property modifications and applies them to a new, empty PropertyTableState.
        /// The second argument to ApplyModifications is false here, as it is in
        /// GenerateRelationTableState.
        /// </summary>
        public static PropertyTableState GeneratePropertyTableState(IfcDatabase db, Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap, UnitContext ctx)
        {
            var propDiff = GeneratePropertyTableModifications(db, instanceToType, categoryMap, ctx);
            var state = new PropertyTableState();
            state.ApplyModifications(propDiff, false);
            return state;
        }

        /// <summary>
        /// Scans each supported IFC relationship kind and records GUID pairs as RelationKeys in one
        /// importer, whose accumulated Diff is returned. A relation is skipped when either
        /// reference is not DataEntry.Value or has the wrong entity type. A relation is also
        /// skipped when either GUID is missing from categoryMap, so relations only link objects
        /// that are part of the converted set.
        /// </summary>
        private static RelationTableModifications GenerateRelationTableModifications(IfcDatabase db, Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap)
        {
            var importer = new RelationTableImporter();

            var relAssignsToGroups = db.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToGroup).Select(x => (IfcRelAssignsToGroup)x);
            foreach (var assign in relAssignsToGroups)
            {
                var groupEntry = assign.RelatingGroup;
                var objectsEntry = assign.RelatedObjects;
                // Both attributes must hold an actual value and the object list must be non-null
                // before anything is resolved.
                if (groupEntry.Data == DataEntry.Value && objectsEntry.Data == DataEntry.Value && objectsEntry.Value != null)
                {
                    var group = db.GetObject(groupEntry.Value) as IfcGroup;
                    // If the group itself is absent from categoryMap, the whole assignment is
                    // dropped, even for members that are present.
                    if (group != null && categoryMap.ContainsKey(group.GlobalId))
                    {
                        foreach (var objectId in objectsEntry.Value)
                        {
                            var obj = db.GetObject(objectId) as IfcObjectDefinition;
                            if (obj != null && categoryMap.ContainsKey(obj.GlobalId))
                            {
                                // Key order is group GUID first, object GUID second.
                                importer.Import(new RelationKey(GuidRelationEnum.GroupToObjectDef, group.GlobalId, obj.GlobalId));
                            }
                        }
                    }
                }
            }
            var relConnectsToPorts = db.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPortToElement).Select(x => (IfcRelConnectsPortToElement)x);
            foreach (var assign in relConnectsToPorts)
            {
                var portEntry = assign.RelatingPort;
                var elementEntry = assign.RelatedElement;
                if (portEntry.Data == DataEntry.Value && elementEntry.Data == DataEntry.Value)
                {
                    var port = db.GetObject(portEntry.Value) as IfcPort;
                    var element = db.GetObject(elementEntry.Value) as IfcElement;
                    // Both ends must resolve and both must be in categoryMap, because this
                    // relation has a single related element rather than a list.
                    if (port != null && element != null && categoryMap.ContainsKey(port.GlobalId) && categoryMap.ContainsKey(element.GlobalId))
                    {
                        // The element is stored first and the port second, which is the reverse of
                        // the relationship's own relating-port order.
                        importer.Import(new RelationKey(GuidRelationEnum.ElementToPort, element.GlobalId, port.GlobalId));
                    }
                }
            }
            var relNests = db.GetAllEntitiesOfType(IfcClassId.IfcRelNests).Select(x => (IfcRelNests)x);
            foreach (var rel in relNests)
            {
                var relatingObjectEntry = rel.RelatingObject;
                var relatedObjectsEntry = rel.RelatedObjects;
                if (relatingObjectEntry.Data == DataEntry.Value && relatedObjectsEntry.Data == DataEntry.Value && relatedObjectsEntry.Value != null)
                {
                    var parent = db.GetObject(relatingObjectEntry.Value) as IfcObjectDefinition;
                    if (parent != null && categoryMap.ContainsKey(parent.GlobalId))
                    {
                        foreach (var childId in relatedObjectsEntry.Value)
                        {
                            var child = db.GetObject(childId) as IfcObjectDefinition;
                            if (child != null && categoryMap.ContainsKey(child.GlobalId))
                            {
                                // Nested children that are ports are recorded with the same
                                // ElementToPort kind used for IfcRelConnectsPortToElement, so both
                                // routes give the same key shape. For example, a port nested under
                                // a pump gives (ElementToPort, pump, port), while any other nested
                                // object gives NestsWholeToPart.
                                var relationType = child is IfcPort ? GuidRelationEnum.ElementToPort : GuidRelationEnum.NestsWholeToPart;
                                importer.Import(new RelationKey(relationType, parent.GlobalId, child.GlobalId));
                            }
                        }
                    }
                }
            }
            var relContains = db.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x);
            
            foreach (var rel in relContains)
            {
                var structureEntry = rel.RelatingStructure;
                var elementsEntry = rel.RelatedElements;
                if (structureEntry.Data == DataEntry.Value && elementsEntry.Data == DataEntry.Value && elementsEntry.Value != null)
                {
                    // The container is accepted as any IfcSpatialElement, and each contained item
                    // as any IfcProduct.
                    var structure = db.GetObject(structureEntry.Value) as IfcSpatialElement;
                    if (structure != null && categoryMap.ContainsKey(structure.GlobalId))
                    {
                        foreach (var elementId in elementsEntry.Value)
                        {
                            var element = db.GetObject(elementId) as IfcProduct;
                            if (element != null && categoryMap.ContainsKey(element.GlobalId))
                            {
                                importer.Import(new RelationKey(GuidRelationEnum.SpatialStructureToProduct, structure.GlobalId, element.GlobalId));
                            }
                        }
                    }
                }
            }
            // IfcRelFillsElement
            var relFillsElements = db.GetAllEntitiesOfType(IfcClassId.IfcRelFillsElement).Select(x => (IfcRelFillsElement)x);
            foreach (var rel in relFillsElements)
            {
                var openingElementEntry = rel.RelatingOpeningElement;
                var buildingElementEntry = rel.RelatedBuildingElement;
                if (openingElementEntry.Data == DataEntry.Value && buildingElementEntry.Data == DataEntry.Value)
                {
                    // The relating side must be an IfcOpeningElement and the filler can be any
                    // IfcElement.
                    var openingElement = db.GetObject(openingElementEntry.Value) as IfcOpeningElement;
                    var buildingElement = db.GetObject(buildingElementEntry.Value) as IfcElement;
                    if (openingElement != null && buildingElement != null && categoryMap.ContainsKey(openingElement.GlobalId) && categoryMap.ContainsKey(buildingElement.GlobalId))
                    {
                        // The opening GUID comes first and the filling element second.
                        importer.Import(new RelationKey(GuidRelationEnum.FillsOpeningToElement, openingElement.GlobalId, buildingElement.GlobalId));
                    }
                }
            }

            // IfcRelVoidsElement
            var relVoidsElements = db.GetAllEntitiesOfType(IfcClassId.IfcRelVoidsElement).Select(x => (IfcRelVoidsElement)x);
            foreach (var rel in relVoidsElements)
            {
                var buildingElementEntry = rel.RelatingBuildingElement;
                var openingElementEntry = rel.RelatedOpeningElement;
                if (buildingElementEntry.Data == DataEntry.Value && openingElementEntry.Data == DataEntry.Value)
                {
                    var buildingElement = db.GetObject(buildingElementEntry.Value) as IfcElement;
                    // The opening side accepts any IfcFeatureElementSubtraction, which is wider
                    // than the IfcOpeningElement required for fills.
                    var openingElement = db.GetObject(openingElementEntry.Value) as IfcFeatureElementSubtraction;
                    if (buildingElement != null && openingElement != null && categoryMap.ContainsKey(buildingElement.GlobalId) && categoryMap.ContainsKey(openingElement.GlobalId))
                    {
                        // The voided element GUID comes first and the subtraction second, the
                        // opposite order from fills.
                        importer.Import(new RelationKey(GuidRelationEnum.VoidsElementToSubtraction, buildingElement.GlobalId, openingElement.GlobalId));
                    }
                }
            }
            // IfcRelAggregates
            var relAggregates = db.GetAllEntitiesOfType(IfcClassId.IfcRelAggregates).Select(x => (IfcRelAggregates)x);
            foreach (var rel in relAggregates)
            {
                var relatingObjectEntry = rel.RelatingObject;
                var relatedObjectsEntry = rel.RelatedObjects;
                if (relatingObjectEntry.Data == DataEntry.Value && relatedObjectsEntry.Data == DataEntry.Value && relatedObjectsEntry.Value != null)
                {
                    var parent = db.GetObject(relatingObjectEntry.Value) as IfcObjectDefinition;
                    if (parent != null && categoryMap.ContainsKey(parent.GlobalId))
                    {
                        foreach (var childId in relatedObjectsEntry.Value)
                        {
                            var child = db.GetObject(childId) as IfcObjectDefinition;
                            if (child != null && categoryMap.ContainsKey(child.GlobalId))
                            {
                                // Each child is checked on its own, so one child outside
                                // categoryMap does not drop its siblings.
                                importer.Import(new RelationKey(GuidRelationEnum.AggregatesWholeToPart, parent.GlobalId, child.GlobalId));
                            }
                        }
                    }
                }
            }
            // Type links come from instanceToType rather than the database and are not checked
            // against categoryMap. The type GUID (value) is the first member of the key and the
            // instance GUID (key) the second.
            foreach (var kvp in instanceToType)
                importer.Import(new RelationKey(GuidRelationEnum.DefinesTypeToObject, kvp.Value, kvp.Key));

            // IfcRelCoversBldgElements
            var relCoversBldgElements = db.GetAllEntitiesOfType(IfcClassId.IfcRelCoversBldgElements).Select(x => (IfcRelCoversBldgElements)x);
            foreach (var rel in relCoversBldgElements)
            {
                var buildingElementEntry = rel.RelatingBuildingElement;
                var coveringsEntry = rel.RelatedCoverings;
                if (buildingElementEntry.Data == DataEntry.Value && coveringsEntry.Data == DataEntry.Value && coveringsEntry.Value != null)
                {
                    var buildingElement = db.GetObject(buildingElementEntry.Value) as IfcElement;
                    if (buildingElement != null && categoryMap.ContainsKey(buildingElement.GlobalId))
                    {
                        foreach (var coveringId in coveringsEntry.Value)
                        {
                            var covering = db.GetObject(coveringId) as IfcCovering;
                            if (covering != null && categoryMap.ContainsKey(covering.GlobalId))
                            {
                                // Coverings of a building element are recorded as
                                // AggregatesWholeToPart, the same kind used for IfcRelAggregates,
                                // with the element as the whole.
                                importer.Import(new RelationKey(GuidRelationEnum.AggregatesWholeToPart, buildingElement.GlobalId, covering.GlobalId));
                            }
                        }
                    }
                }
            }
            // IfcRelCoversSpaces
            var relCoversSpaces = db.GetAllEntitiesOfType(IfcClassId.IfcRelCoversSpaces).Select(x => (IfcRelCoversSpaces)x);
            foreach (var rel in relCoversSpaces)
            {
                var spaceEntry = rel.RelatingSpace;
                var coveringsEntry = rel.RelatedCoverings;
                if (spaceEntry.Data == DataEntry.Value && coveringsEntry.Data == DataEntry.Value && coveringsEntry.Value != null)
                {
                    var space = db.GetObject(spaceEntry.Value) as IfcSpace;
                    if (space != null && categoryMap.ContainsKey(space.GlobalId))
                    {
                        foreach (var coveringId in coveringsEntry.Value)
                        {
                            var covering = db.GetObject(coveringId) as IfcCovering;
                            if (covering != null && categoryMap.ContainsKey(covering.GlobalId))
                            {
                                // Coverings of a space reuse SpatialStructureToProduct, the same
                                // kind used for spatial containment, with the space first.
                                importer.Import(new RelationKey(GuidRelationEnum.SpatialStructureToProduct, space.GlobalId, covering.GlobalId));
                            }
                        }
                    }
                }
            }
            return importer.Diff;
        }

        /// <summary>
        /// Builds the relation modifications and applies them to a new, empty RelationTableState.
        /// </summary>
        public static RelationTableState GenerateRelationTableState(IfcDatabase db, Dictionary<QGuid, QGuid> instanceToType, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> categoryMap)
        {
            var relDiff = GenerateRelationTableModifications(db, instanceToType, categoryMap);
            var state = new RelationTableState();
            state.ApplyModifications(relDiff, false);
            return state;
        }

        /// <summary>
        /// A null id list yields NoValue instead of an empty list. Otherwise each id is resolved
        /// through the database and cast with as, so an id whose object is not an IIfcValue becomes
        /// a null element of the array handed to MicroIfcTools.GetSelectList.
        /// </summary>
        private static PropertyList<SelectProperty> GetSelectList(IfcDatabase db, IList<IfcId> ifcIds, UnitTable unitTable, Unit? unit)
        {
            return ifcIds == null ? PropertyList<SelectProperty>.NoValue : MicroIfcTools.GetSelectList(ifcIds.Select(id => db.GetObject(id) as IIfcValue).ToArray(), unitTable, unit);
        }

        /// <summary>
        /// Builds unit information from the database in two passes over one shared UnitContext. The
        /// first pass assigns default units per measure type, and the second converts every named,
        /// derived and monetary unit entity.
        /// </summary>
        public static UnitContext GenerateUnitContext(IfcDatabase db)
        {
            // Only the first IfcUnitAssignment is read, and any later ones are ignored. A model
            // with none leaves units empty instead of null.
            IEnumerable<IUnit> units = db.GetAllEntitiesOfType(IfcClassId.IfcUnitAssignment).OfType<IUnitAssignment>().FirstOrDefault()?.AssignedUnits;
            if (units == null)
                units = new List<IUnit>();
            var ctx = new UnitContext();
            foreach (var unit in units)
            {
                var mt = Shared.MicroIfcConversion.UnitImportUtils.MeasureType(unit);
                var u = Shared.MicroIfcConversion.UnitImportUtils.ToUnit(unit, ctx);
                // A default is assigned only when the unit maps to a measure type and converts to
                // a non-null unit. A later unit for the same measure type is passed to
                // AssignDefaultUnit again.
                if (mt.HasValue && !u.IsNull)
                    ctx.UnitTable.AssignDefaultUnit(mt.Value, u);
            }
            // This pass covers unit entities whether or not they appear in the assignment.
            // ToUnit's return value is not kept, and ctx is passed in, so any effect of this pass
            // lands in ctx.
            foreach (var entry in db.GetAllEntitiesOfType(IfcClassId.IfcNamedUnit).Concat(db.GetAllEntitiesOfType(IfcClassId.IfcDerivedUnit)).Concat(db.GetAllEntitiesOfType(IfcClassId.IfcMonetaryUnit)).OfType<IUnit>())
            {
                Shared.MicroIfcConversion.UnitImportUtils.ToUnit(entry, ctx);

            }

            return ctx;
        }

        /// <summary>
        /// Copies each optional IfcWindowLiningProperties attribute into its predefined path for
        /// all given GUIDs. Present values become a DoubleProperty tagged with a measure type and
        /// the table's default unit for that type, and absent values import NoValue. Depths use
        /// positive length, thicknesses non-negative length, transom and mullion offsets normalised
        /// ratio, and the lining offsets plain length.
        /// </summary>
        private static void InsertWindowLiningProperties(PropertyTableModifications diff, IList<QGuid> guids, IfcWindowLiningProperties source, UnitTable unitTable)
        {
            var liningDepthPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningDepth);
            diff.DoubleDiffs.Import(guids, liningDepthPath,
                source.LiningDepth.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.LiningDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            var liningThicknessPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningThickness);
            diff.DoubleDiffs.Import(guids, liningThicknessPath,
                source.LiningThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.LiningThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
            var transomThicknessPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_TransomThickness);
            diff.DoubleDiffs.Import(guids, transomThicknessPath,
                source.TransomThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.TransomThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
            var mullionThicknessPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_MullionThickness);
            diff.DoubleDiffs.Import(guids, mullionThicknessPath,
                source.MullionThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.MullionThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
            var firstTransomOffsetPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_FirstTransomOffset);
            // For example, a FirstTransomOffset of 0.5 is imported as
            // DoubleProperty(IfcNormalisedRatioMeasure, 0.5, default ratio unit), while a missing
            // offset imports NoValue for the same path.
            diff.DoubleDiffs.Import(guids, firstTransomOffsetPath,
                source.FirstTransomOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.FirstTransomOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            var secondTransomOffsetPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_SecondTransomOffset);
            diff.DoubleDiffs.Import(guids, secondTransomOffsetPath,
                source.SecondTransomOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.SecondTransomOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            var firstMullionOffsetPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_FirstMullionOffset);
            diff.DoubleDiffs.Import(guids, firstMullionOffsetPath,
                source.FirstMullionOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.FirstMullionOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            var secondMullionOffsetPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_SecondMullionOffset);
            diff.DoubleDiffs.Import(guids, secondMullionOffsetPath,
                source.SecondMullionOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.SecondMullionOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            var liningOffsetPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningOffset);
            diff.DoubleDiffs.Import(guids, liningOffsetPath,
                source.LiningOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
            var liningToPanelOffsetXPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningToPanelOffsetX);
            diff.DoubleDiffs.Import(guids, liningToPanelOffsetXPath,
                source.LiningToPanelOffsetX.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningToPanelOffsetX.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
            var liningToPanelOffsetYPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningToPanelOffsetY);
            diff.DoubleDiffs.Import(guids, liningToPanelOffsetYPath,
                source.LiningToPanelOffsetY.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningToPanelOffsetY.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
        }

        /// <summary>
        /// Copies IfcWindowPanelProperties into its predefined paths. The two enum attributes
        /// become IfcLabel strings and the two frame measures become positive-length doubles with
        /// the default unit.
        /// </summary>
        private static void InsertWindowPanelProperties(PropertyTableModifications diff, IList<QGuid> guids, IfcWindowPanelProperties source, UnitTable unitTable)
        {
            var operationTypePath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_OperationType);
            // An absent enum is mapped to NULL, and the next line treats absent and explicit NULL
            // alike by importing NoValue. Any other member is stored as its enum name through
            // ToString.
            var operationType = source.OperationType.HasValue ? source.OperationType.Value : IfcWindowPanelOperationEnum.NULL;
            diff.StringDiffs.Import(guids, operationTypePath,
                operationType != IfcWindowPanelOperationEnum.NULL ? StringProperty.Create(DefinedTypeEnum.IfcLabel, operationType.ToString()) : StringProperty.NoValue);
            var panelPositionPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_PanelPosition);
            var panelPosition = source.PanelPosition.HasValue ? source.PanelPosition.Value : IfcWindowPanelPositionEnum.NULL;
            diff.StringDiffs.Import(guids, panelPositionPath,
                panelPosition != IfcWindowPanelPositionEnum.NULL ? StringProperty.Create(DefinedTypeEnum.IfcLabel, panelPosition.ToString()) : StringProperty.NoValue);
            var frameDepthPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_FrameDepth);
            // FrameDepth and FrameThickness both use IfcPositiveLengthMeasure, so they share one
            // default unit from the table.
            diff.DoubleDiffs.Import(guids, frameDepthPath,
                source.FrameDepth.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.FrameDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            var frameThicknessPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_FrameThickness);
            diff.DoubleDiffs.Import(guids, frameThicknessPath,
                source.FrameThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.FrameThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
        }
    }
}
