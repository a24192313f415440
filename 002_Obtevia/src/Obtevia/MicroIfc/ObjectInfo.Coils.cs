/*
 * Builds the fixed declaration for IfcCoil as a private class nested in the partial ObjectInfo. It
 * pairs lists of property paths with values from ObjectDefConstraints and bundles them, with the
 * single object id it covers and two version tags, into one DeclarationTable.ObjectDefInfo. Every
 * field is static readonly. The runtime builds them once, in the order they are written, when the
 * nested class is first touched. Info is the only public field, and since the class is private
 * only code inside ObjectInfo can reach it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// The @ makes this a verbatim identifier, so the type is named IfcCoilInfo. Being private
		/// and nested, it can be named only from within ObjectInfo.
		/// </summary>
		private static class @IfcCoilInfo
		{
			/// <summary>
			/// Holds attribute paths on the coil entity itself: Name, Description, ObjectType, Tag
			/// and the coil's own predefined type. They are wrapped read-only, so the array created
			/// here can't be changed through this field. This field must stay above _groups,
			/// because static initializers run top to bottom and _groups would otherwise read null
			/// here.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.IfcRootName),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcRootDescription),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcElementTag),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcCoilPredefinedType)
			});
			/// <summary>
			/// Holds 42 groups: the entity group first, then 41 property-set groups taken from
			/// PsetInfo in alphabetical order of their member names. Each set is paired with
			/// exactly one ObjectDefConstraints value. The PsetInfo members are static fields that
			/// the condenser, cooled-beam and cooling-tower tables list as well.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCoilOccurrence, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCoilTypeCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCoilTypeHydronic, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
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
			/// This set has a single entry, the IfcCoil id itself; no further id is listed with it.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcCoil)
			};
			/// <summary>
			/// Declared last because it reads _descendants and _groups, which have already been
			/// assigned under the textual initialization order. It passes a version tag built from
			/// Ifc4 and Ifc4x3 and a default-valued tag as its second and third arguments.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
		}
	}
}
