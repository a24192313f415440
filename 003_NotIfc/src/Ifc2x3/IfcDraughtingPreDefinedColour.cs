using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
  ///<summary>
  /// <para>The IfcDraughtingPreDefinedColour is the IfcPreDefinedColour that has 'draughting' as its predefined type. Widely used terms of colour as elements of a colour palette, such as 'RED' and 'GREEN', can be predefined with this entity, as long as they conform to ISO 10303-202.</para>
  /// <para>HISTORY: New entity in IFC Release 1.0.</para>
  /// </summary>
  /// <attribute name="Name">
  ///<para>Definition from ISO 10303-46:1994: The colour is identified by the text string given in the attribute. Colour names are not standardized across all industries.</para>
  /// </attribute>
  /// <inheritance>
  /// <para>List of IfcDraughtingPreDefinedColour objects in base class inheritance order:</para>
  /// <ol>
  /// <li>IfcPreDefinedColour.</li>
  /// <li>IfcDraughtingPreDefinedColour.</li>
  /// </ol>
  /// </inheritance>
  public sealed class IfcDraughtingPreDefinedColour : IfcPreDefinedColour {
    /// <summary>
    /// Only the class id and the output keyword differ from the base; the single Name attribute is
    /// held by the base class.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcDraughtingPreDefinedColour; }

    /// <summary>
    /// The public constructor always registers the new record with the database.
    /// </summary>
    public IfcDraughtingPreDefinedColour(IfcDatabase database, IfcId id, Entry<IfcId> name)
    : this(database, id, name, ComputeContentHash(name)) {
      AddToDatabase();
    }
    
    /// <summary>
    /// The private constructor skips registration so Spawn can build a detached probe for the
    /// duplicate lookup.
    /// </summary>
    private IfcDraughtingPreDefinedColour(IfcDatabase database, IfcId id, Entry<IfcId> name, UInt32 contentHash)
    : base(database, id, name, contentHash) {
    }
    

    public static IfcDraughtingPreDefinedColour Spawn(IfcDatabase db, Entry<IfcId> name) {
      uint contentHash = ComputeContentHash(name);
      var existing = db.ExistingIfcId(new IfcDraughtingPreDefinedColour(null, IfcId.Null, name, contentHash));
      // The lowest id among identical records is returned, keeping reuse stable.
      if (existing != null)
        return (IfcDraughtingPreDefinedColour)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // A fresh record takes the id after the current maximum and is registered explicitly.
      var result = new IfcDraughtingPreDefinedColour(db, new IfcId(db.MaxIfcId() + 1), name, contentHash);
      result.AddToDatabase();
      return result;
    }
    
    public static (bool success, IfcBase obj) TryDraughtingPreDefinedColourFromIfcString(IfcDatabase database, IfcId id, QGuid  guid, List<string> data) {
      string s;
      bool success = true;
      // An absent field is read as "$"; a parse failure is logged, Name becomes null and success
      // is false, yet the record is still created.
      s = 0 < data.Count ? data[0] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDraughtingPreDefinedColour {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); name = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      return (success, new IfcDraughtingPreDefinedColour(database, id, name));
    }

    public override string ToString() {
      return 
        ImportIO.ToIfcString(IfcId) + 
        $"= IFCDRAUGHTINGPREDEFINEDCOLOUR({ImportIO.SelectToIfcString(Name, Database)});";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach(var id in base.ReferencedIfcIds())
        yield return id;
    }


    /// <summary>
    /// The copy registers itself in the target database through the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var newid = this.IfcId.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var obj = new IfcDraughtingPreDefinedColour(other, newid, name);
    }

    public override bool SameData(IIfcBase item) =>
      SameContent(item);

    public override bool SameContent(IIfcBase item) {
      if (item is null)
        return false;
      // The type test is on this sealed class, so only another draughting colour can match.
      if (!(item is IfcDraughtingPreDefinedColour obj))
        return false;
      if (Name != obj.Name)
        return false;
      return true;
    }

    /// <summary>
    /// The hash covers Name alone, matching what SameContent compares.
    /// </summary>
    static private uint ComputeContentHash(Entry<IfcId> name) {
      Crc32 hash = new Crc32();
      ImportIO.Add(hash, name);
      return hash.Inverse;
    }

    /// <summary>
    /// This record attaches to nothing as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      // Add-ons attached to this record are folded in as an unordered set; a missing map means
      // none.
      var a = addOns != null && addOns.TryGetValue(IfcId, out var v) ? v : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, a, addOns, true));
      return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null)
        return false;
      if (!(item is IfcDraughtingPreDefinedColour obj))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name, itemAddOns))
        return false;
      // Each side's add-ons are looked up by its own id, as the records may sit in different
      // databases.
      var a = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var va) ? va : null;
      var b = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var vb) ? vb : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, obj.Database, b, itemAddOns, true))
        return false;
      return true;
    }

  }
}
