/*
 * Represents a predefined text font whose only attribute, a Name entry, is held by the base class.
 * The public constructor hashes Name and registers the object, while Spawn returns the lowest-id
 * object with equal content or appends one at MaxIfcId()+1. The parser reads a single attribute,
 * and copying, equality and deep hashing all use Name plus the object's add-on set. AddOnTo is
 * always empty, so the callAsAddOn flag changes nothing here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
  ///<summary>
  /// <para>The IfcDraughtingPreDefinedTextFont is an IfcPreDefinedTextFont that has the draughting preferred text fonts name set.</para>
  /// <para>HISTORY: New entity in IFC Release 1.0.</para>
  /// </summary>
  /// <attribute name="Name">
  ///<para>Definition from ISO 10303-46:1994: The text font is identified by the text string given in the attribute.</para>
  /// </attribute>
  /// <inheritance>
  /// <para>List of IfcDraughtingPreDefinedTextFont objects in base class inheritance order:</para>
  /// <ol>
  /// <li>IfcPreDefinedTextFont.</li>
  /// <li>IfcDraughtingPreDefinedTextFont.</li>
  /// </ol>
  /// </inheritance>
  public sealed class IfcDraughtingPreDefinedTextFont : IfcPreDefinedTextFont {
    public override IfcClassId ClassId() { return IfcClassId.IfcDraughtingPreDefinedTextFont; }

    /// <summary>
    /// The content hash is computed from Name before the base constructor runs, and the object is
    /// then registered in database.
    /// </summary>
    public IfcDraughtingPreDefinedTextFont(IfcDatabase database, IfcId id, Entry<IfcId> name)
    : this(database, id, name, ComputeContentHash(name)) {
      AddToDatabase();
    }
    
    /// <summary>
    /// This constructor skips registration, so Spawn can build a probe with a null database to look
    /// up equal content.
    /// </summary>
    private IfcDraughtingPreDefinedTextFont(IfcDatabase database, IfcId id, Entry<IfcId> name, UInt32 contentHash)
    : base(database, id, name, contentHash) {
    }
    

    public static IfcDraughtingPreDefinedTextFont Spawn(IfcDatabase db, Entry<IfcId> name) {
      uint contentHash = ComputeContentHash(name);
      // The probe is matched against stored objects by content hash and content.
      var existing = db.ExistingIfcId(new IfcDraughtingPreDefinedTextFont(null, IfcId.Null, name, contentHash));
      // If several objects match, the smallest id is returned; for example, ids 9 and 4 give
      // object 4.
      if (existing != null)
        return (IfcDraughtingPreDefinedTextFont)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // A new object takes the next id after the current maximum, for example 41 when the maximum
      // is 40.
      var result = new IfcDraughtingPreDefinedTextFont(db, new IfcId(db.MaxIfcId() + 1), name, contentHash);
      result.AddToDatabase();
      return result;
    }
    
    /// <summary>
    /// Only data[0] is read. An empty list is treated as "$", and any further items are ignored.
    /// </summary>
    public static (bool success, IfcBase obj) TryDraughtingPreDefinedTextFontFromIfcString(IfcDatabase database, IfcId id, QGuid  guid, List<string> data) {
      string s;
      bool success = true;
      // A failed parse is reported and replaced by a null Name entry, so an object is still
      // created.
      s = 0 < data.Count ? data[0] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDraughtingPreDefinedTextFont {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); name = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      // The object is registered even when success is false.
      return (success, new IfcDraughtingPreDefinedTextFont(database, id, name));
    }

    public override string ToString() {
      return 
        ImportIO.ToIfcString(IfcId) + 
        $"= IFCDRAUGHTINGPREDEFINEDTEXTFONT({ImportIO.SelectToIfcString(Name, Database)});";
    }

    /// <summary>
    /// This adds no references of its own; it passes on exactly what the base class yields.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach(var id in base.ReferencedIfcIds())
        yield return id;
    }


    /// <summary>
    /// The id and Name are mapped through map, and the constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var newid = this.IfcId.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var obj = new IfcDraughtingPreDefinedTextFont(other, newid, name);
    }

    public override bool SameData(IIfcBase item) =>
      SameContent(item);

    public override bool SameContent(IIfcBase item) {
      if (item is null)
        return false;
      // Because the class is sealed, this type test is enough and no class id check is needed.
      if (!(item is IfcDraughtingPreDefinedTextFont obj))
        return false;
      if (Name != obj.Name)
        return false;
      return true;
    }

    /// <summary>
    /// Name is the only input, so objects that are equal under SameContent share this hash.
    /// </summary>
    static private uint ComputeContentHash(Entry<IfcId> name) {
      Crc32 hash = new Crc32();
      ImportIO.Add(hash, name);
      return hash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// The hash covers Name and then this object's add-on set, looked up by its id; a missing list
    /// counts as null.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      var a = addOns != null && addOns.TryGetValue(IfcId, out var v) ? v : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, a, addOns, true));
      return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null)
        return false;
      if (!(item is IfcDraughtingPreDefinedTextFont obj))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name, itemAddOns))
        return false;
      // Each side's add-ons are looked up in its own dictionary under its own id.
      var a = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var va) ? va : null;
      var b = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var vb) ? vb : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, obj.Database, b, itemAddOns, true))
        return false;
      return true;
    }

  }
}
