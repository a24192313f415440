/*
 * Keeps the optional parent placement of an abstract placement entity and finds, by scanning the
 * database, the products and other placements that point at it; ReferencedIfcIds reports the
 * parent id only when the entry holds a value that is not the null id.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	//12.2.5	IfcObjectPlacement
	//IfcObjectPlacement
	//Abstract, Supertype of (ONEOF(IfcGridPlacement, IfcLocalPlacement))
    
	public abstract class IfcObjectPlacement : IfcBase
    {
		public readonly Entry<IfcId> PlacementRelTo;
		protected IfcObjectPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementRelTo_1, uint contentHash)
            : base(database, id, contentHash)
        {
            
            PlacementRelTo = placementRelTo_1;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
			if (this.PlacementRelTo.Data == DataEntry.Value)
				if (!this.PlacementRelTo.Value.IsNull)
					yield return this.PlacementRelTo.Value;
		}

		/// <summary>
		/// Each enumeration of either lookup rescans every entity of the given class and keeps
		/// those whose entry holds a value equal to this entity's id.
		/// </summary>
		public IEnumerable<IfcProduct> PlacesObject
			=> this.Database.GetAllEntitiesOfType(IfcClassId.IfcProduct)
				.Select(x => (IfcProduct)x)
				.Where(x => x.ObjectPlacement.Data == DataEntry.Value && x.ObjectPlacement.Value == this.IfcId);

		public  IEnumerable<IfcObjectPlacement> ReferencedByPlacements
			=> this.Database.GetAllEntitiesOfType(IfcClassId.IfcObjectPlacement)
				.Select(x => (IfcObjectPlacement)x)
				.Where(x => x.PlacementRelTo.Data == DataEntry.Value && x.PlacementRelTo.Value == this.IfcId);

	}
}
