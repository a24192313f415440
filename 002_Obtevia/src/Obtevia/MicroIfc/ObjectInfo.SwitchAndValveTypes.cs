/*
 * Declares, inside the partial ObjectInfo class, four nested static holders that each expose one
 * DeclarationTable.ObjectDefInfo named Info, built once from read-only static data before that
 * field is first read. Three of them build a six-entry list of entity property paths and a longer
 * list of property groups, each group joining a PsetInfo path collection to an
 * ObjectInfo.ObjectDefConstraints member. They then pass that group list, a set of descendant
 * ObjectId values and two IfcVersionTag values to the ObjectDefInfo constructor. The fourth,
 * IfcFlowFittingTypeInfo, passes no groups and a set of six descendants, one of which is also the
 * single descendant of IfcCableCarrierFittingTypeInfo. Within each holder the fields must keep
 * their present order, because C# runs static field initializers top to bottom and a field read
 * before its own initializer has run is still null.
 */
using System.Collections.Generic;

namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{   private static class IfcSwitchingDeviceTypeInfo
        {
            /// <summary>
            /// Six entity property paths whose first five entries are the same in every holder here
            /// that has groups; only the sixth differs between them. The array length 6 is written
            /// into the expression, and C# rejects an initializer whose count differs from it, so
            /// adding or removing a path means changing both. The array is created inline and only
            /// the ReadOnlyCollection wrapper keeps a reference to it, so these paths can be
            /// changed only in this initializer.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(
                new FullPropertyPathId[6]
                {
                    new FullPropertyPathId((EntityPropertyPathEnum)79),
                    new FullPropertyPathId((EntityPropertyPathEnum)33),
                    new FullPropertyPathId((EntityPropertyPathEnum)9),
                    new FullPropertyPathId((EntityPropertyPathEnum)230),
                    new FullPropertyPathId((EntityPropertyPathEnum)39),
                    new FullPropertyPathId((EntityPropertyPathEnum)175)
                }
            );
            /// <summary>
            /// Forty-six property groups: the first wraps _entityPaths with a null constraint, and
            /// each later one pairs a PsetInfo path collection with one
            /// ObjectInfo.ObjectDefConstraints member. After the first entry the groups follow the
            /// alphabetical order of the PsetInfo names. Several constraints are shared by many
            /// groups, such as X6e8050bf across the maintenance, environmental, tolerance and
            /// uncertainty groups, while each SwitchingDeviceType group except the common one has
            /// its own. This initializer reads _entityPaths, so it must stay below that field, or
            /// the first group would receive null. The declared length 46 must match the entry
            /// count exactly.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(
                new DeclarationTable.PropertyGroup[46]
                {
                    new DeclarationTable.PropertyGroup(_entityPaths, null),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeContactor, ObjectInfo.ObjectDefConstraints.X4463c495),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeDimmerSwitch, ObjectInfo.ObjectDefConstraints.Xdbe74d5b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeEmergencyStop, ObjectInfo.ObjectDefConstraints.Xd35c5563),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeKeypad, ObjectInfo.ObjectDefConstraints.X7052cc46),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeMomentarySwitch, ObjectInfo.ObjectDefConstraints.X40150c8e),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeRelay, ObjectInfo.ObjectDefConstraints.Xb03720eb),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeSelectorSwitch, ObjectInfo.ObjectDefConstraints.Xa05e64b2),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeStarter, ObjectInfo.ObjectDefConstraints.X68032c38),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeSwitchDisconnector, ObjectInfo.ObjectDefConstraints.Xedb8e347),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsSwitchingDeviceTypeToggleSwitch, ObjectInfo.ObjectDefConstraints.X714ea94e),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
                }
            );
            /// <summary>
            /// Holds the single ObjectId handed to ObjectDefInfo as this type's descendant set.
            /// Collection-initializer entries go through HashSet.Add, so an entry equal to one
            /// already present is dropped without error instead of being stored twice.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
            {
                new ObjectId((IfcObjectDefinitionEnum)206)
            };
            /// <summary>
            /// Built last, from _descendants, a tag made of three IfcVersion values, a default
            /// IfcVersionTag and _groups. Both referenced fields are declared above it, and that
            /// order is what keeps them non-null here. The second tag is default for this holder
            /// and for the valve and cable carrier holders, while the flow fitting holder passes
            /// the same three-value tag twice. As a public field of a private nested class, Info
            /// can be reached only from code inside ObjectInfo, including its other partial
            /// declarations.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Same layout as the switching device holder: entity paths, then groups, then descendants,
        /// then Info. Each initializer reads only fields that are already set.
        /// </summary>
        private static class IfcValveTypeInfo
        {
            /// <summary>
            /// Matches the switching device list in its first five entries and differs only in the
            /// sixth. A change meant for every holder therefore has to be repeated in each of these
            /// arrays.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(
                new FullPropertyPathId[6]
                {
                    new FullPropertyPathId((EntityPropertyPathEnum)79),
                    new FullPropertyPathId((EntityPropertyPathEnum)33),
                    new FullPropertyPathId((EntityPropertyPathEnum)9),
                    new FullPropertyPathId((EntityPropertyPathEnum)230),
                    new FullPropertyPathId((EntityPropertyPathEnum)39),
                    new FullPropertyPathId((EntityPropertyPathEnum)182)
                }
            );
            /// <summary>
            /// Forty-five groups: the shared entries through PathsServiceLife, then Tolerance and
            /// Uncertainty, the ValveType groups, and Warranty last, which keeps the alphabetical
            /// order by PsetInfo name. This list has ten ValveType groups where the switching list
            /// has eleven SwitchingDeviceType groups, which gives 45 here against 46 there.
            /// PathsValveTypeCommon reuses the X4eebe940 constraint that
            /// PathsSwitchingDeviceTypeCommon uses, while every other ValveType group has a
            /// constraint used nowhere else in this list. Adding a group means updating the 45 as
            /// well.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(
                new DeclarationTable.PropertyGroup[45]
                {
                    new DeclarationTable.PropertyGroup(_entityPaths, null),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypeAirRelease, ObjectInfo.ObjectDefConstraints.Xf19b532f),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypeCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypeDrawOffCock, ObjectInfo.ObjectDefConstraints.X202136ce),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypeFaucet, ObjectInfo.ObjectDefConstraints.X867b71c6),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypeFlushing, ObjectInfo.ObjectDefConstraints.Xcba129ea),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypeGasTap, ObjectInfo.ObjectDefConstraints.X5fd370ee),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypeIsolating, ObjectInfo.ObjectDefConstraints.X6b196c50),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypeMixing, ObjectInfo.ObjectDefConstraints.X9776f9b1),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypePressureReducing, ObjectInfo.ObjectDefConstraints.Xe14a5832),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsValveTypePressureRelief, ObjectInfo.ObjectDefConstraints.X765762c1),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
                }
            );
            /// <summary>
            /// The one descendant ObjectId for this holder; no other set in this file contains it.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
            {
                new ObjectId((IfcObjectDefinitionEnum)221)
            };
            /// <summary>
            /// Uses the same pair of version tags as the switching holder and reads _groups and
            /// _descendants only after both are initialized.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Unlike the other three holders, this one declares only a descendant set and Info; it
        /// builds no entity paths and no property groups.
        /// </summary>
        private static class IfcFlowFittingTypeInfo
        {
            /// <summary>
            /// Six descendant ObjectId values. The value 21 is also the only descendant of
            /// IfcCableCarrierFittingTypeInfo, so the two sets overlap. They are separate HashSet
            /// instances, though, so adding or removing an entry here leaves the cable carrier
            /// holder's set unchanged.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
            {
                new ObjectId((IfcObjectDefinitionEnum)97),
                new ObjectId((IfcObjectDefinitionEnum)21),
                new ObjectId((IfcObjectDefinitionEnum)248),
                new ObjectId((IfcObjectDefinitionEnum)62),
                new ObjectId((IfcObjectDefinitionEnum)121),
                new ObjectId((IfcObjectDefinitionEnum)140)
            };
            /// <summary>
            /// Passes null rather than a group list, so this Info carries no property groups at
            /// all. It also passes the same three-value IfcVersionTag in both version positions,
            /// where the other holders pass default for the second.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), null);
        }

        /// <summary>
        /// Same four-field layout as the switching and valve holders, with its own sixth entity
        /// path and its own group list.
        /// </summary>
        private static class IfcCableCarrierFittingTypeInfo
        {
            /// <summary>
            /// First five paths as in the other holders; only the sixth is particular to this type.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(
                new FullPropertyPathId[6]
                {
                    new FullPropertyPathId((EntityPropertyPathEnum)79),
                    new FullPropertyPathId((EntityPropertyPathEnum)33),
                    new FullPropertyPathId((EntityPropertyPathEnum)9),
                    new FullPropertyPathId((EntityPropertyPathEnum)230),
                    new FullPropertyPathId((EntityPropertyPathEnum)39),
                    new FullPropertyPathId((EntityPropertyPathEnum)105)
                }
            );
            /// <summary>
            /// Thirty-eight groups, fewer than the other two lists. It adds
            /// PathsCableCarrierFittingTypeCommon, which sorts ahead of PathsCondition, plus the
            /// three Fitting groups and the two FlowFitting groups. It has no PathsElementSize, no
            /// FlowController groups and no device-type groups beyond its own common one. That
            /// common group uses Xb49a920b, shared with PathsCondition and PathsServiceLife, while
            /// the other holders' common groups use X4eebe940. As above, this field must follow
            /// _entityPaths, and its declared length must equal the entry count.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(
                new DeclarationTable.PropertyGroup[38]
                {
                    new DeclarationTable.PropertyGroup(_entityPaths, null),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsCableCarrierFittingTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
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
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingBend, ObjectInfo.ObjectDefConstraints.X3ba78bd4),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingJunction, ObjectInfo.ObjectDefConstraints.Xfa4f63ef),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingTransition, ObjectInfo.ObjectDefConstraints.Xaac5bff5),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingDuctFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingPipeFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
                }
            );
            /// <summary>
            /// The single descendant here, 21, is also one of the six listed in
            /// IfcFlowFittingTypeInfo.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
            {
                new ObjectId((IfcObjectDefinitionEnum)21)
            };
            /// <summary>
            /// Initialized last from the fields above, with the same three-value first tag as the
            /// switching and valve holders and a default second tag.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
        }
}
