/*
 * Abstract root for property abstractions: it contributes no referenced ids and finds the external
 * reference relationships that list it by scanning all such relationships in the database.
 */
using System.Collections.Generic;
using System.Linq;
using System;


namespace NotIfc.Ifc4x3Add2
{

  public abstract class IfcPropertyAbstraction: IfcBase,
    IIfcResourceObjectSelect
  {

  // Constructor

    protected IfcPropertyAbstraction(IfcDatabase database, IfcId id, uint contentHash):
          base(database, id, contentHash) { }


    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return Enumerable.Empty<IfcId>();
    }


    public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences
    {
      // A relationship matches when its related-object list is set, non-null and contains this
      // IfcId; the scan is repeated on every enumeration.
      get { return Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).
        Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(this.IfcId)); }
    }

  } // class

} // namespace
