/*
 * Computes a hash and an equality test for IfcAdvancedFace that follow referenced entities through
 * ImportDeepComparison instead of comparing raw ids. Both methods take the same order: bounds as
 * an express set, then the face surface, then SameSense, and last the add-on list stored under the
 * entity's own id. Keeping that order in both is what lets equal faces get equal hashes.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed partial class IfcAdvancedFace : IfcFaceSurface
    {
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
        Crc32 c = new Crc32();
        ImportDeepComparison.AddDeepHashExpressSet(c, Database, this.Bounds, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, this.FaceSurface, addOns);
        ImportIO.Add(c, this.SameSense);
        List<IfcId> ls = null;
        // ls stays null when addOns is null or has no entry for this id, and it is handed on
        // unchanged to the shared set hash.
        addOns?.TryGetValue(this.IfcId, out ls);
        c.Add(SharedDeepComparison.DeepHashExpressSet(Database, ls, addOns, true));
        return c.Inverse;
      }

      public override bool DeepEquals(
        Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
        if (item == null) return false;
        // The class is sealed, so this accepts only another IfcAdvancedFace and binds it for the
        // field checks below.
        if (!(item is IfcAdvancedFace item1)) return false;
        if (!ImportDeepComparison.DeepEqualsExpressSet(Database, this.Bounds, thisAddOns, item1.Database, item1.Bounds, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, this.FaceSurface, thisAddOns, item1.Database, item1.FaceSurface, itemAddOns)) return false;
        if (this.SameSense != item1.SameSense) return false;
        List<IfcId> ls = null;
        thisAddOns?.TryGetValue(this.IfcId, out ls);
        List<IfcId> ls1 = null;
        itemAddOns?.TryGetValue(item1.IfcId, out ls1);
        return SharedDeepComparison.DeepEqualsExpressSet(Database, ls, thisAddOns, item1.Database, ls1, itemAddOns, true);
      }
    }
}
