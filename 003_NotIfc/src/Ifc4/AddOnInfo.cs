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
        /// The classes whose entities hang onto others (AddOnTo is not empty): relationships,
        /// layer assignments, styled items, material and profile properties, texture maps. The same
        /// set as Ifc4x3Add2's, less the classes IFC4 does not have. Membership is by exact class
        /// id only, so subtypes are not covered by listing a supertype and each must be listed.
        /// The set is public and mutable, and HashSet is not safe for concurrent writes.
        /// </summary>
        public static readonly HashSet<IfcClassId> IsAddOn = new HashSet<IfcClassId>()
        {
            IfcClassId.IfcApprovalRelationship,
            IfcClassId.IfcDocumentInformationRelationship,
            IfcClassId.IfcExternalReferenceRelationship,
            IfcClassId.IfcIndexedColourMap,
            IfcClassId.IfcIndexedTextureMap,
            IfcClassId.IfcIndexedTriangleTextureMap,
            IfcClassId.IfcMaterialClassificationRelationship,
            IfcClassId.IfcMaterialDefinitionRepresentation,
            IfcClassId.IfcMaterialProperties,
            IfcClassId.IfcMaterialRelationship,
            IfcClassId.IfcOrganizationRelationship,
            IfcClassId.IfcPresentationLayerAssignment,
            IfcClassId.IfcPresentationLayerWithStyle,
            IfcClassId.IfcProfileProperties,
            IfcClassId.IfcPropertyDependencyRelationship,
            IfcClassId.IfcRelAggregates,
            IfcClassId.IfcRelAssignsToGroup,
            IfcClassId.IfcRelAssignsToGroupByFactor,
            IfcClassId.IfcRelAssociates,
            IfcClassId.IfcRelAssociatesApproval,
            IfcClassId.IfcRelAssociatesClassification,
            IfcClassId.IfcRelAssociatesConstraint,
            IfcClassId.IfcRelAssociatesDocument,
            IfcClassId.IfcRelAssociatesLibrary,
            IfcClassId.IfcRelAssociatesMaterial,
            IfcClassId.IfcRelDeclares,
            IfcClassId.IfcRelDefinesByObject,
            IfcClassId.IfcRelDefinesByProperties,
            IfcClassId.IfcRelDefinesByTemplate,
            IfcClassId.IfcRelDefinesByType,
            IfcClassId.IfcRelNests,
            IfcClassId.IfcRelProjectsElement,
            IfcClassId.IfcRelVoidsElement,
            IfcClassId.IfcResourceApprovalRelationship,
            IfcClassId.IfcResourceConstraintRelationship,
            IfcClassId.IfcShapeAspect,
            IfcClassId.IfcStyledItem,
            IfcClassId.IfcTextureMap,
        };
    }
}
