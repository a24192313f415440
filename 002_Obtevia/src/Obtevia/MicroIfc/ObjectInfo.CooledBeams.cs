/*
 * Builds the fixed declaration for IfcCooledBeam as a private nested class of the partial
 * ObjectInfo. Entity attribute paths and 40 property-set path lists are each paired with an
 * ObjectDefConstraints value. These pairs are combined with the beam's single object id and two
 * version tags into one DeclarationTable.ObjectDefInfo. Static readonly fields are set once, in
 * written order, on first use of the class. Info is the only public field and is reachable only
 * from inside ObjectInfo.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// The @ prefix is a verbatim-identifier marker, so the class name is IfcCooledBeamInfo. As
		/// a private nested type it is visible only within ObjectInfo.
		/// </summary>
		private static class @IfcCooledBeamInfo
		{
			/// <summary>
			/// Holds the attribute paths on the beam entity itself, ending with the cooled beam's
			/// predefined type. It comes before _groups because that field reads it, and static
			/// initializers run in the order written.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.IfcRootName),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcRootDescription),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcElementTag),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcCooledBeamPredefinedType)
			});
			/// <summary>
			/// Holds 41 groups: the entity group, then property sets in alphabetical order of their
			/// PsetInfo member names. The read-only wrapper keeps the inline array from being
			/// modified through this field.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCooledBeamTypeActive, ObjectDefConstraints.X0142e156),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCooledBeamTypeCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});
			/// <summary>
			/// Lists only IfcCooledBeam's own id; no other id is included.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcCooledBeam)
			};
			/// <summary>
			/// Placed last so that _descendants and _groups already hold their values when it is
			/// built. It uses the same Ifc4 to Ifc4x3 tag and the same default-valued tag as the
			/// neighbouring tables.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
		}
	}
}
