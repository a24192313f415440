using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

//
// Automatically generated; do not edit!
//

namespace NotIfc.Ifc4 {
    // IFCTEXTURECOORDINATE
    // ATTRIBUTES:
    // Maps : List [ 1 : ? ] of IfcSurfaceTexture or IfcId
    //
    // INVERSE ATTRIBUTES:
    //
    // _underlying_type: IfcPresentationItem

    public abstract class IfcTextureCoordinate : IfcPresentationItem {

        public readonly Entry<ReadOnlyCollection<IfcId>> Maps;

     
        protected IfcTextureCoordinate(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, uint contentHash) : base(database, id, contentHash) {
            Maps = maps_1;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            if (Maps.Data == DataEntry.Value && Maps.Value != null) {
                foreach (IfcId id in Maps.Value.Where(id => !id.IsNull)) {
                    yield return id;
                }
            }
        }
    }
}
