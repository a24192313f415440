/*
 * Declares, for three IFC appliance type entities, static lookup records that pair each entity
 * with the IFC releases it is tagged for, a set holding one related object id, and an ordered list
 * of property groups. Each nested class fills its fields in declaration order. The entity's own
 * attribute paths come first, then property-set path lists taken from PsetInfo, each tied to an
 * ObjectDefConstraints value. Finally everything is packed into a single
 * DeclarationTable.ObjectDefInfo exposed as Info. The nested classes are private, so Info is read
 * only by code inside the partial ObjectInfo class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Holds the declaration record for IfcAudioVisualApplianceType. Like its two siblings it
        /// has no methods and no static constructor. Its four static readonly fields are filled by
        /// their initializers, which C# runs in textual order no later than the first read of Info,
        /// so the record is built once and then shared by every reader. The field order matters
        /// because each later initializer reads fields declared above it; a field read before its
        /// own initializer has run would still hold null.
        /// </summary>
        private static class IfcAudioVisualApplianceTypeInfo
        {
            /// <summary>
            /// Attribute paths read directly from the entity, wrapped in a ReadOnlyCollection over
            /// an array that nothing else references, so the list cannot be changed after creation.
            /// The first five ids here are identical to the first five in the two sibling classes
            /// below, and only the sixth entry differs between the three classes.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId>
                _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.Xc30f36e1f742b70a),
                    new FullPropertyPathId(EntityPropertyPathEnum.X23d832b84dacac77),
                    new FullPropertyPathId(EntityPropertyPathEnum.X2e25a2de48a03602),
                    new FullPropertyPathId(EntityPropertyPathEnum.X302eb4e629a119b8),
                    new FullPropertyPathId(EntityPropertyPathEnum.X9f70fdce40c9fca7),
                    new FullPropertyPathId(EntityPropertyPathEnum.X82eeacdb741b1ee8)
                });
            /// <summary>
            /// Ordered property groups for this entity. The first pairs _entityPaths with a null
            /// constraint and must stay declared after _entityPaths: if the two fields were
            /// swapped, this initializer would run first and pass null in place of the path list.
            /// Every later group pairs a shared path list from PsetInfo with an
            /// ObjectDefConstraints value; the audio-visual specific sets come first, then the
            /// general sets, each run in name order. Constraint values recur, for example Common,
            /// Condition, ServiceLife and both EnvironmentalImpact sets all use Xb49a920b, so
            /// changing that value affects every group naming it, here and in the sibling classes.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup>
                _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(
                    new DeclarationTable.PropertyGroup[]
                    {
                        new DeclarationTable.PropertyGroup(_entityPaths, null),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeAmplifier,
                            ObjectDefConstraints.X62e80d35),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeCamera,
                            ObjectDefConstraints.Xfb38dc79),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeCommon,
                            ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeDisplay,
                            ObjectDefConstraints.X20293b0e),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypePlayer,
                            ObjectDefConstraints.X6358c2dc),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeProjector,
                            ObjectDefConstraints.Xa2e2e19a),
                        new DeclarationTable.PropertyGroup(
                            PsetInfo.PathsAudioVisualApplianceTypeRailwayCommunicationTerminal,
                            ObjectDefConstraints.X1cd9be74),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeReceiver,
                            ObjectDefConstraints.Xc8d2152b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeRecordingEquipment,
                            ObjectDefConstraints.X0ebea60a),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeSpeaker,
                            ObjectDefConstraints.X62940f7a),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeTuner,
                            ObjectDefConstraints.X77f53151),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon,
                            ObjectDefConstraints.X4eebe940),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators,
                            ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues,
                            ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation,
                            ObjectDefConstraints.X4eebe940),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
                    }
                );
            /// <summary>
            /// Set holding a single ObjectId for IfcAudioVisualAppliance, passed to Info as its
            /// first argument. It is declared before Info so that it is already filled when Info's
            /// initializer runs; declared after, Info would be constructed with null here.
            /// </summary>
            private static readonly HashSet<ObjectId>
                _descendants = new HashSet<ObjectId>()
                {
                    new ObjectId(IfcObjectDefinitionEnum.IfcAudioVisualAppliance)
                };
            /// <summary>
            /// The finished record: the set above, a version tag listing IFC2X3_TC1 and IFC4, a
            /// second tag left at its default value, and the group list. Because every field it
            /// reads is declared earlier in the class, this field must remain the last one; moving
            /// it up would hand the constructor null for whichever field then follows it. The same
            /// version pair is used for the communications appliance type below, while the electric
            /// appliance type also lists IFC2X.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4),
                default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Declaration record for IfcCommunicationsApplianceType, built the same way as the
        /// audio-visual record above: entity paths, then groups, then the descendant set, then
        /// Info, in that order for the same initialization reason. It differs in the sixth entity
        /// path, in its type-specific property sets, and in three extra general sets.
        /// </summary>
        private static class IfcCommunicationsApplianceTypeInfo
        {
            /// <summary>
            /// Entity attribute paths; the first five match the other two classes and the sixth,
            /// X294135e141b7707d, is the only one unique to this class. As in the others, the array
            /// is reachable only through the read-only wrapper.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId>
                _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.Xc30f36e1f742b70a),
                    new FullPropertyPathId(EntityPropertyPathEnum.X23d832b84dacac77),
                    new FullPropertyPathId(EntityPropertyPathEnum.X2e25a2de48a03602),
                    new FullPropertyPathId(EntityPropertyPathEnum.X302eb4e629a119b8),
                    new FullPropertyPathId(EntityPropertyPathEnum.X9f70fdce40c9fca7),
                    new FullPropertyPathId(EntityPropertyPathEnum.X294135e141b7707d)
                });
            /// <summary>
            /// Property groups for the communications appliance type, starting with the entity-path
            /// group and its null constraint, which relies on _entityPaths being initialized first.
            /// After the CommunicationsApplianceType sets, the general list repeats the
            /// audio-visual one, with the same constraint values, plus three additions placed by
            /// name: DataTransmissionUnit, RailwayBalise and TransportEquipmentOTN.
            /// DataTransmissionUnit reuses the Modem set's constraint Xdde2de70, and
            /// TransportEquipmentOTN reuses the TransportEquipment set's X122ddc06, so each pair
            /// changes together if that constraint value is edited.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup>
                _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(
                    new DeclarationTable.PropertyGroup[]
                    {
                        new DeclarationTable.PropertyGroup(_entityPaths, null),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeAntenna,
                            ObjectDefConstraints.X268c9718),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeAutomaton,
                            ObjectDefConstraints.Xdf13d494),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeCommon,
                            ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeComputer,
                            ObjectDefConstraints.Xd4361be7),
                        new DeclarationTable.PropertyGroup(
                            PsetInfo.PathsCommunicationsApplianceTypeIntelligentPeripheral,
                            ObjectDefConstraints.X4f9bcb00),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeIpNetworkEquipment,
                            ObjectDefConstraints.X2910639f),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeModem,
                            ObjectDefConstraints.Xdde2de70),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeOpticalLineTerminal,
                            ObjectDefConstraints.Xc488e501),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeOpticalNetworkUnit,
                            ObjectDefConstraints.Xc3593db0),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeTelecommand,
                            ObjectDefConstraints.X3f812c2a),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeTelephonyExchange,
                            ObjectDefConstraints.X71a8a16b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCommunicationsApplianceTypeTransportEquipment,
                            ObjectDefConstraints.X122ddc06),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDataTransmissionUnit,
                            ObjectDefConstraints.Xdde2de70),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon,
                            ObjectDefConstraints.X4eebe940),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators,
                            ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues,
                            ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation,
                            ObjectDefConstraints.X4eebe940),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsRailwayBalise, ObjectDefConstraints.X8ccdbdbe),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsTransportEquipmentOTN,
                            ObjectDefConstraints.X122ddc06),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
                    }
                );
            /// <summary>
            /// Single-element set for IfcCommunicationsAppliance, declared ahead of Info so it is
            /// filled before being passed in.
            /// </summary>
            private static readonly HashSet<ObjectId>
                _descendants = new HashSet<ObjectId>()
                {
                    new ObjectId(IfcObjectDefinitionEnum.IfcCommunicationsAppliance)
                };
            /// <summary>
            /// Record for the communications appliance type, with the same IFC2X3_TC1 and IFC4
            /// version pair and default second tag as the audio-visual record; it must stay the
            /// last field so that the set, the groups and through them the entity paths are all set
            /// when this initializer reads them.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4),
                default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Declaration record for IfcElectricApplianceType, laid out like the two above. It has
        /// fewer type-specific sets, and they are interleaved by name with the general ones rather
        /// than placed ahead of them. It is the only record here whose version tag also includes
        /// IFC2X.
        /// </summary>
        private static class IfcElectricApplianceTypeInfo
        {
            /// <summary>
            /// Entity attribute paths sharing the first five ids with the sibling classes; the
            /// sixth, X07ba65f740da0d2c, is the only one that differs. It must stay declared before
            /// _groups, whose first group reads it.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId>
                _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.Xc30f36e1f742b70a),
                    new FullPropertyPathId(EntityPropertyPathEnum.X23d832b84dacac77),
                    new FullPropertyPathId(EntityPropertyPathEnum.X2e25a2de48a03602),
                    new FullPropertyPathId(EntityPropertyPathEnum.X302eb4e629a119b8),
                    new FullPropertyPathId(EntityPropertyPathEnum.X9f70fdce40c9fca7),
                    new FullPropertyPathId(EntityPropertyPathEnum.X07ba65f740da0d2c)
                });
            /// <summary>
            /// Property groups for the electric appliance type: first the entity-path group with a
            /// null constraint, then a single run in name order when names are compared ignoring
            /// case, which places ElectricalDeviceCommon ahead of the three ElectricApplianceType
            /// sets and those ahead of ElementKinematics. TicketVendingMachine sits between
            /// ServiceLife and Tolerance. Apart from those four sets, the general sets and their
            /// constraint values match the audio-visual list, so ElectricApplianceTypeCommon again
            /// shares Xb49a920b with Condition, ServiceLife and the EnvironmentalImpact sets.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup>
                _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(
                    new DeclarationTable.PropertyGroup[]
                    {
                        new DeclarationTable.PropertyGroup(_entityPaths, null),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon,
                            ObjectDefConstraints.X4eebe940),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricApplianceTypeCommon,
                            ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricApplianceTypeDishwasher,
                            ObjectDefConstraints.Xafa208c4),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricApplianceTypeElectricCooker,
                            ObjectDefConstraints.Xbb42e31d),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators,
                            ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues,
                            ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance,
                            ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation,
                            ObjectDefConstraints.X4eebe940),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements,
                            ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsTicketVendingMachine,
                            ObjectDefConstraints.X9988a274),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
                    }
                );
            /// <summary>
            /// Single-element set for IfcElectricAppliance, filled before Info reads it, for the
            /// same ordering reason as in the two classes above.
            /// </summary>
            private static readonly HashSet<ObjectId>
                _descendants = new HashSet<ObjectId>()
                {
                    new ObjectId(IfcObjectDefinitionEnum.IfcElectricAppliance)
                };
            /// <summary>
            /// Final record for the electric appliance type. Its first tag lists IFC2X, IFC2X3_TC1
            /// and IFC4, one release more than the other two records, so this entity is the only
            /// one here tagged for IFC2X. The second tag is again the default value. The field
            /// stays last so that every field it reads is already set.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X, IfcVersion.IFC2X3_TC1, IfcVersion.IFC4),
                default(IfcVersionTag), _groups);
        }
    }
}
