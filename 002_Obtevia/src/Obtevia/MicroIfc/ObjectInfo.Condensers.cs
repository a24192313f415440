/*
 * Builds the fixed declaration for IfcCondenser as a private class nested inside the partial
 * ObjectInfo. A short list of entity attribute paths and 39 property-set path lists are each
 * paired with a constraint value and collected, together with the one object id the class covers
 * and two version tags, into a single DeclarationTable.ObjectDefInfo. The static readonly fields
 * are initialized once, top to bottom, the first time the class is used. Only Info is exposed, and
 * only to code within ObjectInfo.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// The leading @ is a verbatim-identifier marker, so the class name is IfcCondenserInfo; it
		/// is private to ObjectInfo.
		/// </summary>
		private static class @IfcCondenserInfo
		{
			/// <summary>
			/// Lists the five attribute paths read from the condenser entity directly; the last is
			/// the condenser's predefined type. It is placed before _groups since static
			/// initializers run in written order and _groups reads this field.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.IfcRootName),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcRootDescription),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcElementTag),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcCondenserPredefinedType)
			});
			/// <summary>
			/// Holds 40 groups in total: the entity group, then property sets ordered
			/// alphabetically by their PsetInfo member name. The list is wrapped read-only, so the
			/// inline array can't be altered through it.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondenserTypeCommon, ObjectDefConstraints.Xb49a920b),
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
			/// Contains only the IfcCondenser id, so this declaration covers that single object id.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcCondenser)
			};
			/// <summary>
			/// Must remain the last field, since it reads both _descendants and _groups. Its
			/// version arguments are the same Ifc4 and Ifc4x3 tag and the same default-valued tag
			/// used by the coil, cooled-beam and cooling-tower tables.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
		}
	}
}
