/*
 * Represents an open shell whose only attribute is its face list, registered in an IfcDatabase and
 * tracked by a CRC32 content hash of that list. New shells come from parsing
 * (TryOpenShellFromIfcString), from plain copying through an id map (AddCopyTo), or from Spawn and
 * SpawnDeepCopyTo. Those last two first ask the database for instances with the same content hash
 * and reuse one before allocating id MaxIfcId()+1. The content hash, SameContent, DeepHash and
 * DeepEquals look only at the faces; the deep variants also fold in any add-ons recorded for the
 * shell's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using NotIfc;
using static ImportIO;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedDeepComparison;

namespace NotIfc.Ifc4
{
  public sealed class IfcOpenShell : IfcConnectedFaceSet, IIfcShell
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcOpenShell;
    }
    
    /// <summary>
    /// Public construction always calls AddToDatabase, so building a shell this way is also a write
    /// to the database.
    /// </summary>
    public IfcOpenShell(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
      : this(database, id, cfsFaces_1, ComputeContentHash(cfsFaces_1))
    {
      AddToDatabase();
    }
    
    /// <summary>
    /// Does not register the instance. It serves the detached instances with a null database that
    /// only carry content and hash into ExistingIfcId, and copies that call AddToDatabase
    /// themselves.
    /// </summary>
    private IfcOpenShell(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1, uint contentHash)
      : base(database, id, cfsFaces_1, contentHash)
    {}
    
    public static new IfcOpenShell Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
    {
      var chash = ComputeContentHash(cfsFaces_1);
      var ec = db.ExistingIfcId(new IfcOpenShell(null, IfcId.Null, cfsFaces_1, chash));
      // When several ids match, the lowest id wins, so repeated calls with equal faces return the
      // same existing shell; this method does no further comparison of its own.
      if (ec != null) return (IfcOpenShell)db.GetObject(new IfcId(ec.Select(x => x.Id).Min()));
      var first = new IfcOpenShell(db, new IfcId(db.MaxIfcId()+1), cfsFaces_1, chash);
      first.AddToDatabase();
      return first;
    }
    
    public static new (bool, IfcBase) TryOpenShellFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var ok = true;
      
      // A missing first field is treated like an explicit "$" field.
      var i0 = 0 < data.Count ? data[0] : "$";
      Entry<ReadOnlyCollection<IfcId>> cfsFaces_1;
      // A parse failure is only a warning: ok becomes false, the faces fall back to a null entry
      // with an empty collection, and the shell is still built and registered.
      if (! ImportIO.TryFromIfcString(i0, out cfsFaces_1)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcOpenShell " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + i0); cfsFaces_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      return (ok, new IfcOpenShell(database, id, cfsFaces_1));
    }
    
    public override string ToString()
    {
      return base.IfcId.ToIfcString() + "= IFCOPENSHELL(" + CfsFaces.ToIfcString() + ");";
    }
    
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var cfsFaces_1 = CfsFaces.IfcIdCopy(map);
      new IfcOpenShell(other, id, cfsFaces_1);
    }
    
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An already mapped id is skipped, so an object reached more than once is copied only once.
      if (! map.ContainsKey(IfcId)) {
        // Faces are copied into target first, so the hash and the lookup below work with target
        // ids.
        var cfsFaces_1 = CfsFaces.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var chash = ComputeContentHash(cfsFaces_1);
        var ec = target.ExistingIfcId(new IfcOpenShell(null, IfcId.Null, cfsFaces_1, chash));
        if (ec != null) {
          // Candidates are tried in ascending id order and the first deep match is reused, so the
          // choice is deterministic when duplicates exist.
          foreach (var x in ec.OrderBy(x => x.Id)) {
            var item = (IfcOpenShell)target.GetObject(x);
            if (DeepEquals(thisAddOns, item, targetAddOns, false)) {
              map.Add(IfcId, x);
              return;
            }
          }
        }
        var copy = new IfcOpenShell(target, new IfcId(target.MaxIfcId()+1), cfsFaces_1, chash);
        copy.AddToDatabase();
        map.Add(IfcId, copy.IfcId);
        
        // Add-ons of the source shell are copied only when a new shell was made, after its map
        // entry exists, and each is hooked onto the copy's id.
        if (thisAddOns.TryGetValue(IfcId, out var idList) && idList != null) {
          foreach (var item in idList.Select(id => Database.GetObject(id)).Where(x => x != null)) item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
        }
      }
    }
    
    /// <summary>
    /// An open shell never acts as an add-on, so nothing is copied when it is called as one;
    /// AddOnTo likewise returns no hosts.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}

    /// <summary>
    /// With no identity attributes, data equality is the same as content equality.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    
    public override bool SameContent(IIfcBase item)
    {
      if (item != null) {
        if (item is IfcOpenShell x) {
          return
            CfsFaces.ContentEqualsExpressSet(x.CfsFaces);
        }
      }
      return false;
    }
    
    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> cfsFaces_1)
    {
      var h = new Crc32();
      ImportExtensions.AddExpressSet(h, cfsFaces_1);
      return h.Inverse;
    }
    
    public override IEnumerable<IfcId> AddOnTo() {return Enumerable.Empty<IfcId>();}
    
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var h = new Crc32();
      ImportDeepComparison.AddDeepHashExpressSet(h, Database, CfsFaces, addOns);
      // The add-on list for this id, or null when there is none, is folded in, so shells with the
      // same faces but different add-ons hash differently.
      var ili = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(Database, ili, addOns, true));
      
      return h.Inverse;
    }
    
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcOpenShell x)) return false;
      if (! ImportDeepComparison.DeepEqualsExpressSet(Database, CfsFaces, thisAddOns, x.Database, x.CfsFaces, itemAddOns)) return false;
      var til = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tl) ? tl : null;
      var xil = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xl) ? xl : null;
      if (! SharedDeepComparison.DeepEqualsExpressSet(Database, til, thisAddOns, x.Database, xil, itemAddOns, true)) return false;
      return true;
    }
  }
}
