/*
 * Copies the IFC attribute values of spatial elements (building, storey, site, space, spatial
 * zone) and of several element types into a PropertyTableModifications diff, keyed by each
 * entity's GlobalId. Each Insert method first hands the same arguments to a shared inserter
 * (InsertObject, InsertElementType or InsertTypeProduct), then casts basis to its concrete class
 * and imports the attributes that class adds. An attribute is imported only when its Data is
 * DataEntry.Value. String references must also be non-null and are read through
 * element.Database.GetString, and enums are written as their ToString text. Each value goes to the
 * diff collection for its kind: string, double, boolean, compound plane angle or select list.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;

namespace NotIfc.Ifc4 {
    public static partial class MicroIfcConversion {
        /// <summary>
        /// Imports an IfcBuilding's own attributes after the ones InsertObject handles: long name,
        /// composition type, the two elevations and, when present, the postal address.
        /// </summary>
        private static void InsertBuilding(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Runs first so the diff gets the inherited attributes before the building-specific
            // ones, in the same order as every other Insert method here.
            InsertObject(diff, basis, typeObject, unitTable);
            // The explicit cast throws if basis is some other class, so the caller must route only
            // buildings to this method.
            IfcBuilding element = (IfcBuilding)basis;
            string longName;
            {
                // Needs both tests: Data must say a value is stored, and the string handle must
                // not be null before GetString is called. If either fails, longName stays null and
                // nothing is imported.
                if (element.LongName is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    longName = element.Database.GetString(value);
                else
                    longName = null;
            }
            // A long name is written as an IfcLabel string under the building's GlobalId. An
            // absent name adds no entry, not an empty one.
            if (longName is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
            string compositionTypeString;
            {
                // An enum value of 0 counts as unset and is skipped. Any other value is stored as
                // the enum member's name, which ToString returns for defined members.
                if (element.CompositionType is { Data: DataEntry.Value, Value: var value } && value != 0)
                    compositionTypeString = value.ToString();
                else
                    compositionTypeString = null;
            }
            // The composition type is imported with StringProperty.Create, while the long name
            // used the constructor. Both tag the value as IfcLabel.
            if (compositionTypeString is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionTypeString));
            // Past the Data check, the elevation is not tested further. It is stored as an
            // IfcLengthMeasure with the unit table's default length unit, so the number keeps the
            // model's length unit instead of being converted.
            if (element.ElevationOfRefHeight is { Data: DataEntry.Value, Value: var elevationOfRefHeight })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElevationOfRefHeight), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, elevationOfRefHeight, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            // Same handling as the reference height: a raw length tagged with the default
            // IfcLengthMeasure unit.
            if (element.ElevationOfTerrain is { Data: DataEntry.Value, Value: var elevationOfTerrain })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElevationOfTerrain), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, elevationOfTerrain, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            // The address handle is resolved through the database, and only an IfcPostalAddress
            // object is passed on. Any other address class, a null handle or a non-value entry
            // adds nothing. The address fields go under the building's own GlobalId, not a
            // separate entity.
            if (element.BuildingAddress is { Data: DataEntry.Value, Value: var buildingAddress } && !buildingAddress.IsNull && element.Database.GetObject(buildingAddress) is IfcPostalAddress postalAddress)
                InsertPostalAddress(diff, element.GlobalId, postalAddress, unitTable);
        }

         /// <summary>
         /// Imports an IfcBuildingStorey's long name, composition type and elevation after
         /// InsertObject. It follows the same steps as InsertBuilding but has no address and only
         /// one elevation.
         /// </summary>
         private static void InsertBuildingStorey(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Shared object attributes are imported before the storey-specific ones.
            InsertObject(diff, basis, typeObject, unitTable);
            // Throws on a non-storey basis, so dispatch must match this method to storeys.
            IfcBuildingStorey element = (IfcBuildingStorey)basis;
            string longName;
            {
                // Both Data and a non-null handle are required before the database lookup.
                // Otherwise the long name is left out.
                if (element.LongName is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    longName = element.Database.GetString(value);
                else
                    longName = null;
            }
            if (longName is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
            string compositionTypeString;
            {
                // Composition type 0 is treated as absent, and other values are written by name.
                if (element.CompositionType is { Data: DataEntry.Value, Value: var value } && value != 0)
                    compositionTypeString = value.ToString();
                else
                    compositionTypeString = null;
            }
            if (compositionTypeString is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionTypeString));
            // The storey elevation is written as a length in the default IfcLengthMeasure unit,
            // the same way as the building elevations.
            if (element.Elevation is { Data: DataEntry.Value, Value: var elevation })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Elevation), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, elevation, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
        }

        /// <summary>
        /// Imports an IfcSite's long name, composition type, reference latitude, longitude and
        /// elevation, land title number and postal address after InsertObject.
        /// </summary>
        private static void InsertSite(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Inherited object attributes come first, as in the other spatial inserters.
            InsertObject(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a site.
            IfcSite element = (IfcSite)basis;
            string longName;
            {
                // Long name is imported only when stored and non-null.
                if (element.LongName is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    longName = element.Database.GetString(value);
                else
                    longName = null;
            }
            if (longName is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
            string compositionTypeString;
            {
                // A zero composition type is skipped, and other values become their enum name.
                if (element.CompositionType is { Data: DataEntry.Value, Value: var value } && value != 0)
                    compositionTypeString = value.ToString();
                else
                    compositionTypeString = null;
            }
            if (compositionTypeString is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionTypeString));
            // Latitude is a compound angle value, so along with the Data check it must be
            // non-null. It goes to the compound plane angle diffs through
            // CompoundPlaneAngleProperty.Create, not to the double diffs.
            if (element.RefLatitude is { Data: DataEntry.Value, Value: var refLatitude } && refLatitude != null)
                diff.CompoundPlaneAngleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.RefLatitude), CompoundPlaneAngleProperty.Create(refLatitude));
            // Longitude follows the latitude rules: it needs a stored, non-null value and goes to
            // the compound plane angle collection.
            if (element.RefLongitude is { Data: DataEntry.Value, Value: var refLongitude } && refLongitude != null)
                diff.CompoundPlaneAngleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.RefLongitude), CompoundPlaneAngleProperty.Create(refLongitude));
            // The reference elevation is a plain double tagged with the default IfcLengthMeasure
            // unit, unlike the two angles above.
            if (element.RefElevation is { Data: DataEntry.Value, Value: var refElevation })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.RefElevation), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, refElevation, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            string landTitleNumber;
            {
                // The land title number is a string reference and is handled like the long name:
                // it needs a stored value and a non-null handle before GetString.
                if (element.LandTitleNumber is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    landTitleNumber = element.Database.GetString(value);
                else
                    landTitleNumber = null;
            }
            // Stored as an IfcLabel string under the site's GlobalId.
            if (landTitleNumber is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LandTitleNumber), new StringProperty(DefinedTypeEnum.IfcLabel, landTitleNumber));
            // Only an IfcPostalAddress found in the database is imported. Its fields go under the
            // site's GlobalId through the same InsertPostalAddress used for buildings.
            if (element.SiteAddress is { Data: DataEntry.Value, Value: var siteAddress } && !siteAddress.IsNull && element.Database.GetObject(siteAddress) is IfcPostalAddress postalAddress)
                InsertPostalAddress(diff, element.GlobalId, postalAddress, unitTable);
        }

        /// <summary>
        /// Imports an IfcSpace's long name, composition type and elevation with flooring after
        /// InsertObject.
        /// </summary>
        private static void InsertSpace(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Object-level attributes are written before the space's own.
            InsertObject(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a space.
            IfcSpace element = (IfcSpace)basis;
            string longName;
            {
                // A missing or null long name adds nothing to the diff.
                if (element.LongName is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    longName = element.Database.GetString(value);
                else
                    longName = null;
            }
            if (longName is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
            string compositionTypeString;
            {
                // Zero composition type is skipped, and other values are imported as their enum
                // name.
                if (element.CompositionType is { Data: DataEntry.Value, Value: var value } && value != 0)
                    compositionTypeString = value.ToString();
                else
                    compositionTypeString = null;
            }
            if (compositionTypeString is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionTypeString));
            // The elevation with flooring is written as a length in the default IfcLengthMeasure
            // unit.
            if (element.ElevationWithFlooring is { Data: DataEntry.Value, Value: var elevationWithFlooring })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElevationWithFlooring), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, elevationWithFlooring, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
        }
        /// <summary>
        /// Imports only the long name of an IfcSpatialZone after InsertObject. No composition type
        /// or elevation is read here.
        /// </summary>
        private static void InsertSpatialZone(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Shared object attributes are imported before the zone's long name.
            InsertObject(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a spatial zone.
            IfcSpatialZone element = (IfcSpatialZone)basis;
            string longName;
            {
                // The long name needs both a stored value and a non-null handle to be imported.
                if (element.LongName is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    longName = element.Database.GetString(value);
                else
                    longName = null;
            }
            if (longName is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
        }

        /// <summary>
        /// Imports an IfcDoorType's operation type, parameter-precedence flag and user-defined
        /// operation type. It calls InsertElementType first rather than InsertObject, because this
        /// is a type object, not a placed element.
        /// </summary>
        private static void InsertDoorType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Element-type attributes go into the diff before the door-type ones.
            InsertElementType(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a door type.
            IfcDoorType element = (IfcDoorType)basis;
            string iOSPECSTypeEnumString = null;
            {
                // Two enum values are skipped here: 0 and NOTDEFINED. Either one leaves the string
                // null, so no OperationType entry is written.
                if (element.OperationType is { Data: DataEntry.Value, Value: var value } && value != 0 && value != IfcDoorTypeOperationEnum.NOTDEFINED)
                    iOSPECSTypeEnumString = value.ToString();
            }
            // Any other operation value is stored under OperationType as an IfcLabel.
            if (iOSPECSTypeEnumString is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OperationType), StringProperty.Create(DefinedTypeEnum.IfcLabel, iOSPECSTypeEnumString));
            // A stored boolean is imported as is, including false. Only a non-value Data leaves it
            // out.
            if (element.ParameterTakesPrecedence is { Data: DataEntry.Value, Value: var parameterTakesPrecedence })
                diff.BooleanDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ParameterTakesPrecedence), new BooleanProperty(parameterTakesPrecedence));
            string userDefinedOperationType;
            {
                // The user-defined operation type is a string reference. It is read only when
                // stored and non-null.
                if (element.UserDefinedOperationType is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    userDefinedOperationType = element.Database.GetString(value);
                else
                    userDefinedOperationType = null;
            }
            // Written as an IfcLabel under UserDefinedOperationType, separate from the enum-based
            // OperationType entry.
            if (userDefinedOperationType is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedOperationType), new StringProperty(DefinedTypeEnum.IfcLabel, userDefinedOperationType));
        }

        /// <summary>
        /// Imports an IfcWindowType's partitioning type, parameter-precedence flag and user-defined
        /// partitioning type after InsertElementType. It mirrors InsertDoorType.
        /// </summary>
        private static void InsertWindowType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Element-type attributes come first.
            InsertElementType(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a window type.
            IfcWindowType element = (IfcWindowType)basis;
            string iWindowPartitioningTypeString = null;
            {
                // Zero and NOTDEFINED partitioning values are both dropped. Any other value is
                // written as its enum name.
                if (element.PartitioningType is { Data: DataEntry.Value, Value: var value } && value != 0 && value != IfcWindowTypePartitioningEnum.NOTDEFINED)
                    iWindowPartitioningTypeString = value.ToString();
            }
            if (iWindowPartitioningTypeString is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.PartitioningType), StringProperty.Create(DefinedTypeEnum.IfcLabel, iWindowPartitioningTypeString));
            // The boolean is imported whenever Data holds a value, whether it is true or false.
            if (element.ParameterTakesPrecedence is { Data: DataEntry.Value, Value: var parameterTakesPrecedence })
                diff.BooleanDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ParameterTakesPrecedence), new BooleanProperty(parameterTakesPrecedence));
            string userDefinedPartitioningType;
            {
                // User-defined partitioning text needs a stored value and a non-null handle.
                if (element.UserDefinedPartitioningType is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    userDefinedPartitioningType = element.Database.GetString(value);
                else
                    userDefinedPartitioningType = null;
            }
            if (userDefinedPartitioningType is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedPartitioningType), new StringProperty(DefinedTypeEnum.IfcLabel, userDefinedPartitioningType));
        }

        /// <summary>
        /// Imports the nominal diameter and length of an IfcMechanicalFastenerType after
        /// InsertElementType.
        /// </summary>
        private static void InsertMechanicalFastenerType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Element-type attributes are written before the fastener dimensions.
            InsertElementType(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a mechanical fastener type.
            IfcMechanicalFastenerType element = (IfcMechanicalFastenerType)basis;
            // Dimensions here are tagged IfcPositiveLengthMeasure and take that type's default
            // unit, not the plain IfcLengthMeasure unit used for elevations.
            if (element.NominalDiameter is { Data: DataEntry.Value, Value: var nominalDiameter })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, nominalDiameter, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            // The nominal length uses the same positive-length tagging and unit as the diameter.
            if (element.NominalLength is { Data: DataEntry.Value, Value: var nominalLength })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, nominalLength, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
        }

        /// <summary>
        /// Imports an IfcReinforcingBarType's diameter, cross-section area, bar length, bar
        /// surface, bending shape code and bending parameters after InsertElementType.
        /// </summary>
        private static void InsertReinforcingBarType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Element-type attributes go in first.
            InsertElementType(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a reinforcing bar type.
            IfcReinforcingBarType element = (IfcReinforcingBarType)basis;
            // Diameter is a positive length in that measure's default unit.
            if (element.NominalDiameter is { Data: DataEntry.Value, Value: var nominalDiameter })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, nominalDiameter, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            // Cross-section area is tagged IfcAreaMeasure with the default area unit, so it
            // carries a different unit from the lengths around it.
            if (element.CrossSectionArea is { Data: DataEntry.Value, Value: var crossSectionArea })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, crossSectionArea, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            // Bar length is a positive length, the same as the diameter.
            if (element.BarLength is { Data: DataEntry.Value, Value: var barLength })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BarLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, barLength, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            string barSurfaceString = null;
            {
                // Unlike the door, window and furniture enums, only 0 is skipped here. Every other
                // value, whatever its member, is written as its name.
                if (element.BarSurface is { Data: DataEntry.Value, Value: var value } && value != 0)
                    barSurfaceString = value.ToString();
            }
            if (barSurfaceString is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BarSurface), StringProperty.Create(DefinedTypeEnum.IfcLabel, barSurfaceString));
            string bendingShapeCode;
            {
                // The bending shape code is a string reference, read only when stored and
                // non-null.
                if (element.BendingShapeCode is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    bendingShapeCode = element.Database.GetString(value);
                else
                    bendingShapeCode = null;
            }
            if (bendingShapeCode is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BendingShapeCode), new StringProperty(DefinedTypeEnum.IfcLabel, bendingShapeCode));
            // The parameter list must be stored and non-null. It is turned into a select list by
            // GetSelectList, using the element's database and the unit table with a null last
            // argument, then imported into the select list diffs.
            if (element.BendingParameters is { Data: DataEntry.Value, Value: var bendingParameters } && bendingParameters != null)
                diff.SelectListDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BendingParameters), GetSelectList(element.Database, bendingParameters, unitTable, null));
        }

        /// <summary>
        /// Imports an IfcReinforcingMeshType's mesh size, bar diameters, bar areas, bar spacings,
        /// bending shape code and bending parameters after InsertElementType.
        /// </summary>
        private static void InsertReinforcingMeshType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Element-type attributes come first.
            InsertElementType(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a reinforcing mesh type.
            IfcReinforcingMeshType element = (IfcReinforcingMeshType)basis;
            // Mesh length and width are positive lengths in the default positive-length unit.
            if (element.MeshLength is { Data: DataEntry.Value, Value: var meshLength })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, meshLength, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (element.MeshWidth is { Data: DataEntry.Value, Value: var meshWidth })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.MeshWidth), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, meshWidth, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            // Bar diameters on both axes use the positive-length tagging.
            if (element.LongitudinalBarNominalDiameter is { Data: DataEntry.Value, Value: var longitudinalBarNominalDiameter })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, longitudinalBarNominalDiameter, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (element.TransverseBarNominalDiameter is { Data: DataEntry.Value, Value: var transverseBarNominalDiameter })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarNominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, transverseBarNominalDiameter, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            // The two cross-section areas are tagged IfcAreaMeasure with the default area unit.
            if (element.LongitudinalBarCrossSectionArea is { Data: DataEntry.Value, Value: var longitudinalBarCrossSectionArea })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, longitudinalBarCrossSectionArea, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            if (element.TransverseBarCrossSectionArea is { Data: DataEntry.Value, Value: var transverseBarCrossSectionArea })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarCrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, transverseBarCrossSectionArea, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            // Bar spacings on both axes are positive lengths, the same as the diameters.
            if (element.LongitudinalBarSpacing is { Data: DataEntry.Value, Value: var longitudinalBarSpacing })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, longitudinalBarSpacing, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            if (element.TransverseBarSpacing is { Data: DataEntry.Value, Value: var transverseBarSpacing })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarSpacing), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, transverseBarSpacing, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            string bendingShapeCode;
            {
                // The shape code is handled as in InsertReinforcingBarType: a stored, non-null
                // handle is read as a string.
                if (element.BendingShapeCode is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    bendingShapeCode = element.Database.GetString(value);
                else
                    bendingShapeCode = null;
            }
            if (bendingShapeCode is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BendingShapeCode), new StringProperty(DefinedTypeEnum.IfcLabel, bendingShapeCode));
            // Bending parameters go through GetSelectList in the same way as for bar types, and
            // only when stored and non-null.
            if (element.BendingParameters is { Data: DataEntry.Value, Value: var bendingParameters } && bendingParameters != null)
                diff.SelectListDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BendingParameters), GetSelectList(element.Database, bendingParameters, unitTable, null));
        }

        /// <summary>
        /// Imports an IfcTendonType's nominal diameter, cross-section area and sheath diameter
        /// after InsertElementType.
        /// </summary>
        private static void InsertTendonType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Element-type attributes come first.
            InsertElementType(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a tendon type.
            IfcTendonType element = (IfcTendonType)basis;
            if (element.NominalDiameter is { Data: DataEntry.Value, Value: var nominalDiameter })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, nominalDiameter, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
            // The area uses the IfcAreaMeasure default unit, and the two diameters use the
            // positive-length unit.
            if (element.CrossSectionArea is { Data: DataEntry.Value, Value: var crossSectionArea })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, crossSectionArea, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
            if (element.SheathDiameter is { Data: DataEntry.Value, Value: var sheathDiameter })
                diff.DoubleDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.SheathDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, sheathDiameter, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
        }

        /// <summary>
        /// Imports only the assembly place of an IfcFurnitureType after InsertElementType.
        /// </summary>
        private static void InsertFurnitureType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // Element-type attributes come first.
            InsertElementType(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a furniture type.
            IfcFurnitureType element = (IfcFurnitureType)basis;
            string assemblyPlaceString = null;
            {
                // Both 0 and NOTDEFINED are treated as absent, so neither adds an AssemblyPlace
                // entry.
                if (element.AssemblyPlace is { Data: DataEntry.Value, Value: var value } && value != 0 && value != IfcAssemblyPlaceEnum.NOTDEFINED)
                    assemblyPlaceString = value.ToString();
            }
            if (assemblyPlaceString is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.AssemblyPlace), StringProperty.Create(DefinedTypeEnum.IfcLabel, assemblyPlaceString));
        }

        /// <summary>
        /// Imports an IfcSpaceType's element type and long name. It calls InsertTypeProduct first
        /// instead of InsertElementType, unlike the other type inserters in this file.
        /// </summary>
        private static void InsertSpaceType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable) {
            // The type-product attributes are written before the space-type strings.
            InsertTypeProduct(diff, basis, typeObject, unitTable);
            // The cast throws if basis is not a space type.
            IfcSpaceType element = (IfcSpaceType)basis;
            string elementType;
            {
                // ElementType here is a stored string handle, not an enum. It is read through
                // GetString only when present and non-null.
                if (element.ElementType is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    elementType = element.Database.GetString(value);
                else
                    elementType = null;
            }
            if (elementType is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), new StringProperty(DefinedTypeEnum.IfcLabel, elementType));
            string longName;
            {
                // The long name uses the same stored-and-non-null rule, and both strings are
                // imported as IfcLabel.
                if (element.LongName is { Data: DataEntry.Value, Value: var value } && !value.IsNull)
                    longName = element.Database.GetString(value);
                else
                    longName = null;
            }
            if (longName is not null)
                diff.StringDiffs
                    .Import(element.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
        }
    }
}
