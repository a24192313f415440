/*
 * Supplies an abstract base for process records that adds no fields of its own and passes the
 * shared fields on to IfcObject. Its three properties find relations that point back at this
 * process by scanning every relation of one type in Database and keeping those whose set id equals
 * this IfcId.
 */
using System.Collections.Generic;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc2x3
{
  public abstract class IfcProcess : IfcObject
  {
    protected IfcProcess(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId>
      ownerHistory_2, Entry<IfcId>
      name_3, Entry<IfcId>
      description_4, Entry<IfcId>
      objectType_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
    {
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Each read scans every relation of the type again, so repeated enumeration repeats the whole
    /// scan.
    /// </summary>
    public IEnumerable<IfcRelAssignsToProcess> OperatesOn
    {
      get
      {
        return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToProcess).Select(x => (IfcRelAssignsToProcess)x).Where(x => x.RelatingProcess.Data == DataEntry.Value && x.RelatingProcess.Value == this.IfcId);
      }
    }

    public IEnumerable<IfcRelSequence> IsSuccessorFrom
    {
      get
      {
        return Database.GetAllEntitiesOfType(IfcClassId.IfcRelSequence).Select(x => (IfcRelSequence)x).Where(x => x.RelatedProcess.Data == DataEntry.Value && x.RelatedProcess.Value == this.IfcId);
      }
    }

    public IEnumerable<IfcRelSequence> IsPredecessorTo
    {
      get
      {
        return Database.GetAllEntitiesOfType(IfcClassId.IfcRelSequence).Select(x => (IfcRelSequence)x).Where(x => x.RelatingProcess.Data == DataEntry.Value && x.RelatingProcess.Value == this.IfcId);
      }
    }
  }
}
