/*
 * Abstract layer for connection relationships; it adds no fields, forwards every constructor
 * argument including the precomputed content hash to IfcRelationship, and returns the base
 * ReferencedIfcIds unchanged.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcRelConnects : IfcRelationship
    {
        protected IfcRelConnects(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) :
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
