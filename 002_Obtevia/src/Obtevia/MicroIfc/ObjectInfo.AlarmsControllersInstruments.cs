/*
 * Builds fixed descriptor records for three object definitions, and the rest of ObjectInfo can
 * read them. Each private nested class assembles three things: a read-only list of entity property
 * paths, a read-only list of property groups that pair path lists with constraints, and a
 * one-entry set of descendant object ids. It then combines them into one public
 * DeclarationTable.ObjectDefInfo named Info. All three classes draw on the same PsetInfo path
 * lists and ObjectInfo.ObjectDefConstraints values, so changing one of those affects every
 * descriptor here. Within each class the static initializers run in textual order, and each field
 * reads only fields declared above it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Buffers.Text;
using System.Numerics;
using System.Buffers;
using Obtevia.MicroIfc;
namespace Obtevia.MicroIfc {
public static partial class ObjectInfo {
#pragma warning disable CS0169
#pragma warning disable IDE1006
#pragma warning disable CS0414



	/// <summary>
	/// Holds the descriptor for the first definition. The class has no methods. Its four static
	/// readonly fields are filled once, top to bottom, when the type is first initialized, so every
	/// later read of Info returns the same object.
	/// </summary>
	private static class IfcAlarmInfo {
		/// <summary>
		/// Five entity property paths given as raw enum values; the unchecked casts accept the
		/// integer whether or not the enum names it. The first four values (79, 33, 85, 230) recur
		/// in the same order in the other two classes, and only the last entry, 100 here, differs.
		/// An edit meant for all three definitions therefore has to be repeated in each class. This
		/// list must stay above _groups, because a static initializer that reads a field declared
		/// later sees null.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
						new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(79))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(33))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(85))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(230))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(100))),
		});
		/// <summary>
		/// Forty-one groups: the first wraps _entityPaths with a null constraint, and the remaining
		/// forty each pair a PsetInfo path list with one ObjectDefConstraints value, listed
		/// alphabetically by set name starting with AlarmTypeCommon. Several sets share a
		/// constraint; for example, AnalogInput and Draughting both use X3d587489, while Risk is
		/// the only one here paired with X596486ad. The array is created inline and wrapped in a
		/// ReadOnlyCollection, so once initialized the list cannot be added to, removed from or
		/// reordered.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
						new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAlarmTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
		});
		/// <summary>
		/// A single descendant id, 237, kept in a HashSet so membership is tested by ObjectId
		/// hashing rather than by scanning. The collection initializer reads no other field, so the
		/// only ordering rule is that this declaration comes before Info.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
			new ObjectId(unchecked((IfcObjectDefinitionEnum)(237))),
		};
		/// <summary>
		/// Combines the fields above into the published descriptor: the descendant set, a version
		/// tag built from IfcVersion values 2 and 3, a default IfcVersionTag in the third position,
		/// and the group list. Because Info is declared last, _descendants and _groups are already
		/// set when this runs; moving Info above either would pass null in its place. The same
		/// version arguments appear in all three classes.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(unchecked((IfcVersion)(2)), unchecked((IfcVersion)(3))), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Descriptor for the second definition, laid out like the first: entity paths, groups,
	/// descendants, then Info, initialized in that order.
	/// </summary>
	private static class IfcControllerInfo {
		/// <summary>
		/// Same first four entity paths as the other classes; the fifth entry, 113, is the only one
		/// that sets this list apart.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
						new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(79))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(33))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(85))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(230))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(113))),
		});
		/// <summary>
		/// Forty-seven groups: the entity group with a null constraint, then forty-six property
		/// sets in alphabetical order. Compared with the first class, it lacks AlarmTypeCommon and
		/// adds ControllerTypeCommon, five further ControllerType sets and
		/// OnSiteTelecomControlUnit, so 40 − 1 + 7 = 46. Each of the five further ControllerType
		/// sets carries its own constraint value (X1d52b4dc, X9520312c, Xff87f272, Xf842b8c6,
		/// Xa8c867db). ControllerTypeCommon uses Xb49a920b, like Condition and ServiceLife.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
						new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeFloating, ObjectInfo.ObjectDefConstraints.X1d52b4dc),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeMultiPosition, ObjectInfo.ObjectDefConstraints.X9520312c),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeProgrammable, ObjectInfo.ObjectDefConstraints.Xff87f272),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeProportional, ObjectInfo.ObjectDefConstraints.Xf842b8c6),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeTwoPosition, ObjectInfo.ObjectDefConstraints.Xa8c867db),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsOnSiteTelecomControlUnit, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
		});
		/// <summary>
		/// One descendant id, 265. As in the other classes, the set has exactly one member, and no
		/// other field here reads it.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
			new ObjectId(unchecked((IfcObjectDefinitionEnum)(265))),
		};
		/// <summary>
		/// Built from the same version arguments and default tag as the other descriptors. Only
		/// _descendants and _groups differ, and both are already initialized because they are
		/// declared above.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(unchecked((IfcVersion)(2)), unchecked((IfcVersion)(3))), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Descriptor for the third definition, with the same four-field layout and declaration order
	/// as the other two.
	/// </summary>
	private static class IfcFlowInstrumentInfo {
		/// <summary>
		/// Shares the first four paths with the other classes; the last entry, 136, appears only in
		/// this list.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
						new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(79))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(33))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(85))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(230))),
			new FullPropertyPathId(unchecked((EntityPropertyPathEnum)(136))),
		});
		/// <summary>
		/// Forty-five groups: the entity group, then forty-four sets in alphabetical order. Against
		/// the first class, it drops AlarmTypeCommon and adds CurrentInstrumentTransformer,
		/// FlowInstrumentTypeCommon, FlowInstrumentTypePressureGauge, FlowInstrumentTypeThermometer
		/// and VoltageInstrumentTransformer, so 40 − 1 + 5 = 44. The two instrument transformer
		/// sets, the pressure gauge set and the thermometer set each name a constraint value that
		/// no other group in these tables uses (Xa01b1df9, Xf1349238, X1b765549, Xe6271f0f).
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
						new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsCurrentInstrumentTransformer, ObjectInfo.ObjectDefConstraints.Xa01b1df9),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowInstrumentTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowInstrumentTypePressureGauge, ObjectInfo.ObjectDefConstraints.X1b765549),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowInstrumentTypeThermometer, ObjectInfo.ObjectDefConstraints.Xe6271f0f),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsVoltageInstrumentTransformer, ObjectInfo.ObjectDefConstraints.Xf1349238),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
		});
		/// <summary>
		/// One descendant id, 295; changing it changes only this descriptor's set, since no other
		/// field here refers to it.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
			new ObjectId(unchecked((IfcObjectDefinitionEnum)(295))),
		};
		/// <summary>
		/// Final descriptor, assembled like the other two from the fields declared above it, so it
		/// keeps the same ordering requirement of being the last field in the class.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(unchecked((IfcVersion)(2)), unchecked((IfcVersion)(3))), default(IfcVersionTag), _groups);
	}

#pragma warning restore CS0414
#pragma warning restore CS0169
#pragma warning restore IDE1006
}
}
