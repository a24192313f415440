using System.Collections.Generic;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Static lookup of the IFC classes treated as optional add-on data, so conversion can handle
    /// them apart from the core model. It holds only set membership; callers test a class id with
    /// Contains.
    /// </summary>
    public static class AddOnInfo
    {
        /// <summary>
        /// Membership is by exact class id only, so subtypes are not covered by listing a supertype
        /// and each must be listed. The set is public and mutable, and HashSet is not safe for
        /// concurrent writes.
        /// </summary>
        public static readonly HashSet<IfcClassId> IsAddOn = new HashSet<IfcClassId>()
        {
            //IfcTask
            IfcClassId.IfcTask,
            IfcClassId.IfcTaskTimeRecurring,
            IfcClassId.IfcTaskType,
            //IfcProcess
            IfcClassId.IfcProcess,
            IfcClassId.IfcProject,
            IfcClassId.IfcProjectLibrary,
            IfcClassId.IfcEvent,
            IfcClassId.IfcProcedure,
            IfcClassId.IfcEventType,
            IfcClassId.IfcTypeObject,
            IfcClassId.IfcTypeProduct,
            IfcClassId.IfcControl,
            IfcClassId.IfcObjectDefinition,
            IfcClassId.IfcProcedureType,
            IfcClassId.IfcTypeProcess,
            IfcClassId.IfcProjectOrderRecord,

            IfcClassId.IfcRelAdheresToElement,
            IfcClassId.IfcRelAggregates,
            IfcClassId.IfcRelAssignsToActor,
            IfcClassId.IfcRelAssignsToControl,
            IfcClassId.IfcRelAssignsToGroup,
            IfcClassId.IfcRelAssignsToGroupByFactor,
            IfcClassId.IfcRelAssociates,
            IfcClassId.IfcRelAssociatesAppliedValue,
            IfcClassId.IfcRelAssociatesApproval,
            IfcClassId.IfcRelAssociatesProfileProperties,
            IfcClassId.IfcRelOverridesProperties,
            IfcClassId.IfcRelOverridesTypeProperties,
            IfcClassId.IfcRelServicesBuildings,
            IfcClassId.IfcRelSpaceBoundary1stLevel,
            IfcClassId.IfcRelSpaceBoundary2ndLevel,
            IfcClassId.IfcDateAndTime,
            IfcClassId.IfcBuildingElementComponent,
            IfcClassId.IfcObject,
            IfcClassId.IfcGroup,
            IfcClassId.IfcProjectOrder,
            IfcClassId.IfcBuildingSystem,
            IfcClassId.IfcBuildingElementPart,
        };
    }
}
