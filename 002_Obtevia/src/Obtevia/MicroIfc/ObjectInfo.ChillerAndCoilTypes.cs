/*
 * Declares static lookup tables, inside the partial ObjectInfo class, for four IFC type objects:
 * burner, chiller, coil and condenser types. Each nested class builds a fixed list of entity
 * attribute paths. It pairs that list, and a series of PsetInfo path lists, with
 * ObjectDefConstraints members to form property groups. It then wraps the groups, a one-element
 * set of object ids and two IfcVersionTag values into one DeclarationTable.ObjectDefInfo exposed
 * as Info. The collections are built once, when each nested class's static fields are first
 * initialized, and the four tables share all but a few entries.
 */
using SObjectId = System.UInt16;
using SPropertyPathId = System.UInt16;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using IfcObjectDefinitionEnum = Obtevia.MicroIfc.IfcObjectDefinitionEnum;

namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{
    /// <summary>
    /// Holds the declaration data for IfcBurnerType. The class is private and nested, so its public
    /// Info can be reached only from code inside ObjectInfo, including its other partial files. Its
    /// static fields are initialized in textual order, which is why each field comes after the
    /// fields it reads.
    /// </summary>
    private static class IfcBurnerTypeInfo
    {
        /// <summary>
        /// Six attribute paths given as raw EntityPropertyPathEnum values. The first five are
        /// identical, and in the same order, in all four tables here. Only the final PredefinedType
        /// entry differs: 274 here, and 108, 109 and 112 in the chiller, coil and condenser tables.
        /// Changing a number changes which attribute is addressed, so keep each value in step with
        /// its trailing comment.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new
        (
            new FullPropertyPathId[]
            {
                new((EntityPropertyPathEnum)79), //IfcObjectDefinition.GlobalId
                new((EntityPropertyPathEnum)33), //IfcRoot.OwnerHistory
                new((EntityPropertyPathEnum)9), //IfcRoot.Name
                new((EntityPropertyPathEnum)230), //IfcTypeObject.ApplicableOccurrence
                new((EntityPropertyPathEnum)39), //IfcRoot.Tag
                new((EntityPropertyPathEnum)274), //IfcBurnerType.PredefinedType
            }
        );

        /// <summary>
        /// The first group is the entity attribute list with a null constraint. Every property set
        /// group instead has one ObjectDefConstraints member. The 36 property set entries that
        /// follow are sorted alphabetically by name. The burner's own type-common set uses
        /// Xb49a920b, whereas the chiller, coil and condenser type-common sets use X4eebe940. The
        /// other 35 entries repeat unchanged, with the same constraints, in all four tables.
        /// _entityPaths must stay declared above this field, or it would still be null when read
        /// here.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new
        (
            new DeclarationTable.PropertyGroup[]
            {
                new(_entityPaths, null),
                new(PsetInfo.PathsBurnerTypeCommon, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            }
        );

        /// <summary>
        /// The set holds only the IfcBurnerType id itself, with no subtype ids. As a HashSet,
        /// adding an id already present leaves it unchanged.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
        {
            new(IfcObjectDefinitionEnum.IfcBurnerType),
        };

        /// <summary>
        /// Combines the set, the version tags and the groups. Static initializers run top to
        /// bottom, so moving this field above _descendants or _groups would pass null to the
        /// constructor. The first tag names only IFC4, unlike the other three tables, which also
        /// list IFC2X2 and IFC2X3.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new
        (
            _descendants,
            new IfcVersionTag(IfcVersion.IFC4),
            new IfcVersionTag(), //it's present to the present
            _groups
        );
    }
    /// <summary>
    /// Holds the declaration data for IfcChillerType in the same layout as the burner table. It
    /// differs in four places: the PredefinedType path, the type-common property set, that set's
    /// constraint, and the version list.
    /// </summary>
    private static class IfcChillerTypeInfo
    {
        /// <summary>
        /// Uses the same five shared attribute paths as the other tables. It ends with the
        /// chiller's PredefinedType path at value 108, where the burner table has 274.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new
        (
            new FullPropertyPathId[]
            {
                new((EntityPropertyPathEnum)79), //IfcObjectDefinition.GlobalId
                new((EntityPropertyPathEnum)33), //IfcRoot.OwnerHistory
                new((EntityPropertyPathEnum)9), //IfcRoot.Name
                new((EntityPropertyPathEnum)230), //IfcTypeObject.ApplicableOccurrence
                new((EntityPropertyPathEnum)39), //IfcRoot.Tag
                new((EntityPropertyPathEnum)108), //IfcChillerType.PredefinedType
            }
        );

        /// <summary>
        /// Holds 37 groups. The null-constrained entity list comes first, then
        /// PathsChillerTypeCommon under X4eebe940. The 35 shared property set entries follow,
        /// identical in order and constraint to the burner table. Because those entries are copied
        /// across all four tables rather than shared through one list, a change to one of them here
        /// does not reach the sibling tables.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new
        (
            new DeclarationTable.PropertyGroup[]
            {
                new(_entityPaths, null),
                new(PsetInfo.PathsChillerTypeCommon, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            }
        );

        /// <summary>
        /// Holds only the IfcChillerType id itself; no subtype ids are included, so the set has
        /// exactly one element.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
        {
            new(IfcObjectDefinitionEnum.IfcChillerType),
        };

        /// <summary>
        /// The version list starts earlier than the burner table, which lists only
        /// IFC4.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new
        (
            _descendants,
            new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4),
            new IfcVersionTag(), //it's present after version 4 as well
            _groups
        );
    }
    /// <summary>
    /// Holds the declaration data for IfcCoilType. It is the only one of the four whose group list
    /// carries two type-specific property sets rather than one.
    /// </summary>
    private static class IfcCoilTypeInfo
    {
        /// <summary>
        /// Ends with the coil's PredefinedType path, value 109. The first five entries match the
        /// other tables exactly and in the same order.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new
        (
            new FullPropertyPathId[]
            {
                new((EntityPropertyPathEnum)79), //IfcObjectDefinition.GlobalId
                new((EntityPropertyPathEnum)33), //IfcRoot.OwnerHistory
                new((EntityPropertyPathEnum)9), //IfcRoot.Name
                new((EntityPropertyPathEnum)230), //IfcTypeObject.ApplicableOccurrence
                new((EntityPropertyPathEnum)39), //IfcRoot.Tag
                new((EntityPropertyPathEnum)109), //IfcCoilType.PredefinedType
            }
        );

        /// <summary>
        /// Holds 38 groups, one more than each sibling table. After the null-constrained entity
        /// list come PathsCoilTypeCommon and PathsCoilTypeHydronic, both under X4eebe940. Then come
        /// the same 35 shared property set entries, with the same constraints as in the burner,
        /// chiller and condenser tables. Both coil sets sort before PathsCondition, so the
        /// alphabetical order holds.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new
        (
            new DeclarationTable.PropertyGroup[]
            {
                new(_entityPaths, null),
                new(PsetInfo.PathsCoilTypeCommon, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsCoilTypeHydronic, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            }
        );

        /// <summary>
        /// Holds only the IfcCoilType id itself, one element, as in the other tables.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
        {
            new(IfcObjectDefinitionEnum.IfcCoilType),
        };

        /// <summary>
        /// Uses the same three-version list as the chiller table, IFC2X2, IFC2X3 and IFC4, followed
        /// by an empty second tag. It needs _descendants and _groups to be initialized first, which
        /// their position above guarantees.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new
        (
            _descendants,
            new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4),
            new IfcVersionTag(), //it's present after version 4 as well
            _groups
        );
    }
    /// <summary>
    /// Holds the declaration data for IfcCondenserType. Apart from its PredefinedType path and its
    /// type-common property set, its versions, group count and constraints match the chiller table
    /// entry for entry.
    /// </summary>
    private static class IfcCondenserTypeInfo
    {
        /// <summary>
        /// Ends with the condenser's PredefinedType path, value 112. The five entries before it are
        /// the same shared attribute paths used by the burner, chiller and coil tables.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new
        (
            new FullPropertyPathId[]
            {
                new((EntityPropertyPathEnum)79), //IfcObjectDefinition.GlobalId
                new((EntityPropertyPathEnum)33), //IfcRoot.OwnerHistory
                new((EntityPropertyPathEnum)9), //IfcRoot.Name
                new((EntityPropertyPathEnum)230), //IfcTypeObject.ApplicableOccurrence
                new((EntityPropertyPathEnum)39), //IfcRoot.Tag
                new((EntityPropertyPathEnum)112), //IfcCondenserType.PredefinedType
            }
        );

        /// <summary>
        /// Holds 37 groups. PathsCondenserTypeCommon, under X4eebe940, sorts before PathsCondition,
        /// so it sits directly after the entity list. The 35 shared entries that follow are
        /// unchanged from the other tables.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new
        (
            new DeclarationTable.PropertyGroup[]
            {
                new(_entityPaths, null),
                new(PsetInfo.PathsCondenserTypeCommon, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            }
        );

        /// <summary>
        /// Holds only the IfcCondenserType id itself, as in the other three tables.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
        {
            new(IfcObjectDefinitionEnum.IfcCondenserType),
        };

        /// <summary>
        /// Built last in the class from the two fields above it. It shares the IFC2X2, IFC2X3 and
        /// IFC4 version list with the chiller and coil tables; only the burner table differs,
        /// listing IFC4 alone.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new
        (
            _descendants,
            new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4),
            new IfcVersionTag(), //it's present after version 4 as well
            _groups
        );
    }
}
