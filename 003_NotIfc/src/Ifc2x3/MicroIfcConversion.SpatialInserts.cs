/*
 * Copies the attributes of IFC 2x3 buildings, storeys, sites, spaces, projects and furniture types
 * into a PropertyTableModifications diff, keyed by each entity's GlobalId. Each Insert method
 * first calls the shared InsertObject or InsertElementType helper for the inherited attributes. It
 * then casts the basis to its concrete class and imports only the optional attributes that are
 * present. Strings are resolved through the entity's Database, and lengths are tagged with the
 * unit table's default length unit. Postal addresses go to InsertPostalAddress under the owner's
 * GlobalId, and InsertAttributes is the public entry that picks the per-class handler by class id.
 */
using NotIfc.Ifc2x3;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;

namespace NotIfc.Ifc2x3
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Fills the diff for a building; the cast assumes the caller matched basis to IfcBuilding,
        /// and any other class makes it throw InvalidCastException.
        /// </summary>
        static void InsertBuilding(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            // Inherited attributes are imported first, so the building-specific imports below add
            // to the same GlobalId entry.
            InsertObject(diff, basis, typeObject, unitTable);
            var value = (IfcBuilding)basis;
            // An absent optional or a null string handle yields null here, and then nothing is
            // imported, rather than an empty string.
            var longName = (value.LongName.HasValue && !value.LongName.Value.IsNull) ? value.Database.GetString(value.LongName.Value) : null;
            if (longName != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcText, longName));
            string compositionType = null;
            // The enum's default value counts as unset, so an entity holding that value gets no
            // CompositionType entry; any other value is stored as its enum member name through
            // ToString.
            if (value.CompositionType.HasValue && value.CompositionType.Value != default(IfcElementCompositionEnum))
            {
                var compositionTypeIfc2x3 = value.CompositionType.Value;
                compositionType = compositionTypeIfc2x3.ToString();
            }
            if (compositionType != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcText, compositionType));
            if (value.ElevationOfRefHeight.HasValue)
                diff.DoubleDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElevationOfRefHeight), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, value.ElevationOfRefHeight.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            if (value.ElevationOfTerrain.HasValue)
                diff.DoubleDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElevationOfTerrain), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, value.ElevationOfTerrain.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            // Both HasValue and IsNull are checked because an optional reference can be present
            // yet hold a null handle.
            if (value.BuildingAddress.HasValue && !value.BuildingAddress.Value.IsNull)
            {
                // The reference may resolve to an object of another class; the as-cast turns that
                // into null, so only postal addresses are imported.
                var buildingAddress = value.Database.GetObject(value.BuildingAddress.Value) as IfcPostalAddress;
                // The address fields are written under the building's own GlobalId, not under a
                // separate address entry.
                if (buildingAddress != null)
                    InsertPostalAddress(diff, value.GlobalId, buildingAddress, unitTable);
            }
        }
        /// <summary>
        /// Follows the same pattern as InsertBuilding, with Elevation as the only length attribute
        /// and no address.
        /// </summary>
        static void InsertBuildingStorey(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            var value = (IfcBuildingStorey)basis;
            var longName = (value.LongName.HasValue && !value.LongName.Value.IsNull) ? value.Database.GetString(value.LongName.Value) : null;
            if (longName != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcText, longName));
            string compositionType = null;
            if (value.CompositionType.HasValue && value.CompositionType.Value != default(IfcElementCompositionEnum))
            {
                var compositionTypeIfc2x3 = value.CompositionType.Value;
                compositionType = compositionTypeIfc2x3.ToString();
            }
            if (compositionType != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcText, compositionType));
            if (value.Elevation.HasValue)
                diff.DoubleDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Elevation), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, value.Elevation.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
        }
        /// <summary>
        /// Same pattern as InsertBuilding, plus the site's geographic reference data and land title
        /// number.
        /// </summary>
        static void InsertSite(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            var value = (IfcSite)basis;
            var longName = (value.LongName.HasValue && !value.LongName.Value.IsNull) ? value.Database.GetString(value.LongName.Value) : null;
            if (longName != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcText, longName));
            string compositionType = null;
            if (value.CompositionType.HasValue && value.CompositionType.Value != default(IfcElementCompositionEnum))
            {
                var compositionTypeIfc2x3 = value.CompositionType.Value;
                compositionType = compositionTypeIfc2x3.ToString();
            }
            if (compositionType != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcText, compositionType));
            // The Value is null-checked as well as HasValue, and both angles go to the compound
            // plane angle diffs rather than the double diffs.
            if (value.RefLatitude.HasValue && value.RefLatitude.Value != null)
                diff.CompoundPlaneAngleDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.RefLatitude), CompoundPlaneAngleProperty.Create(value.RefLatitude.Value));
            if (value.RefLongitude.HasValue && value.RefLongitude.Value != null)
                diff.CompoundPlaneAngleDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.RefLongitude), CompoundPlaneAngleProperty.Create(value.RefLongitude.Value));
            if (value.RefElevation.HasValue)
                diff.DoubleDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.RefElevation), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, value.RefElevation.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            // Uses the same null-means-skip string resolution as LongName.
            var landTitleNumber = (value.LandTitleNumber.HasValue && !value.LandTitleNumber.Value.IsNull) ? value.Database.GetString(value.LandTitleNumber.Value) : null;
            if (landTitleNumber != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LandTitleNumber), new StringProperty(DefinedTypeEnum.IfcText, landTitleNumber));
            if (value.SiteAddress.HasValue && !value.SiteAddress.Value.IsNull)
            {
                var siteAddress = value.Database.GetObject(value.SiteAddress.Value) as IfcPostalAddress;
                if (siteAddress != null)
                    InsertPostalAddress(diff, value.GlobalId, siteAddress, unitTable);
            }
        }
        /// <summary>
        /// Same pattern as InsertBuildingStorey, with ElevationWithFlooring as the only length
        /// attribute.
        /// </summary>
        static void InsertSpace(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            var value = (IfcSpace)basis;
            var longName = (value.LongName.HasValue && !value.LongName.Value.IsNull) ? value.Database.GetString(value.LongName.Value) : null;
            if (longName != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcText, longName));
            string compositionType = null;
            if (value.CompositionType.HasValue && value.CompositionType.Value != default(IfcElementCompositionEnum))
            {
                var compositionTypeIfc2x3 = value.CompositionType.Value;
                compositionType = compositionTypeIfc2x3.ToString();
            }
            if (compositionType != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcText, compositionType));
            if (value.ElevationWithFlooring.HasValue)
                diff.DoubleDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElevationWithFlooring), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, value.ElevationWithFlooring.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
        }
        /// <summary>
        /// A project has no composition type or length attributes here; only LongName and Phase are
        /// added beyond the inherited ones.
        /// </summary>
        static void InsertProject(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);
            var value = (IfcProject)basis;
            var longName = (value.LongName.HasValue && !value.LongName.Value.IsNull) ? value.Database.GetString(value.LongName.Value) : null;
            if (longName != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcText, longName));
            var phase = (value.Phase.HasValue && !value.Phase.Value.IsNull) ? value.Database.GetString(value.Phase.Value) : null;
            if (phase != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.Phase), new StringProperty(DefinedTypeEnum.IfcText, phase));
        }
        /// <summary>
        /// Furniture types are type objects, so the shared part comes from InsertElementType rather
        /// than InsertObject.
        /// </summary>
        static void InsertFurnitureType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
        {
            InsertElementType(diff, basis, typeObject, unitTable);
            var value = (IfcFurnitureType)basis;
            string assemblyPlace = null;
            // Both the default value and NOTDEFINED count as unset, so neither produces an
            // AssemblyPlace entry.
            if (value.AssemblyPlace.HasValue && value.AssemblyPlace.Value != default(IfcAssemblyPlaceEnum) && value.AssemblyPlace.Value != IfcAssemblyPlaceEnum.NOTDEFINED)
            {
                var assemblyPlaceIfc2x3 = value.AssemblyPlace.Value;
                assemblyPlace = assemblyPlaceIfc2x3.ToString();
            }
            if (assemblyPlace != null)
                diff.StringDiffs.Import(value.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.AssemblyPlace), StringProperty.Create(DefinedTypeEnum.IfcText, assemblyPlace));
        }
        /// <summary>
        /// Public entry point: selects the handler for the item's class from _attributes and passes
        /// through the same four arguments that each Insert method in this class takes.
        /// </summary>
        public static void InsertAttributes(PropertyTableModifications diff, IfcObjectDefinition item, IfcTypeObject type, UnitTable unitTable)
        {
            // The class id minus IfcObjectDefinition's indexes _attributes, so the table is ordered
            // by class id starting at IfcObjectDefinition; every object definition has a slot.
            var i = (ushort)item.ClassId() - (ushort)IfcClassId.IfcObjectDefinition;
            // The handler receives item as its basis and casts it to its own class, so the slot
            // for each class id must hold the handler written for that class.
            _attributes[i](diff, item, type, unitTable);
        }
    }
}
