/*
 * Abstract base for relationship entities: it forwards construction to IfcRoot unchanged and
 * requires each subclass to report its relating id, its related ids and its reaction to deprecated
 * ids.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcRelationship : IfcRoot
    {
        public abstract IfcId GetRelatingObjectId();

        public abstract IEnumerable<IfcId> GetRelatedObjectIds();

        /// <summary>
        /// The nullable return allows three outcomes. IfcRelAssociatesProfileProperties uses
        /// IfcId.Null for self-removal, null for no change and a new id for a replacement.
        /// </summary>
        public abstract IfcId? RespawnRelationship(HashSet<IfcId> deprecations);

        protected IfcRelationship(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
        }

        #region Handling of IfcIds

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        #endregion
    }
}
