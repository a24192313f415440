/*
 * Provides deep hashing and comparison for IfcTaskType. These follow each reference into its
 * database instead of comparing raw ids, so task types in different databases can match when their
 * targets match. Add-ons are the IfcIds listed under this object's id in the add-on dictionary,
 * and both hash and equality include them as a set. A task type attaches to no other element, so
 * it contributes nothing as an add-on itself.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2 
{
  public sealed partial class IfcTaskType : IfcTypeProcess
  {
    /// <summary>
    /// This type attaches to no other element, so it never appears in another element's add-on
    /// list.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Hashes the same attributes in the same order as DeepEquals. References are hashed through
    /// their targets, and the enum is hashed the same way as in the content hash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) // Same element and its add-ons
    {
      var mgr = new Obtevia.Crc32();
      mgr.AddDeepHash(Database, Name, addOns);
      mgr.AddDeepHash(Database, Description, addOns);
      mgr.AddDeepHash(Database, ApplicableOccurrence, addOns);
      mgr.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      mgr.AddDeepHash(Database, Identification, addOns);
      mgr.AddDeepHash(Database, LongDescription, addOns);
      mgr.AddDeepHash(Database, ProcessType, addOns);
      mgr.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        mgr.Add((byte)PredefinedType.Value);
      mgr.AddDeepHash(Database, WorkMethod, addOns);
      // This is null when the dictionary is null or has no entry for this object's IfcId. In that
      // case the add-on set is hashed as absent.
      var combinedAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var resultAddOns) ? resultAddOns : null;
      mgr.Add(SharedDeepComparison.DeepHashExpressSet(Database, combinedAddOns, addOns, true));
      return mgr.Inverse;
    }
    /// <summary>
    /// Returns false at the first attribute that differs. Each side resolves its references through
    /// its own database and add-on map. PredefinedType is compared directly because it holds no
    /// reference.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) // Same element and its add-ons
    {
      if (item == null) return false;
      if (!(item is IfcTaskType b)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, b.Database, b.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, b.Database, b.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, b.Database, b.ApplicableOccurrence, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, b.Database, b.HasPropertySets, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, b.Database, b.Identification, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, b.Database, b.LongDescription, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ProcessType, thisAddOns, b.Database, b.ProcessType, itemAddOns))
        return false;
      if (PredefinedType != b.PredefinedType)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, WorkMethod, thisAddOns, b.Database, b.WorkMethod, itemAddOns))
        return false;
      // Each side looks up add-ons under its own IfcId, since the two objects can live in
      // different databases with different ids.
      var combinedThisAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisResultAddOns) ? thisResultAddOns : null;
      var combinedItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(b.IfcId, out var itemResultAddOns) ? itemResultAddOns : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, combinedThisAddOns, thisAddOns, b.Database, combinedItemAddOns, itemAddOns, true);
    }
  }
}
