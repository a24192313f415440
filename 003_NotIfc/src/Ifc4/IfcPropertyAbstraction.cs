/*
 * Defines the abstract root for property-like items; it holds no fields, reports no references,
 * and finds its external-reference relationships by scanning every such relationship for this id.
 */
#nullable enable
// Generated on 2025-08-08 21:46:15 UTC
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public abstract class IfcPropertyAbstraction : IfcBase, IIfcResourceObjectSelect
    {
        protected IfcPropertyAbstraction(IfcDatabase database, IfcId id, uint contentHash)
            : base(database, id, contentHash)
        {
        }

        /// <summary>
        /// Empty here; subclasses that hold references override this.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
       
        // Resolving Implicit relations
        /// <summary>
        /// IfcExternalReferenceRelationship.
        /// </summary>
        public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences =>Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x=>(IfcExternalReferenceRelationship)x).Where(x=> x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));
    }
}
