/*
 * Builds static lookup records for six IFC type definitions, each tying a type to a set of type
 * ids, two IfcVersionTag values and, for five of the six, a list of property groups. Each nested
 * class builds its data in field order: first a read-only list of entity attribute paths, then a
 * read-only list of groups pairing that list and a series of PsetInfo path lists with
 * ObjectDefConstraints fields, then a hash set of ObjectId values, and last a single Info record
 * built from those pieces. The nested classes are private, so Info can only be read by code inside
 * ObjectInfo, including its other partial parts. Nothing here runs per call: each value is created
 * once when its class is statically initialized and is only read after that.
 */
namespace Obtevia.MicroIfc
{
  public static partial class ObjectInfo
  {
    /// <summary>
    /// Record for the furnishing element type. Its descendant set names two types that have their
    /// own records below, and their entity path and group lists begin with the same entries as this
    /// one and then add type-specific ones.
    /// </summary>
    private static class IfcFurnishingElementTypeInfo
    {
      /// <summary>
      /// Five entity attribute paths that also open every other _entityPaths list in this part, in
      /// the same order; the other classes append their own paths after these. An array created
      /// with an explicit size and an initializer must have exactly that many entries or it will
      /// not compile, so adding a path also means changing the [5]. ReadOnlyCollection wraps the
      /// array without copying it, and no other reference to the array is kept here.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>) new FullPropertyPathId[5]
      {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcFurnishingElementType_PredefinedType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_ApplicableOccurrence),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Tag)
      });
      /// <summary>
      /// Twenty-five groups: the entity paths above come first with a null constraint, followed by
      /// 24 PsetInfo path lists in alphabetical order, each paired with an ObjectDefConstraints
      /// field. Static field initializers run in textual order, so _entityPaths must stay declared
      /// above this field; if it were moved below, it would still be null when this array is built
      /// and the first group would receive null paths. Each of these 24 sets is paired with the
      /// same constraint field in every group list in this part, but each list is a separate
      /// literal, so a changed pairing must be repeated by hand in each one.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>) new DeclarationTable.PropertyGroup[25]
      {
        new DeclarationTable.PropertyGroup(IfcFurnishingElementTypeInfo._entityPaths, null),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
      });
      /// <summary>
      /// Type ids this record covers: the furnishing element type itself plus the furniture type
      /// and the system furniture element type, whose records follow. Because the set is built
      /// through the HashSet constructor, an id equal to an earlier one under ObjectId's equality
      /// would be stored only once, so the set can end up smaller than the three-element array.
      /// </summary>
      private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>((System.Collections.Generic.IEnumerable<ObjectId>) new ObjectId[3]
      {
        new ObjectId(IfcObjectDefinitionEnum.IfcFurnishingElementType),
        new ObjectId(IfcObjectDefinitionEnum.IfcFurnitureType),
        new ObjectId(IfcObjectDefinitionEnum.IfcSystemFurnitureElementType)
      });
      /// <summary>
      /// Declared last because it reads both _descendants and _groups, which must already be built
      /// when this initializer runs. The first IfcVersionTag lists IFC2x3, IFC4 and IFC4X3, and the
      /// second is empty. By contrast, IfcGeographicElementTypeInfo's first tag omits IFC2x3, and
      /// both tags of IfcTransportationDeviceTypeInfo hold only IFC4X3.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(IfcFurnishingElementTypeInfo._descendants, new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), IfcFurnishingElementTypeInfo._groups);
    }

    /// <summary>
    /// Record for the furniture type. Its own descendant set holds only itself, while the same id
    /// is also the second entry in IfcFurnishingElementTypeInfo's set.
    /// </summary>
    private static class IfcFurnitureTypeInfo
    {
      /// <summary>
      /// The five shared paths followed by two furniture-specific ones, AssemblyPlace and
      /// IfcFurnitureType_PredefinedType, giving 5 + 2 = 7 entries to match the [7] size the
      /// compiler checks.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>) new FullPropertyPathId[7]
      {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcFurnishingElementType_PredefinedType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_ApplicableOccurrence),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Tag),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcFurnitureType_AssemblyPlace),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcFurnitureType_PredefinedType)
      });
      /// <summary>
      /// Thirty groups: the entity group, the 24 property sets shared with the furnishing record,
      /// and five furniture sets (Chair, Common, Desk, FileCabinet, Table) placed alphabetically
      /// after FireRatingProperties, so 1 + 24 + 5 = 30. The Common set uses X4eebe940, the same
      /// field used for ManufacturerTypeInformation and Warranty. The other four each use a
      /// constraint field that appears nowhere else in this part. _entityPaths must remain declared
      /// above this field.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>) new DeclarationTable.PropertyGroup[30]
      {
        new DeclarationTable.PropertyGroup(IfcFurnitureTypeInfo._entityPaths, null),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeChair, ObjectInfo.ObjectDefConstraints.Xd556e8c1),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeDesk, ObjectInfo.ObjectDefConstraints.Xd8d394c4),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeFileCabinet, ObjectInfo.ObjectDefConstraints.Xce3b12a4),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFurnitureTypeTable, ObjectInfo.ObjectDefConstraints.X0b955513),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
      });
      /// <summary>
      /// One-element set containing only the furniture type id.
      /// </summary>
      private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>((System.Collections.Generic.IEnumerable<ObjectId>) new ObjectId[1]
      {
        new ObjectId(IfcObjectDefinitionEnum.IfcFurnitureType)
      });
      /// <summary>
      /// Same version tags as the furnishing record: IFC2x3, IFC4 and IFC4X3 in the first tag and
      /// an empty second tag. The descendant set and groups passed here are this class's own.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(IfcFurnitureTypeInfo._descendants, new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), IfcFurnitureTypeInfo._groups);
    }

    /// <summary>
    /// Record for the system furniture element type, laid out like IfcFurnitureTypeInfo but with
    /// its own predefined-type path and four type-specific property sets.
    /// </summary>
    private static class IfcSystemFurnitureElementTypeInfo
    {
      /// <summary>
      /// The five shared paths followed by IfcSystemFurnitureElementType_PredefinedType, giving six
      /// entries; keep the [6] in step with the entry count.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>) new FullPropertyPathId[6]
      {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcFurnishingElementType_PredefinedType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_ApplicableOccurrence),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Tag),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcSystemFurnitureElementType_PredefinedType)
      });
      /// <summary>
      /// Twenty-nine groups: 1 entity group + 24 shared property sets + 4 system-furniture sets
      /// (Common, Panel, Subrack, WorkSurface), which sit alphabetically between ServiceLife and
      /// Tolerance. Common again takes X4eebe940. Panel, Subrack and WorkSurface each take a
      /// constraint field used nowhere else in this part.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>) new DeclarationTable.PropertyGroup[29]
      {
        new DeclarationTable.PropertyGroup(IfcSystemFurnitureElementTypeInfo._entityPaths, null),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsSystemFurnitureElementTypeCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsSystemFurnitureElementTypePanel, ObjectInfo.ObjectDefConstraints.X6d670a88),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsSystemFurnitureElementTypeSubrack, ObjectInfo.ObjectDefConstraints.X840f036c),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsSystemFurnitureElementTypeWorkSurface, ObjectInfo.ObjectDefConstraints.X4ac40bff),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
      });
      /// <summary>
      /// Contains only the system furniture element type id, which is also the third entry in
      /// IfcFurnishingElementTypeInfo's set.
      /// </summary>
      private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>((System.Collections.Generic.IEnumerable<ObjectId>) new ObjectId[1]
      {
        new ObjectId(IfcObjectDefinitionEnum.IfcSystemFurnitureElementType)
      });
      /// <summary>
      /// Tagged with the same three versions as the furnishing and furniture records, with an empty
      /// second tag. It is declared after the three fields it reads.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(IfcSystemFurnitureElementTypeInfo._descendants, new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), IfcSystemFurnitureElementTypeInfo._groups);
    }

    /// <summary>
    /// Record for the geographic element type. After its own entity group, its group list matches
    /// IfcFurnishingElementTypeInfo's entry for entry, including the constraint fields. Its id does
    /// not appear in any other record's descendant set in this part.
    /// </summary>
    private static class IfcGeographicElementTypeInfo
    {
      /// <summary>
      /// The five shared paths, then IfcGeographicElementType_PredefinedType as the sixth entry,
      /// matching the [6] size.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>) new FullPropertyPathId[6]
      {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcFurnishingElementType_PredefinedType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_ApplicableOccurrence),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Tag),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcGeographicElementType_PredefinedType)
      });
      /// <summary>
      /// Twenty-five groups: the entity group and then the same 24 property-set lists and
      /// constraints as the furnishing record, with no type-specific property set added, so 1 + 24
      /// = 25.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>) new DeclarationTable.PropertyGroup[25]
      {
        new DeclarationTable.PropertyGroup(IfcGeographicElementTypeInfo._entityPaths, null),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
      });
      /// <summary>
      /// Contains only the geographic element type id.
      /// </summary>
      private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>((System.Collections.Generic.IEnumerable<ObjectId>) new ObjectId[1]
      {
        new ObjectId(IfcObjectDefinitionEnum.IfcGeographicElementType)
      });
      /// <summary>
      /// The first version tag lists IFC4 and IFC4X3 but not IFC2x3, unlike every other record here
      /// that has groups; the second tag is empty.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(IfcGeographicElementTypeInfo._descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), IfcGeographicElementTypeInfo._groups);
    }

    /// <summary>
    /// Record for the transportation device type, the only class here with neither an _entityPaths
    /// nor a _groups field.
    /// </summary>
    private static class IfcTransportationDeviceTypeInfo
    {
      /// <summary>
      /// Covers the type itself plus IfcTransportElementType and IfcVehicleType;
      /// IfcTransportElementType's own record follows this class. As with the other sets, an id
      /// equal to an earlier one under ObjectId's equality would be stored only once.
      /// </summary>
      private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>((System.Collections.Generic.IEnumerable<ObjectId>) new ObjectId[3]
      {
        new ObjectId(IfcObjectDefinitionEnum.IfcTransportationDeviceType),
        new ObjectId(IfcObjectDefinitionEnum.IfcTransportElementType),
        new ObjectId(IfcObjectDefinitionEnum.IfcVehicleType)
      });
      /// <summary>
      /// Passes null where the other five records pass a group list. Both version tags hold only
      /// IFC4X3, whereas every other record here leaves the second tag empty. Only _descendants
      /// must be initialized before this line, and its declaration above ensures that.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(IfcTransportationDeviceTypeInfo._descendants, new IfcVersionTag(IfcVersion.IFC4X3), new IfcVersionTag(IfcVersion.IFC4X3), null);
    }

    /// <summary>
    /// Record for the transport element type. With IfcFurnitureTypeInfo, it has the longest group
    /// list in this part, 30 entries each.
    /// </summary>
    private static class IfcTransportElementTypeInfo
    {
      /// <summary>
      /// The five shared paths followed by IfcTransportElementType_OperationType, which is in the
      /// sixth position where the other classes place a PredefinedType path, giving six entries.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>) new FullPropertyPathId[6]
      {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcFurnishingElementType_PredefinedType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_ApplicableOccurrence),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Tag),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTransportElementType_OperationType)
      });
      /// <summary>
      /// Thirty groups: the entity group, the 24 shared sets, and five more (EnergyRequirements,
      /// EnvironmentalEmissions, ProcessCapacity, TransportElementCommon,
      /// TransportElementElevator), each placed alphabetically, so 1 + 24 + 5 = 30. Three of the
      /// additions use X6e8050bf and TransportElementCommon uses X4eebe940. Only
      /// TransportElementElevator uses a field, Xd9300379, that appears nowhere else in this part.
      /// </summary>
      private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>) new DeclarationTable.PropertyGroup[30]
      {
        new DeclarationTable.PropertyGroup(IfcTransportElementTypeInfo._entityPaths, null),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTransportElementCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTransportElementElevator, ObjectInfo.ObjectDefConstraints.Xd9300379),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
      });
      /// <summary>
      /// Contains only the transport element type id, which is also the second entry in
      /// IfcTransportationDeviceTypeInfo's set.
      /// </summary>
      private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>((System.Collections.Generic.IEnumerable<ObjectId>) new ObjectId[1]
      {
        new ObjectId(IfcObjectDefinitionEnum.IfcTransportElementType)
      });
      /// <summary>
      /// Uses the same version tags as the furnishing record: IFC2x3, IFC4 and IFC4X3 in the first
      /// tag and an empty second tag. It must stay declared after _descendants and _groups, which
      /// it reads.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(IfcTransportElementTypeInfo._descendants, new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), IfcTransportElementTypeInfo._groups);
    }
  }
}
