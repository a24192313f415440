/*
 * Models a face set whose only attribute is a collection of face ids, handled as a set. Spawn
 * reuses an existing object of equal content, while the public constructor and the parser always
 * register a new one. The content hash, SameContent, DeepHash and DeepEquals all treat CfsFaces
 * through set helpers. An exact class id check keeps subclasses from matching.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
  {
    public readonly Entry<ReadOnlyCollection<IfcId>> CfsFaces; // #0, select (ReadOnlyCollection<IfcId>)

    public override IfcClassId ClassId() { return IfcClassId.IfcConnectedFaceSet; }

    /// <summary>
    /// Registers the object after hashing. The protected constructor below leaves registration to
    /// its caller, which lets Spawn build an unregistered probe.
    /// </summary>
    public IfcConnectedFaceSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
      : this(database, id, cfsFaces_1, ComputeContentHash(cfsFaces_1))
    {
      AddToDatabase();
    }

    protected IfcConnectedFaceSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1, uint contentHash)
      : base(database, id, contentHash)
    {
      CfsFaces = cfsFaces_1;
    }

    public static IfcConnectedFaceSet Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
    {
      var contentHash = ComputeContentHash(cfsFaces_1);
      // Builds a probe with no database and a null id only to look up objects of equal content.
      // When several match, the smallest id wins: matches 7 and 3 return object 3.
      var existingIds = db.ExistingIfcId(new IfcConnectedFaceSet(null, IfcId.Null, cfsFaces_1, contentHash));
      if (existingIds != null) { return (IfcConnectedFaceSet)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min())); }
      var result = new IfcConnectedFaceSet(db, new IfcId(db.MaxIfcId() + 1), cfsFaces_1, contentHash);
      // This explicit call is needed because the protected constructor does not register the
      // object.
      result.AddToDatabase();
      return result;
    }

    public static (bool,IfcBase) TryConnectedFaceSetFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      bool result = true;

      string textToParse = 0 < data.Count ? data[0] : "$";
      // On failure the entry becomes null but holds the shared empty collection, so this path
      // never stores a null collection.
      if (!textToParse.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConnectedFaceSet " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + textToParse); cfsFaces_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

      return (result, new IfcConnectedFaceSet(database, id, cfsFaces_1));
    }

    public override string ToString()
    {
      return this.IfcId.ToIfcString() + "= IFCCONNECTEDFACESET(" +
        CfsFaces.ToIfcString() + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Checks the collection for null as well, then yields each face id that is not null, in
      // stored order.
      if (CfsFaces.Data == DataEntry.Value && CfsFaces.Value != null) { foreach (var id in CfsFaces.Value.Where(id => !id.IsNull)) { yield return id; } }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id_1 = IfcId.IfcIdCopy(map);
      var cfsFaces_1 = CfsFaces.IfcIdCopy(map);
      new IfcConnectedFaceSet(other, id_1, cfsFaces_1);
    }

    public override bool SameData(IIfcBase item)
    {
      // Same as SameContent, since this type has no guid or owner history.
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null) { return false; }
      if (!(item is IfcConnectedFaceSet itemConnectedFaceSet)) { return false; }
      // The class is not sealed, so the pattern match alone would accept a subclass; the exact
      // class id check rejects it.
      if (IfcClassId.IfcConnectedFaceSet != itemConnectedFaceSet.ClassId()) { return false; }
      return CfsFaces.ContentEqualsExpressSet(itemConnectedFaceSet.CfsFaces);
    }

    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
    {
      var result = new Obtevia.Crc32();
      ImportExtensions.AddExpressSet(result, cfsFaces_1);
      return result.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var result = new Obtevia.Crc32();
      // Hashes the faces through the set helper so the result agrees with the set comparison in
      // DeepEquals.
      ImportDeepComparison.AddDeepHashExpressSet(result, Database, CfsFaces, addOns);
      var addOn = addOns != null && addOns.TryGetValue(IfcId, out var foundAddOn) ? foundAddOn : null;
      result.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
      return result.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) { return false; }
      if (!(item is IfcConnectedFaceSet itemConnectedFaceSet)) { return false; }
      if (IfcClassId.IfcConnectedFaceSet != itemConnectedFaceSet.ClassId()) { return false; }
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, CfsFaces, thisAddOns, itemConnectedFaceSet.Database, itemConnectedFaceSet.CfsFaces, itemAddOns)) { return false; }
      var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var foundAddOn) ? foundAddOn : null;
      var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(itemConnectedFaceSet.IfcId, out var foundItemAddOn) ? foundItemAddOn : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, itemConnectedFaceSet.Database, itemAddOn, itemAddOns, true)) { return false; }
      return true;
    }
  }
}
