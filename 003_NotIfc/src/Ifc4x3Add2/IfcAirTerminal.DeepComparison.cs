/*
 * Computes a hash and an equality test for IfcAirTerminal that resolve referenced entities through
 * ImportDeepComparison. Both walk Name, Description, ObjectType, ObjectPlacement, Representation
 * and Tag, then the predefined type, then the entity's add-on list. GlobalId and OwnerHistory are
 * left out, so two terminals that differ only in those attributes compare equal here.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed partial class IfcAirTerminal : IfcFlowTerminal
    {
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
        Crc32 c = new Crc32();
        ImportDeepComparison.AddDeepHash(c, Database, this.Name, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, this.Description, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, this.ObjectType, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, this.ObjectPlacement, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, this.Representation, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, this.Tag, addOns);
        // The presence flag is always hashed, but the enum value only when it holds a value, so a
        // null entry hashes the same whatever placeholder it carries.
        c.Add((byte)this.PredefinedType.Data);
        if (this.PredefinedType.Data == DataEntry.Value)
          c.Add((byte)this.PredefinedType.Value);
        // With a null dictionary or no entry for this id, ls stays null and is passed on
        // unchanged.
        List<IfcId> ls = null;
        addOns?.TryGetValue(this.IfcId, out ls);
        c.Add(SharedDeepComparison.DeepHashExpressSet(Database, ls, addOns, true));
        return c.Inverse;
      }

      public override bool DeepEquals(
        Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
        if (item == null) return false;
        if (!(item is IfcAirTerminal item1)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, item1.Database, item1.Name, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, item1.Database, item1.Description, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.ObjectType, thisAddOns, item1.Database, item1.ObjectType, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.ObjectPlacement, thisAddOns, item1.Database, item1.ObjectPlacement, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.Representation, thisAddOns, item1.Database, item1.Representation, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.Tag, thisAddOns, item1.Database, item1.Tag, itemAddOns)) return false;
        // Unlike the references above, the predefined type is compared directly, since it holds an
        // enum and not an id.
        if (this.PredefinedType != item1.PredefinedType) return false;
        List<IfcId> ls = null;
        thisAddOns?.TryGetValue(this.IfcId, out ls);
        List<IfcId> ls1 = null;
        itemAddOns?.TryGetValue(item1.IfcId, out ls1);
        return SharedDeepComparison.DeepEqualsExpressSet(Database, ls, thisAddOns, item1.Database, ls1, itemAddOns, true);
      }
    }
}
