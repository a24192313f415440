/*
 * Turns IFC reinforcement, tendon, distribution-port and spatial or facility entities into entries
 * in a PropertyTableModifications, keyed by each entity's GlobalId. Every method runs a shared
 * insert first (InsertElement for the reinforcement entities, InsertObject for the rest), then
 * casts basis to its concrete type and adds its own attributes. Text goes to StringDiffs, read
 * through the entity's Database, and enum values are written as their names. Numbers go to
 * DoubleDiffs, tagged with a defined type and the unit table's default unit for that type. Mesh
 * and tendon values fall back to the type object when the instance has none.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;

namespace NotIfc.Ifc4x3Add2
{
    // Part of the MicroIfcConversion partial that handles reinforcement elements
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Adds a reinforcing mesh's steel grade, mesh size, bar diameters, bar cross-section areas
        /// and bar spacings. Only the steel grade is instance-only; every numeric value falls back
        /// to the type object.
        /// </summary>
        static void InsertReinforcingMesh(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            // The shared element attributes are imported before the mesh-specific ones. The result
            // is only entries added to diff; nothing is returned.
            InsertElement(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcReinforcingMesh or the call throws
                // InvalidCastException before any mesh value is added.
                var element = (IfcReinforcingMesh)basis;
                // The `as` cast gives null when typeObject is null or of another type. Each
                // else-if below tests for this, so in that case only instance values are written.
                var typeElement = typeObject as IfcReinforcingMeshType;
                {
                    // The steel grade is read only from the instance, never from the type. It is
                    // resolved only when the optional reference is present and not null; otherwise
                    // val stays null and nothing is imported.
                    var val = element.SteelGrade.HasValue && !element.SteelGrade.Value.IsNull
                        ? element.Database.GetString(element.SteelGrade.Value) : null;
                    // The grade is stored as an IfcLabel string under the SteelGrade path of this
                    // element.
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SteelGrade), new StringProperty(DefinedTypeEnum.IfcLabel, val));
                }
                // The instance value wins, and the type's MeshLength is used only when the
                // instance has none. Example: instance absent, type 2.4, gives 2.4 under this
                // GlobalId. With both absent no entry is made. The number is tagged with the
                // default length unit and is not converted here.
                if (element.MeshLength.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, element.MeshLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                else if (typeElement != null && typeElement.MeshLength.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeElement.MeshLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                // Mesh width follows the same rule: instance first, then type, and no entry if
                // neither has a value.
                if (element.MeshWidth.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshWidth), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, element.MeshWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                else if (typeElement != null && typeElement.MeshWidth.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshWidth), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeElement.MeshWidth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                // Bar diameters are positive lengths with the same instance-then-type fallback.
                if (element.LongitudinalBarNominalDiameter.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, element.LongitudinalBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                else if (typeElement != null && typeElement.LongitudinalBarNominalDiameter.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeElement.LongitudinalBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                // The transverse diameter is checked on its own, so one direction can come from
                // the instance and the other from the type.
                if (element.TransverseBarNominalDiameter.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, element.TransverseBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                else if (typeElement != null && typeElement.TransverseBarNominalDiameter.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeElement.TransverseBarNominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                // Cross-section areas use IfcAreaMeasure, so they get the area default unit rather
                // than the length unit used above.
                if (element.LongitudinalBarCrossSectionArea.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, element.LongitudinalBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                else if (typeElement != null && typeElement.LongitudinalBarCrossSectionArea.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, typeElement.LongitudinalBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                // This is the transverse counterpart of the longitudinal area, with the same
                // fallback and the same area unit.
                if (element.TransverseBarCrossSectionArea.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, element.TransverseBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                else if (typeElement != null && typeElement.TransverseBarCrossSectionArea.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, typeElement.TransverseBarCrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                // Bar spacings go back to the length unit, again with instance-then-type fallback.
                if (element.LongitudinalBarSpacing.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, element.LongitudinalBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                else if (typeElement != null && typeElement.LongitudinalBarSpacing.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeElement.LongitudinalBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                // The transverse spacing is the last value written; the order of these blocks only
                // decides the order in which entries are imported.
                if (element.TransverseBarSpacing.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, element.TransverseBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                else if (typeElement != null && typeElement.TransverseBarSpacing.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeElement.TransverseBarSpacing.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
        }

        /// <summary>
        /// Adds a tendon's steel grade, diameter, area, force, stress, friction, anchorage slip and
        /// curvature radius. Only diameter and area consult the tendon type.
        /// </summary>
        static void InsertTendon(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so a basis that is not an IfcTendon throws
                // InvalidCastException after InsertElement has already run.
                var element = (IfcTendon)basis;
                // This is null unless typeObject is an IfcTendonType, and then the two fallbacks
                // below are skipped.
                var typeElement = typeObject as IfcTendonType;
                {
                    // The steel grade comes from the instance only, and only when the reference is
                    // present and not null.
                    var val = element.SteelGrade.HasValue && !element.SteelGrade.Value.IsNull
                        ? element.Database.GetString(element.SteelGrade.Value) : null;
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SteelGrade), new StringProperty(DefinedTypeEnum.IfcLabel, val));
                }
                // The instance diameter wins; the type's diameter is used only when the instance
                // lacks one.
                if (element.NominalDiameter.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, element.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                else if (typeElement != null && typeElement.NominalDiameter.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, typeElement.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                // The area takes the area default unit, with the same instance-then-type fallback.
                if (element.CrossSectionArea.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, element.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                else if (typeElement != null && typeElement.CrossSectionArea.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, typeElement.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
                // From here on, values are instance-only: a value set only on the type is not
                // copied. The force is tagged with the default force unit.
                if (element.TensionForce.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TensionForce), new DoubleProperty(DefinedTypeEnum.IfcForceMeasure, element.TensionForce.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcForceMeasure)));
                // Prestress is written as IfcPressureMeasure with the default pressure unit.
                if (element.PreStress.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.PreStress), new DoubleProperty(DefinedTypeEnum.IfcPressureMeasure, element.PreStress.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPressureMeasure)));
                // The friction coefficient is a normalised ratio. It is still passed the unit
                // table's default for that type, like every other number here.
                if (element.FrictionCoefficient.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.FrictionCoefficient), new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, element.FrictionCoefficient.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)));
                // Anchorage slip is a positive length in the default length unit.
                if (element.AnchorageSlip.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.AnchorageSlip), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, element.AnchorageSlip.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
                // The minimum curvature radius is the last tendon value and also uses the default
                // length unit.
                if (element.MinCurvatureRadius.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MinCurvatureRadius), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, element.MinCurvatureRadius.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            }
        }

        /// <summary>
        /// A tendon anchor adds only its instance steel grade on top of the shared element
        /// attributes. typeObject is used only by InsertElement.
        /// </summary>
        static void InsertTendonAnchor(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcTendonAnchor.
                var element = (IfcTendonAnchor)basis;
                // A missing or null reference leaves val null, so no SteelGrade entry is made.
                var val = element.SteelGrade.HasValue && !element.SteelGrade.Value.IsNull
                    ? element.Database.GetString(element.SteelGrade.Value) : null;
                if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SteelGrade), new StringProperty(DefinedTypeEnum.IfcLabel, val));
            }
        }

        /// <summary>
        /// A tendon conduit follows the same path as the anchor: shared element attributes, then
        /// the instance steel grade only.
        /// </summary>
        static void InsertTendonConduit(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcTendonConduit.
                var element = (IfcTendonConduit)basis;
                // The grade is resolved through the entity's Database only when the reference is
                // present and not null.
                var val = element.SteelGrade.HasValue && !element.SteelGrade.Value.IsNull
                    ? element.Database.GetString(element.SteelGrade.Value) : null;
                if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SteelGrade), new StringProperty(DefinedTypeEnum.IfcLabel, val));
            }
        }
    }

    // Part of the MicroIfcConversion partial that handles distribution and spatial elements
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// A distribution port adds its flow direction and system type as enum-name strings, after
        /// the shared InsertObject step rather than InsertElement.
        /// </summary>
        static void InsertDistributionPort(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcDistributionPort.
                var element = (IfcDistributionPort)basis;
                string val = null;
                // The flow direction is skipped when it is absent, equal to zero, or NOTDEFINED.
                // Otherwise its enum name is stored. Example: a NOTDEFINED value produces no
                // FlowDirection entry.
                if (element.FlowDirection.HasValue && element.FlowDirection.Value != 0 && element.FlowDirection.Value != IfcFlowDirectionEnum.NOTDEFINED) val = element.FlowDirection.Value.ToString();
                // The enum name is stored as an IfcLabel string under the FlowDirection path.
                if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.FlowDirection), StringProperty.Create(DefinedTypeEnum.IfcLabel, val));
                // val is reset so a FlowDirection string is not imported again under SystemType
                // when the system type is skipped.
                val = null;
                // The system type uses the same three-way skip: absent, zero, or NOTDEFINED.
                if (element.SystemType.HasValue && element.SystemType.Value != 0 && element.SystemType.Value != IfcDistributionSystemEnum.NOTDEFINED) val = element.SystemType.Value.ToString();
                // A written system type lands under the SystemType path as an IfcLabel.
                if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SystemType), StringProperty.Create(DefinedTypeEnum.IfcLabel, val));
            }
        }

        /// <summary>
        /// An external spatial element adds only its LongName, after the shared object attributes.
        /// </summary>
        static void InsertExternalSpatialElement(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcExternalSpatialElement.
                var element = (IfcExternalSpatialElement)basis;
                // The LongName is resolved only when the optional reference is present and not
                // null; otherwise nothing is imported.
                var val = element.LongName.HasValue && !element.LongName.Value.IsNull
                    ? element.Database.GetString(element.LongName.Value) : null;
                if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, val));
            }
        }

        /// <summary>
        /// A building storey adds its LongName, its composition type and its elevation.
        /// </summary>
        static void InsertBuildingStorey(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcBuildingStorey.
                var element = (IfcBuildingStorey)basis;
                {
                    // Each inner block scopes its own val, so the LongName and CompositionType
                    // values cannot leak into each other.
                    var val = element.LongName.HasValue && !element.LongName.Value.IsNull
                        ? element.Database.GetString(element.LongName.Value) : null;
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, val));
                }
                {
                    string val = null;
                    // CompositionType is skipped only when it is absent or zero. There is no
                    // NOTDEFINED test here, unlike the port, so any nonzero member's name is
                    // written.
                    if (element.CompositionType.HasValue && element.CompositionType.Value != 0) val = element.CompositionType.Value.ToString();
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, val));
                }
                // The elevation is an IfcLengthMeasure rather than a positive length, so negative
                // values pass through unchanged with the default length unit.
                if (element.Elevation.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Elevation), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, element.Elevation.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            }
        }

        /// <summary>
        /// A facility adds its LongName and composition type, with no numeric values.
        /// </summary>
        static void InsertFacility(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcFacility or a subtype the cast
                // accepts.
                var element = (IfcFacility)basis;
                {
                    var val = element.LongName.HasValue && !element.LongName.Value.IsNull
                        ? element.Database.GetString(element.LongName.Value) : null;
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, val));
                }
                {
                    string val = null;
                    // The composition type is skipped when it is absent or zero; otherwise its
                    // enum name is stored.
                    if (element.CompositionType.HasValue && element.CompositionType.Value != 0) val = element.CompositionType.Value.ToString();
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, val));
                }
            }
        }

        /// <summary>
        /// A bridge adds the same LongName and composition-type pair as a facility, after the
        /// shared object attributes.
        /// </summary>
        static void InsertBridge(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcBridge.
                var element = (IfcBridge)basis;
                {
                    var val = element.LongName.HasValue && !element.LongName.Value.IsNull
                        ? element.Database.GetString(element.LongName.Value) : null;
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, val));
                }
                {
                    string val = null;
                    // As for the facility, a zero or absent composition type writes nothing.
                    if (element.CompositionType.HasValue && element.CompositionType.Value != 0) val = element.CompositionType.Value.ToString();
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, val));
                }
            }
        }

        /// <summary>
        /// A building adds its LongName, its composition type, two elevations and its postal
        /// address when there is one.
        /// </summary>
        static void InsertBuilding(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcBuilding.
                var element = (IfcBuilding)basis;
                {
                    var val = element.LongName.HasValue && !element.LongName.Value.IsNull
                        ? element.Database.GetString(element.LongName.Value) : null;
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, val));
                }
                {
                    string val = null;
                    // A zero or absent composition type writes nothing; any other member is stored
                    // by name.
                    if (element.CompositionType.HasValue && element.CompositionType.Value != 0) val = element.CompositionType.Value.ToString();
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, val));
                }
                // The reference-height elevation is a signed length in the default length unit.
                if (element.ElevationOfRefHeight.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElevationOfRefHeight), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, element.ElevationOfRefHeight.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
                // The terrain elevation is checked separately, so either elevation can be written
                // without the other.
                if (element.ElevationOfTerrain.HasValue) diff.DoubleDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElevationOfTerrain), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, element.ElevationOfTerrain.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
                // The address reference is resolved through Database.GetObject, and only an
                // IfcPostalAddress is passed on; any other address kind is skipped. The building's
                // GlobalId is handed over so the address entries attach to this building.
                if (element.BuildingAddress.HasValue && !element.BuildingAddress.Value.IsNull && element.Database.GetObject(element.BuildingAddress.Value) is IfcPostalAddress postalAddress) InsertPostalAddress(diff, element.GlobalId, postalAddress, unitTable);
            }
        }

        /// <summary>
        /// A marine facility adds its LongName and composition type, the same as a facility.
        /// </summary>
        static void InsertMarineFacility(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcMarineFacility.
                var element = (IfcMarineFacility)basis;
                {
                    var val = element.LongName.HasValue && !element.LongName.Value.IsNull
                        ? element.Database.GetString(element.LongName.Value) : null;
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, val));
                }
                {
                    string val = null;
                    // A zero or absent composition type writes nothing.
                    if (element.CompositionType.HasValue && element.CompositionType.Value != 0) val = element.CompositionType.Value.ToString();
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, val));
                }
            }
        }

        /// <summary>
        /// A railway adds its LongName and composition type, the same as the other facility kinds.
        /// </summary>
        static void InsertRailway(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            {
                // This is a hard cast, so basis must be an IfcRailway.
                var element = (IfcRailway)basis;
                {
                    var val = element.LongName.HasValue && !element.LongName.Value.IsNull
                        ? element.Database.GetString(element.LongName.Value) : null;
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, val));
                }
                {
                    string val = null;
                    // A zero or absent composition type writes nothing; otherwise the enum name
                    // goes under the CompositionType path.
                    if (element.CompositionType.HasValue && element.CompositionType.Value != 0) val = element.CompositionType.Value.ToString();
                    if (val != null) diff.StringDiffs.Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, val));
                }
            }
        }
    }
}
