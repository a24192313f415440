/*
 * Abstract base for placement entities; it reports no outgoing references and finds the entities
 * that point at it by scanning the database.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public abstract class IfcObjectPlacement : IfcBase
    {

        protected IfcObjectPlacement(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
        {
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        #region Relationships

        /// <summary>
        /// Rescans every product on each enumeration and keeps only those whose ObjectPlacement is
        /// set and holds this IfcId.
        /// </summary>
        public IEnumerable<IfcProduct> PlacesObject => from product in from item in Database.GetAllEntitiesOfType(IfcClassId.IfcProduct) select (IfcProduct)item where product.ObjectPlacement.Data == DataEntry.Value && product.ObjectPlacement.Value == IfcId select product;
        /// <summary>
        /// Same scan over local placements, matching on PlacementRelTo.
        /// </summary>
        public IEnumerable<IfcLocalPlacement> ReferencedByPlacements => from placement in from item in Database.GetAllEntitiesOfType(IfcClassId.IfcLocalPlacement) select (IfcLocalPlacement)item where placement.PlacementRelTo.Data == DataEntry.Value && placement.PlacementRelTo.Value == IfcId select placement;
        #endregion
    }
}
