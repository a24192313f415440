/*
 * Declares the property lookup tables for ramps, ramp flights, roofs and shading devices as nested
 * static classes of the partial ObjectInfo class. Each nested class builds the same four static
 * fields in the same order: a list of the entity's own query paths, a list of property groups that
 * pairs those paths and shared property-set path lists from PsetInfo with a constraint from
 * ObjectDefConstraints, a set of object ids the entry applies to, and finally a public Info that
 * bundles the set, a version tag, a default tag and the groups into a
 * DeclarationTable.ObjectDefInfo. No method runs here; all work happens in static field
 * initializers, so the order of the fields inside each class decides what Info receives. The four
 * classes differ only in the PredefinedType path, the entity's own common property set, the object
 * id, and, for shading devices, a shorter group list and a narrower version tag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Holds the ramp entry; as a nested class with no access modifier it is private, so its
        /// public Info field can be reached only from code inside ObjectInfo, including other parts
        /// of the partial class.
        /// </summary>
        static class IfcRampInfo
        {
            /// <summary>
            /// Five query paths shared by the ramp's first property group: four reach the type
            /// name, material name, type property names and library name through relationships of
            /// the object definition, and the fifth reads the ramp's own PredefinedType. The
            /// ReadOnlyCollection wraps an array that nothing else references, so the list cannot
            /// change after initialization. New paths go between the start and end marker comments
            /// so the list keeps its bounds.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                // start relevant query paths
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_IsTypedBy_Definition_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_HasAssociations_IfcRelAssociatesMaterial_RelatingMaterial_IfcMaterial_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_IsTypedBy_HasPropertySets_IfcPropertySetDefinition_IfcPropertySet_HasProperties_IfcProperty_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_HasAssociations_IfcRelAssociatesLibrary_RelatingLibrary_IfcLibraryInformation_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcRamp_PredefinedType)
                // end relevant query paths
            });

            /// <summary>
            /// Built after _entityPaths because C# runs static field initializers in textual order;
            /// if this field were moved above _entityPaths, the first group would receive null. The
            /// first group carries the entity's own paths with a null constraint, while every later
            /// group reuses a path list from PsetInfo and pairs it with one of five
            /// ObjectDefConstraints values. Those later groups are listed in alphabetical order of
            /// the property-set name, which places RampCommon between QuantityTakeOff and
            /// Reliability. There are 34 groups in all: one for the entity paths and 33 for
            /// property sets.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRampCommon, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
            });

            /// <summary>
            /// Lists the object ids this entry covers; it holds a single id, the ramp itself, with
            /// no further subtypes between the marker comments. The set is mutable in type but
            /// private to this class, so only the initializer fills it.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                // start subtypes
                new ObjectId(IfcObjectDefinitionEnum.IfcRamp)
                // end subtypes
            };

            /// <summary>
            /// Declared last so that _descendants and _groups are already assigned when the
            /// constructor runs; moving it above either would pass null. The first tag names three
            /// versions, IFC2X3, IFC4 and IFC4X3, and the second tag is left at its default value.
            /// The groups are passed as the same read-only collection, so Info shares that list
            /// rather than a copy made here.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Holds the ramp-flight entry, with the same field layout and initialization order as the
        /// ramp entry; it stays private to ObjectInfo, so its public Info is visible only to
        /// ObjectInfo's own parts.
        /// </summary>
        static class IfcRampFlightInfo
        {
            /// <summary>
            /// Same four relationship paths as the other entries, followed by the ramp flight's own
            /// PredefinedType path, which is the only entry that differs from the ramp list. Paths
            /// are added between the marker comments.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                // start relevant query paths
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_IsTypedBy_Definition_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_HasAssociations_IfcRelAssociatesMaterial_RelatingMaterial_IfcMaterial_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_IsTypedBy_HasPropertySets_IfcPropertySetDefinition_IfcPropertySet_HasProperties_IfcProperty_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_HasAssociations_IfcRelAssociatesLibrary_RelatingLibrary_IfcLibraryInformation_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcRampFlight_PredefinedType)
                // end relevant query paths
            });

            /// <summary>
            /// Initialized after _entityPaths for the same textual-order reason, so the first group
            /// gets a filled list and a null constraint. Apart from RampFlightCommon taking the
            /// place of RampCommon, the 34 groups and their constraints match the ramp entry one
            /// for one, so a change to a shared property set usually has to be repeated in each
            /// sibling class. RampFlightCommon keeps the alphabetical position between
            /// QuantityTakeOff and Reliability.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRampFlightCommon, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
            });

            /// <summary>
            /// Contains only the ramp-flight id; no subtypes are listed between the markers.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                // start subtypes
                new ObjectId(IfcObjectDefinitionEnum.IfcRampFlight)
                // end subtypes
            };

            /// <summary>
            /// Assigned after the set and groups it reads, with the same three-version tag and
            /// default second tag as the ramp entry.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Holds the roof entry, built from the same four fields in the same order as the ramp
        /// entries and likewise visible only inside ObjectInfo.
        /// </summary>
        static class IfcRoofInfo
        {
            /// <summary>
            /// Four shared relationship paths plus the roof's own PredefinedType path; as in the
            /// other entries the type-name path is first and the PredefinedType path is last.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                // start relevant query paths
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_IsTypedBy_Definition_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_HasAssociations_IfcRelAssociatesMaterial_RelatingMaterial_IfcMaterial_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_IsTypedBy_HasPropertySets_IfcPropertySetDefinition_IfcPropertySet_HasProperties_IfcProperty_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_HasAssociations_IfcRelAssociatesLibrary_RelatingLibrary_IfcLibraryInformation_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcRoof_PredefinedType)
                // end relevant query paths
            });

            /// <summary>
            /// Follows _entityPaths so the first group, with its null constraint, reads an assigned
            /// list. The 34 groups match the ramp lists except that RoofCommon replaces the ramp
            /// set, and alphabetical order puts it between Risk and ServiceLife rather than after
            /// QuantityTakeOff. RoofCommon uses the same constraint as the common sets of the two
            /// ramp entries.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRoofCommon, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
            });

            /// <summary>
            /// Contains only the roof id; no subtypes are listed.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                // start subtypes
                new ObjectId(IfcObjectDefinitionEnum.IfcRoof)
                // end subtypes
            };

            /// <summary>
            /// Assigned last in the class; uses the same three-version tag and default second tag
            /// as the ramp and ramp-flight entries.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Holds the shading-device entry, which uses the same field layout but a shorter group
        /// list and a narrower version tag than its three siblings.
        /// </summary>
        static class IfcShadingDeviceInfo
        {
            /// <summary>
            /// Four shared relationship paths plus the shading device's own PredefinedType path;
            /// the shared paths appear in the same order as in the other three entries.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                // start relevant query paths
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_IsTypedBy_Definition_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_HasAssociations_IfcRelAssociatesMaterial_RelatingMaterial_IfcMaterial_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_IsTypedBy_HasPropertySets_IfcPropertySetDefinition_IfcPropertySet_HasProperties_IfcProperty_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcObjectDefinition_HasAssociations_IfcRelAssociatesLibrary_RelatingLibrary_IfcLibraryInformation_Name),
                new FullPropertyPathId(EntityPropertyPathEnum.ifcShadingDevice_PredefinedType)
                // end relevant query paths
            });

            /// <summary>
            /// Follows _entityPaths for the same initialization-order reason. The list has 30
            /// groups instead of 34: the three ConcreteElement sets and the two
            /// PrecastConcreteElement sets present in the other entries are absent, while the
            /// remaining shared sets keep their constraints. ShadingDeviceCommon sits between
            /// ServiceLife and Tolerance in alphabetical order and is paired with Xb49a920b,
            /// whereas the common sets of the ramp, ramp-flight and roof entries use X4eebe940.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsShadingDeviceCommon, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
            });

            /// <summary>
            /// Contains only the shading-device id; no subtypes are listed between the markers.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                // start subtypes
                new ObjectId(IfcObjectDefinitionEnum.IfcShadingDevice)
                // end subtypes
            };

            /// <summary>
            /// Unlike the other three entries, the first tag lists only IFC4 and IFC4X3 and leaves
            /// out IFC2X3. The second tag is still the default value, and the field is assigned
            /// after _descendants and _groups so neither is null when the constructor runs.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3), default(IfcVersionTag), _groups);
        }
    }
}
