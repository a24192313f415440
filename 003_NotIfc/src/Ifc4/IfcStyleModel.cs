/*
 * Abstract layer between IfcRepresentation and the concrete style representations that adds no
 * state of its own: the constructor hands every argument, including the caller's precomputed
 * content hash, to the base, and ReferencedIfcIds returns the base result unchanged.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NotIfc;
namespace NotIfc.Ifc4
{
    public abstract class  IfcStyleModel : IfcRepresentation
    {
    protected IfcStyleModel(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, UInt32 contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash) { }
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return base.ReferencedIfcIds();
    }
    }
}
