/*
 * Supplies an abstract base for product records that adds a placement id and a representation id
 * to the IfcObject fields. It extends the base list of referenced ids with these two, and
 * ReferencedBy finds assignment relations pointing here by scanning every such relation in
 * Database.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public abstract class IfcProduct : IfcObject
  {
    public readonly Entry<IfcId> ObjectPlacement;
    public readonly Entry<IfcId> Representation;
    protected IfcProduct(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
    {
      this.ObjectPlacement = objectPlacement_6;
      this.Representation = representation_7;
    }


    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds()) yield return id;
      IfcId id_local;
      // A field that is Null or holds a null id is left out, so the result can have zero, one or
      // two extra ids.
      if (this.ObjectPlacement.Data == DataEntry.Value && !(id_local = this.ObjectPlacement.Value).IsNull) { yield return this.ObjectPlacement.Value; }
      if (this.Representation.Data == DataEntry.Value && !(id_local = this.Representation.Value).IsNull) { yield return this.Representation.Value; }
    }

    public IEnumerable<IfcRelAssignsToProduct> ReferencedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToProduct).Select(x => (IfcRelAssignsToProduct)x).Where(x => x.RelatingProduct.Data == DataEntry.Value && x.RelatingProduct.Value == this.IfcId); // eReverse IfcRelAssignsToProduct.RelatingProduct
  }
}
