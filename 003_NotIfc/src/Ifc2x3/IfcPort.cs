/*
 * Abstract port entity that adds no attributes of its own to the product fields. It answers three
 * relationship queries by scanning every entity of a given relationship type in its database and
 * keeping those whose port field holds this port's id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;


namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Entity IfcPort
    /// </summary>
    public abstract class IfcPort : IfcProduct
    {
        #region Constructor

        /// <summary>
        /// Passes the content hash through unchanged and does not add the object to the database;
        /// concrete subclasses decide when that happens.
        /// </summary>
        protected IfcPort(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
        }

        #endregion


        #region Read functions



        /// <summary>
        /// Get references to IfcBase objects referenced by 'this' IfcPort
        /// </summary>

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // A port references only what its product base references.
            foreach (var x in base.ReferencedIfcIds()) yield return x;
        }

        #endregion

        /// <summary>
        /// Each enumeration rescans all port-to-element relationships, so the cost grows with the
        /// model and results reflect the database at the time of enumeration.
        /// </summary>
        public IEnumerable<IfcRelConnectsPortToElement> ContainedIn => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPortToElement).Select(x=>(IfcRelConnectsPortToElement)x).
            Where(x => x.RelatingPort.Data == DataEntry.Value && x.RelatingPort.Value == this.IfcId);

        /// <summary>
        /// Matches relationships where this port is the related port.
        /// </summary>
        public IEnumerable<IfcRelConnectsPorts> ConnectedFrom => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPorts).Select(x=>(IfcRelConnectsPorts)x).
              Where(x => x.RelatedPort.Data == DataEntry.Value && x.RelatedPort.Value == this.IfcId);
         
        /// <summary>
        /// Matches relationships where this port is the relating port, the mirror of ConnectedFrom.
        /// </summary>
        public IEnumerable<IfcRelConnectsPorts> ConnectedTo => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPorts).Select(x => (IfcRelConnectsPorts)x).
              Where(x => x.RelatingPort.Data == DataEntry.Value && x.RelatingPort.Value == this.IfcId);
 
    }
}
