/*
 * Builds static descriptor tables for four reinforcement element types: IfcReinforcingBar,
 * IfcReinforcingMesh, IfcTendon and IfcTendonAnchor. Each nested class fills its fields in
 * declaration order. First comes a read-only list of entity attribute paths. Next is a read-only
 * list of property groups, which starts with those paths and then pairs shared PsetInfo path lists
 * with ObjectDefConstraints members. Then a one-element set of object ids, and finally an
 * ObjectDefInfo that combines them with a version tag. No methods exist here; all work happens in
 * static field initializers, and the nested classes are private, so each Info is reachable only
 * from code inside ObjectInfo.
 */
namespace Obtevia.MicroIfc
{
    /**************************************************
     * AUTO-GENERATED FILE: EDIT WITH CARE
     *************************************************/
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Descriptor for IfcReinforcingBar, with 10 entity paths and 34 property groups. Its
        /// static fields are initialized top to bottom on first use of the class, so each field
        /// must stay below every field it reads. Moving _groups above _entityPaths, or Info above
        /// either, would make the later one see null at construction time.
        /// </summary>
        private static class IfcReinforcingBarInfo
        {
            /// <summary>
            /// The first five paths (GlobalId, OwnerHistory, Name, Description, ObjectPlacement)
            /// open the entity list in all four classes of this file; the last five are bar
            /// attributes. The ReadOnlyCollection wrapper keeps holders of this list from adding,
            /// removing or replacing entries through it, and iteration returns the entries in the
            /// order written here.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.FullPropertyPathId>(new MicroIfc.FullPropertyPathId[] {
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_GlobalId),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_OwnerHistory),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_Name),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_Description),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcElement_ObjectPlacement),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingBar_NominalDiameter),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingBar_CrossSectionArea),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingBar_BarLength),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingBar_PredefinedType),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingBar_BarSurface)});

            /// <summary>
            /// Holds 34 groups: the entity paths first, then 33 property-set path lists. The entity
            /// group is the only entry with a null constraint; every other group names a member of
            /// ObjectDefConstraints. The property sets follow the alphabetical order of their
            /// PsetInfo names, and a new one should be placed at its alphabetical position to keep
            /// the four lists comparable. Only this list carries all four bending-schedule sets
            /// (BEC, BS8666, DIN135610, ISOCD3766). PathsReinforcingBarCommon is the only group
            /// here paired with Xef5ebae3.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.DeclarationTable.PropertyGroup>(new MicroIfc.DeclarationTable.PropertyGroup[] {
            new MicroIfc.DeclarationTable.PropertyGroup(_entityPaths, null),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsConstructionAdministration, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsConstructionOccurence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsDraughting, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementComponentCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementKinematics, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementShading, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalImpactIndicators, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalImpactValues, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsFireRatingProperties, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsInstallationOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceStrategy, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerDuration, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerPerformance, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsManufacturerOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsManufacturerTypeInformation, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsPackingInstructions, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsProductRequirements, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsQuantityTakeOff, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReinforcingBarBendingsBECCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReinforcingBarBendingsBS8666Common, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReinforcingBarBendingsDIN135610Common, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReinforcingBarBendingsISOCD3766Common, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReinforcingBarCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.Xef5ebae3),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReliability, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsRepairOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsRisk, MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsServiceLife, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsTolerance, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsUncertainty, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsWarranty, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940)});

            /// <summary>
            /// Holds a single id, IfcReinforcingBar itself, so a Contains check on this set is true
            /// for that id alone. The readonly modifier fixes only the field's reference; the
            /// HashSet's contents could still be changed by code that can reach this private field.
            /// Adding an id that is already present leaves the set unchanged.
            /// </summary>
            private static readonly System.Collections.Generic.HashSet<MicroIfc.ObjectId> _descendants = new System.Collections.Generic.HashSet<MicroIfc.ObjectId>(new MicroIfc.ObjectId[] {
            new MicroIfc.ObjectId(MicroIfc.IfcObjectDefinitionEnum.IfcReinforcingBar)});

            /// <summary>
            /// Combines the id set, a version tag built from IFC2X3, IFC4 and IFC4X3,
            /// default(IfcVersionTag) as the third argument, and the group list. The same two
            /// version arguments appear in all four classes. This field reads _descendants and
            /// _groups, so it must be declared after both of them.
            /// </summary>
            public static readonly MicroIfc.DeclarationTable.ObjectDefInfo Info = new MicroIfc.DeclarationTable.ObjectDefInfo(_descendants, new MicroIfc.IfcVersionTag(MicroIfc.IfcVersion.IFC2X3, MicroIfc.IfcVersion.IFC4, MicroIfc.IfcVersion.IFC4X3), default(MicroIfc.IfcVersionTag), _groups);
        }

        /// <summary>
        /// Descriptor for IfcReinforcingMesh, with the same four-field layout and initialization
        /// order as the bar descriptor. It has 14 entity paths and 31 property groups.
        /// </summary>
        private static class IfcReinforcingMeshInfo
        {
            /// <summary>
            /// After the five shared paths come MeshLength and MeshWidth. Then three
            /// longitudinal/transverse pairs follow for nominal diameter, cross-section area and
            /// spacing, each longitudinal path before its transverse partner. PredefinedType comes
            /// last. 6 + 2×3 brings the count to 14.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.FullPropertyPathId>(new MicroIfc.FullPropertyPathId[] {
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_GlobalId),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_OwnerHistory),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_Name),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_Description),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcElement_ObjectPlacement),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingMesh_MeshLength),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingMesh_MeshWidth),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingMesh_LongitudinalBarNominalDiameter),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingMesh_TransverseBarNominalDiameter),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingMesh_LongitudinalBarCrossSectionArea),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingMesh_TransverseBarCrossSectionArea),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingMesh_LongitudinalBarSpacing),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingMesh_TransverseBarSpacing),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingMesh_PredefinedType)});

            /// <summary>
            /// Holds 31 groups, three fewer than the bar list. Of the four bending-schedule sets,
            /// only PathsReinforcingBarBendingsBECCommon appears here. PathsReinforcingMeshCommon
            /// takes the alphabetical slot that ReinforcingBarCommon holds for bars, and is again
            /// the only group paired with Xef5ebae3. Every other property set is paired with the
            /// same constraint it has in the bar list, and the entity group keeps its null
            /// constraint in first place.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.DeclarationTable.PropertyGroup>(new MicroIfc.DeclarationTable.PropertyGroup[] {
            new MicroIfc.DeclarationTable.PropertyGroup(_entityPaths, null),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsConstructionAdministration, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsConstructionOccurence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsDraughting, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementComponentCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementKinematics, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementShading, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalImpactIndicators, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalImpactValues, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsFireRatingProperties, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsInstallationOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceStrategy, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerDuration, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerPerformance, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsManufacturerOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsManufacturerTypeInformation, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsPackingInstructions, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsProductRequirements, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsQuantityTakeOff, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReinforcingBarBendingsBECCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReinforcingMeshCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.Xef5ebae3),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReliability, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsRepairOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsRisk, MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsServiceLife, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsTolerance, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsUncertainty, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsWarranty, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940)});

            /// <summary>
            /// Contains just the IfcReinforcingMesh id, so membership tests accept that one object
            /// id and no other.
            /// </summary>
            private static readonly System.Collections.Generic.HashSet<MicroIfc.ObjectId> _descendants = new System.Collections.Generic.HashSet<MicroIfc.ObjectId>(new MicroIfc.ObjectId[] {
            new MicroIfc.ObjectId(MicroIfc.IfcObjectDefinitionEnum.IfcReinforcingMesh)});

            /// <summary>
            /// Built exactly as the bar's Info, with the same version arguments and default third
            /// argument but this class's own id set and groups. It must stay the last field so that
            /// both inputs are already assigned when it runs.
            /// </summary>
            public static readonly MicroIfc.DeclarationTable.ObjectDefInfo Info = new MicroIfc.DeclarationTable.ObjectDefInfo(_descendants, new MicroIfc.IfcVersionTag(MicroIfc.IfcVersion.IFC2X3, MicroIfc.IfcVersion.IFC4, MicroIfc.IfcVersion.IFC4X3), default(MicroIfc.IfcVersionTag), _groups);
        }

        /// <summary>
        /// Descriptor for IfcTendon, with 13 entity paths and 30 property groups, laid out and
        /// initialized in the same order as the other descriptors.
        /// </summary>
        private static class IfcTendonInfo
        {
            /// <summary>
            /// IfcTendon_PredefinedType sits directly after the five shared paths, not at the end
            /// of the list as it does for bars and meshes. The nominal diameter and cross-section
            /// area entries use the IfcReinforcingBar_NominalDiameter and
            /// IfcReinforcingBar_CrossSectionArea path ids, so code comparing path ids will find
            /// those two identical on bars and tendons. The five IfcTendon paths that follow bring
            /// the total to 6 + 2 + 5 = 13.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.FullPropertyPathId>(new MicroIfc.FullPropertyPathId[] {
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_GlobalId),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_OwnerHistory),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_Name),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_Description),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcElement_ObjectPlacement),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcTendon_PredefinedType),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingBar_NominalDiameter),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcReinforcingBar_CrossSectionArea),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcTendon_TensionForce),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcTendon_PreStress),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcTendon_FrictionCoefficient),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcTendon_AnchorageSlip),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcTendon_MinCurvatureRadius)});

            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.DeclarationTable.PropertyGroup>(new MicroIfc.DeclarationTable.PropertyGroup[] {
            new MicroIfc.DeclarationTable.PropertyGroup(_entityPaths, null),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsConstructionAdministration, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsConstructionOccurence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsDraughting, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementComponentCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementKinematics, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementShading, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalImpactIndicators, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalImpactValues, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsFireRatingProperties, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsInstallationOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceStrategy, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerDuration, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerPerformance, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsManufacturerOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsManufacturerTypeInformation, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsPackingInstructions, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsProductRequirements, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsQuantityTakeOff, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReliability, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsRepairOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsRisk, MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsServiceLife, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsTendonCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.Xef5ebae3),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsTolerance, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsUncertainty, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsWarranty, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940)});

            /// <summary>
            /// Contains only the IfcTendon id. A tendon therefore does not match the
            /// reinforcing-bar set, even though some of its entity paths share ids with bars.
            /// </summary>
            private static readonly System.Collections.Generic.HashSet<MicroIfc.ObjectId> _descendants = new System.Collections.Generic.HashSet<MicroIfc.ObjectId>(new MicroIfc.ObjectId[] {
            new MicroIfc.ObjectId(MicroIfc.IfcObjectDefinitionEnum.IfcTendon)});

            /// <summary>
            /// Uses the same version arguments and default third argument as the other three
            /// classes, reading this class's _descendants and _groups. Those two fields are
            /// declared above it and are already set when it runs.
            /// </summary>
            public static readonly MicroIfc.DeclarationTable.ObjectDefInfo Info = new MicroIfc.DeclarationTable.ObjectDefInfo(_descendants, new MicroIfc.IfcVersionTag(MicroIfc.IfcVersion.IFC2X3, MicroIfc.IfcVersion.IFC4, MicroIfc.IfcVersion.IFC4X3), default(MicroIfc.IfcVersionTag), _groups);
        }

        /// <summary>
        /// Descriptor for IfcTendonAnchor, the smallest here with 6 entity paths and 30 property
        /// groups. It follows the same field order and initialization rules as the other
        /// descriptors.
        /// </summary>
        private static class IfcTendonAnchorInfo
        {
            /// <summary>
            /// Only the five shared root and element paths plus IfcTendonAnchor_PredefinedType, so
            /// the anchor declares no numeric attributes of its own at entity level.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.FullPropertyPathId>(new MicroIfc.FullPropertyPathId[] {
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_GlobalId),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_OwnerHistory),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_Name),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcRoot_Description),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcElement_ObjectPlacement),
            new MicroIfc.FullPropertyPathId(MicroIfc.EntityPropertyPathEnum.IfcTendonAnchor_PredefinedType)});

            /// <summary>
            /// Same 30-group shape as the tendon list, differing only where PathsTendonAnchorCommon
            /// replaces PathsTendonCommon at the same position and with the same Xef5ebae3
            /// constraint. Every other property set and its constraint match the tendon list entry
            /// for entry.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<MicroIfc.DeclarationTable.PropertyGroup>(new MicroIfc.DeclarationTable.PropertyGroup[] {
            new MicroIfc.DeclarationTable.PropertyGroup(_entityPaths, null),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsConstructionAdministration, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsConstructionOccurence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsDraughting, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementComponentCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementKinematics, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsElementShading, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalImpactIndicators, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsEnvironmentalImpactValues, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsFireRatingProperties, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsInstallationOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceStrategy, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerCondition, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerDuration, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsMaintenanceTriggerPerformance, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsManufacturerOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsManufacturerTypeInformation, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsPackingInstructions, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsProductRequirements, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsQuantityTakeOff, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsReliability, MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsRepairOccurrence, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsRisk, MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsServiceLife, MicroIfc.ObjectInfo.ObjectDefConstraints.Xb49a920b),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsTendonAnchorCommon, MicroIfc.ObjectInfo.ObjectDefConstraints.Xef5ebae3),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsTolerance, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsUncertainty, MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
            new MicroIfc.DeclarationTable.PropertyGroup(MicroIfc.PsetInfo.PathsWarranty, MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940)});

            /// <summary>
            /// Contains only the IfcTendonAnchor id, so this descriptor matches anchors and not
            /// tendons.
            /// </summary>
            private static readonly System.Collections.Generic.HashSet<MicroIfc.ObjectId> _descendants = new System.Collections.Generic.HashSet<MicroIfc.ObjectId>(new MicroIfc.ObjectId[] {
            new MicroIfc.ObjectId(MicroIfc.IfcObjectDefinitionEnum.IfcTendonAnchor)});

            /// <summary>
            /// Last field of the anchor descriptor, built like the other three from its own id set
            /// and groups. Keep it below _descendants and _groups so that neither is null when the
            /// ObjectDefInfo is constructed.
            /// </summary>
            public static readonly MicroIfc.DeclarationTable.ObjectDefInfo Info = new MicroIfc.DeclarationTable.ObjectDefInfo(_descendants, new MicroIfc.IfcVersionTag(MicroIfc.IfcVersion.IFC2X3, MicroIfc.IfcVersion.IFC4, MicroIfc.IfcVersion.IFC4X3), default(MicroIfc.IfcVersionTag), _groups);
        }
    }
}
