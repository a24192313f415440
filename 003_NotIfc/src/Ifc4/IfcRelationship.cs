/*
 * Abstract base for relationship entities over IfcRoot. Each subclass must give its relating
 * object id and its related object ids, and must rebuild itself when some ids are deprecated. The
 * constructor and ReferencedIfcIds add nothing beyond IfcRoot.
 */
namespace NotIfc.Ifc4 {
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;

    public abstract class IfcRelationship : IfcRoot {
	    public abstract IfcId GetRelatingObjectId();
	    public abstract IEnumerable<IfcId> GetRelatedObjectIds();
	    public abstract IfcId? RespawnRelationship(HashSet<IfcId> deprecations);

	    protected IfcRelationship(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }
    }
} // namespace NotIfc
