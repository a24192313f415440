/*
 * Abstract relationship layer whose constructor passes every argument unchanged to IfcRelationship
 * and whose ReferencedIfcIds returns only the base references.
 */
namespace NotIfc.Ifc4 {
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;

    public abstract class IfcRelConnects : IfcRelationship {
        protected IfcRelConnects(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) { }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }
    }
} // namespace NotIfc
