/*
 * Abstract base for entities that carry a placement and a shape representation, both stored as id
 * references next to the attributes inherited from IfcObject. ReferencedIfcIds extends the
 * inherited id walk with these two references. Three properties answer reverse lookups by scanning
 * the database for relationship entities that point back at this product's id.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    /// <summary>
    /// Any object that relates to a geometric or spatial context. The placement and the shape representations of the product are referenced here.
    /// </summary>
    public abstract class IfcProduct : IfcObject, IIfcProductSelect, IIfcSpatialReferenceSelect
    {
        #region Public Fields
        /// <summary>
        /// Id reference to the placement; it counts as a link only when its entry holds a value and
        /// the id is not null.
        /// </summary>
        public readonly Entry<IfcId> ObjectPlacement;

        public readonly Entry<IfcId> Representation;
        #endregion

        #region Constructors
        /// <param name="globalId">IfcGloballyUniqueId</param>
        /// <param name="ownerHistory">IfcOwnerHistory</param>
        /// <param name="name">IfcLabel</param>
        /// <param name="description">IfcText</param>
        /// <param name="objectType">IfcLabel</param>
        /// <param name="representation">IfcProductRepresentationSelect</param>
        protected IfcProduct(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, UInt32 contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            // This constructor only stores the two entries; it does not call AddToDatabase itself.
            ObjectPlacement = objectPlacement_6;
            Representation = representation_7;
        }
        #endregion

        #region Queries

        /// <summary>
        /// Yields the inherited references first, then placement and representation. An entry whose
        /// Data is anything other than Value, or whose id IsNull, adds nothing, so a product with
        /// neither set yields exactly what the base yields.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var i in base.ReferencedIfcIds())
                yield return i;
            if(ObjectPlacement.Data == DataEntry.Value)
            {
                var id = ObjectPlacement.Value;
                if (!id.IsNull)
                    yield return ObjectPlacement.Value;
            }
            // Same guard as for the placement: a set entry holding a null id is skipped rather
            // than yielded.
            if(Representation.Data == DataEntry.Value)
            {
                var id = Representation.Value;
                if (!id.IsNull)
                    yield return Representation.Value;
            }
        }

        #endregion

        #region Inverse Queries

        /// <summary>
        /// Reference to IfcRelAssignsToProduct
        /// </summary>
        public IEnumerable<IfcRelAssignsToProduct> ReferencedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToProduct).Select(x => (IfcRelAssignsToProduct)x).Where(x => x.RelatingProduct.Data == DataEntry.Value && x.RelatingProduct.Value == IfcId);

        /// <summary>
        /// Reference to IfcRelPositions
        /// </summary>
        public IEnumerable<IfcRelPositions> PositionedRelativeTo => Database.GetAllEntitiesOfType(IfcClassId.IfcRelPositions).Select(x => (IfcRelPositions)x).Where(x => x.RelatedProducts.Data == DataEntry.Value && x.RelatedProducts.Value != null && x.RelatedProducts.Value.Contains(IfcId));

        /// <summary>
        /// Reference to IfcRelReferencedInSpatialStructure
        /// </summary>
        public IEnumerable<IfcRelReferencedInSpatialStructure> ReferencedInStructures => Database.GetAllEntitiesOfType(IfcClassId.IfcRelReferencedInSpatialStructure).Select(x => (IfcRelReferencedInSpatialStructure)x).Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId));

        #endregion
    }
}
