using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
  ///<summary>
  /// <para>The IfcDraughtingPreDefinedCurveFont is an IfcPreDefinedCurveFont that has the draughting preferred curve fonts name set. On a very fine drawing (such as a printed circuit board or an integrated circuit diagram) it will be possible to create curve fonts that include the basic lines and then superimpose variations as required for the particular application. For example, where a dotted line represents the coaxial cable, the initial lines are sufficient until it is time to enhance and identify the particular cable. Then a larger dotted curve can be used further specifying the type of cable.</para>
  /// <para>HISTORY: New entity in IFC Release 1.0.</para>
  /// </summary>
  /// <attribute name="Name">
  ///<para>Definition from ISO 10303-46:1994: The curve font is identified by the text string given in the attribute.</para>
  /// </attribute>
  /// <inheritance>
  /// <para>List of IfcDraughtingPreDefinedCurveFont objects in base class inheritance order:</para>
  /// <ol>
  /// <li>IfcPreDefinedCurveFont.</li>
  /// <li>IfcDraughtingPreDefinedCurveFont.</li>
  /// </ol>
  /// </inheritance>
  public sealed class IfcDraughtingPreDefinedCurveFont : IfcPreDefinedCurveFont {
    /// <summary>
    /// Only the class id and output keyword distinguish this from the base curve font; Name lives
    /// in the base.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcDraughtingPreDefinedCurveFont; }

    /// <summary>
    /// The public constructor always registers the record with the database.
    /// </summary>
    public IfcDraughtingPreDefinedCurveFont(IfcDatabase database, IfcId id, Entry<IfcId> name)
    : this(database, id, name, ComputeContentHash(name)) {
      AddToDatabase();
    }
    
    /// <summary>
    /// This constructor does not register, so Spawn can build an unregistered probe with a null
    /// database for the content lookup.
    /// </summary>
    private IfcDraughtingPreDefinedCurveFont(IfcDatabase database, IfcId id, Entry<IfcId> name, UInt32 contentHash)
    : base(database, id, name, contentHash) {
    }
    

    public static IfcDraughtingPreDefinedCurveFont Spawn(IfcDatabase db, Entry<IfcId> name) {
      uint contentHash = ComputeContentHash(name);
      var existing = db.ExistingIfcId(new IfcDraughtingPreDefinedCurveFont(null, IfcId.Null, name, contentHash));
      // When duplicates exist, the smallest id wins, so equal content always maps to the same
      // record.
      if (existing != null)
        return (IfcDraughtingPreDefinedCurveFont)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // New ids are one above the database maximum; registration is explicit here.
      var result = new IfcDraughtingPreDefinedCurveFont(db, new IfcId(db.MaxIfcId() + 1), name, contentHash);
      result.AddToDatabase();
      return result;
    }
    
    public static (bool success, IfcBase obj) TryDraughtingPreDefinedCurveFontFromIfcString(IfcDatabase database, IfcId id, QGuid  guid, List<string> data) {
      string s;
      bool success = true;
      // Fewer fields than expected are read as "$"; a parse failure logs an error, stores null and
      // returns success false, while the record is still built and registered.
      s = 0 < data.Count ? data[0] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDraughtingPreDefinedCurveFont {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); name = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      return (success, new IfcDraughtingPreDefinedCurveFont(database, id, name));
    }

    public override string ToString() {
      return 
        ImportIO.ToIfcString(IfcId) + 
        $"= IFCDRAUGHTINGPREDEFINEDCURVEFONT({ImportIO.SelectToIfcString(Name, Database)});";
    }

    /// <summary>
    /// No references beyond the base's Name are added.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach(var id in base.ReferencedIfcIds())
        yield return id;
    }


    /// <summary>
    /// The copied record is placed in the other database by the public constructor; only the mapped
    /// ids are needed.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var newid = this.IfcId.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var obj = new IfcDraughtingPreDefinedCurveFont(other, newid, name);
    }

    public override bool SameData(IIfcBase item) =>
      SameContent(item);

    public override bool SameContent(IIfcBase item) {
      if (item is null)
        return false;
      // Because the class is sealed, this type test alone ensures the same class id.
      if (!(item is IfcDraughtingPreDefinedCurveFont obj))
        return false;
      if (Name != obj.Name)
        return false;
      return true;
    }

    /// <summary>
    /// Must hash exactly the fields SameContent compares, here only Name, or identical records
    /// would be missed in the lookup.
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
    /// Add-ons are hashed as a set, so their order does not change the result; with no map or
    /// entry, none are hashed.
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
      if (!(item is IfcDraughtingPreDefinedCurveFont obj))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name, itemAddOns))
        return false;
      // Add-on lists are looked up per database using each record's own id.
      var a = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var va) ? va : null;
      var b = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var vb) ? vb : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, obj.Database, b, itemAddOns, true))
        return false;
      return true;
    }

  }
}
