/*
 * Abstract quantity that adds a Unit reference to the Name and Description from
 * IfcPhysicalQuantity. Its reference list is the base ids followed by the Unit id when Unit holds
 * a non-null value.
 */
using System.Collections.Generic;

using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {
  public abstract class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity {
    public readonly Entry<IfcId> Unit;

    protected IfcPhysicalSimpleQuantity(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<IfcId> unit_3,
      uint contentHash
      ) : base(
        database,
        id,
        name_1,
        description_2,
        contentHash) {
      Unit = unit_3;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (var id in base.ReferencedIfcIds()) {
        yield return id;
      }
      if (Unit.Data == DataEntry.Value && !Unit.Value.IsNull) {
        yield return Unit.Value;
      }
    }
  }
}
