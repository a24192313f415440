/*
 * Abstract base for placement entities: it has no attributes of its own and finds its inverse
 * relations by searching the database. It finds products whose ObjectPlacement points here and
 * local placements whose PlacementRelTo points here. Both properties return lazy LINQ queries that
 * scan every entity of that type again each time they are enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcObjectPlacement : IfcBase
    {

        protected IfcObjectPlacement(IfcDatabase database, IfcId id,
        uint contentHash)
            : base(database, id,
        contentHash)
        {
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // No attributes of its own, so there are no outgoing references; subclasses yield
            // theirs.
            yield break;
        }
						
						
        public System.Collections.Generic.IEnumerable<NotIfc.Ifc2x3.IfcProduct> PlacesObject
        {
            get
            {
                return Database.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcProduct).Select(x => (Ifc2x3.IfcProduct)x).Where(x => x.ObjectPlacement.Data == DataEntry.Value && x.ObjectPlacement.Value == this.IfcId);
            }
        }


        public System.Collections.Generic.IEnumerable<NotIfc.Ifc2x3.IfcLocalPlacement> ReferencedByPlacements
        {
            get
            {
                return Database.GetAllEntitiesOfType(Ifc2x3.IfcClassId.IfcLocalPlacement).Select(x => (Ifc2x3.IfcLocalPlacement)x).Where(x => x.PlacementRelTo.Data == DataEntry.Value && x.PlacementRelTo.Value == this.IfcId);
            }
        }

    }
}
