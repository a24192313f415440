/*
 * Represents a swept solid whose six attributes are references into an IfcDatabase, and handles
 * creating, parsing, printing, copying and comparing it. Objects enter the database in one of
 * three ways: the public constructor, Spawn, which reuses an existing object with equal content,
 * or the parser, which builds one from positional string fields. A CRC32 of the six attribute
 * entries, taken in attribute order, is the content hash handed to the base class. Equality has
 * two levels: SameContent compares the stored entries directly, while DeepHash and DeepEquals
 * follow referenced objects and add-on sets through the owning databases.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
                                        
namespace NotIfc.Ifc4x3Add2 {
  public class IfcFixedReferenceSweptAreaSolid : IfcDirectrixCurveSweptAreaSolid {

    /// <summary>
    /// Sixth attribute, added after the five inherited ones; it feeds the content hash and both
    /// equality checks, and it appears in ReferencedIfcIds only when it holds a non-null value.
    /// </summary>
    public readonly Entry<IfcId> FixedReference;

    public override IfcClassId ClassId() { return IfcClassId.IfcFixedReferenceSweptAreaSolid; }
    
    /// <summary>
    /// Computes the content hash from all six attributes and registers the new object in the
    /// database at once, so the parser and AddCopyTo get objects that are already stored.
    /// </summary>
    public IfcFixedReferenceSweptAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<IfcId> startParam_4, Entry<IfcId> endParam_5, Entry<IfcId> fixedReference_6) : this(database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6, IfcFixedReferenceSweptAreaSolid.ComputeContentHash(sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6)) {
      AddToDatabase();
    }

    /// <summary>
    /// Stores the attributes without registering anything; Spawn uses it both for a throwaway probe
    /// with no database and for the real object, which Spawn then adds itself.
    /// </summary>
    protected IfcFixedReferenceSweptAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<IfcId> startParam_4, Entry<IfcId> endParam_5, Entry<IfcId> fixedReference_6, uint contentHash) : base(database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, contentHash) {
      this.FixedReference = fixedReference_6;
    }

    /// <summary>
    /// Returns an existing object with identical content when the database has one, otherwise
    /// creates a new one with the next free id, so repeated calls with equal arguments yield a
    /// single object.
    /// </summary>
    public static IfcFixedReferenceSweptAreaSolid Spawn(IfcDatabase db, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<IfcId> startParam_4, Entry<IfcId> endParam_5, Entry<IfcId> fixedReference_6) {
      uint contentHash = ComputeContentHash(sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6);
      // The probe carries a null database and IfcId.Null; it only gives ExistingIfcId the
      // attribute values and hash to match against, and it is never added.
      var exsiting = db.ExistingIfcId(new IfcFixedReferenceSweptAreaSolid(null, IfcId.Null, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6, contentHash));
      if(exsiting != null) {
        // When several stored objects match, the smallest id wins; for example, matches with ids
        // 12 and 40 return object 12, so the result does not depend on match order.
        return (IfcFixedReferenceSweptAreaSolid)db.GetObject(new IfcId((exsiting.Select(x => x.Id)).Min()));
      }
      // The new id is one above the current maximum; for example, a maximum of 57 gives 58.
      var result = new IfcFixedReferenceSweptAreaSolid(
        db,
        new IfcId(db.MaxIfcId() + 1),
        sweptArea_1,
        position_2,
        directrix_3,
        startParam_4,
        endParam_5,
        fixedReference_6,
        contentHash
      );
      // Needed because the protected constructor does not register the object; without this call
      // the returned object would not be in db.
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// Parses data[0] to data[5] into the six attributes in order. A field that fails to parse is
    /// logged as an error, replaced by a null entry and makes the returned flag false, but parsing
    /// continues and an object is still built.
    /// </summary>
    public static (bool, IfcBase) TryFixedReferenceSweptAreaSolidFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data) {
      bool success = true;
      string str;
      // A list shorter than six is not an error by itself, because each absent field is parsed as
      // "$".
      if(0 < data.Count) str = data[0]; else str = "$";
      Entry<IfcId> sweptArea_1;
      if(!ImportIO.TryFromIfcString(str, out sweptArea_1)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFixedReferenceSweptAreaSolid", ImportIO.ToIfcString(id), str));
        sweptArea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(1 < data.Count) str = data[1]; else str = "$";
      Entry<IfcId> position_2;
      if(!ImportIO.TryFromIfcString(str, out position_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFixedReferenceSweptAreaSolid", ImportIO.ToIfcString(id), str));
        position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(2 < data.Count) str = data[2]; else str = "$";
      Entry<IfcId> directrix_3;
      if(!ImportIO.TryFromIfcString(str, out directrix_3)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFixedReferenceSweptAreaSolid", ImportIO.ToIfcString(id), str));
        directrix_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(3 < data.Count) str = data[3]; else str = "$";
      Entry<IfcId> startParam_4;
      // The start and end parameters go through the select parser, which also needs the database,
      // unlike the plain reference fields.
      if(!ImportIO.TrySelectFromIfcString(str, database, out startParam_4)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<SELECT (IfcId)> from {2}", "IfcFixedReferenceSweptAreaSolid", ImportIO.ToIfcString(id), str));
        startParam_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(4 < data.Count) str = data[4]; else str = "$";
      Entry<IfcId> endParam_5;
      if(!ImportIO.TrySelectFromIfcString(str, database, out endParam_5)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<SELECT (IfcId)> from {2}", "IfcFixedReferenceSweptAreaSolid", ImportIO.ToIfcString(id), str));
        endParam_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(5 < data.Count) str = data[5]; else str = "$";
      Entry<IfcId> fixedReference_6;
      if(!ImportIO.TryFromIfcString(str, out fixedReference_6)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFixedReferenceSweptAreaSolid", ImportIO.ToIfcString(id), str));
        fixedReference_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The public constructor is used here, so the object is added to database even when success
      // is false.
      return (success, new IfcFixedReferenceSweptAreaSolid(database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, fixedReference_6));
    }

    /// <summary>
    /// Writes the object as one record: its id, the upper-case entity name and the six attributes
    /// separated by commas in the order the parser reads them, with the two parameters written by
    /// the select writer to match TrySelectFromIfcString.
    /// </summary>
    public override string ToString() {
      return
          ImportIO.ToIfcString(this.IfcId) + "= IFCFIXEDREFERENCESWEPTAREASOLID("
          + ImportIO.ToIfcString(this.SweptArea) + ","
          + ImportIO.ToIfcString(this.Position) + ","
          + ImportIO.ToIfcString(this.Directrix) + ","
          + ImportIO.SelectToIfcString(this.StartParam, this.Database) + ","
          + ImportIO.SelectToIfcString(this.EndParam, this.Database) + ","
          + ImportIO.ToIfcString(this.FixedReference)
          + ");";
    }

    /// <summary>
    /// Yields every id the base class reports, then the fixed reference if it is set.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach(var item in base.ReferencedIfcIds())
          yield return item;
      // An entry whose Data is not Value, or whose id is null, adds nothing, so unset references
      // never appear in the list.
      if(this.FixedReference.Data == DataEntry.Value) {
        var id = this.FixedReference.Value;
        if(!id.IsNull)
          yield return this.FixedReference.Value;
      }
    }

    /// <summary>
    /// Recreates this object in another database, translating its own id and each referenced id
    /// through map before construction.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var value_0 = this.IfcId.IfcIdCopy(map);
      var value_1 = this.SweptArea.IfcIdCopy(map);
      var value_2 = this.Position.IfcIdCopy(map);
      var value_3 = this.Directrix.IfcIdCopy(map);
      var value_4 = this.StartParam.IfcIdCopy(map);
      var value_5 = this.EndParam.IfcIdCopy(map);
      var value_6 = this.FixedReference.IfcIdCopy(map);
      // The new object is not kept because the public constructor already adds the copy to other.
      new IfcFixedReferenceSweptAreaSolid(
        other,
        value_0,
        value_1,
        value_2,
        value_3,
        value_4,
        value_5,
        value_6
      );
    }

    /// <summary>
    /// This type has no attributes outside its content, so data equality and content equality are
    /// the same test.
    /// </summary>
    public override bool SameData(IIfcBase item) { return SameContent(item); }
    public override bool SameContent(IIfcBase item) {
      if(item == null) return false;
      var targetItem = item as IfcFixedReferenceSweptAreaSolid;
      return 
        targetItem != null &&
        IfcClassId.IfcFixedReferenceSweptAreaSolid == targetItem.ClassId() &&
        this.SweptArea == targetItem.SweptArea && 
        this.Position == targetItem.Position && 
        this.Directrix == targetItem.Directrix && 
        this.StartParam == targetItem.StartParam && 
        this.EndParam == targetItem.EndParam && 
        this.FixedReference == targetItem.FixedReference; }

    /// <summary>
    /// Feeds the six entries into a CRC32 in attribute order and returns crc.Inverse; reordering
    /// the calls would give a different hash for the same content.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<IfcId> startParam_4, Entry<IfcId> endParam_5, Entry<IfcId> fixedReference_6) {
      var crc = new Crc32();
      ImportIO.Add(crc, sweptArea_1);
      ImportIO.Add(crc, position_2);
      ImportIO.Add(crc, directrix_3);
      ImportIO.Add(crc, startParam_4);
      ImportIO.Add(crc, endParam_5);
      ImportIO.Add(crc, fixedReference_6);
      return crc.Inverse;
    }

    /// <summary>
    /// This type attaches to no other object, so it reports no add-on targets.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Hashes the structure reachable from this object: each attribute goes through AddDeepHash
    /// against this.Database and addOns rather than being hashed by its raw id, then the hash of
    /// the add-on set registered for this id is folded in.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(this.Database, this.SweptArea, addOns);
      crc.AddDeepHash(this.Database, this.Position, addOns);
      crc.AddDeepHash(this.Database, this.Directrix, addOns);
      crc.AddDeepHash(this.Database, this.StartParam, addOns);
      crc.AddDeepHash(this.Database, this.EndParam, addOns);
      crc.AddDeepHash(this.Database, this.FixedReference, addOns);
      // A null addOns dictionary, or one with no entry for this id, passes null as this object's
      // add-on list.
      var addOnsOfThis = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnsOfThisList) ? addOnsOfThisList : null;
      crc.Add(this.Database.DeepHashExpressSet(addOnsOfThis, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares structure across two databases one attribute at a time and returns false at the
    /// first mismatch, so the cheap type checks run before any recursive comparison.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
      if(item == null) return false;
      var targetItem = item as IfcFixedReferenceSweptAreaSolid;
      if(targetItem == null) return false;
      if(IfcClassId.IfcFixedReferenceSweptAreaSolid != targetItem.ClassId()) return false;
      if(!this.Database.DeepEquals(this.SweptArea, thisAddOns, targetItem.Database, targetItem.SweptArea, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.Position, thisAddOns, targetItem.Database, targetItem.Position, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.Directrix, thisAddOns, targetItem.Database, targetItem.Directrix, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.StartParam, thisAddOns, targetItem.Database, targetItem.StartParam, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.EndParam, thisAddOns, targetItem.Database, targetItem.EndParam, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.FixedReference, thisAddOns, targetItem.Database, targetItem.FixedReference, itemAddOns)) return false;
      // Same lookup as in DeepHash, done on each side with its own dictionary and id, so the final
      // set comparison may receive null for either side.
      var addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnsOfThisList) ? addOnsOfThisList : null;
      var addOnsOfItem = itemAddOns != null && itemAddOns.TryGetValue(targetItem.IfcId, out var addOnsOfItemList) ? addOnsOfItemList : null;
      return this.Database.DeepEqualsExpressSet(addOnsOfThis, thisAddOns, targetItem.Database, addOnsOfItem, itemAddOns, true);
    }
  }
}
