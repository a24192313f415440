/*
 * Describes, as static data, which property paths and property set groups apply to three object
 * definitions (walls, windows and civil elements) and which format versions each definition is
 * tagged with. Each nested class follows the same pattern: a read-only list of entity property
 * paths; a read-only list of PropertyGroup entries that puts that list first and then pairs shared
 * PsetInfo path lists with ObjectDefConstraints values; a set of object ids; and a public Info
 * object assembled from those. The fields are static readonly and built once by their initializers
 * in declaration order, so each Info depends on the fields above it being ready. The nested
 * classes have no access modifier, so they are private to ObjectInfo and only its other parts can
 * read Info.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc
{
  public static partial class ObjectInfo
  {
    /// <summary>
    /// Holds the definition data for IfcWall. Its fields must stay in this order because C# runs
    /// static field initializers top to bottom, and a static field read before its initializer has
    /// run is still null.
    /// </summary>
    static class IfcWallInfo
    {
      /// <summary>
      /// Entity-level paths for walls, wrapped in a ReadOnlyCollection so code that receives it
      /// cannot add or remove entries through it. Unlike the window list below, walls carry
      /// Symbology and none of the frame paths. The first four entries are shared by all three
      /// classes in this file.
      /// </summary>
      static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
        new (new FullPropertyPathId[]{
          new (EntityPropertyPathEnum.ElementsGeometricConstraintProperties),
          new (EntityPropertyPathEnum.FacilityLoading),
          new (EntityPropertyPathEnum.HostingProperties),
          new (EntityPropertyPathEnum.SimilarityAttributes),
          new (EntityPropertyPathEnum.Symbology)
        });
      /// <summary>
      /// The first entry wraps _entityPaths with no constraint argument, which requires
      /// _entityPaths to be initialized above this field. Each later entry pairs a PsetInfo path
      /// list with one ObjectDefConstraints value. Wall-specific lists here include
      /// ReinforcementBarPitchOfWall, RoadGuardElement and WallCommon. Adding a property set for
      /// walls means adding an entry with its constraint here, which leaves the other classes
      /// unaffected.
      /// </summary>
      static readonly ReadOnlyCollection<PropertyGroup> _groups =
        new (new PropertyGroup[]{
          new PropertyGroup(_entityPaths),
          new PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
          new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
          new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
          new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
          new PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsReinforcementBarPitchOfWall, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
          new PropertyGroup(PsetInfo.PathsRoadGuardElement, ObjectDefConstraints.X8b653c4d),
          new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
          new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsWallCommon, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
        });
      /// <summary>
      /// Set of object ids that this Info covers; here it holds only IfcWall. Because it is a
      /// HashSet, adding an id equal to one already present leaves the set unchanged.
      /// </summary>
      static readonly HashSet<ObjectId> _descendants = new () {
        new ObjectId(IfcObjectDefinitionEnum.IfcWall )
      };

      /// <summary>
      /// Combines the id set, a version tag listing IFC2X3_FINAL, IFC4 and IFC4X3_ADD2, the default
      /// value of the third parameter's type, and the group list. It must stay last because it
      /// reads _descendants and _groups, which would still be null if declared below it.
      /// </summary>
      public static readonly ObjectDefInfo Info = new (_descendants, new IfcVersionTag(
        IfcVersion.IFC2X3_FINAL,
        IfcVersion.IFC4,
        IfcVersion.IFC4X3_ADD2
        ), default, _groups);

    }
    /// <summary>
    /// Window counterpart of IfcWallInfo, built the same way and bound by the same field-ordering
    /// rule.
    /// </summary>
    static class IfcWindowInfo
    {
      /// <summary>
      /// After the four paths shared with walls, this list adds five frame-related paths:
      /// WindowsFrameTails, FrameSizeLean, FrameSizeReal, WindowsFramePositioningTails and
      /// FrameRelativePosition. It has no Symbology entry.
      /// </summary>
      static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
        new (new FullPropertyPathId[]{
          new (EntityPropertyPathEnum.ElementsGeometricConstraintProperties),
          new (EntityPropertyPathEnum.FacilityLoading),
          new (EntityPropertyPathEnum.HostingProperties),
          new (EntityPropertyPathEnum.SimilarityAttributes),
          new (EntityPropertyPathEnum.WindowsFrameTails),
          new (EntityPropertyPathEnum.FrameSizeLean),
          new (EntityPropertyPathEnum.FrameSizeReal),
          new (EntityPropertyPathEnum.WindowsFramePositioningTails),
          new (EntityPropertyPathEnum.FrameRelativePosition)
        });
      /// <summary>
      /// Same layout as the wall groups, with the entity group first. It adds window-specific lists
      /// such as DoorWindowGlazingType, DoorWindowShadingType, PermeableCoveringProperties,
      /// WindowCommon, WindowLiningProperties and WindowPanelProperties, and leaves out the
      /// concrete, precast and wall lists.
      /// </summary>
      static readonly ReadOnlyCollection<PropertyGroup> _groups =
        new (new PropertyGroup[]{
          new PropertyGroup(_entityPaths),
          new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
          new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsDoorWindowGlazingType, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsDoorWindowShadingType, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
          new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
          new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsPermeableCoveringProperties, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
          new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
          new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
          new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsWindowCommon, ObjectDefConstraints.X4eebe940),
          new PropertyGroup(PsetInfo.PathsWindowLiningProperties, ObjectDefConstraints.X6e8050bf),
          new PropertyGroup(PsetInfo.PathsWindowPanelProperties, ObjectDefConstraints.X6e8050bf),
        });
      /// <summary>
      /// Holds only IfcWindow.
      /// </summary>
      static readonly HashSet<ObjectId> _descendants = new () {
        new ObjectId(IfcObjectDefinitionEnum.IfcWindow )
      };

      /// <summary>
      /// Tagged with the same three versions as the wall definition, so both are listed for
      /// IFC2X3_FINAL as well as the two later versions.
      /// </summary>
      public static readonly ObjectDefInfo Info = new (_descendants, new IfcVersionTag(
        IfcVersion.IFC2X3_FINAL,
        IfcVersion.IFC4,
        IfcVersion.IFC4X3_ADD2
        ), default, _groups);

    }
    /// <summary>
    /// Civil element data, again with the entity paths, groups, id set and Info declared in that
    /// dependency order.
    /// </summary>
    static class IfcCivilElementInfo
    {
      /// <summary>
      /// Only the four entity paths that all three classes share, with no symbology or frame paths.
      /// </summary>
      static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new (new FullPropertyPathId[]{
        new (EntityPropertyPathEnum.ElementsGeometricConstraintProperties),
        new (EntityPropertyPathEnum.FacilityLoading),
        new (EntityPropertyPathEnum.HostingProperties),
        new (EntityPropertyPathEnum.SimilarityAttributes)
      });
      /// <summary>
      /// Includes CivilElementCommon. Here ConcreteElementGeneral and PrecastConcreteElementGeneral
      /// are paired with Xb49a920b, while IfcWallInfo pairs both with X4eebe940. The same path list
      /// can therefore carry a different constraint in each class, so each pairing must be edited
      /// where it is declared.
      /// </summary>
      static readonly ReadOnlyCollection<PropertyGroup> _groups = new (new PropertyGroup[]{
        new PropertyGroup(_entityPaths),
        new PropertyGroup(PsetInfo.PathsCivilElementCommon, ObjectDefConstraints.Xb49a920b),
        new PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.Xb49a920b),
        new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
        new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
        new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
        new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
        new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
        new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
        new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
        new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
        new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
        new PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
        new PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.Xb49a920b),
        new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
        new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
        new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
        new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
        new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
        new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
        new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
      });
      /// <summary>
      /// Holds only IfcCivilElement.
      /// </summary>
      static readonly HashSet<ObjectId> _descendants = new () {
        new ObjectId(IfcObjectDefinitionEnum.IfcCivilElement)
      };

      /// <summary>
      /// Unlike the wall and window definitions, the version tag lists only IFC4 and IFC4X3_ADD2
      /// and leaves out IFC2X3_FINAL.
      /// </summary>
      public static readonly ObjectDefInfo Info = new (_descendants, new IfcVersionTag(
        IfcVersion.IFC4,
        IfcVersion.IFC4X3_ADD2
        ), default, _groups);
    }
  }

}
