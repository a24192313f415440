/*
 * Builds fixed property tables for four IFC definitions: sites, spaces, spatial zones and type
 * objects. Each table is a private nested static class of ObjectInfo. Within each class, data
 * flows downward through the static fields: a list of entity attribute paths, then a list of
 * property groups that starts with those paths, then a set of ObjectIds, and finally a public Info
 * that combines the set, two IfcVersionTag values and the groups. Later fields read earlier ones,
 * so the order of the fields matters. There are no methods, and no code here writes to the tables
 * after they are built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc;

public static partial class ObjectInfo{
	/// <summary>
	/// Site table. Static field initializers run in the order they are written, before Info is
	/// first read. Info is public, but this class is private, so only code inside ObjectInfo, in
	/// any of its partial declarations, can reach it.
	/// </summary>
	private static class IfcSiteInfo{
		/// <summary>
		/// Ten attribute paths, running from the most general to the most specific level: IfcRoot
		/// and IfcObject first, then IfcSpatialElement and IfcSpatialStructureElement, then the six
		/// IfcSite attributes. The array is created inline and only the ReadOnlyCollection wrapper
		/// keeps a reference to it, so holders of this field get no Add or Remove and cannot reach
		/// the array.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{
			new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Description),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSpatialElement_LongName),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSpatialStructureElement_CompositionType),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSite_RefLatitude),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSite_RefLongitude),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSite_RefElevation),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSite_LandTitleNumber),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSite_SiteAddress),
		});
		/// <summary>
		/// Index 0 is the entity-attribute group, and it is the only group with a null constraint.
		/// Every group after it pairs a PsetInfo path list with an ObjectDefConstraints value,
		/// sorted by name from Address to Warranty. This field must stay below _entityPaths. If it
		/// were moved above, the initializer would run first and read _entityPaths while it is
		/// still null, and group 0 would be built with null paths without any error. Constraint
		/// values repeat across groups: X3d587489 alone is paired with PathsDrainageCatchment,
		/// PathsDraughting, PathsWarranty and several others.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAddress, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDrainageCatchment, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDrainageReserve, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsLandRegistration, ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSiteCommon, ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSiteWeather, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),
		});
		/// <summary>
		/// Holds only IfcSite. The HashSet makes membership tests independent of the order in which
		/// entries are written. Nothing here derives subtypes, so any id that should share this
		/// table must be listed explicitly.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
			new ObjectId(IfcObjectDefinitionEnum.IfcSite),
		};
		/// <summary>
		/// Must stay the last field, because it reads _descendants and _groups. If it were declared
		/// above them, both would still be null when the ObjectDefInfo constructor ran. The first
		/// tag lists IFC2X3, IFC4 and IFC4X3. The second tag is built with no arguments, as in
		/// every table in this file.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), _groups);
	}
	/// <summary>
	/// Space table, built the same way as the site table: attribute paths, then groups, then ids,
	/// then Info, read strictly in that order.
	/// </summary>
	private static class IfcSpaceInfo{
		/// <summary>
		/// Seven paths. The first five are the same as in the site table, including
		/// CompositionType. The site-only attributes are replaced by IfcSpace_PredefinedType and
		/// IfcSpace_ElevationWithFlooring.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{
			new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Description),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSpatialElement_LongName),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSpatialStructureElement_CompositionType),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSpace_PredefinedType),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSpace_ElevationWithFlooring),
		});
		/// <summary>
		/// Constraints are chosen per pairing of entity and property set, not per property set. For
		/// example, PathsSpaceCommon carries X4eebe940 here but X6e8050bf in the site table, and
		/// PathsSpaceThermalLoad carries Xb49a920b here but X6e8050bf there. Copying a line from
		/// another table therefore needs its constraint checked. Only this table lists
		/// PathsBerthCommon, PathsFenderDesignCriteria (both with X0879e79e) and PathsSpaceParking
		/// (with Xcea74b30). The entity group stays first with a null constraint, and it depends on
		/// _entityPaths being initialized above it.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBerthCommon, ObjectDefConstraints.X0879e79e),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFenderDesignCriteria, ObjectDefConstraints.X0879e79e),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingRequirements, ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceParking, ObjectDefConstraints.Xcea74b30),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceParkingAisle, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalDesign, ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalRequirements, ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),
		});
		/// <summary>
		/// Holds only IfcSpace. IfcSpaceType is not here; it belongs to the type-object set further
		/// down.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
			new ObjectId(IfcObjectDefinitionEnum.IfcSpace),
		};
		/// <summary>
		/// Same version list as the site table: IFC2X3, IFC4 and IFC4X3, with an empty second tag.
		/// It reads both fields above it, so it must stay last in the class.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), _groups);
	}
	/// <summary>
	/// Spatial-zone table, with the same field layout and the same rule that each field may read
	/// only the fields above it.
	/// </summary>
	private static class IfcSpatialZoneInfo{
		/// <summary>
		/// Five paths. Unlike the site and space tables, there is no
		/// IfcSpatialStructureElement_CompositionType. The zone-specific attribute is
		/// IfcSpatialZone_PredefinedType.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{
			new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Description),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSpatialElement_LongName),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcSpatialZone_PredefinedType),
		});
		/// <summary>
		/// Of the four tables in this file, only this one uses Xef5ebae3. It is paired with
		/// PathsSpaceLightingRequirements, PathsSpaceThermalRequirements, PathsThermalLoadAggregate
		/// and PathsThermalLoadDesignCriteria; the space table pairs those same four with
		/// X9e5658a1. PathsSpatialZoneCommon appears only here. Group 0 is again the entity group
		/// with a null constraint.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingRequirements, ObjectDefConstraints.Xef5ebae3),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalRequirements, ObjectDefConstraints.Xef5ebae3),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpatialZoneCommon, ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.Xef5ebae3),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.Xef5ebae3),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),
		});
		/// <summary>
		/// Holds only IfcSpatialZone. As in the other tables, membership comes only from what is
		/// listed here.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
			new ObjectId(IfcObjectDefinitionEnum.IfcSpatialZone),
		};
		/// <summary>
		/// This is the only tag in this file that lists just IFC4 and IFC4X3, without IFC2X3. The
		/// second tag is empty, and the field must follow _descendants and _groups so that neither
		/// is read as null.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), _groups);
	}
	/// <summary>
	/// Type-object table. Its id set lists many type entities, all sharing one short attribute list
	/// and a single property-set group.
	/// </summary>
	private static class IfcTypeObjectInfo{
		/// <summary>
		/// Three paths: Name and Description from IfcRoot, plus IfcTypeObject_ApplicableOccurrence.
		/// In the IFC schema, IfcTypeObject derives from IfcRoot but not from IfcObject, which fits
		/// the absence of the IfcObject_ObjectType and LongName paths used by the three occurrence
		/// tables above.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{
			new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Description),
			new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_ApplicableOccurrence),
		});
		/// <summary>
		/// Only two groups: the entity group with a null constraint, and PathsRisk with X3d587489.
		/// The site, space and zone tables pair PathsRisk with X596486ad, so this pairing differs
		/// on purpose from theirs and should not be aligned with them by copying.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X3d587489),
		});
		/// <summary>
		/// Lists IfcTypeObject itself alongside its type subclasses. Supertypes are written ahead
		/// of their subtypes, for example IfcElementType, then IfcBuildingElementType, then
		/// IfcWallType, and IfcDeepFoundationType before IfcPileType. This layout only aids
		/// reading, since HashSet lookups ignore order. A new type entity is covered only once it
		/// is added here. If ObjectId compares by value, a repeated entry is silently ignored by
		/// the Add calls behind this initializer instead of raising an error. IfcSpaceType and
		/// IfcSpatialZoneType are listed here, while their occurrence entities have separate tables
		/// above.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
			new ObjectId(IfcObjectDefinitionEnum.IfcTypeObject),
			new ObjectId(IfcObjectDefinitionEnum.IfcTypeProduct),
			new ObjectId(IfcObjectDefinitionEnum.IfcElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcBeamType),
			new ObjectId(IfcObjectDefinitionEnum.IfcBearingType),
			new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementProxyType),
			new ObjectId(IfcObjectDefinitionEnum.IfcChimneyType),
			new ObjectId(IfcObjectDefinitionEnum.IfcColumnType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCourseType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCoveringType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCurtainWallType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDeepFoundationType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCaissonFoundationType),
			new ObjectId(IfcObjectDefinitionEnum.IfcPileType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDoorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFootingType),
			new ObjectId(IfcObjectDefinitionEnum.IfcKerbType),
			new ObjectId(IfcObjectDefinitionEnum.IfcMemberType),
			new ObjectId(IfcObjectDefinitionEnum.IfcMooringDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcNavigationElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcPavementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcPlateType),
			new ObjectId(IfcObjectDefinitionEnum.IfcRailingType),
			new ObjectId(IfcObjectDefinitionEnum.IfcRailType),
			new ObjectId(IfcObjectDefinitionEnum.IfcRampFlightType),
			new ObjectId(IfcObjectDefinitionEnum.IfcRampType),
			new ObjectId(IfcObjectDefinitionEnum.IfcRoofType),
			new ObjectId(IfcObjectDefinitionEnum.IfcShadingDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSlabType),
			new ObjectId(IfcObjectDefinitionEnum.IfcStairFlightType),
			new ObjectId(IfcObjectDefinitionEnum.IfcStairType),
			new ObjectId(IfcObjectDefinitionEnum.IfcTrackElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcWallType),
			new ObjectId(IfcObjectDefinitionEnum.IfcWindowType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCivilElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDistributionElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDistributionControlElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcActuatorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcAlarmType),
			new ObjectId(IfcObjectDefinitionEnum.IfcControllerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFlowInstrumentType),
			new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnitType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSensorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryControlElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDistributionFlowElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDistributionChamberElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcEnergyConversionDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcAirToAirHeatRecoveryType),
			new ObjectId(IfcObjectDefinitionEnum.IfcBoilerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcBurnerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcChillerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCoilType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCondenserType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCooledBeamType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCoolingTowerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcElectricGeneratorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcElectricMotorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcEngineType),
			new ObjectId(IfcObjectDefinitionEnum.IfcEvaporativeCoolerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcEvaporatorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcHeatExchangerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcHumidifierType),
			new ObjectId(IfcObjectDefinitionEnum.IfcMotorConnectionType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSolarDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcTransformerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcTubeBundleType),
			new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryEquipmentType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFlowControllerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminalBoxType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDamperType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDistributionBoardType),
			new ObjectId(IfcObjectDefinitionEnum.IfcElectricTimeControlType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFlowMeterType),
			new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSwitchingDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcValveType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFlowFittingType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierFittingType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCableFittingType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDuctFittingType),
			new ObjectId(IfcObjectDefinitionEnum.IfcJunctionBoxType),
			new ObjectId(IfcObjectDefinitionEnum.IfcPipeFittingType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFlowMovingDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCompressorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFanType),
			new ObjectId(IfcObjectDefinitionEnum.IfcPumpType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFlowSegmentType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierSegmentType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCableSegmentType),
			new ObjectId(IfcObjectDefinitionEnum.IfcConveyorSegmentType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDuctSegmentType),
			new ObjectId(IfcObjectDefinitionEnum.IfcPipeSegmentType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFlowStorageDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowStorageDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcTankType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFlowTerminalType),
			new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminalType),
			new ObjectId(IfcObjectDefinitionEnum.IfcAudioVisualApplianceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcCommunicationsApplianceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcElectricApplianceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFireSuppressionTerminalType),
			new ObjectId(IfcObjectDefinitionEnum.IfcLampType),
			new ObjectId(IfcObjectDefinitionEnum.IfcLightFixtureType),
			new ObjectId(IfcObjectDefinitionEnum.IfcLiquidTerminalType),
			new ObjectId(IfcObjectDefinitionEnum.IfcMedicalDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcMobileTelecommunicationsApplianceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcOutletType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSanitaryTerminalType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSignalType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSpaceHeaterType),
			new ObjectId(IfcObjectDefinitionEnum.IfcStackTerminalType),
			new ObjectId(IfcObjectDefinitionEnum.IfcWasteTerminalType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFlowTreatmentDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDuctSilencerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFilterType),
			new ObjectId(IfcObjectDefinitionEnum.IfcInterceptorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcElementAssemblyType),
			new ObjectId(IfcObjectDefinitionEnum.IfcElementComponentType),
			new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementPartType),
			new ObjectId(IfcObjectDefinitionEnum.IfcDiscreteAccessoryType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFastenerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcImpactProtectionDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcMechanicalFastenerType),
			new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingBarType),
			new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingMeshType),
			new ObjectId(IfcObjectDefinitionEnum.IfcTendonAnchorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcTendonConduitType),
			new ObjectId(IfcObjectDefinitionEnum.IfcTendonType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSignType),
			new ObjectId(IfcObjectDefinitionEnum.IfcVibrationDamperType),
			new ObjectId(IfcObjectDefinitionEnum.IfcVibrationIsolatorType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFurnishingElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcFurnitureType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSystemFurnitureElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcGeographicElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcTransportationDeviceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcTransportElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcVehicleType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSpatialElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSpatialStructureElementType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSpaceType),
			new ObjectId(IfcObjectDefinitionEnum.IfcSpatialZoneType),
		};
		/// <summary>
		/// Lists IFC2X3, IFC4 and IFC4X3 with an empty second tag, like the site and space tables.
		/// It must stay below _descendants and _groups, because it reads both when the class
		/// initializes.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), _groups);
	}
}
