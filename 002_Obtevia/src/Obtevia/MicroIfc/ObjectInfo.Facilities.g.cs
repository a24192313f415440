// Obtevia.MicroIfc/ObjectInfo.g.cs
// This file is generated.  Do not modify it!

using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc {
    // Information about each IfcObjectDefinition type
    public static partial class ObjectInfo
    {
        #region IfcBridge ///////////////////////////////////////////////////////////////////////////
        private static class IfcBridgeInfo
        {
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { 
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfConstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfDemolition),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfReconstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.Decomposes),
                new FullPropertyPathId(EntityPropertyPathEnum.HasAssignments),
                new FullPropertyPathId(EntityPropertyPathEnum.BridgePredefinedType),
            });
            private static readonly ReadOnlyCollection<PropertyGroup> _groups =
                new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[] {
                    new PropertyGroup(_entityPaths, null),
                    new PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsBridgeCommon, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPropertyAgreement, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),
                });

            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
                new ObjectId(IfcObjectDefinitionEnum.IfcBridge),
            };

            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
        }
        #endregion
        #region IfcBuilding /////////////////////////////////////////////////////////////////////////
        private static class IfcBuildingInfo
        {
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { 
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfConstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfDemolition),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfReconstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.Decomposes),
                new FullPropertyPathId(EntityPropertyPathEnum.HasAssignments),
                new FullPropertyPathId(EntityPropertyPathEnum.Elevation),
                new FullPropertyPathId(EntityPropertyPathEnum.ElevationOfRefHeight),
                new FullPropertyPathId(EntityPropertyPathEnum.HasAddress),
            });
            private static readonly ReadOnlyCollection<PropertyGroup> _groups =
                new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[] {
                    new PropertyGroup(_entityPaths, null),
                    new PropertyGroup(PsetInfo.PathsAddress, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsBuildingCommon, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsBuildingUse, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsBuildingUseAdjacent, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsBuildingWaterStorage, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsOutsideDesignCriteria, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPropertyAgreement, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),
                });

            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
                new ObjectId(IfcObjectDefinitionEnum.IfcBuilding),
            };

            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
        }
        #endregion
        #region IfcMarineFacility ///////////////////////////////////////////////////////////////////
        private static class IfcMarineFacilityInfo
        {
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { 
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfConstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfDemolition),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfReconstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.Decomposes),
                new FullPropertyPathId(EntityPropertyPathEnum.HasAssignments),
                new FullPropertyPathId(EntityPropertyPathEnum.MarineFacilityPredefinedType),
            });
            private static readonly ReadOnlyCollection<PropertyGroup> _groups =
                new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[] {
                    new PropertyGroup(_entityPaths, null),
                    new PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsBreakwaterCommon, ObjectDefConstraints.X5134bdac),
                    new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsJettyCommon, ObjectDefConstraints.X9fa33c9d),
                    new PropertyGroup(PsetInfo.PathsJettyDesignCriteria, ObjectDefConstraints.X9fa33c9d),
                    new PropertyGroup(PsetInfo.PathsMarineFacilityTransportation, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPropertyAgreement, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsQuayCommon, ObjectDefConstraints.Xb878b313),
                    new PropertyGroup(PsetInfo.PathsQuayDesignCriteria, ObjectDefConstraints.Xb878b313),
                    new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsRevetmentCommon, ObjectDefConstraints.X6825186e),
                    new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsShipLockCommon, ObjectDefConstraints.Xc47f52ee),
                    new PropertyGroup(PsetInfo.PathsShiplockComplex, ObjectDefConstraints.Xc47f52ee),
                    new PropertyGroup(PsetInfo.PathsShiplockDesignCriteria, ObjectDefConstraints.Xc47f52ee),
                    new PropertyGroup(PsetInfo.PathsShipyardCommon, ObjectDefConstraints.X1dca19d3),
                    new PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),
                });

            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
                new ObjectId(IfcObjectDefinitionEnum.IfcMarineFacility),
            };

            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
        }
        #endregion
        #region IfcRailway //////////////////////////////////////////////////////////////////////////
        private static class IfcRailwayInfo
        {
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { 
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfConstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfDemolition),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfReconstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.Decomposes),
                new FullPropertyPathId(EntityPropertyPathEnum.HasAssignments),
                new FullPropertyPathId(EntityPropertyPathEnum.RailwayPredefinedType),
            });
            private static readonly ReadOnlyCollection<PropertyGroup> _groups =
                new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[] {
                    new PropertyGroup(_entityPaths, null),
                    new PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPropertyAgreement, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),
                });

            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
                new ObjectId(IfcObjectDefinitionEnum.IfcRailway),
            };

            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
        }
        #endregion
        #region IfcRoad /////////////////////////////////////////////////////////////////////////////
        private static class IfcRoadInfo
        {
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { 
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfConstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfDemolition),
                new FullPropertyPathId(EntityPropertyPathEnum.DateOfReconstruction),
                new FullPropertyPathId(EntityPropertyPathEnum.Decomposes),
                new FullPropertyPathId(EntityPropertyPathEnum.HasAssignments),
                new FullPropertyPathId(EntityPropertyPathEnum.RoadPredefinedType),
            });
            private static readonly ReadOnlyCollection<PropertyGroup> _groups =
                new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[] {
                    new PropertyGroup(_entityPaths, null),
                    new PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPropertyAgreement, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsRoadDesignCriteriaCommon, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X9e5658a1),
                    new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),
                });

            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
                new ObjectId(IfcObjectDefinitionEnum.IfcRoad),
            };

            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
        }
        #endregion
        #region IfcFacilityPart /////////////////////////////////////////////////////////////////////
        private static class IfcFacilityPartInfo
        {
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
                new ObjectId(IfcObjectDefinitionEnum.IfcFacilityPart),
                new ObjectId(IfcObjectDefinitionEnum.IfcBridgePart),
                new ObjectId(IfcObjectDefinitionEnum.IfcFacilityPartCommon),
                new ObjectId(IfcObjectDefinitionEnum.IfcMarinePart),
                new ObjectId(IfcObjectDefinitionEnum.IfcRailwayPart),
                new ObjectId(IfcObjectDefinitionEnum.IfcRoadPart),
            };

            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4x3), new IfcVersionTag(IfcVersion.Ifc4x3), null);
        }
        #endregion
    }
}
