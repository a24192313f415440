/*
 * Copies the attributes specific to spatial elements and to several element types from a parsed
 * IFC 4.3 entity into a PropertyTableModifications set, keyed by the entity's GlobalId. Each
 * method first hands the inherited attributes to InsertObject or InsertElementType. It then casts
 * basis to its concrete class and imports each optional attribute that holds a value into the
 * matching typed diff collection. Labels and enum names go to StringDiffs, measures to DoubleDiffs
 * with the unit table's default unit, flags to BooleanDiffs, angles to CompoundPlaneAngleDiffs and
 * select lists to SelectListDiffs. An attribute that is absent produces no entry at all.
 */
#pragma warning disable

using Obtevia.Units;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace NotIfc.Ifc4x3Add2
{
	public static partial class MicroIfcConversion 
	{
		/// <summary>
		/// Handles a road. After the shared object attributes it writes LongName and
		/// CompositionType but no UsageType, unlike the facility part methods below. The typeObject
		/// argument is passed to InsertObject and is not read here.
		/// </summary>
		private static void InsertRoad(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			// Runs before the cast. If basis is not an IfcRoad, the base attributes are already in
			// diff when the cast throws InvalidCastException.
			InsertObject(diff, basis, typeObject, unitTable);
			var entity = (IfcRoad)basis;
			// A label counts as missing when the optional has no value or its handle is null. Only
			// otherwise is the text fetched through Database.GetString. A null result from either
			// step skips the import below.
			var longName = !entity.LongName.HasValue || entity.LongName.Value.IsNull ? null : entity.Database.GetString(entity.LongName.Value);
			if (longName is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string compositionType = null;
			// Zero is the enum's default value and is treated as unset. Any other member is stored
			// as a label by its name, since ToString on an enum yields the member name. Only zero
			// is filtered for CompositionType; no NOTDEFINED test is made here.
			if (entity.CompositionType.HasValue && entity.CompositionType.Value != 0)
			{
				var value = entity.CompositionType.Value;
				compositionType = value.ToString();
			}
			if (compositionType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionType));
			}
		}
		
		/// <summary>
		/// Handles a bridge part: LongName and CompositionType as for a road, plus UsageType.
		/// InsertFacilityPartCommon, InsertMarinePart, InsertRailwayPart and InsertRoadPart repeat
		/// this body and differ only in the cast target. Keeping them in step means editing all
		/// five.
		/// </summary>
		private static void InsertBridgePart(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			// Base attributes are imported first. A basis of the wrong class leaves those entries
			// in diff before the cast below throws.
			InsertObject(diff, basis, typeObject, unitTable);
			var entity = (IfcBridgePart)basis;
			var longName = !entity.LongName.HasValue || entity.LongName.Value.IsNull ? null : entity.Database.GetString(entity.LongName.Value);
			if (longName is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string compositionType = null;
			if (entity.CompositionType.HasValue && entity.CompositionType.Value != 0)
			{
				var value = entity.CompositionType.Value;
				compositionType = value.ToString();
			}
			if (compositionType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionType));
			}
			string usageType = null;
			// UsageType is dropped when it is zero and also when it is NOTDEFINED. A part whose
			// usage is NOTDEFINED therefore gets no UsageType entry rather than the label
			// NOTDEFINED. Any other member is stored under its enum name.
			if (entity.UsageType.HasValue && entity.UsageType.Value != 0 && entity.UsageType.Value != IfcFacilityUsageEnum.NOTDEFINED)
			{
				var value = entity.UsageType.Value;
				usageType = value.ToString();
			}
			if (usageType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UsageType), StringProperty.Create(DefinedTypeEnum.IfcLabel, usageType));
			}
		}
		
		/// <summary>
		/// Same sequence as InsertBridgePart, for an IfcFacilityPartCommon: LongName,
		/// CompositionType, then UsageType with zero and NOTDEFINED skipped.
		/// </summary>
		private static void InsertFacilityPartCommon(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			var entity = (IfcFacilityPartCommon)basis;
			var longName = !entity.LongName.HasValue || entity.LongName.Value.IsNull ? null : entity.Database.GetString(entity.LongName.Value);
			if (longName is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string compositionType = null;
			if (entity.CompositionType.HasValue && entity.CompositionType.Value != 0)
			{
				var value = entity.CompositionType.Value;
				compositionType = value.ToString();
			}
			if (compositionType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionType));
			}
			string usageType = null;
			// Zero and NOTDEFINED are both treated as "no usage", so neither creates an entry.
			if (entity.UsageType.HasValue && entity.UsageType.Value != 0 && entity.UsageType.Value != IfcFacilityUsageEnum.NOTDEFINED)
			{
				var value = entity.UsageType.Value;
				usageType = value.ToString();
			}
			if (usageType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UsageType), StringProperty.Create(DefinedTypeEnum.IfcLabel, usageType));
			}
		}
		
		/// <summary>
		/// Same sequence as InsertBridgePart, for an IfcMarinePart. Each of the three attributes is
		/// imported independently, so a missing LongName does not stop CompositionType or
		/// UsageType.
		/// </summary>
		private static void InsertMarinePart(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			var entity = (IfcMarinePart)basis;
			var longName = !entity.LongName.HasValue || entity.LongName.Value.IsNull ? null : entity.Database.GetString(entity.LongName.Value);
			if (longName is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string compositionType = null;
			if (entity.CompositionType.HasValue && entity.CompositionType.Value != 0)
			{
				var value = entity.CompositionType.Value;
				compositionType = value.ToString();
			}
			if (compositionType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionType));
			}
			string usageType = null;
			// Zero and NOTDEFINED are skipped here as in the other part methods.
			if (entity.UsageType.HasValue && entity.UsageType.Value != 0 && entity.UsageType.Value != IfcFacilityUsageEnum.NOTDEFINED)
			{
				var value = entity.UsageType.Value;
				usageType = value.ToString();
			}
			if (usageType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UsageType), StringProperty.Create(DefinedTypeEnum.IfcLabel, usageType));
			}
		}
		
		/// <summary>
		/// Same sequence as InsertBridgePart, for an IfcRailwayPart. The entries are keyed by the
		/// part's own GlobalId.
		/// </summary>
		private static void InsertRailwayPart(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			var entity = (IfcRailwayPart)basis;
			var longName = !entity.LongName.HasValue || entity.LongName.Value.IsNull ? null : entity.Database.GetString(entity.LongName.Value);
			if (longName is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string compositionType = null;
			if (entity.CompositionType.HasValue && entity.CompositionType.Value != 0)
			{
				var value = entity.CompositionType.Value;
				compositionType = value.ToString();
			}
			if (compositionType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionType));
			}
			string usageType = null;
			// Zero and NOTDEFINED are skipped; any other member becomes its name as an IfcLabel.
			if (entity.UsageType.HasValue && entity.UsageType.Value != 0 && entity.UsageType.Value != IfcFacilityUsageEnum.NOTDEFINED)
			{
				var value = entity.UsageType.Value;
				usageType = value.ToString();
			}
			if (usageType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UsageType), StringProperty.Create(DefinedTypeEnum.IfcLabel, usageType));
			}
		}
		
		/// <summary>
		/// Same sequence as InsertBridgePart, for an IfcRoadPart. Unlike InsertRoad, this one also
		/// writes UsageType.
		/// </summary>
		private static void InsertRoadPart(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			var entity = (IfcRoadPart)basis;
			var longName = !entity.LongName.HasValue || entity.LongName.Value.IsNull ? null : entity.Database.GetString(entity.LongName.Value);
			if (longName is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string compositionType = null;
			if (entity.CompositionType.HasValue && entity.CompositionType.Value != 0)
			{
				var value = entity.CompositionType.Value;
				compositionType = value.ToString();
			}
			if (compositionType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionType));
			}
			string usageType = null;
			// Zero and NOTDEFINED are skipped; any other member becomes its name as an IfcLabel.
			if (entity.UsageType.HasValue && entity.UsageType.Value != 0 && entity.UsageType.Value != IfcFacilityUsageEnum.NOTDEFINED)
			{
				var value = entity.UsageType.Value;
				usageType = value.ToString();
			}
			if (usageType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UsageType), StringProperty.Create(DefinedTypeEnum.IfcLabel, usageType));
			}
		}
		
		/// <summary>
		/// Handles a site. It writes LongName and CompositionType, then reference latitude,
		/// longitude and elevation, the land title number and the postal address, in that order.
		/// </summary>
		private static void InsertSite(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			var entity = (IfcSite)basis;
			var longName = !entity.LongName.HasValue || entity.LongName.Value.IsNull ? null : entity.Database.GetString(entity.LongName.Value);
			if (longName is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string compositionType = null;
			if (entity.CompositionType.HasValue && entity.CompositionType.Value != 0)
			{
				var value = entity.CompositionType.Value;
				compositionType = value.ToString();
			}
			if (compositionType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionType));
			}
			// The optional must be present and hold a non-null value, so a present but null angle
			// is skipped. The angle value is passed to CompoundPlaneAngleProperty.Create as it
			// stands.
			if (entity.RefLatitude.HasValue && entity.RefLatitude.Value != null)
			{
				diff.CompoundPlaneAngleDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.RefLatitude), CompoundPlaneAngleProperty.Create(entity.RefLatitude.Value));
			}
			// Longitude follows the same test as latitude. One can be imported without the other.
			if (entity.RefLongitude.HasValue && entity.RefLongitude.Value != null)
			{
				diff.CompoundPlaneAngleDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.RefLongitude), CompoundPlaneAngleProperty.Create(entity.RefLongitude.Value));
			}
			// The raw number is stored unchanged and tagged with the unit table's default unit for
			// IfcLengthMeasure. For example, an elevation of 12.5 is stored as 12.5 in whatever
			// unit DefaultUnit returns; no conversion happens here.
			if (entity.RefElevation.HasValue)
			{
				diff.DoubleDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.RefElevation), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, entity.RefElevation.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
			}
			// The land title number is stored as an IfcLabel and follows the same
			// missing-or-null-handle rule as LongName.
			var landTitleNumber = !entity.LandTitleNumber.HasValue || entity.LandTitleNumber.Value.IsNull ? null : entity.Database.GetString(entity.LandTitleNumber.Value);
			if (landTitleNumber is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LandTitleNumber), new StringProperty(DefinedTypeEnum.IfcLabel, landTitleNumber));
			}
			// The address handle is resolved through the Database. Only an IfcPostalAddress is
			// passed on, so another address class or a null handle leaves the site without address
			// entries. InsertPostalAddress receives the site's GlobalId, not an id of the address
			// object.
			if (entity.SiteAddress.HasValue && !entity.SiteAddress.Value.IsNull && entity.Database.GetObject(entity.SiteAddress.Value) is IfcPostalAddress postalAddress)
			{
				InsertPostalAddress(diff, entity.GlobalId, postalAddress, unitTable);
			}
		}
		
		/// <summary>
		/// Handles a space: LongName, CompositionType and ElevationWithFlooring. No usage type is
		/// read for it.
		/// </summary>
		private static void InsertSpace(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			var entity = (IfcSpace)basis;
			var longName = !entity.LongName.HasValue || entity.LongName.Value.IsNull ? null : entity.Database.GetString(entity.LongName.Value);
			if (longName is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
			string compositionType = null;
			if (entity.CompositionType.HasValue && entity.CompositionType.Value != 0)
			{
				var value = entity.CompositionType.Value;
				compositionType = value.ToString();
			}
			if (compositionType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CompositionType), StringProperty.Create(DefinedTypeEnum.IfcLabel, compositionType));
			}
			// Stored like RefElevation: the value is taken as is and tagged with the default
			// IfcLengthMeasure unit.
			if (entity.ElevationWithFlooring.HasValue)
			{
				diff.DoubleDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ElevationWithFlooring), new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, entity.ElevationWithFlooring.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
			}
		}
		
		/// <summary>
		/// Handles a spatial zone. LongName is its only own attribute written here.
		/// </summary>
		private static void InsertSpatialZone(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertObject(diff, basis, typeObject, unitTable);
			var entity = (IfcSpatialZone)basis;
			var longName = !entity.LongName.HasValue || entity.LongName.Value.IsNull ? null : entity.Database.GetString(entity.LongName.Value);
			if (longName is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.LongName), new StringProperty(DefinedTypeEnum.IfcLabel, longName));
			}
		}
		
		/// <summary>
		/// Door types go through InsertElementType instead of InsertObject. They then add the
		/// operation type, the precedence flag and the user-defined operation label.
		/// </summary>
		private static void InsertDoorType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertElementType(diff, basis, typeObject, unitTable);
			var entity = (IfcDoorType)basis;
			string operationType = null;
			// Zero and NOTDEFINED are both skipped. For example, OperationType NOTDEFINED leaves
			// no OperationType entry, while UserDefinedOperationType below is imported regardless
			// of this check.
			if (entity.OperationType.HasValue && entity.OperationType.Value != 0 && entity.OperationType.Value != IfcDoorTypeOperationEnum.NOTDEFINED)
			{
				var value = entity.OperationType.Value;
				operationType = value.ToString();
			}
			if (operationType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.OperationType), StringProperty.Create(DefinedTypeEnum.IfcLabel, operationType));
			}
			// Only HasValue is tested, so a present false is imported as well as true.
			if (entity.ParameterTakesPrecedence.HasValue)
			{
				diff.BooleanDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ParameterTakesPrecedence), new BooleanProperty(entity.ParameterTakesPrecedence.Value));
			}
			// The user-defined label is read from the Database only when its handle is set and
			// non-null.
			var userDefinedOperationType = !entity.UserDefinedOperationType.HasValue || entity.UserDefinedOperationType.Value.IsNull ? null : entity.Database.GetString(entity.UserDefinedOperationType.Value);
			if (userDefinedOperationType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedOperationType), new StringProperty(DefinedTypeEnum.IfcLabel, userDefinedOperationType));
			}
		}
		
		/// <summary>
		/// Window types mirror InsertDoorType, with partitioning type and its user-defined label in
		/// place of operation type.
		/// </summary>
		private static void InsertWindowType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertElementType(diff, basis, typeObject, unitTable);
			var entity = (IfcWindowType)basis;
			string partitioningType = null;
			// Zero and NOTDEFINED are skipped; any other partitioning member is stored by name as
			// an IfcLabel.
			if (entity.PartitioningType.HasValue && entity.PartitioningType.Value != 0 && entity.PartitioningType.Value != IfcWindowTypePartitioningEnum.NOTDEFINED)
			{
				var value = entity.PartitioningType.Value;
				partitioningType = value.ToString();
			}
			if (partitioningType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.PartitioningType), StringProperty.Create(DefinedTypeEnum.IfcLabel, partitioningType));
			}
			// Imported whenever present, false included.
			if (entity.ParameterTakesPrecedence.HasValue)
			{
				diff.BooleanDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.ParameterTakesPrecedence), new BooleanProperty(entity.ParameterTakesPrecedence.Value));
			}
			var userDefinedPartitioningType = !entity.UserDefinedPartitioningType.HasValue || entity.UserDefinedPartitioningType.Value.IsNull ? null : entity.Database.GetString(entity.UserDefinedPartitioningType.Value);
			if (userDefinedPartitioningType is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedPartitioningType), new StringProperty(DefinedTypeEnum.IfcLabel, userDefinedPartitioningType));
			}
		}
		
		/// <summary>
		/// Both nominal measures use IfcPositiveLengthMeasure and its default unit. Each is checked
		/// separately, so a missing diameter does not stop the length being imported.
		/// </summary>
		private static void InsertMechanicalFastenerType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertElementType(diff, basis, typeObject, unitTable);
			var entity = (IfcMechanicalFastenerType)basis;
			if (entity.NominalDiameter.HasValue)
			{
				diff.DoubleDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, entity.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
			}
			if (entity.NominalLength.HasValue)
			{
				diff.DoubleDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, entity.NominalLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
			}
		}
		
		/// <summary>
		/// Reinforcing bar types write three measures, the surface enum, the bending shape code and
		/// the bending parameter list. Each is checked independently.
		/// </summary>
		private static void InsertReinforcingBarType(PropertyTableModifications diff, IfcObjectDefinition basis, IfcTypeObject typeObject, UnitTable unitTable)
		{
			InsertElementType(diff, basis, typeObject, unitTable);
			var entity = (IfcReinforcingBarType)basis;
			if (entity.NominalDiameter.HasValue)
			{
				diff.DoubleDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, entity.NominalDiameter.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
			}
			if (entity.CrossSectionArea.HasValue)
			{
				// The area takes the default unit for IfcAreaMeasure, not the length unit used for
				// diameter and bar length.
				diff.DoubleDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea), new DoubleProperty(DefinedTypeEnum.IfcAreaMeasure, entity.CrossSectionArea.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcAreaMeasure)));
			}
			if (entity.BarLength.HasValue)
			{
				diff.DoubleDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BarLength), new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, entity.BarLength.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)));
			}
			string barSurface = null;
			// Only zero is filtered here; no NOTDEFINED test is made before the name is stored.
			if (entity.BarSurface.HasValue && entity.BarSurface.Value != 0)
			{
				var value = entity.BarSurface.Value;
				barSurface = value.ToString();
			}
			if (barSurface is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BarSurface), StringProperty.Create(DefinedTypeEnum.IfcLabel, barSurface));
			}
			// The shape code follows the usual label rule: the text is read only when the handle
			// is set and non-null.
			var bendingShapeCode = !entity.BendingShapeCode.HasValue || entity.BendingShapeCode.Value.IsNull ? null : entity.Database.GetString(entity.BendingShapeCode.Value);
			if (bendingShapeCode is not null)
			{
				diff.StringDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BendingShapeCode), new StringProperty(DefinedTypeEnum.IfcLabel, bendingShapeCode));
			}
			// The list is converted by GetSelectList from the entity's Database. default(Unit?)
			// passes a null unit, so this call supplies no unit for the list entries.
			if (entity.BendingParameters.HasValue && entity.BendingParameters.Value != null)
			{
				diff.SelectListDiffs.Import(entity.GlobalId, new FullPropertyPathId(EntityPropertyPathEnum.BendingParameters), GetSelectList(entity.Database, entity.BendingParameters.Value, unitTable, default(Unit?)));
			}
		}
		
	}
}
