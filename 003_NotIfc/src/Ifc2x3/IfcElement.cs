using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	///<summary>
	///<para><b>Definition from IFC2x3 documentation: </b>A physical part of the construction works that typically provides a defined space, structural support, or a means of communication between adjacent Elements or spaces.</para>
	///<para><b>Usage Note</b> Typical element type examples are: beams, chutes, columns, curtain walls, doors, fastener, footings, mechanical fasteners, piles, pipe fitting, plates, ramps, railings, reinforcing elements (rebar, etc.), rods, roofs, slabs, stairs, walls and windows.</para>
	///<para>The IfcElement can be used as abstract supertype for non-defined element concepts, but most direct subtypes are defined for the purpose of assigning material and property definitions. They will provide the basis for future extensions to the model to support quantity / cost take-off, structural analysis and energy calculations.</para>
	///<para>The IfcElement is an extension to the IfcProduct by means of adding a spatial containment (Container). It further is the direct supertype for the IfcElementAssembly, IfcBuildingElement and the IfcFurnishingElement, it also is indirectly referenced by the IfcMaterialLayer.</para>
	///<para>IfcElement and its subtypes are used on the occurrence level and can be geometrically represented by a shape representation (IfcShapeRepresentation) including the definition of clearance and connection zone. See the IfcConnectionGeometry for more information. Other kinds of representation are possible as well.</para>
	///<para><b>HISTORY</b> New Entity in IFC Release 1.5</para>
	///<para><b>Positioning/Containment Rule:</b></para>
	///<para>The containment and referencing rule is established via the <a href="ifcobjectplacement.htm">IfcObjectPlacement</a>, see further description there. Differents to the positioning of non-spatial structural element that an element of the class IfcBuildingElement is contained in a spatial element of the class IfcSpatialStructureElement. In case the absolute position of the element is also determined by the absolute position of the container's placement. </para>
	///<para><b>Coordinate System Rule:</b></para>
	///<para>The geometric representation of the element, if given, is in an own coordinate system that is relative to the element's object placement coordinate system. The x-axis of the IfcLocalPlacement defines the direction of the elements local x-axis, the z-axis of the IfcLocalPlacement defines the direction of the element's local z-axis.</para>
	///<para>The <a href="ifcshaperepresentation.htm">IfcShapeRepresentation</a> of the IfcElement can have the local x-axis, local y-axis an a local z-x-plane coordinates as defined by the RefDirection and Axis attribute of the accociated <a href="ifcaxis2placement3d.htm">IfcAxis2Placement3D</a>. This allows for an additional orientation of the shape representation's own coordinate system relative to the IfcLocalPlacement coordinate system. Only if a servicing element has a <a href="ifcflowterminaltype.htm">IfcFlowTerminalType</a> terminal with the <a href="ifcdistributionflowelement.htm#IfcDistributionFlowElement.AttributeDefinedProperties.ConnectionsTo">IfcRelConnectsElements</a> relationship to a linear flow element it should be directed towards the positive y axis of the IfcLocalPlacement coordinate system.</para>
	///<para>If no Axis and RefDirection are explicitly given, then the z-are and the z-x-plane coordinates are by default identical to the global Z-axis and the X-Z-plane coordinates of World Coordinate System.</para>
	///<para>Only the representaion context for 'Model' and 'Body' of type Model and Body are used to represent an element, the Plan and Axis representations are not required (but are applicable if desired).</para>
	///<para>The geometric representation of an element does not include the geometric representation of associated elements, such as openings, if the geometry of the given element does not explicitly overlap with that of the associated element.</para>
	///<para><b>Predefined Property Set Rule:</b></para>
	///<para>For each predefined subtype, the corresponding property set shall be applied, no matter whether the element is exchanged or not. For each element type an Pset_&lt;subtype&gt;Common property set must be applied, for each element type including a ElementType attribute value an Pset_&lt;subtype&gt;&lt;ElementType&gt;Common property set must be applied (with the element type attribute value subsituting the &lt;ElementType&gt; part).</para>
	///</summary>
	public abstract class IfcElement : IfcProduct, IIfcStructuralActivityAssignmentSelect
    {
        public readonly Entry<IfcId> Tag;

        protected IfcElement(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            Tag = tag_8;
        }
        /// <summary>
        /// Yields the inherited references, then Tag only when it holds a non-null id; a Null entry
        /// or a null id adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var item in base.ReferencedIfcIds())
                yield return item;
            if(Tag.Data == DataEntry.Value)
            {
                IfcId value = Tag.Value;
                if(!value.IsNull)
                    yield return Tag.Value;
            }
        }
        
        /// <summary>Returns a set of all entities of the type IfcRelConnectsStructuralElement that reference this entity</summary>
        public IEnumerable<IfcRelConnectsStructuralElement> HasStructuralMember => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralElement).Select(x => (IfcRelConnectsStructuralElement)x).Where(x => x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId);
        /// <summary>Returns a set of all entities of the type IfcRelFillsElement that reference this entity</summary>
        public IEnumerable<IfcRelFillsElement> FillsVoids => Database.GetAllEntitiesOfType(IfcClassId.IfcRelFillsElement).Select(x => (IfcRelFillsElement)x).Where(x => x.RelatedBuildingElement.Data == DataEntry.Value && x.RelatedBuildingElement.Value == IfcId);
        /// <summary>Returns a set of all entities of the type IfcRelConnectsElements that reference this entity</summary>
        public IEnumerable<IfcRelConnectsElements> ConnectedTo => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsElements).Select(x => (IfcRelConnectsElements)x).Where(x => x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId);
        /// <summary>Returns a set of all entities of the type IfcRelCoversBldgElements that reference this entity</summary>
        public IEnumerable<IfcRelCoversBldgElements> HasCoverings => Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversBldgElements).Select(x => (IfcRelCoversBldgElements)x).Where(x => x.RelatingBuildingElement.Data == DataEntry.Value && x.RelatingBuildingElement.Value == IfcId);
        /// <summary>Returns a set of all entities of the type IfcRelProjectsElement that reference this entity</summary>
        public IEnumerable<IfcRelProjectsElement> HasProjections => Database.GetAllEntitiesOfType(IfcClassId.IfcRelProjectsElement).Select(x => (IfcRelProjectsElement)x).Where(x => x.RelatingElement.Data == DataEntry.Value && x.RelatingElement.Value == IfcId);
        /// <summary>Returns a set of all entities of the type IfcRelReferencedInSpatialStructure that reference this entity</summary>
        public IEnumerable<IfcRelReferencedInSpatialStructure> ReferencedInStructures => Database.GetAllEntitiesOfType(IfcClassId.IfcRelReferencedInSpatialStructure).Select(x => (IfcRelReferencedInSpatialStructure)x).Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId));
        /// <summary>Returns a set of all entities of the type IfcRelConnectsPortToElement that reference this entity</summary>
        public IEnumerable<IfcRelConnectsPortToElement> HasPorts => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPortToElement).Select(x => (IfcRelConnectsPortToElement)x).Where(x => x.RelatedElement.Data == DataEntry.Value && x.RelatedElement.Value == IfcId);
        /// <summary>Returns a set of all entities of the type IfcRelVoidsElement that reference this entity</summary>
        public IEnumerable<IfcRelVoidsElement> HasOpenings => Database.GetAllEntitiesOfType(IfcClassId.IfcRelVoidsElement).Select(x => (IfcRelVoidsElement)x).Where(x => x.RelatingBuildingElement.Data == DataEntry.Value && x.RelatingBuildingElement.Value == IfcId);
        /// <summary>Returns a set of all entities of the type IfcRelConnectsWithRealizingElements that reference this entity</summary>
        public IEnumerable<IfcRelConnectsWithRealizingElements> IsConnectionRealization => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsWithRealizingElements).Select(x => (IfcRelConnectsWithRealizingElements)x).Where(x => x.RealizingElements.Data == DataEntry.Value && x.RealizingElements.Value != null && x.RealizingElements.Value.Contains(IfcId));
        /// <summary>Returns a set of all entities of the type IfcRelSpaceBoundary that reference this entity</summary>
        public IEnumerable<IfcRelSpaceBoundary> ProvidesBoundaries => Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary).Select(x => (IfcRelSpaceBoundary)x).Where(x => x.RelatedBuildingElement.Data == DataEntry.Value && x.RelatedBuildingElement.Value == IfcId);
        /// <summary>Returns a set of all entities of the type IfcRelConnectsElements that reference this entity</summary>
        public IEnumerable<IfcRelConnectsElements> ConnectedFrom => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsElements).Select(x => (IfcRelConnectsElements)x).Where(x => x.RelatedElement.Data == DataEntry.Value && x.RelatedElement.Value == IfcId);
        /// <summary>Returns a set of all entities of the type IfcRelContainedInSpatialStructure that reference this entity</summary>
        public IEnumerable<IfcRelContainedInSpatialStructure> ContainedInStructure => Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x).Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId));
	}
}
