/*
 * Abstract base that stores the Maps list of ids for its subclasses and reports those ids as
 * references; construction, hashing and comparison are left to the subclasses.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// NotIfc class that has 1:1 correspondence to IfcTextureCoordinate, supertype of ENTITY
    /// </summary>
    public abstract class IfcTextureCoordinate : IfcPresentationItem
    {

        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Maps; // IfcId[0:?] - SURFACE
        protected IfcTextureCoordinate(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> maps_1, uint contentHash)
        : base(database, id, contentHash)
        {
            Maps = maps_1;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only a Value entry with a non-null list yields ids, and ids whose IsNull is true are
            // skipped: Maps = [#3, null, #8] yields #3 then #8.
            if (Maps.Data == DataEntry.Value && Maps.Value != null)
            {
                foreach (var ifcId in Maps.Value.Where(id => !id.IsNull))
                {
                    yield return ifcId;
                }
            }
        }
    }
}
