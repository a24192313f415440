/*
 * Builds fixed lookup tables, one per object kind, for furnishing, furniture, system furniture,
 * geographic, geotechnical and borehole elements. Each private nested class builds its static
 * fields in textual order. First come the attribute paths read straight off an object. Then come
 * property groups that pair each path list with a constraint field, where the attribute group gets
 * a null constraint. Next is the set of object ids the table covers. Last is a public Info record
 * built from that set, two version tags and the groups. The geotechnical element and assembly
 * tables hold only ids and tags, with no paths or groups.
 */
using Obtevia.MicroIfc;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
#pragma warning disable 1591
namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Table for the furnishing element kind. It is the only one here tagged for IFC2x3 as well
        /// as IFC4 and IFC4x3. Its groups hold just the property sets that every table in this file
        /// with groups shares, each with the same constraint field in every table. The chair, desk,
        /// panel and other type-specific sets appear only in the furniture and system furniture
        /// tables.
        /// </summary>
        private static class IfcFurnishingElementInfo
        {
            /// <summary>
            /// Attribute paths for this kind. The trailing comments name the schema class that
            /// declares each attribute. Only id, name, object type and tag are listed. There is no
            /// predefined-type path here, unlike the furniture, system furniture and geographic
            /// tables. The array is created inline and reachable only through the read-only
            /// wrapper, which has no members that change it.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{
				new FullPropertyPathId(EntityPropertyPathEnum._Id), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Name), // IfcRoot
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Tag), // IfcElement
			});
            
            /// <summary>
            /// The first group wraps _entityPaths with a null constraint, while every property-set
            /// group carries a field from ObjectDefConstraints. Many sets share one field:
            /// ConstructionAdministration, ElementKinematics, InstallationOccurrence and Tolerance
            /// all use X6e8050bf, and Condition and ServiceLife use Xb49a920b. After the first
            /// entry, the sets run in alphabetical order of name. This field must stay below
            /// _entityPaths, because static initializers run in textual order and moving it up
            /// would wrap a null list.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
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
            /// These are the kinds this table covers. The set holds the furnishing kind's own id
            /// and its listed sub-kinds. Because it is a
            /// HashSet, a duplicate entry collapses silently, so the count is not a reliable check
            /// on the listing.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
				new ObjectId(IfcObjectDefinitionEnum.IfcFurnishingElement), // IfcFurnishingElement
				new ObjectId(IfcObjectDefinitionEnum.IfcFurniture), // IfcFurniture
				new ObjectId(IfcObjectDefinitionEnum.IfcSystemFurnitureElement), // IfcSystemFurnitureElement
			};
            
            /// <summary>
            /// Built last because it reads _descendants and _groups; placed above either of them,
            /// it would receive null. The second tag is default(IfcVersionTag), as in every table
            /// here that has groups. The field is public so the enclosing ObjectInfo can read it,
            /// while the private nested class keeps it out of reach from outside ObjectInfo.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4, IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
        }
        
        /// <summary>
        /// Table for the furniture kind, tagged for IFC4 and IFC4x3 only. Its id is also in the
        /// furnishing element set, so a furniture object is listed under both tables. This table
        /// adds a predefined-type path and five furniture-type property sets that the furnishing
        /// table lacks.
        /// </summary>
        private static class IfcFurnitureInfo
        {
            /// <summary>
            /// The same four attribute paths as the furnishing table, followed by
            /// FurniturePredefinedType, which the trailing comment ties to the furniture class. The
            /// inline array is reachable only through the read-only wrapper.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{
				new FullPropertyPathId(EntityPropertyPathEnum._Id), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Name), // IfcRoot
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Tag), // IfcElement
				new FullPropertyPathId(EntityPropertyPathEnum.FurniturePredefinedType), // IfcFurniture
			});
            
            /// <summary>
            /// The shared sets keep the same constraint fields as in the furnishing table. The five
            /// FurnitureType sets (Chair, Common, Desk, FileCabinet, Table) sit in their
            /// alphabetical place after FireRatingProperties. Common reuses Xb49a920b, the field
            /// already paired with Condition and ServiceLife. Chair, Desk, FileCabinet and Table
            /// each use a constraint field that appears nowhere else here. Declared after
            /// _entityPaths so the first group wraps a built list.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeChair, ObjectInfo.ObjectDefConstraints.X5e920997),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeDesk, ObjectInfo.ObjectDefConstraints.Xd4c16c7b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeFileCabinet, ObjectInfo.ObjectDefConstraints.X0fd0d69c),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeTable, ObjectInfo.ObjectDefConstraints.X7f5e8326),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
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
            /// Holds only the furniture id itself, unlike the furnishing set, which also lists the
            /// furniture and system furniture ids. Declared before Info, which reads it.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
				new ObjectId(IfcObjectDefinitionEnum.IfcFurniture), // IfcFurniture
			};
            
            /// <summary>
            /// Tagged for IFC4 and IFC4x3, one version narrower than the furnishing table, which
            /// also covers IFC2x3. Must stay below _descendants and _groups so both are built when
            /// this runs.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
        }
        
        /// <summary>
        /// Table for the system furniture element kind, tagged for IFC4 and IFC4x3. Its id is also
        /// in the furnishing element set. This table adds a predefined-type path and four
        /// type-specific property sets of its own.
        /// </summary>
        private static class IfcSystemFurnitureElementInfo
        {
            /// <summary>
            /// The same four base attribute paths as the other element tables, plus
            /// SystemFurnitureElementPredefinedType, which the trailing comment ties to the system
            /// furniture class.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{
				new FullPropertyPathId(EntityPropertyPathEnum._Id), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Name), // IfcRoot
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Tag), // IfcElement
				new FullPropertyPathId(EntityPropertyPathEnum.SystemFurnitureElementPredefinedType), // IfcSystemFurnitureElement
			});
            
            /// <summary>
            /// Like the furniture groups, this keeps every shared set with its usual constraint
            /// field. Four SystemFurnitureElementType sets sit in alphabetical place between
            /// ServiceLife and Tolerance. TypeCommon reuses Xb49a920b. Panel, Subrack and
            /// WorkSurface each use a constraint field found only here (X9bac1192, X840f036c,
            /// Xdb4ba96b). Declared after _entityPaths for the textual initialization order.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSystemFurnitureElementTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSystemFurnitureElementTypePanel, ObjectInfo.ObjectDefConstraints.X9bac1192),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSystemFurnitureElementTypeSubrack, ObjectInfo.ObjectDefConstraints.X840f036c),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSystemFurnitureElementTypeWorkSurface, ObjectInfo.ObjectDefConstraints.Xdb4ba96b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
			});
            /// <summary>
            /// Holds only the system furniture id. Declared before Info, which passes it on.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
				new ObjectId(IfcObjectDefinitionEnum.IfcSystemFurnitureElement), // IfcSystemFurnitureElement
			};
            
            /// <summary>
            /// Tagged for IFC4 and IFC4x3 with the default second tag, the same pairing as the
            /// furniture table. It stays last among the static fields because it reads both
            /// _descendants and _groups.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
        }
        
        /// <summary>
        /// Table for the geographic element kind, tagged for IFC4 and IFC4x3. It has the full
        /// shared set of property groups plus one vegetation set, and a predefined-type attribute
        /// path.
        /// </summary>
        private static class IfcGeographicElementInfo
        {
            /// <summary>
            /// Four base attribute paths plus GeographicElementPredefinedType, which the trailing
            /// comment ties to the geographic element class. It is read-only through its wrapper.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{
				new FullPropertyPathId(EntityPropertyPathEnum._Id), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Name), // IfcRoot
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Tag), // IfcElement
				new FullPropertyPathId(EntityPropertyPathEnum.GeographicElementPredefinedType), // IfcGeographicElement
			});
            
            /// <summary>
            /// Every shared set appears with its usual constraint field. The only addition is
            /// VegetationCommon, which sits alphabetically between Uncertainty and Warranty and
            /// uses Xcc825506, a constraint field used nowhere else here. Must come after
            /// _entityPaths, whose list the first group wraps.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsVegetationCommon, ObjectInfo.ObjectDefConstraints.Xcc825506),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
			});
            /// <summary>
            /// Holds only the geographic element id; declared before Info, which reads it.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
				new ObjectId(IfcObjectDefinitionEnum.IfcGeographicElement), // IfcGeographicElement
			};
            
            /// <summary>
            /// Bundles the id set, an IFC4 and IFC4x3 tag, the default second tag and the groups.
            /// It is built last so all three static fields it reads are already set.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
        }
        
        /// <summary>
        /// Table for the geotechnical element kind, tagged for IFC4x3 only. It has no attribute
        /// paths and no property groups, just an id set and two version tags.
        /// </summary>
        private static class IfcGeotechnicalElementInfo
        {
            /// <summary>
            /// Lists geomodel, geoslice, borehole, stratum, the
            /// IfcGeotechnicalStratumType_ALTERNATIVE entry and reinforced soil. It holds no id for
            /// the geotechnical element kind itself. Each id in the assembly set below is also
            /// here; Geomodel and ReinforcedSoil appear only in this set.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
				new ObjectId(IfcObjectDefinitionEnum.IfcGeomodel), // IfcGeomodel
				new ObjectId(IfcObjectDefinitionEnum.IfcGeoslice), // IfcGeoslice
				new ObjectId(IfcObjectDefinitionEnum.IfcBorehole), // IfcBorehole
				new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalStratum), // IfcGeotechnicalStratum
				new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalStratumType_ALTERNATIVE), // IfcGeotechnicalStratumType[ALTERNATIVE]
				new ObjectId(IfcObjectDefinitionEnum.IfcReinforcedSoil), // IfcReinforcedSoil
			};
            
            /// <summary>
            /// Passes null for the groups and IFC4x3 as the second tag, where every table with
            /// groups passes default(IfcVersionTag). The geotechnical element and assembly tables
            /// are the only ones here with this pairing. Declared after _descendants, its only
            /// static input from this class.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4x3), new IfcVersionTag(IfcVersion.IFC4x3), null);
        }
        
        /// <summary>
        /// Table for the geotechnical assembly kind, built the same way as the geotechnical element
        /// table: IFC4x3 only, with ids and tags but no paths or groups.
        /// </summary>
        private static class IfcGeotechnicalAssemblyInfo
        {
            /// <summary>
            /// Lists geoslice, borehole, stratum and the IfcGeotechnicalStratumType_ALTERNATIVE
            /// entry, with no id for the assembly kind itself. It is the geotechnical element set
            /// without Geomodel and ReinforcedSoil.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
				new ObjectId(IfcObjectDefinitionEnum.IfcGeoslice), // IfcGeoslice
				new ObjectId(IfcObjectDefinitionEnum.IfcBorehole), // IfcBorehole
				new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalStratum), // IfcGeotechnicalStratum
				new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalStratumType_ALTERNATIVE), // IfcGeotechnicalStratumType[ALTERNATIVE]
			};
            
            /// <summary>
            /// Same argument pattern as the geotechnical element Info: IFC4x3 for both tags and
            /// null groups. It must follow _descendants in the class so the set exists when this
            /// runs.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4x3), new IfcVersionTag(IfcVersion.IFC4x3), null);
        }
        
        /// <summary>
        /// Table for the borehole kind, IFC4x3 only. Unlike the two geotechnical tables above, it
        /// carries attribute paths and property groups. The borehole id is in three sets here: the
        /// geotechnical element set, the assembly set and this table's own set.
        /// </summary>
        private static class IfcBoreholeInfo
        {
            /// <summary>
            /// The four base attribute paths only, with no predefined-type path, as in the
            /// furnishing element table. The inline array is reachable only through the read-only
            /// wrapper.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{
				new FullPropertyPathId(EntityPropertyPathEnum._Id), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Name), // IfcRoot
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType), // IfcObject
				new FullPropertyPathId(EntityPropertyPathEnum.Tag), // IfcElement
			});
            
            /// <summary>
            /// Adds two sets to the shared list, both with X6e8050bf. BoreholeCommon comes directly
            /// after the attribute group because it sorts first, and GeotechnicalAssemblyCommon
            /// sits between FireRatingProperties and InstallationOccurrence. This is the only table
            /// here that gives its added sets a constraint field already used for shared sets other
            /// than Xb49a920b. Must follow _entityPaths for the textual initialization order.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBoreholeCommon, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsGeotechnicalAssemblyCommon, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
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
            /// Holds only the borehole id, declared before Info so the set is built first.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
				new ObjectId(IfcObjectDefinitionEnum.IfcBorehole), // IfcBorehole
			};
            
            /// <summary>
            /// IFC4x3 only, with the default second tag and a real group list. This matches the
            /// element tables with groups rather than the null-group geotechnical element and
            /// assembly tables. It stays last so _descendants and _groups are already set.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
        }
    }
}
