/*
 * Stores a minute-of-hour integer as a shared object in an IfcDatabase. Spawn hashes the integer
 * and reuses an equal stored object when the database reports one. Otherwise it registers a new
 * object with a fresh id. Unlike the measure types, it carries no defined-type or real-value
 * interface. It refers to no other objects, so the reference, add-on and deep comparison methods
 * reduce to the value itself.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcMinuteInHour : IfcBase, IIfcInline {
    public readonly int Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMinuteInHour; }
    

    /// <summary>
    /// Accepts 0 through 59 inclusive: 0 and 59 pass, while -1 and 60 fail. Spawn does not call
    /// this, so range checking rests with the caller.
    /// </summary>
    public static bool ValidData(IfcDatabase database, int value) {
      return 0 <= value && value <= 59;
    }

    private IfcMinuteInHour(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    private IfcMinuteInHour(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcMinuteInHour Spawn(IfcDatabase db, int value) {
      var hash = ImportIO.ContentHash(value);
      var exists = db.ExistingIfcId(new IfcMinuteInHour(null, IfcId.Null,  value, hash));
      if (exists != null) {
        return (IfcMinuteInHour) db.GetObject(exists.First());
      }
      var thisObject = new IfcMinuteInHour(db, new IfcId( db.MinIfcId() - 1 ),  value, hash);
      thisObject.AddToDatabase();
      return thisObject;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The copy registers itself in the other database through the three-argument constructor,
      // with its id mapped by IfcIdCopy.
      var copy = new IfcMinuteInHour(other, this.IfcId.IfcIdCopy(map),  Value);
    }
    
    public override string ToString() {
      return "IFCMINUTEINHOUR(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var itemType = item as IfcMinuteInHour;
      if (item != null && itemType != null) {
        // Integer comparison is exact, so 5 matches only 5.
        return 
          Value == itemType.Value;
      } else {
        return false;
      }
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      return ContentHash;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
  }
}
