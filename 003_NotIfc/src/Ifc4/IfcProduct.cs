using System.Linq;
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
    /// 
    /// Description from IFC4: 
    /// 
    /// The IfcProduct defines the most abstract type of elements, spatial 
    /// structure and services distribution ports that are designed, being 
    /// constructed, manufactured, or installed, or that are being decommissioned 
    /// or demolished. In its subclasses it comprises all things that can be 
    /// physically decomposed or are aggregated in some way.  Use Definitions the following subtypes of products can be distinguished:
    /// 
    ///  a. spatial structural elements, defined using the subtype of 
    ///  IfcSpatialElement, which are 
    /// 
    ///  1. IfcSpace - the project subdivisions into [Spaces](ifcspace.htm) of any size 
    ///  or arrangement, optionally bounded in 3D by real world boundaries 
    ///  (usually walls, floors and ceilings). [IfcSpace](ifcspace.htm) is used to carry 
    ///  the [space boundaries](ifcspaceboundary.htm) that are defining the 
    ///  3D space.
    /// 
    ///  2. IfcFacility - an entity that represents a whole facility as being 
    ///  constructed. It is always an aggregation of IfcFacilityPart elements. 
    ///  This is typically referred to as "the facility", "the structure" 
    ///  within a project. It is related to [the site (IfcSite)](ifcsite.htm) that 
    ///  represents the whole site the project takes place.
    /// 
    ///  3. IfcFacilityPart - an entity that represents a part of the facility 
    ///  as being constructed. It can represent sections of the facility (such 
    ///  as a level) or constructed spatial zones (such as typically used in 
    ///  mining). These spatial structural elements form a hierarchy that 
    ///  involves a top level IfcFacility that then includes a hierarchy of 
    ///  IfcFacilityParts that may be decomposed down to individual IfcElements. 
    ///  All of these spatial structural elements provide a placement definition 
    ///  within the project, so that any element that is contained within that 
    ///  spatial element can refer to a placement that is relative to that 
    ///  spatial structure. This way the location of elements can be easily 
    ///  changed by change of the spatial structure, thus facilitating flexible 
    ///  space planning.
    ///  
    ///  b. physical elements, defined using the subytes of IfcElement, are 
    ///  provided to hold the physical information throughout the complete life 
    ///  of a facility. Each [IfcProduct](ifcproduct.htm).[ObjectPlacement](ifcproduct.htm#ObjectPlacement) 
    ///  placement in a facility can be provided by either absolute placement by coordinates or by a relative 
    ///  placement. These placements are usually refer to the placement of the 
    ///  containing spatial structure element, i.e. a building story or space, 
    ///  thus facilitating flexible space planning.
    /// 
    ///  1. IfcElementAssembly - an [element](ifcelement.htm) that is 
    ///  composed from other elements
    /// 
    ///  2. IfcFurnishingElement - an [element](ifcelement.htm) that can be 
    ///  interacted with (e.g. sit on a chair, put something on a table)
    /// 
    ///  3. IfcTransportElement - an [element](ifcelement.htm) that can change 
    ///  location over time
    /// 
    ///  4. IfcVirtualElement - an [element](ifcelement.htm) that holds geometry 
    ///  and location information but no other physical properties - as 
    ///  currently used for the extra geometry required in the MEP blockage 
    ///  detection. This element will not be part of the constructed facility 
    ///  (and thus not contribute to any cost calculation).
    /// 
    ///  5. IfcBuildingElement - an element that is used to physically 
    ///  construct any part of a building or other structure
    ///  
    ///  6. IfcBuildingElementProxy - an element that is used as a place 
    ///  holder to satisfy a referencing relationship or when a more specific 
    ///  IfcBuildingElement item has not been identified as yet
    ///  
    ///  7. IfcBuildingElementPart - an element that is used for further 
    ///  decomposition of an [IfcBuildingElement](ifcbuildingelement.htm) or 
    ///  [IfcBuildingElementProxy](ifcbuildingelementproxy.htm) item that is 
    ///  part of a building or other structure
    ///  
    ///  8. IfcDiscreteAccessory - an [element](ifcelement.htm) that has a 
    ///  strong relationship with a building (e.g. curtain wall)
    /// 
    ///  9. IfcEquipmentElement - an [element](ifcelement.htm) that is used to 
    ///  equip the building or other structure for the supply or reception of material or energy.
    /// 
    ///  c. distribution port elements, defined using the subtype of 
    ///  [IfcDistributionPort](ifcdistributionport.htm) is provided to model the 
    ///  distribution of both material (e.g. flows or distribution of fluids through a [pipe](ifcpipesegment.htm), 
    ///  [air conditioning duct](ifcductsegment.htm), or [cable](ifccablesegment.htm)) and medium (e.g. energy transmitted along those distribution pathways for 
    ///  [air handling](ifcairterminal.htm), [heating](ifcspaceheater.htm), 
    ///  [cooling](ifcchiller.htm), or [lighting](ifclightfixture.ht)m]). The distribution 
    ///  elements are defined using the types [IfcFlowSegment](ifcflowsegment.htm), 
    ///  [IfcFlowFitting](ifcflowfitting.htm), [IfcFlowController](ifcflowcontroller.htm), 
    ///  [IfcFlowTerminal](ifcflowterminal.htm), and [IfcFlowTreatmentDevice](ifcflowtreatmentdevice.htm).
    /// 
    /// The type IfcProduct is used in two ways in IFC. 
    /// 
    ///  via the IfcRelAssignsToProduct (holding subordinate products) - used for spatial 
    ///  aggregation (site, building, building storey and space) and port 
    ///  connectivity for distribution systems (otherwise the ports will be recursively included in - including the source and target 
    ///  [IfcRelConnectsPortToElement](ifcrelconnectsporttoelement.htm) - the 
    ///  element they are connected to).
    /// 
    /// 
    ///  via the element composition relationship, via the IfcRelAggregates or 
    ///  the IfcRelContains  - used for the assembly, whole/part and container of 
    ///  physical elements
    /// 
    /// 
    ///  via the IfcRelAssigns - used for general grouping and other assignments as 
    ///  defined in the different subtypes of the 
    ///  IfcRelAssigns relationship pattern)
    /// 
    /// The assignment to an [IfcProject](ifcproject.htm) indicates the scope of information 
    /// that is provided in the project.
    /// 
    /// A subset of products using just the product definition without exactly defining its granular breakdown into sub-elements can be defined 
    /// using the IfcElementStandardCase. For the complete definition of an element the subset would use the classes IfcElementAssembly and IfcElementStandardCase.
    /// 
    /// IFC4 CHANGE  Elements of types [IfcRailing](ifcrailing.htm), [IfcStair](ifcstair.htm) and [IfcBeam](ifcbeam.htm) are 
    /// no longer replaceable with objects of class [IfcElementAssembly](ifcelementassembly.htm), but that class has been extended with more specific subtypes.
    /// 
    /// IFC4 CHANGE  This entity has been made subtype of [IfcObject](ifcobject.htm) (previously it was directly a subtype of [IfcObjectDefinition](ifcobjectdefinition.htm)).
    /// 
    /// IFC4 CHANGE  The attribute "Tag" was moved from the entity level to a type specific level (subtypes of IfcProduct).
    /// 
    public abstract class IfcProduct : IfcObject, IIfcProductSelect
    {
        /// 
        /// 

        /// Placement The placement of the [product](ifcproduct.htm) relative to other [products](ifcproduct.htm), or to the world coordinate system within the project., including the representation context.
        /// 

        ///  IFC2x2 CHANGE  The attribute has been made optional. 
        ///    
        public readonly Entry<IfcId> ObjectPlacement;

        /// 
        /// 

        /// Geometric representation  The representation of the [product](ifcproduct.htm) by alternative (multiple) geometric components or representations of the same or similar semantic meaning.
        /// 

        ///  History: The list of representations has been dropped with IFC4; 
        ///  subsequent representations need to be filled using properties. 
        ///    
        public readonly Entry<IfcId> Representation;

        /// <summary>
        /// Adds placement and representation to the object fields. Both may be unset, and the hash
        /// is supplied by the subtype.
        /// </summary>
        protected IfcProduct(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            ObjectPlacement = objectPlacement_6;
            Representation = representation_7;
        }

        /// <summary>
        /// Each concrete product returns an instance that uses the given representation and
        /// placement ids. Whether it is a new object or this one is left to the subtype.
        /// </summary>
        public abstract IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId);

        /// <summary>
        /// Extends the base list with placement and representation, but only when they are set and
        /// not null. This lets copy and spawn logic walk the geometry references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds()) yield return x;
            IfcId id;
            if (ObjectPlacement.Data == DataEntry.Value)
            {
                id = ObjectPlacement.Value;
                if (!id.IsNull) yield return ObjectPlacement.Value;
            }
            if (Representation.Data == DataEntry.Value)
            {
                id = Representation.Value;
                if (!id.IsNull) yield return Representation.Value;
            }
        }

        // inverses 

        /// 
        /// The IfcRelAssignsToProduct is a relationship that directs what elements are assigned to the base [IfcProduct](ifcproduct.htm). Its primary use is for the assembly of physical elements (defined in IfcProduct subtypes) into spatial structure elements, but it can be also used to define [products](ifcproduct.htm), 
        /// such as annotation, that have a general location within, or relatedness to, the project.
        /// Inverse Relationship is from the [IfcRelAssignsToProduct](lfcrelassignstoproduct.htm) handle as RelatingProduct.
        /// 
        public IEnumerable<IfcRelAssignsToProduct> ReferencedBy
        {
            get
            {
                // Not stored. Every read scans all product assignment relations in the database
                // and keeps those whose relating product is set and equals this id. Enumerating it
                // repeatedly repeats the scan.
                return
                    (Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToProduct))
                    .Select(x => (IfcRelAssignsToProduct)x)
                    .Where(x => x.RelatingProduct.Data == DataEntry.Value && x.RelatingProduct.Value == IfcId);
            }
        }

    }
}
