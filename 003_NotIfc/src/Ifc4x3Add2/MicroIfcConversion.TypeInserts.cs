/*
 * Turns IFC type objects into property-table entries. Each Insert method first calls a shared base
 * inserter for the inherited attributes, then casts the object to its concrete type. It then
 * records only the optional attributes that are present, as double, string or select-list diffs
 * keyed by the object's GlobalId. Lengths and areas are tagged with their IFC measure type and
 * take the unit table's default unit for that measure. InsertAttributes is the public entry point:
 * it selects a converter from a table indexed by the object's class id.
 */
using NotIfc;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;

namespace NotIfc.Ifc4x3Add2
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Requires basis to be an IfcReinforcingMeshType. The cast below throws
        /// InvalidCastException otherwise, and by then InsertElementType has already written its
        /// entries into diff.
        /// </summary>
        private static void InsertReinforcingMeshType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            // Base attributes go in first, so the mesh-specific entries are added on top of what
            // the element-type inserter records for the same GlobalId.
            InsertElementType(diff, basis, typeObject, unitTable);
            IfcReinforcingMeshType mesh = (IfcReinforcingMeshType)basis;
            // Each optional measure is written only when it is set; an absent value adds no entry
            // rather than a zero. For example, a MeshLength of 2.4 becomes a DoubleProperty of
            // IfcPositiveLengthMeasure with value 2.4 in the table's default unit for that
            // measure.
            if (mesh.MeshLength.HasValue)
                diff.DoubleDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, mesh.MeshLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (mesh.MeshWidth.HasValue)
                diff.DoubleDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshWidth), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, mesh.MeshWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (mesh.LongitudinalBarNominalDiameter.HasValue)
                diff.DoubleDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, mesh.LongitudinalBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (mesh.TransverseBarNominalDiameter.HasValue)
                diff.DoubleDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, mesh.TransverseBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            // Cross-section areas use IfcAreaMeasure, so they take the default area unit, not the
            // length unit used by the diameters and spacings around them.
            if (mesh.LongitudinalBarCrossSectionArea.HasValue)
                diff.DoubleDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, mesh.LongitudinalBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            if (mesh.TransverseBarCrossSectionArea.HasValue)
                diff.DoubleDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, mesh.TransverseBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            if (mesh.LongitudinalBarSpacing.HasValue)
                diff.DoubleDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, mesh.LongitudinalBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (mesh.TransverseBarSpacing.HasValue)
                diff.DoubleDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, mesh.TransverseBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));

            // A string attribute counts only if it is present and its handle is not null. The
            // handle is resolved through the mesh's Database, and a null result means no
            // BendingShapeCode entry is written.
            string bendingShapeCode = mesh.BendingShapeCode.HasValue && !mesh.BendingShapeCode.Value.IsNull
                ? mesh.Database.GetString(mesh.BendingShapeCode.Value)
                : null;
            if (bendingShapeCode != null)
                diff.StringDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BendingShapeCode), new StringProperty(DefinedTypeEnum.IfcLabel, bendingShapeCode));

            // Bending parameters are stored as a select list only when present and non-null.
            // default(Unit?) passes no explicit unit to GetSelectList.
            if (mesh.BendingParameters.HasValue && mesh.BendingParameters.Value != null)
                diff.SelectListDiffs.Import(mesh.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BendingParameters), GetSelectList(mesh.Database, mesh.BendingParameters.Value, unitTable, default(Unit?)));
        }

        /// <summary>
        /// Follows the same pattern as the mesh inserter: base element-type entries first, then the
        /// three optional tendon measures, with the cross-section area in the area unit.
        /// </summary>
        private static void InsertTendonType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElementType(diff, basis, typeObject, unitTable);
            IfcTendonType tendon = (IfcTendonType)basis;
            if (tendon.NominalDiameter.HasValue)
                diff.DoubleDiffs.Import(tendon.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, tendon.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (tendon.CrossSectionArea.HasValue)
                diff.DoubleDiffs.Import(tendon.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, tendon.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            if (tendon.SheathDiameter.HasValue)
                diff.DoubleDiffs.Import(tendon.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SheathDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, tendon.SheathDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
        }

        /// <summary>
        /// Adds a single optional enum attribute after the base element-type entries.
        /// </summary>
        private static void InsertFurnitureType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElementType(diff, basis, typeObject, unitTable);
            IfcFurnitureType furniture = (IfcFurnitureType)basis;
            string assemblyPlace = null;
            // A zero enum value and NOTDEFINED are both treated as unset, so only a specific
            // assembly place is stored, written as the enum member's name in an IfcLabel string.
            if (furniture.AssemblyPlace.HasValue && furniture.AssemblyPlace.Value != 0 && furniture.AssemblyPlace.Value != IfcAssemblyPlaceEnum.NOTDEFINED)
                assemblyPlace = furniture.AssemblyPlace.Value.ToString();
            if (assemblyPlace != null)
                diff.StringDiffs.Import(furniture.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.AssemblyPlace), StringProperty.Create(DefinedTypeEnum.IfcLabel, assemblyPlace));
        }

        /// <summary>
        /// Spaces build on InsertTypeProduct rather than InsertElementType, so element-type base
        /// entries are not written for them.
        /// </summary>
        private static void InsertSpaceType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertTypeProduct(diff, basis, typeObject, unitTable);
            IfcSpaceType space = (IfcSpaceType)basis;

            // ElementType and LongName follow the same present-and-not-null test as other string
            // handles, and each is stored as an IfcLabel only when it resolves to a non-null
            // string.
            string elementType = space.ElementType.HasValue && !space.ElementType.Value.IsNull
                ? space.Database.GetString(space.ElementType.Value)
                : null;
            if (elementType != null)
                diff.StringDiffs.Import(space.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), new StringProperty(DefinedTypeEnum.IfcLabel, elementType));

            string longName = space.LongName.HasValue && !space.LongName.Value.IsNull
                ? space.Database.GetString(space.LongName.Value)
                : null;
            if (longName != null)
                diff.StringDiffs.Import(space.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
        }

        /// <summary>
        /// Has the same shape as InsertSpaceType and differs only in the concrete cast. Keep the
        /// two in step when changing either.
        /// </summary>
        private static void InsertSpatialZoneType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertTypeProduct(diff, basis, typeObject, unitTable);
            IfcSpatialZoneType zone = (IfcSpatialZoneType)basis;

            // If the string handles are absent or null, only the entries written by
            // InsertTypeProduct remain for this zone.
            string elementType = zone.ElementType.HasValue && !zone.ElementType.Value.IsNull
                ? zone.Database.GetString(zone.ElementType.Value)
                : null;
            if (elementType != null)
                diff.StringDiffs.Import(zone.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), new StringProperty(DefinedTypeEnum.IfcLabel, elementType));

            string longName = zone.LongName.HasValue && !zone.LongName.Value.IsNull
                ? zone.Database.GetString(zone.LongName.Value)
                : null;
            if (longName != null)
                diff.StringDiffs.Import(zone.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
        }

        /// <summary>
        /// Public entry point. It picks the converter for the concrete class of item and runs it
        /// with the same diff, type and unit table; type is passed through unchanged.
        /// </summary>
        public static void InsertAttributes(PropertyTableModifications diff, IfcObjectDefinition item, IfcTypeObject type, UnitTable unitTable)
        {
            // The class id, taken as an unsigned 16-bit value, minus IfcObjectDefinition's indexes
            // the converter table, which has a slot for every object definition.
            int index = (ushort)item.ClassId() - (ushort)IfcClassId.IfcObjectDefinition;
            // The selected converter writes its entries straight into diff, and nothing is
            // returned. The converters shown cast item to their own concrete type, so the table
            // slot must match that class.
            _attributes[index](diff, item, type, unitTable);
        }
    }
}
