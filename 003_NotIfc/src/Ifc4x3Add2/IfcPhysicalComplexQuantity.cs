/*
 * Models a complex physical quantity that groups other quantity entities by id, with every
 * attribute wrapped in an Entry and stored in an IfcDatabase. Instances come from three places:
 * the public constructor, Spawn, and TryPhysicalComplexQuantityFromIfcString. The public
 * constructor computes the content hash and registers the object. Spawn first looks for an
 * existing entity with equal content and reuses it. The parser reads positional attribute strings
 * and replaces any unparsable one with a null entry. ToString writes the entity back out in the
 * same attribute order the parser reads. ReferencedIfcIds, AddCopyTo, SameContent, DeepHash and
 * DeepEquals let callers walk references, copy into another database and compare entities
 * shallowly or through their referenced content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcPhysicalComplexQuantity : IfcPhysicalQuantity {
    /// <summary>
    /// Ids of the grouped quantities. Hashing and comparison handle this field through the
    /// ExpressSet helpers, not through plain Entry equality as the other fields do.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> HasQuantities;
    public readonly Entry<IfcId> Discrimination;
    public readonly Entry<IfcId> Quality;
    public readonly Entry<IfcId> Usage;
    public override IfcClassId ClassId() {
      return IfcClassId.IfcPhysicalComplexQuantity;
    }

    /// <summary>
    /// The caller supplies the id. The content hash is computed from all six attributes before the
    /// private constructor runs. Both the parser and AddCopyTo create their objects this way.
    /// </summary>
    public IfcPhysicalComplexQuantity(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<ReadOnlyCollection<IfcId>> hasQuantities_3,
      Entry<IfcId> discrimination_4,
      Entry<IfcId> quality_5,
      Entry<IfcId> usage_6) : this(
          database,
          id,
          name_1,
          description_2,
          hasQuantities_3,
          discrimination_4,
          quality_5,
          usage_6,
          ComputeContentHash(
            name_1,
            description_2,
            hasQuantities_3,
            discrimination_4,
            quality_5,
            usage_6)) {
      // Registration runs only after the private constructor has assigned every field, so the
      // database never sees a half-initialised object.
      AddToDatabase();
    }

    /// <summary>
    /// Assigns fields without registering anything. Spawn relies on this to build an unregistered
    /// probe object with a null database.
    /// </summary>
    IfcPhysicalComplexQuantity(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<ReadOnlyCollection<IfcId>> hasQuantities_3,
      Entry<IfcId> discrimination_4,
      Entry<IfcId> quality_5,
      Entry<IfcId> usage_6,
      uint contentHash) : base(
        database,
        id,
        name_1,
        description_2,
        contentHash) {
      HasQuantities = hasQuantities_3;
      Discrimination = discrimination_4;
      Quality = quality_5;
      Usage = usage_6;
    }

    /// <summary>
    /// Returns an existing entity with equal content if the database has one; otherwise it creates
    /// and registers a new one with the next free id.
    /// </summary>
    public static IfcPhysicalComplexQuantity Spawn(
      IfcDatabase db,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<ReadOnlyCollection<IfcId>> hasQuantities_3,
      Entry<IfcId> discrimination_4,
      Entry<IfcId> quality_5,
      Entry<IfcId> usage_6) {
      // The hash is computed once here and passed to both the probe and the real instance, so the
      // two carry the same value.
      uint h = ComputeContentHash(
        name_1,
        description_2,
        hasQuantities_3,
        discrimination_4,
        quality_5,
        usage_6);
      // The probe has a null database and IfcId.Null, so it is never added to db. It exists only
      // so ExistingIfcId can look for content matches, and a null result means there are none.
      var sols = db.ExistingIfcId(new IfcPhysicalComplexQuantity(
        null,
        IfcId.Null,
        name_1,
        description_2,
        hasQuantities_3,
        discrimination_4,
        quality_5,
        usage_6,
        h));
      if (sols != null) {
        // When several entities match, the smallest id wins. For example, matches #12 and #7
        // return #7, so repeated Spawn calls resolve to the same object.
        return (IfcPhysicalComplexQuantity)db.GetObject(new IfcId(sols.Select(x => x.Id).Min()));
      }
      // The new id is one past the current maximum. For example, if the maximum is 41, the new
      // object gets id 42.
      var ret = new IfcPhysicalComplexQuantity(
        db,
        new IfcId(db.MaxIfcId() + 1),
        name_1,
        description_2,
        hasQuantities_3,
        discrimination_4,
        quality_5,
        usage_6,
        h);
      // The private constructor does not register, so this call is what adds the new object to db.
      ret.AddToDatabase();
      return ret;
    }

    /// <summary>
    /// Position i of data holds the text of attribute i+1. Each failed parse logs an error, clears
    /// the success flag and substitutes a null entry, so the method always returns an object
    /// together with a flag that says whether every field parsed.
    /// </summary>
    public static (bool, IfcBase) TryPhysicalComplexQuantityFromIfcString(
      IfcDatabase database,
      IfcId id,
      QGuid c,
      List<string> data) {
      string s;
      var ret_b = true;
      // A missing position is read as "$". For example, if data has four items, Quality and Usage
      // are parsed from "$".
      s = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPhysicalComplexQuantity " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPhysicalComplexQuantity " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasQuantities_3)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPhysicalComplexQuantity " + id.ToIfcString() +
          " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // On failure this field gets an empty id collection rather than a null collection value.
        hasQuantities_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> discrimination_4)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPhysicalComplexQuantity " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        discrimination_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> quality_5)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPhysicalComplexQuantity " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        quality_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> usage_6)) {
        ret_b = false;
        Messages.Handle(
          Messages.Type.Error,
          "IfcPhysicalComplexQuantity " + id.ToIfcString() +
          " : Cannot parse Entry<IfcId> from " + s);
        usage_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Construction goes through the public constructor, so the object is added to the database
      // even when the flag is false.
      return (ret_b, new IfcPhysicalComplexQuantity(
        database,
        id,
        name_1,
        description_2,
        hasQuantities_3,
        discrimination_4,
        quality_5,
        usage_6));
    }

    /// <summary>
    /// Fields are written in the same order the parser reads them. Select-typed fields are rendered
    /// through SelectToIfcString with the owning database, and HasQuantities is rendered through
    /// the plain collection writer.
    /// </summary>
    public override string ToString() {
      return ImportIO.ToIfcString(IfcId) + "= IFCPHYSICALCOMPLEXQUANTITY(" +
        ImportIO.SelectToIfcString(Name, Database) + "," +
        ImportIO.SelectToIfcString(Description, Database) + "," +
        ImportIO.ToIfcString(HasQuantities) + "," +
        ImportIO.SelectToIfcString(Discrimination, Database) + "," +
        ImportIO.SelectToIfcString(Quality, Database) + "," +
        ImportIO.SelectToIfcString(Usage, Database) + ");";
    }

    /// <summary>
    /// Base references (Name, Description) come first. Each remaining field contributes only when
    /// its Data is Value, and null ids are skipped, including null ids inside HasQuantities.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (var id in base.ReferencedIfcIds()) {
        yield return id;
      }
      if (HasQuantities.Data == DataEntry.Value && HasQuantities.Value != null) {
        foreach (var id in HasQuantities.Value.Where(id => !id.IsNull)) {
          yield return id;
        }
      }
      if (Discrimination.Data == DataEntry.Value && !Discrimination.Value.IsNull) {
        yield return Discrimination.Value;
      }
      if (Quality.Data == DataEntry.Value && !Quality.Value.IsNull) {
        yield return Quality.Value;
      }
      if (Usage.Data == DataEntry.Value && !Usage.Value.IsNull) {
        yield return Usage.Value;
      }
    }

    /// <summary>
    /// Every id-bearing field is remapped through map. The public constructor registers the copy in
    /// other, and the copy is not returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var id = SharedExtensions.IfcIdCopy(IfcId, map);
      var name = Name.IfcIdCopy(map);
      var description = Description.IfcIdCopy(map);
      var hasQuantities = HasQuantities.IfcIdCopy(map);
      var discrimination = Discrimination.IfcIdCopy(map);
      var quality = Quality.IfcIdCopy(map);
      var usage = Usage.IfcIdCopy(map);
      new IfcPhysicalComplexQuantity(other, id, name, description, hasQuantities, discrimination, quality, usage);
    }

    /// <summary>
    /// This class has no identity fields beyond its content, so data equality is the same as
    /// content equality.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var opt = item as IfcPhysicalComplexQuantity;
      if (opt == null) {
        return false;
      }
      return (
        Name == opt.Name &&
        Description == opt.Description &&
        HasQuantities.ContentEqualsExpressSet(opt.HasQuantities) &&
        Discrimination == opt.Discrimination &&
        Quality == opt.Quality &&
        Usage == opt.Usage);
    }

    /// <summary>
    /// Builds a CRC32 over the six attributes in declaration order, and HasQuantities goes through
    /// AddExpressSet. Reordering these calls changes every hash, including the one Spawn passes
    /// with its lookup probe.
    /// </summary>
    static uint ComputeContentHash(
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      Entry<ReadOnlyCollection<IfcId>> hasQuantities_3,
      Entry<IfcId> discrimination_4,
      Entry<IfcId> quality_5,
      Entry<IfcId> usage_6) {
      var crc32 = new Crc32();
      crc32.Add(name_1);
      crc32.Add(description_2);
      crc32.AddExpressSet(hasQuantities_3);
      crc32.Add(discrimination_4);
      crc32.Add(quality_5);
      crc32.Add(usage_6);
      return crc32.Inverse;
    }

    /// <summary>
    /// Returns no ids, so this entity contributes no add-on relation to any other entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike ComputeContentHash, references are hashed through AddDeepHash against Database rather
    /// than as raw ids. The hash of this entity's add-on list from addOns is folded in last.
    /// </summary>
    public override uint DeepHash(
      Dictionary<IfcId, List<IfcId>> addOns,
      bool callAsAddOn) {
      var crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      crc32.AddDeepHashExpressSet(Database, HasQuantities, addOns);
      crc32.AddDeepHash(Database, Discrimination, addOns);
      crc32.AddDeepHash(Database, Quality, addOns);
      crc32.AddDeepHash(Database, Usage, addOns);
      List<IfcId> ids;
      // If addOns is null or has no entry for this id, null is passed and hashed as the add-on
      // list.
      ids = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> AddOns)
        ? AddOns
        : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(
        Database, ids, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Checks each attribute in turn through deep comparison, which may resolve referenced entities
    /// in either database, and returns false at the first difference. The two add-on lists are
    /// compared last.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn) {
      if (item == null) {
        return false;
      }
      var opt = item as IfcPhysicalComplexQuantity;
      if (opt == null) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, Name, thisAddOns, opt.Database, opt.Name, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, Description, thisAddOns, opt.Database, opt.Description, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEqualsExpressSet(
          Database, HasQuantities, thisAddOns, opt.Database, opt.HasQuantities, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, Discrimination, thisAddOns, opt.Database, opt.Discrimination, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, Quality, thisAddOns, opt.Database, opt.Quality, itemAddOns)) {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(
          Database, Usage, thisAddOns, opt.Database, opt.Usage, itemAddOns)) {
        return false;
      }
      // Add-on lists are looked up by each side's own id in its own dictionary; either side falls
      // back to null when nothing is registered for it.
      List<IfcId> idsA;
      idsA = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> AddOns))
        ? AddOns : null;
      List<IfcId> idsB;
      idsB = (itemAddOns != null && itemAddOns.TryGetValue(opt.IfcId, out List<IfcId> opt_AddOns))
        ? opt_AddOns : null;
      return SharedDeepComparison.DeepEqualsExpressSet(
        Database, idsA, thisAddOns, opt.Database, idsB, itemAddOns, true);
    }
  }
}
