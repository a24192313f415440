/*
 * Stores an IFC oriented edge: start and end references passed to the IfcEdge base, plus a
 * reference to the edge element and a boolean orientation. Records are created through the
 * registering public constructor, the deduplicating Spawn factory, positional string parsing, or
 * AddCopyTo into another database. Hashing and comparison cover all four attributes. AddOnTo is
 * empty, so this edge is never an add-on of another record. DeepHash and DeepEquals treat every
 * field the same whether or not callAsAddOn is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcOrientedEdge : IfcEdge {
    /// <summary>
    /// A reference, so it is remapped when copying and reported by ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcId> EdgeElement;
    /// <summary>
    /// A plain value, not a reference. It is copied unchanged, skipped by ReferencedIfcIds and
    /// compared directly in DeepEquals.
    /// </summary>
    public readonly Entry<bool> Orientation;

    public override IfcClassId ClassId() { return IfcClassId.IfcOrientedEdge; }

    // constructors =========================================================================================

    public IfcOrientedEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeElement_3, Entry<bool> orientation_4) : this(database, id, edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4, ComputeContentHash(edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4)) {
      // Registration happens only here; the private constructor leaves the object unregistered so
      // that Spawn can probe with it.
      AddToDatabase();
    }


    /// <summary>
    /// Start and end, together with the precomputed hash, go to the base constructor.
    /// </summary>
    private IfcOrientedEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeElement_3, Entry<bool> orientation_4, uint contentHash) : base(database, id, edgeStart_1, edgeEnd_2, contentHash) {
      EdgeElement = edgeElement_3;
      Orientation = orientation_4;
    }

    /// <summary>
    /// Returns the existing equal edge with the smallest id if ExistingIfcId finds one. Otherwise
    /// it creates a new edge with the database's maximum id plus one; for example, a maximum of 40
    /// gives #41.
    /// </summary>
    public static IfcOrientedEdge Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeElement_3, Entry<bool> orientation_4) {
      uint contentHash = ComputeContentHash(edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4);
      // The probe has no database and IfcId.Null and is never registered.
      IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcOrientedEdge(null, IfcId.Null, edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4, contentHash));
      if(existing != null) { return (IfcOrientedEdge)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
      IfcOrientedEdge result = new IfcOrientedEdge(db, new IfcId(db.MaxIfcId() + 1), edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4, contentHash);
      result.AddToDatabase();
      return result;
    }

    // fromIFC ===================================================================================

    public static (bool, IfcBase) TryOrientedEdgeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
      // Parses four positional attributes, treating missing positions as "$". Any parse failure
      // logs an error, clears ok and substitutes a null entry, but the edge is still built and
      // registered.
      string s;
      bool ok = true;

      s = (0 < data.Count) ? data[0] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeStart_1)) {
        ok = false;
        Messages.Handle(Messages.Type.ERROR, "IfcOrientedEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (1 < data.Count) ? data[1] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeEnd_2)) {
        ok = false;
        Messages.Handle(Messages.Type.ERROR, "IfcOrientedEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (2 < data.Count) ? data[2] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeElement_3)) {
        ok = false;
        Messages.Handle(Messages.Type.ERROR, "IfcOrientedEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        edgeElement_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (3 < data.Count) ? data[3] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<bool> orientation_4)) {
        ok = false;
        Messages.Handle(Messages.Type.ERROR, "IfcOrientedEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
        // A null entry whose stored value is false.
        orientation_4 = new Entry<bool>(DataEntry.Null, false);
      }
      IfcBase result = new IfcOrientedEdge(database, id, edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4);
      return (ok, result);
    }

    // toIFC ==============================================================================================

    public override string ToString() {
      // Writes start, end, element and orientation in that order, matching the parse order.
      return ImportIO.ToIfcString(IfcId) + "= IFCORIENTEDEDGE(" + ImportIO.ToIfcString(EdgeStart) + "," + ImportIO.ToIfcString(EdgeEnd) + "," + ImportIO.ToIfcString(EdgeElement) + "," + ImportIO.ToIfcString(Orientation) + ");";
    }


    // lists =========================================================================================================

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // The base's references come first, followed by the edge element when it is present and not
      // null.
      foreach(IfcId nextId in base.ReferencedIfcIds()) { yield return nextId; }
      if(EdgeElement.Data == DataEntry.Value) { IfcId _id = EdgeElement.Value; if(!_id.IsNull) { yield return EdgeElement.Value; } }
    }

    // copying ==========================================================================================================================

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Each id is translated through map before the copy is constructed and registered in other.
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> edgeStart_1 = EdgeStart.IfcIdCopy(map);
      Entry<IfcId> edgeEnd_2 = EdgeEnd.IfcIdCopy(map);
      Entry<IfcId> edgeElement_3 = EdgeElement.IfcIdCopy(map);
      // Orientation is passed through as-is, since it holds no id.
      new IfcOrientedEdge(other, id, edgeStart_1, edgeEnd_2, edgeElement_3, Orientation);
    }

    // compare ===========================================================================================================

    public override bool SameData(IIfcBase item) { return SameContent(item); }
    /// <summary>
    /// Compares the two inherited references, then the edge element, then the orientation, using
    /// the same fields as ComputeContentHash.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if(item == null) { return false; }
      IfcOrientedEdge o = item as IfcOrientedEdge;
      if(o == null) { return false; }
      if(EdgeStart != o.EdgeStart) { return false; }
      if(EdgeEnd != o.EdgeEnd) { return false; }
      if(EdgeElement != o.EdgeElement) { return false; }
      if(Orientation != o.Orientation) { return false; }
      return true;
    }

    // ContentHashCode ===============================================================================================

    private static uint ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeElement_3, Entry<bool> orientation_4) {
      // The hash covers the inherited start and end as well as this type's two fields. The order
      // must stay fixed so that equal edges hash alike.
      Crc32 c = new Crc32();
      ImportIO.Add(c, edgeStart_1);
      ImportIO.Add(c, edgeEnd_2);
      ImportIO.Add(c, edgeElement_3);
      ImportIO.Add(c, orientation_4);
      return c.Inverse;
    }

    // ContentCopyHierarchy ==============================================================================

    public override IEnumerable<IfcId> AddOnTo() {
      // No add-on targets, so DeepHash and DeepEquals have no related set to skip.
      return Enumerable.Empty<IfcId>();
    }


    // DeepHash & DeepEquals ==================================================

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      // References are hashed deeply through Database. Orientation is hashed by value, then the
      // hash of this edge's add-on list is mixed in. callAsAddOn does not change the result.
      Crc32 c = new Crc32();
      c.AddDeepHash(Database, EdgeStart, addOns);
      c.AddDeepHash(Database, EdgeEnd, addOns);
      c.AddDeepHash(Database, EdgeElement, addOns);
      ImportIO.Add(c, Orientation);
      List<IfcId> l = addOns != null && addOns.TryGetValue(IfcId, out l) ? l : null;
      c.Add(Database.DeepHashExpressSet(l, addOns, true));
      return c.Inverse;
    }

    /// <summary>
    /// Follows the same field order as DeepHash, comparing orientation directly.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if(item == null) { return false; }
      IfcOrientedEdge o = item as IfcOrientedEdge;
      if(o == null) { return false; }
      if(!Database.DeepEquals(EdgeStart, thisAddOns, o.Database, o.EdgeStart, itemAddOns)) { return false; }
      if(!Database.DeepEquals(EdgeEnd, thisAddOns, o.Database, o.EdgeEnd, itemAddOns)) { return false; }
      if(!Database.DeepEquals(EdgeElement, thisAddOns, o.Database, o.EdgeElement, itemAddOns)) { return false; }
      if(Orientation != o.Orientation) { return false; }
      // Each side's add-ons are looked up under its own id; a missing dictionary or entry gives
      // null.
      List<IfcId> l = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out l) ? l : null;
      List<IfcId> k = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out k) ? k : null;
      if(!Database.DeepEqualsExpressSet(l, thisAddOns, o.Database, k, itemAddOns, true)) { return false; }
      return true;
    }
  }
}
