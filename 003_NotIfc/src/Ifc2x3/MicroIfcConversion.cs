/*
 * Turns IFC2x3 entities read from an IfcDatabase into property-table modifications keyed by each
 * entity's GlobalId. The Custom handlers all share one signature and are built from layered
 * helpers: InsertObject and InsertTypeObject write the shared name and description attributes, and
 * InsertElement and InsertTypeProduct add Tag on top. The door and window style handlers also turn
 * IFC2x3 operation enums into IFC4 enum member names. BuildPrecursors builds a category map first,
 * then an instance-to-type map that is filtered against it, and passes both on together. Each
 * handler casts basis to a specific class, so the caller must pass an entity of the matching
 * class.
 */
namespace NotIfc.Ifc2x3
{
    using Obtevia;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using Obtevia.Units;
    using Info = MicroIfcTools.FullCategoryInfo;
    using System;
    using static Obtevia.MicroIfc.PropertyTable;

    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Writes only the generic object attributes. InsertObject casts basis to IfcObject, so any
        /// other entity makes the cast throw.
        /// </summary>
        private static void CustomElectricalCircuit(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
        }
        /// <summary>
        /// Goes through InsertElement so Tag is written as well as the object attributes. basis
        /// must be an IfcElement, or the cast there throws InvalidCastException.
        /// </summary>
        private static void CustomElectricalElement(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
        }
        /// <summary>
        /// Same path as the electrical element handler: object attributes plus Tag, with basis
        /// required to be an IfcElement.
        /// </summary>
        private static void CustomEquipmentElement(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
        }
        /// <summary>
        /// Writes the object attributes, then reads Tag straight from IfcProxy rather than through
        /// InsertElement. Tag is stored under the same Tag path and in the same compact form that
        /// InsertElement uses.
        /// </summary>
        private static void CustomProxy(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            var obj = (IfcProxy)basis;
            // hex is null when Tag is absent or holds a null handle; in both cases no Tag entry is
            // imported at all.
            var hex = obj.Tag.HasValue && !obj.Tag.Value.IsNull ?
                obj.Database.GetString(obj.Tag.Value) :
                null;
            if (hex != null)
            {
                diff.CompactStringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                    CompactStringProperty.Decompose(hex));
            }
        }
        /// <summary>
        /// Writes the object attributes and Tag through InsertElement, with no extra attributes for
        /// this class.
        /// </summary>
        private static void CustomElectricDistributionPoint(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
        }
        /// <summary>
        /// Writes the type-product attributes, then OperationType and ParameterTakesPrecedence for
        /// a door style. basis must be an IfcDoorStyle.
        /// </summary>
        private static void CustomDoorStyle(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertTypeProduct(diff, basis, typeObject, unitTable);
            var obj = (IfcDoorStyle)basis;
            // Each listed IFC2x3 value becomes the name of the IFC4 member with the same
            // identifier, because enum ToString returns the member name. For example,
            // SLIDING_TO_LEFT becomes the string "SLIDING_TO_LEFT". NULL, NOTDEFINED, any unlisted
            // value and an absent value all give null.
            var op = obj.OperationType.HasValue ?
                obj.OperationType.Value switch
                {
                    IfcDoorStyleOperationEnum.NULL => null,
                    IfcDoorStyleOperationEnum.SINGLE_SWING_LEFT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.SINGLE_SWING_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.SINGLE_SWING_RIGHT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.SINGLE_SWING_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING => NotIfc.Ifc4.IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_SWING_LEFT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.DOUBLE_SWING_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_SWING_RIGHT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.DOUBLE_SWING_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_DOUBLE_SWING => NotIfc.Ifc4.IfcDoorTypeOperationEnum.DOUBLE_DOOR_DOUBLE_SWING.ToString(),
                    IfcDoorStyleOperationEnum.SLIDING_TO_LEFT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.SLIDING_TO_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.SLIDING_TO_RIGHT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.SLIDING_TO_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_SLIDING => NotIfc.Ifc4.IfcDoorTypeOperationEnum.DOUBLE_DOOR_SLIDING.ToString(),
                    IfcDoorStyleOperationEnum.FOLDING_TO_LEFT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.FOLDING_TO_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.FOLDING_TO_RIGHT => NotIfc.Ifc4.IfcDoorTypeOperationEnum.FOLDING_TO_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_FOLDING => NotIfc.Ifc4.IfcDoorTypeOperationEnum.DOUBLE_DOOR_FOLDING.ToString(),
                    IfcDoorStyleOperationEnum.REVOLVING => NotIfc.Ifc4.IfcDoorTypeOperationEnum.REVOLVING.ToString(),
                    IfcDoorStyleOperationEnum.ROLLINGUP => NotIfc.Ifc4.IfcDoorTypeOperationEnum.ROLLINGUP.ToString(),
                    IfcDoorStyleOperationEnum.USERDEFINED => NotIfc.Ifc4.IfcDoorTypeOperationEnum.USERDEFINED.ToString(),
                    IfcDoorStyleOperationEnum.NOTDEFINED => null,
                    _ => null
                } :
                null;
            // The name is stored as an IfcLabel string. When op is null the import is skipped
            // entirely, so nothing is written under OperationType.
            if (op != null) diff.StringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OperationType),
                                                    StringProperty.Create(DefinedTypeEnum.IfcLabel, op));
            // Only HasValue is checked, so an explicit false is imported just like true. Only an
            // absent value is skipped.
            if (obj.ParameterTakesPrecedence.HasValue)
            {
                diff.BooleanDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ParameterTakesPrecedence),
                    new BooleanProperty(obj.ParameterTakesPrecedence.Value));
            }
        }
        /// <summary>
        /// Writes the type-product attributes for a window style, then its operation and
        /// ParameterTakesPrecedence. basis must be an IfcWindowStyle.
        /// </summary>
        private static void CustomWindowStyle(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertTypeProduct(diff, basis, typeObject, unitTable);
            var obj = (IfcWindowStyle)basis;
            // The IFC2x3 OperationType values map by name onto IFC4 partitioning members. For
            // example, TRIPLE_PANEL_TOP becomes "TRIPLE_PANEL_TOP". NULL, NOTDEFINED, unlisted
            // values and an absent value give null.
            var op = obj.OperationType.HasValue ?
                obj.OperationType.Value switch
                {
                    IfcWindowStyleOperationEnum.NULL => null,
                    IfcWindowStyleOperationEnum.SINGLE_PANEL => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.SINGLE_PANEL.ToString(),
                    IfcWindowStyleOperationEnum.DOUBLE_PANEL_VERTICAL => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.DOUBLE_PANEL_VERTICAL.ToString(),
                    IfcWindowStyleOperationEnum.DOUBLE_PANEL_HORIZONTAL => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.DOUBLE_PANEL_HORIZONTAL.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_VERTICAL => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.TRIPLE_PANEL_VERTICAL.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_BOTTOM => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.TRIPLE_PANEL_BOTTOM.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_TOP => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.TRIPLE_PANEL_TOP.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_LEFT => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.TRIPLE_PANEL_LEFT.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_RIGHT => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.TRIPLE_PANEL_RIGHT.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_HORIZONTAL => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.TRIPLE_PANEL_HORIZONTAL.ToString(),
                    IfcWindowStyleOperationEnum.USERDEFINED => NotIfc.Ifc4.IfcWindowTypePartitioningEnum.USERDEFINED.ToString(),
                    IfcWindowStyleOperationEnum.NOTDEFINED => null,
                    _ => null
                } :
                null;
            // The mapped value is written under the PartitioningType path, not OperationType, as
            // an IfcLabel. Nothing is written when op is null.
            if (op != null) diff.StringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.PartitioningType),
                                                    StringProperty.Create(DefinedTypeEnum.IfcLabel, op));
            // As for doors, false is written and only an absent flag is skipped.
            if (obj.ParameterTakesPrecedence.HasValue)
            {
                diff.BooleanDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ParameterTakesPrecedence),
                    new BooleanProperty(obj.ParameterTakesPrecedence.Value));
            }
        }
        /// <summary>
        /// Adds no attributes specific to this class beyond what InsertElementType writes.
        /// </summary>
        private static void CustomElectricHeaterType(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElementType(diff, basis, typeObject, unitTable);
        }
        /// <summary>
        /// Adds no attributes specific to this class beyond what InsertElementType writes.
        /// </summary>
        private static void CustomGasTerminalType(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElementType(diff, basis, typeObject, unitTable);
        }
        /// <summary>
        /// Writes every door lining dimension to all guids at once, one Import call per property.
        /// Unlike the entity handlers, an absent value is not skipped: it is written as
        /// DoubleProperty.NoValue. Each present value is tagged with its defined type and with the
        /// unit table's default unit for that type, so the raw number is read as being in that
        /// unit.
        /// </summary>
        private static void InsertDoorLiningProperties(PropertyTableModifications diff, IList<QGuid> guids,
                                                       IfcDoorLiningProperties source, UnitTable unitTable)
        {
            // LiningDepth uses the positive length type, so its unit comes from the default unit
            // registered for IfcPositiveLengthMeasure.
            var deltaPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningDepth);
            diff.DoubleDiffs.Import(guids, deltaPath, source.LiningDepth.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.LiningDepth.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);

            // Thickness values here and below use the non-negative length type and its own default
            // unit.
            var wallPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningThickness);
            diff.DoubleDiffs.Import(guids, wallPath, source.LiningThickness.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.LiningThickness.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);

            // ThresholdDepth follows LiningDepth and uses the positive length type.
            var deltaDPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_ThresholdDepth);
            diff.DoubleDiffs.Import(guids, deltaDPath, source.ThresholdDepth.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.ThresholdDepth.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);

            var wallDPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_ThresholdThickness);
            diff.DoubleDiffs.Import(guids, wallDPath, source.ThresholdThickness.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.ThresholdThickness.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);

            var mullPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_TransomThickness);
            diff.DoubleDiffs.Import(guids, mullPath, source.TransomThickness.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.TransomThickness.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
            // TransomOffset, LiningOffset and ThresholdOffset use plain IfcLengthMeasure rather
            // than the positive or non-negative types used for depths and thicknesses.
            var mullOffPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_TransomOffset);
            diff.DoubleDiffs.Import(guids, mullOffPath, source.TransomOffset.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.TransomOffset.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);

            var liningOffsetPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningOffset);
            diff.DoubleDiffs.Import(guids, liningOffsetPath, source.LiningOffset.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningOffset.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
            var thresholdOffsetPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_ThresholdOffset);
            diff.DoubleDiffs.Import(guids, thresholdOffsetPath, source.ThresholdOffset.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.ThresholdOffset.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);

            // The casing thickness and depth both use the positive length type, unlike the lining
            // and threshold thicknesses.
            var casingThicknessPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_CasingThickness);
            diff.DoubleDiffs.Import(guids, casingThicknessPath, source.CasingThickness.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.CasingThickness.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            var casingDepthPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_CasingDepth);
            diff.DoubleDiffs.Import(guids, casingDepthPath, source.CasingDepth.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.CasingDepth.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
        }
        /// <summary>
        /// Writes the door panel values to all guids. Absent doubles and absent or NULL enums are
        /// written as NoValue rather than skipped.
        /// </summary>
        private static void InsertDoorPanelProperties(PropertyTableModifications diff, IList<QGuid> guids,
                                                            IfcDoorPanelProperties source, UnitTable unitTable)
        {
            var depthPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelDepth);
            diff.DoubleDiffs.Import(guids, depthPath, source.PanelDepth.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.PanelDepth.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            var opPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelOperation);
            // An absent PanelOperation is folded into NULL, so one comparison covers both the
            // absent and the explicit NULL case. Any other value is stored as its enum member name
            // in an IfcLabel.
            var opType = source.PanelOperation.HasValue ?
                source.PanelOperation.Value : IfcDoorPanelOperationEnum.NULL;
            diff.StringDiffs.Import(guids, opPath, opType == IfcDoorPanelOperationEnum.NULL ?
                StringProperty.NoValue : StringProperty.Create(DefinedTypeEnum.IfcLabel, opType.ToString()));

            // PanelWidth is stored as a normalised ratio with that type's default unit, not as a
            // length.
            var widthPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelWidth);
            diff.DoubleDiffs.Import(guids, widthPath, source.PanelWidth.HasValue ?
                new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.PanelWidth.Value,
                    unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            var posPath = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelPosition);
            // PanelPosition is handled the same way as PanelOperation: absent or NULL becomes
            // NoValue, and anything else becomes its member name.
            var posType = source.PanelPosition.HasValue ?
                source.PanelPosition.Value : IfcDoorPanelPositionEnum.NULL;
            diff.StringDiffs.Import(guids, posPath, posType == IfcDoorPanelPositionEnum.NULL ?
                StringProperty.NoValue : StringProperty.Create(DefinedTypeEnum.IfcLabel, posType.ToString()));
        }
        /// <summary>
        /// The order of these steps matters: BuildInstanceToType keeps only GlobalIds that are
        /// already in categoryMap, so the category map must exist first. CleanUpCategoryMap then
        /// receives both finished maps. The tuple returns the instance-to-type map first and the
        /// category map second.
        /// </summary>
        public static (Dictionary<QGuid, QGuid>, Dictionary<QGuid, Info>) BuildPrecursors(IfcDatabase db)
        {
            var categoryMap = BuildCategoryMap(db);
            var objectToType = BuildInstanceToType(db, categoryMap);
            MicroIfcTools.CleanUpCategoryMap(objectToType, categoryMap);
            return (objectToType, categoryMap);
        }

        /// <summary>
        /// Collects category info for each entity returned for IfcObjectDefinition, keyed by
        /// GlobalId. Entities whose info IsNull are left out of the map. Dictionary.Add throws
        /// ArgumentException if two entities share a GlobalId.
        /// </summary>
        private static Dictionary<QGuid, Info> BuildCategoryMap(IfcDatabase db)
        {
            var categoryMap = new Dictionary<QGuid, Info>();
            var objs = db.GetAllEntitiesOfType(IfcClassId.IfcObjectDefinition)
                         .Select(x => (IfcObjectDefinition)x);
            foreach (var item in objs)
            {
                var guid = item.GlobalId;
                var info = GetFullCategoryInfo(item);
                if (!info.IsNull)
                {
                    categoryMap.Add(guid, info);
                }
            }
            return categoryMap;
        }
        /// <summary>
        /// Builds an occurrence-to-type map from IfcRelDefinesByType relations. A pair is kept only
        /// when both the type and the occurrence have an entry in categoryMap.
        /// </summary>
        private static Dictionary<QGuid, QGuid> BuildInstanceToType(IfcDatabase db, Dictionary<QGuid, Info> categoryMap)
        {
            var objectToType = new Dictionary<QGuid, QGuid>();
            var rels_DB = db.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByType)
                            .Select(x => (IfcRelDefinesByType)x);
            foreach (var rel in rels_DB)
            {
                var relatingType = rel.RelatingType;
                var relatedObjects = rel.RelatedObjects;
                // Relations whose RelatingType does not hold a value are skipped before the handle
                // itself is checked.
                if (relatingType.Data != DataEntry.Value) continue;
                // A null type handle, or a missing, null or empty related-object list, leaves
                // nothing to map, so the relation is skipped.
                if (relatingType.Value.IsNull ||
                    relatedObjects.Data != DataEntry.Value ||
                    relatedObjects.Value == null || relatedObjects.Value.Count == 0) continue;
                // The as cast means a handle that resolves to something other than IfcTypeObject
                // gives null and is skipped instead of throwing.
                var typeObject = db.GetObject(relatingType.Value) as IfcTypeObject;
                if (typeObject == null) continue;
                // If the type has no category, every occurrence in this relation is skipped.
                if (!categoryMap.ContainsKey(typeObject.GlobalId)) continue;
                foreach (var objId in relatedObjects.Value)
                {
                    // Null handles, entities that are not IfcObject, and objects without a
                    // category entry are skipped one by one without dropping the rest of the list.
                    if (objId.IsNull) continue;
                    var obj = db.GetObject(objId) as IfcObject;
                    if (obj == null) continue;
                    if (!categoryMap.ContainsKey(obj.GlobalId)) continue;
                    // The first relation seen for an object wins. For example, if object O is
                    // related to type A and later to type B, O keeps A and a warning names A, B
                    // and O. Which relation counts as first depends on the order
                    // GetAllEntitiesOfType enumerates them.
                    if (!objectToType.TryGetValue(obj.GlobalId, out var alreadyEst))
                    {
                        objectToType.Add(obj.GlobalId, typeObject.GlobalId);
                    }
                    else
                    {
                        Messages.Handle(Messages.Type.Warning,
                            $"Multiple IfcTypeObject {alreadyEst.IfcGuid} and " +
                            $"{typeObject.GlobalId.IfcGuid} associated with " +
                            $"{obj.GlobalId.IfcGuid}.");
                    }
                }
            }
            return objectToType;
        }
        /// <summary>
        /// Matches the handler signature but leaves diff untouched, whatever entity it is given.
        /// </summary>
        private static void Void(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
        }
        /// <summary>
        /// Writes Name, Description and ObjectType for an IfcObject. Each is written only when it
        /// is present and its string handle is non-null, so a missing attribute produces no entry
        /// rather than a NoValue.
        /// </summary>
        private static void InsertObject(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            var obj = (IfcObject)basis;
            // The attribute holds a handle, and the text is resolved through the owning Database.
            // Name is then stored through CompactStringProperty.Decompose instead of as a plain
            // StringProperty.
            var hex = obj.Name.HasValue && !obj.Name.Value.IsNull ?
                obj.Database.GetString(obj.Name.Value) :
                null;
            if (hex != null)
            {
                diff.CompactStringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Name),
                    CompactStringProperty.Decompose(hex));
            }
            // Description is stored as IfcText, while ObjectType below uses IfcLabel.
            var desc = obj.Description.HasValue && !obj.Description.Value.IsNull ?
                obj.Database.GetString(obj.Description.Value) :
                null;
            if (desc != null)
            {
                diff.StringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Description),
                    new StringProperty(DefinedTypeEnum.IfcText, desc));
            }
            var objectType = obj.ObjectType.HasValue && !obj.ObjectType.Value.IsNull ?
                obj.Database.GetString(obj.ObjectType.Value) :
                null;
            if (objectType != null)
            {
                diff.StringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                                new StringProperty(DefinedTypeEnum.IfcLabel, objectType));
            }
        }
        /// <summary>
        /// Writes the object attributes first, then Tag. basis must be an IfcElement for the second
        /// cast, and also an IfcObject for the cast inside InsertObject.
        /// </summary>
        private static void InsertElement(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                     IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            // Tag uses the same compact form and Tag path as the proxy handler, and it is skipped
            // when absent or null.
            var obj = (IfcElement)basis;
            var hex = obj.Tag.HasValue && !obj.Tag.Value.IsNull ?
                obj.Database.GetString(obj.Tag.Value) :
                null;
            if (hex != null)
            {
                diff.CompactStringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                    CompactStringProperty.Decompose(hex));
            }
        }
        /// <summary>
        /// Type objects are not IfcObject, so this handler writes Name and Description itself
        /// instead of calling InsertObject. It writes ApplicableOccurrence where InsertObject would
        /// write ObjectType.
        /// </summary>
        private static void InsertTypeObject(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                                IfcTypeObject typeObject, UnitTable unitTable)
        {
            var obj = (IfcTypeObject)basis;
            var hex = obj.Name.HasValue && !obj.Name.Value.IsNull ?
                obj.Database.GetString(obj.Name.Value) :
                null;
            if (hex != null)
            {
                diff.CompactStringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Name),
                    CompactStringProperty.Decompose(hex));
            }
            // Description is stored as IfcText, the same as for occurrences.
            var desc = obj.Description.HasValue && !obj.Description.Value.IsNull ?
                obj.Database.GetString(obj.Description.Value) :
                null;
            if (desc != null)
            {
                diff.StringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Description),
                    new StringProperty(DefinedTypeEnum.IfcText, desc));
            }
            // ApplicableOccurrence is stored as IfcIdentifier, and only when present with a
            // non-null handle.
            var appOcc = obj.ApplicableOccurrence.HasValue && !obj.ApplicableOccurrence.Value.IsNull ?
                obj.Database.GetString(obj.ApplicableOccurrence.Value) :
                null;
            if (appOcc != null)
            {
                diff.StringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence),
                    new StringProperty(DefinedTypeEnum.IfcIdentifier, appOcc));
            }
        }
        /// <summary>
        /// Builds on InsertTypeObject, then adds Tag in compact form. basis must be an
        /// IfcTypeProduct, or the second cast throws.
        /// </summary>
        private static void InsertTypeProduct(PropertyTableModifications diff, IfcObjectDefinition basis,
                                                                IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertTypeObject(diff, basis, typeObject, unitTable);
            var obj = (IfcTypeProduct)basis;
            var hex = obj.Tag.HasValue && !obj.Tag.Value.IsNull ?
                obj.Database.GetString(obj.Tag.Value) :
                null;
            if (hex != null)
            {
                diff.CompactStringDiffs.Import(obj.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                    CompactStringProperty.Decompose(hex));
            }
        }
    }
}
