/*
 * Represents a hatch style that is defined only by an external reference. Its three id attributes
 * (location, identification, name) are held by the base class. Unlike guid-bearing entities, Spawn
 * looks up an existing object with equal content and reuses it. It creates a new one only when
 * none is found. Import, export, copying, hashing and deep comparison follow the same attribute
 * order: location, identification, name.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /*
   * IFC SCHEMA:
   * ENTITY IfcExternallyDefinedHatchStyle
   * 	SUBTYPE OF (IfcExternalReference);
   * END_ENTITY;
   */

  public sealed class IfcExternallyDefinedHatchStyle : IfcExternalReference, IIfcFillStyleSelect
  {
    // implement IfcBase

    public override IfcClassId ClassId() { return IfcClassId.IfcExternallyDefinedHatchStyle; }
    /// <summary>
    /// Computes the content hash from the three attributes and registers the object after
    /// construction. Import and AddCopyTo use this constructor.
    /// </summary>
    public IfcExternallyDefinedHatchStyle(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3) : this(database, id, location_1, identification_2, name_3, ComputeContentHash(location_1, identification_2, name_3))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Does not register the object. This allows Spawn to build an unregistered probe or an object
    /// whose registration happens later.
    /// </summary>
    private IfcExternallyDefinedHatchStyle(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, uint contentHash) : base(database, id, location_1, identification_2, name_3, contentHash)
    {
    }

    // factory

    public static IfcExternallyDefinedHatchStyle Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3)
    {
      // The hash is computed once and passed to both the probe and any new object.
      var contentHash = ComputeContentHash(location_1, identification_2, name_3);
      // The probe has no database and a Null id. It is used only for the lookup of existing
      // objects with matching content and is never added.
      var existing = db.ExistingIfcId(new IfcExternallyDefinedHatchStyle(null, IfcId.Null, location_1, identification_2, name_3, contentHash));
      // When several objects match, the one with the smallest id is returned, for example 7 out of
      // ids 7 and 12.
      if (existing != null) return (IfcExternallyDefinedHatchStyle)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // The id is one past the current maximum, for example 42 when the highest id is 41.
      var newObject = new IfcExternallyDefinedHatchStyle(db, new IfcId(db.MaxIfcId() + 1), location_1, identification_2, name_3, contentHash);
      // Registration is explicit here because the private constructor does not register the object
      // itself.
      newObject.AddToDatabase();
      return newObject;
    }

    // import

    public static (bool IsValid, IfcBase Item) TryExternallyDefinedHatchStyleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool valid = true;
      string c;
      // This entity has no global id, so arguments start at data[0] and globalId_1 is ignored.
      // Missing arguments are read as "$".
      c = 0 < data.Count ? data[0] : "$";
      Entry<IfcId> fromLocation_1;
      if (!ImportIO.TryFromIfcString(c, out fromLocation_1)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedHatchStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromLocation_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      c = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> fromIdentification_2;
      if (!ImportIO.TryFromIfcString(c, out fromIdentification_2)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedHatchStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromIdentification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      c = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> fromName_3;
      if (!ImportIO.TryFromIfcString(c, out fromName_3)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcExternallyDefinedHatchStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c); fromName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      // The object is built through the public constructor and registered even when valid is
      // false.
      return (valid, new IfcExternallyDefinedHatchStyle(database, id, fromLocation_1, fromIdentification_2, fromName_3));
    }

    // export

    public override string ToString()
    {
      // The three attributes are written in the order the importer reads them, each through
      // SelectToIfcString with the database.
      return ImportIO.ToIfcString(this.IfcId) + "= IFCEXTERNALLYDEFINEDHATCHSTYLE(" +
        ImportIO.SelectToIfcString(this.Location, this.Database) + "," +
        ImportIO.SelectToIfcString(this.Identification, this.Database) + "," +
        ImportIO.SelectToIfcString(this.Name, this.Database) +
        ");";
    }

    // referenced ifc_ids

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // This type adds no references of its own, so only those of the base class are listed.
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
    }

    // copying

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // All three attributes and the object's own id are translated through map into the target
      // database's ids.
      var ifcId = this.IfcId.IfcIdCopy(map);
      var location_1 = this.Location.IfcIdCopy(map);
      var identification_2 = this.Identification.IfcIdCopy(map);
      var name_3 = this.Name.IfcIdCopy(map);
      // The public constructor registers the copy in other.
      new IfcExternallyDefinedHatchStyle(other, ifcId, location_1, identification_2, name_3);
    }

    // comparing

    public override bool SameData(IIfcBase item)
    {
      // With no global id or owner history, data equality is the same as content equality.
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcExternallyDefinedHatchStyle other)) return false;
      if (this.Location != other.Location) return false;
      if (this.Identification != other.Identification) return false;
      if (this.Name != other.Name) return false;
      return true;
    }
    /// <summary>
    /// Hashes the same three attributes that SameContent compares, which is what allows Spawn to
    /// match existing objects by content.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3)
    {
      var c = new Crc32();
      c.Add(location_1);
      c.Add(identification_2);
      c.Add(name_3);
      return c.Inverse;
    }

    // deep hash and comparison

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Follows each referenced attribute through the database, then folds in the set of add-ons
    /// registered under this object's id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var c = new Crc32();
      c.AddDeepHash(this.Database, this.Location, addOns);
      c.AddDeepHash(this.Database, this.Identification, addOns);
      c.AddDeepHash(this.Database, this.Name, addOns);
      List<IfcId> thisAddOns; List<IfcId> IfcIds;
      // Null when addOns is null or has no entry for this id.
      thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out IfcIds) ? IfcIds : null;
      c.Add(this.Database.DeepHashExpressSet(thisAddOns, addOns, true));
      return c.Inverse;
    }
    /// <summary>
    /// Compares the three references in depth across both databases and then compares the two
    /// add-on sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcExternallyDefinedHatchStyle other)) return false;
      if (!this.Database.DeepEquals(this.Location, thisAddOns, other.Database, other.Location, itemAddOns)) return false;
      if (!this.Database.DeepEquals(this.Identification, thisAddOns, other.Database, other.Identification, itemAddOns)) return false;
      if (!this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      List<IfcId> thisIfcIds; List<IfcId> itemIfcIds;
      thisIfcIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var iids) ? iids : null;
      itemIfcIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var iiito) ? iiito : null;
      // Each side's add-ons are looked up by its own id before the final set comparison.
      return this.Database.DeepEqualsExpressSet(thisIfcIds, thisAddOns, other.Database, itemIfcIds, itemAddOns, true);
    }
  }
}
