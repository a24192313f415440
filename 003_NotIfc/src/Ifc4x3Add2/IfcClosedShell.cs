/*
 * Models a closed shell as a collection of face ids (CfsFaces, held by the base class) inside an
 * IfcDatabase. Objects enter a database through the public constructor, through Spawn, which first
 * reuses an equal stored object found by content hash, or through TryClosedShellFromIfcString,
 * which parses a text field. ToString writes the shell back as text and AddCopyTo rebuilds it in
 * another database with remapped ids. SameContent, DeepHash and DeepEquals treat the faces as an
 * unordered set, and the deep forms also follow references and add-on lists keyed by IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcClosedShell : IfcConnectedFaceSet, IIfcShell {
    public override IfcClassId ClassId() { return IfcClassId.IfcClosedShell; }

    /// <summary>
    /// Computes the content hash from the faces, then registers the new object through
    /// AddToDatabase, so any shell built with this constructor is already stored in database.
    /// </summary>
    public IfcClosedShell(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> cfsFaces_1) : this(database, id, cfsFaces_1, ComputeContentHash(cfsFaces_1)) {
      AddToDatabase();
    }
    /// <summary>
    /// Builds without registering; Spawn uses it for a lookup probe with a null database and
    /// IfcId.Null.
    /// </summary>
    private IfcClosedShell(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> cfsFaces_1, uint contentHash) : base(database, id, cfsFaces_1, contentHash) { }

    /// <summary>
    /// When ExistingIfcId finds matches, returns the stored shell with the smallest matching id
    /// (matches 7 and 3 give the object with id 3). Otherwise the new id is MaxIfcId() + 1, for
    /// example 42 when the largest is 41.
    /// </summary>
    public static IfcClosedShell Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> cfsFaces_1) {
      uint contentHash = ComputeContentHash(cfsFaces_1);
      IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcClosedShell(null, IfcId.Null, cfsFaces_1, contentHash));
      if (existingIds != null) {
        return (IfcClosedShell)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
      }
      IfcClosedShell newIfcClosedShell = new IfcClosedShell(db, new IfcId(db.MaxIfcId() + 1), cfsFaces_1, contentHash);
      newIfcClosedShell.AddToDatabase();
      return newIfcClosedShell;
    }

    /// <summary>
    /// Reads faces from data[0], using "$" when data is empty. On a parse failure it logs an error,
    /// returns false as the first item and falls back to a Null entry with an empty id collection,
    /// but it still constructs and registers the shell.
    /// </summary>
    public static (bool, IfcBase) TryClosedShellFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
      bool success = true;
      string ifcString = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> cfsFaces_1)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcClosedShell " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
        cfsFaces_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      return (success, new IfcClosedShell(database, id, cfsFaces_1));
    }

    public override string ToString() {
      return ImportIO.ToIfcString(IfcId)
        + "= IFCCLOSEDSHELL("
        + ImportIO.ToIfcString(CfsFaces) +
        ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Maps this id and every face id through map; the public constructor registers the copy in
    /// other, so the new object needn't be kept.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id =  SharedExtensions.IfcIdCopy(IfcId, map) ;
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> cfsFaces_1 = ImportExtensions.IfcIdCopy(CfsFaces, map) ;
      new IfcClosedShell(other, id, cfsFaces_1);
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      if (item is IfcClosedShell other) {
        return CfsFaces.ContentEqualsExpressSet(other.CfsFaces);
      }
      return false;
    }
    /// <summary>
    /// Uses the set form of the hash, just as SameContent uses the set form of equality.
    /// </summary>
    private static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> cfsFaces_1) {
      Crc32 crc32 = new Crc32();
      crc32.AddExpressSet(cfsFaces_1);
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Folds in the deep hash of the faces, then the deep hash of the add-on list stored under this
    /// object's IfcId; that list is null when addOns is null or has no entry.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, CfsFaces, addOns);
      // add-on hash
      List<IfcId> selfAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value)
        ? value
        : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
      return crc32.Inverse;
    }
    /// <summary>
    /// Returns false for null or another type, then compares the faces as sets across both
    /// databases before comparing the add-on lists.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) { return false; }
      if (!(item is IfcClosedShell other)) { return false; }
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, CfsFaces, thisAddOns, other.Database, other.CfsFaces, itemAddOns)) { return false; }
      // add-on comparison
      List<IfcId> thisSelfAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisValue)
        ? thisValue
        : null;
      List<IfcId> itemSelfAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemValue)
        ? itemValue
        : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSelfAddOns, thisAddOns, other.Database, itemSelfAddOns, itemAddOns, true);
    }
  }
}
