/*
 * Holds the id, owner-history, name and description attributes shared by derived entities, and
 * lists which of them point at other database entries. Derived constructors pass these values,
 * plus a precomputed content hash, up through this constructor. ReferencedIfcIds checks owner
 * history, name and description in that order, and IfcRoof returns that sequence unchanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Numerics;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    public abstract class IfcRoot : IfcBase, IRoot
    {
        /// <summary>
        /// IfcRoof checks this and OwnerHistory in SameData, but leaves both out of SameContent and
        /// its content hash.
        /// </summary>
        public readonly QGuid GlobalId;
        public readonly Entry<IfcId> OwnerHistory;
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        // The following properties stem from implementing Obtevia.IRoot
        public QGuid Guid {get {return GlobalId;}}


        /// <summary>
        /// This represents the abstract entity "IfcRoot" that may not be instantiated;
        /// it contains all the attributes, that are common to many IfcEntities
        /// </summary>
        protected IfcRoot(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) : base(database, id, contentHash)
        {
            GlobalId = globalId_1;
            OwnerHistory = ownerHistory_2;
            Name = name_3;
            Description = description_4;
        }
        /// <summary>
        /// Runs as a lazy iterator, so the fields are read only when the sequence is enumerated.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if(OwnerHistory.Data == DataEntry.Value)
            {
                var ifcid = OwnerHistory.Value;
                // An entry marked as holding a value can still carry a null id, and such an id is
                // left out of the sequence.
                if(!ifcid.IsNull)
                    yield return OwnerHistory.Value;
            }
            if(Name.Data == DataEntry.Value)
            {
                var ifcid = Name.Value;
                if(!ifcid.IsNull)
                    yield return Name.Value;
            }
            if(Description.Data == DataEntry.Value)
            {
                var ifcid = Description.Value;
                if(!ifcid.IsNull)
                    yield return Description.Value;
            }
        }
}
}
