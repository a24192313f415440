/*
 * Represents a postal address entity with optional internal location, address lines, postal box,
 * town, region, postal code and country. Each of these is held as an Entry that may point to
 * another entity by id. Objects are created by parsing positional text fields, by Spawn (which
 * reuses an equal address), or by copying to another database through an id map. A CRC content
 * hash over the attribute entries speeds up the search for equal addresses, while DeepEquals and
 * DeepHash follow references across databases and include add-ons. ReferencedIfcIds, ToString and
 * the comparison methods walk the attributes in the same order.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcPostalAddress : IfcAddress
  {
    /// <summary>
    /// Each attribute is an Entry whose Data flag tells whether Value is set. Only entries flagged
    /// DataEntry.Value with a non-null id are treated as references elsewhere in the class.
    /// </summary>
    public readonly Entry<IfcId> InternalLocation;
    /// <summary>
    /// Holds several ids. The parse fallback puts the shared empty collection here rather than
    /// IfcId.Null.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> AddressLines;
    public readonly Entry<IfcId> PostalBox;
    public readonly Entry<IfcId> Town;
    public readonly Entry<IfcId> Region;
    public readonly Entry<IfcId> PostalCode;
    public readonly Entry<IfcId> Country;

    public override IfcClassId ClassId() { return IfcClassId.IfcPostalAddress; }
    /// <summary>
    /// Computes the content hash from the arguments, chains to the private constructor, then
    /// registers the object with AddToDatabase. The id passed in must therefore be the one the
    /// object should occupy; both the parser and AddCopyTo rely on this.
    /// </summary>
    public IfcPostalAddress(IfcDatabase database, IfcId id, Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, Entry<IfcId> internalLocation_4, Entry<ReadOnlyCollection<IfcId>> addressLines_5, Entry<IfcId> postalBox_6, Entry<IfcId> town_7, Entry<IfcId> region_8, Entry<IfcId> postalCode_9, Entry<IfcId> country_10)
		: this(database, id, purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10, ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Sets the fields without registering anything. This lets Spawn and SpawnDeepCopyTo build a
    /// probe with a null database and IfcId.Null purely for the equality lookup.
    /// </summary>
    private IfcPostalAddress(IfcDatabase database, IfcId id, Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, Entry<IfcId> internalLocation_4, Entry<ReadOnlyCollection<IfcId>> addressLines_5, Entry<IfcId> postalBox_6, Entry<IfcId> town_7, Entry<IfcId> region_8, Entry<IfcId> postalCode_9, Entry<IfcId> country_10, uint contentHash)
        : base(database, id, purpose_1, description_2, userDefinedPurpose_3, contentHash)
    {
      InternalLocation = internalLocation_4;
      AddressLines = addressLines_5;
      PostalBox = postalBox_6;
      Town = town_7;
      Region = region_8;
      PostalCode = postalCode_9;
      Country = country_10;
    }
    /// <summary>
    /// Returns an existing equal address when the database has one, otherwise creates and registers
    /// a new one. Example: if the lookup finds matches with ids 12 and 7, the object at 7 is
    /// returned; if none match and MaxIfcId() is 40, the new address gets id 41.
    /// </summary>
    public static IfcPostalAddress Spawn(IfcDatabase db, Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, Entry<IfcId> internalLocation_4, Entry<ReadOnlyCollection<IfcId>> addressLines_5, Entry<IfcId> postalBox_6, Entry<IfcId> town_7, Entry<IfcId> region_8, Entry<IfcId> postalCode_9, Entry<IfcId> country_10)
    {
      var cs = ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10);
      // The probe carries the precomputed hash, so the lookup can compare by content without the
      // probe ever entering the database.
      var exists = db.ExistingIfcId(new IfcPostalAddress(null, IfcId.Null, purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10, cs));
      // A null result means no equal address was found.
      if (exists != null)
        return (IfcPostalAddress)db.GetObject(new IfcId(exists.Select(x => x.Id).Min()));
      var s = new IfcPostalAddress(db, new IfcId(db.MaxIfcId() + 1), purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10, cs);
      s.AddToDatabase();
      return s;
    }
    /// <summary>
    /// Reads ten positional fields in this order: purpose, description, user-defined purpose,
    /// internal location, address lines, postal box, town, region, postal code, country. A field
    /// that fails to parse is logged, replaced by a null entry and marks the result not Ok. Parsing
    /// carries on, so every bad field is reported in one pass.
    /// </summary>
    public static (bool Ok, IfcBase item) TryPostalAddressFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      var success = true;
      // Missing trailing fields read as "$". For example, with only three fields, indexes 3 to 9
      // all take that text.
      var txt = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<IfcAddressTypeEnum> a))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcAddressTypeEnum> from {txt}");
        a = new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL);
      }
      txt = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> b))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt}");
        b = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> e))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt}");
        e = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> f))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt}");
        f = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<ReadOnlyCollection<IfcId>> g))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {txt}");
        g = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      txt = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> h))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt}");
        h = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> i))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt}");
        i = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> j))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt}");
        j = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> k))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt}");
        k = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> l))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt}");
        l = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The address is built and registered under the given id even when success is false, so a
      // partly parsed entity still ends up in the database.
      return (success, new IfcPostalAddress(database, id, a, b, e, f, g, h, i, j, k, l));
}
    /// <summary>
    /// Purpose is written directly through ImportIO.ToIfcString, while each id-holding attribute
    /// goes through SelectToIfcString with Database.
    /// </summary>
    public override string ToString() { return $"{ImportIO.ToIfcString(this.IfcId)}= IFCPOSTALADDRESS({ImportIO.ToIfcString(Purpose)},{Description.SelectToIfcString(Database)},{UserDefinedPurpose.SelectToIfcString(Database)},{InternalLocation.SelectToIfcString(Database)},{AddressLines.SelectToIfcString(Database)},{PostalBox.SelectToIfcString(Database)},{Town.SelectToIfcString(Database)},{Region.SelectToIfcString(Database)},{PostalCode.SelectToIfcString(Database)},{Country.SelectToIfcString(Database)});"; }

    /// <summary>
    /// Yields the base's ids first, then each set attribute with a non-null id in declaration
    /// order. Null ids inside AddressLines are skipped one by one, and Purpose, being an enum,
    /// yields no id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      if (InternalLocation.Data == DataEntry.Value && !InternalLocation.Value.IsNull)
        yield return InternalLocation.Value;
      if (AddressLines.Data == DataEntry.Value && !(AddressLines.Value is null))
        foreach (var id in AddressLines.Value.Where(id => !id.IsNull))
          yield return id;
      if (PostalBox.Data == DataEntry.Value && !PostalBox.Value.IsNull)
        yield return PostalBox.Value;
      if (Town.Data == DataEntry.Value && !Town.Value.IsNull)
        yield return Town.Value;
      if (Region.Data == DataEntry.Value && !Region.Value.IsNull)
        yield return Region.Value;
      if (PostalCode.Data == DataEntry.Value && !PostalCode.Value.IsNull)
        yield return PostalCode.Value;
      if (Country.Data == DataEntry.Value && !Country.Value.IsNull)
        yield return Country.Value;
    }

    #region File Transfer
    /// <summary>
    /// Copies this address into other under remapped ids. Its own id and every id attribute go
    /// through IfcIdCopy with map, while Purpose holds no id and is passed unchanged. The public
    /// constructor registers the copy, and it is not checked against existing entries in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = this.IfcId.IfcIdCopy(map);
      var e_2 = Description.IfcIdCopy(map);
      var e_3 = UserDefinedPurpose.IfcIdCopy(map);
      var e_4 = InternalLocation.IfcIdCopy(map);
      var e_5 = AddressLines.IfcIdCopy(map);
      var e_6 = PostalBox.IfcIdCopy(map);
      var e_7 = Town.IfcIdCopy(map);
      var e_8 = Region.IfcIdCopy(map);
      var e_9 = PostalCode.IfcIdCopy(map);
      var e_10 = Country.IfcIdCopy(map);
      new IfcPostalAddress(other, id, Purpose, e_2, e_3, e_4, e_5, e_6, e_7, e_8, e_9, e_10);
    }
    /// <summary>
    /// Returns at once when map already holds this id. Otherwise referenced entities are spawned
    /// first, so that e_2 to e_10 hold target ids, and the content hash is then taken over those
    /// target ids.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        var e_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var e_3 = UserDefinedPurpose.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var e_4 = InternalLocation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var e_5 = AddressLines.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var e_6 = PostalBox.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var e_7 = Town.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var e_8 = Region.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var e_9 = PostalCode.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var e_10 = Country.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var cs = ComputeContentHash(Purpose, e_2, e_3, e_4, e_5, e_6, e_7, e_8, e_9, e_10);
        // An equal content hash and shallow content only make a candidate; each one is confirmed
        // by deep comparison below.
        var exists = target.ExistingIfcId(new IfcPostalAddress(null, IfcId.Null, Purpose, e_2, e_3, e_4, e_5, e_6, e_7, e_8, e_9, e_10, cs));
        if (exists != null)
        {
          // Candidates are tried in ascending id order, so the lowest-id deep match is reused and
          // mapped and no new entity is made.
          foreach (var id in exists.OrderBy(x => x.Id))
          {
            var item = (IfcPostalAddress)target.GetObject(id);
            // Passes false for callAsAddOn because this address is compared as a main entity.
            // Add-ons are still compared through thisAddOns and targetAddOns.
            if (DeepEquals(thisAddOns, item, targetAddOns, false))
            {
              map.Add(this.IfcId, id);
              return;
            }
          }
        }
        // The new id follows MaxIfcId() + 1, as in Spawn.
        var new_one = new IfcPostalAddress(target, new IfcId(target.MaxIfcId() + 1), Purpose, e_2, e_3, e_4, e_5, e_6, e_7, e_8, e_9, e_10, cs);
        new_one.AddToDatabase();
        // The mapping is recorded before the add-ons are spawned, so while they are spawned the
        // map already resolves this id to the new one.
        map.Add(this.IfcId, new_one.IfcId);
        // Each add-on id that still resolves to an object in Database is spawned onto target with
        // the new id as its hook. A null add-on list is treated as none.
        if (thisAddOns.TryGetValue(this.IfcId, out var addons) && !(addons is null))
        {
          foreach (var add in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
            add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, new_one.IfcId);
        }
      }
    }
    /// <summary>
    /// Empty because AddOnTo returns no ids, so an address never hooks onto another entity.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
      #endregion
    #region Comparison
    /// <summary>
    /// Same data is judged exactly as same content.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return this.SameContent(item);
    }
    /// <summary>
    /// Shallow comparison: ids are compared as they stand and referenced entities are not followed,
    /// so the result is meaningful only within one database. AddressLines is compared with
    /// ContentEquals rather than ==.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcPostalAddress other && this.Purpose == other.Purpose && this.Description == other.Description && this.UserDefinedPurpose == other.UserDefinedPurpose &&
        this.InternalLocation == other.InternalLocation && this.AddressLines.ContentEquals(other.AddressLines) && this.PostalBox == other.PostalBox && this.Town == other.Town &&
        this.Region == other.Region && this.PostalCode == other.PostalCode && this.Country == other.Country)
        return true;
      return false;
    }
    /// <summary>
    /// Computes a CRC-32 over the attributes in declaration order. Purpose adds its Data flag byte
    /// and, only when set, its value byte, so an unset purpose contributes one byte and a set one
    /// two. Ids are hashed, not the contents they point to, and the same inputs give the same hash,
    /// which the lookups in Spawn and SpawnDeepCopyTo rely on.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, Entry<IfcId> internalLocation_4, Entry<ReadOnlyCollection<IfcId>> addressLines_5, Entry<IfcId> postalBox_6, Entry<IfcId> town_7, Entry<IfcId> region_8, Entry<IfcId> postalCode_9, Entry<IfcId> country_10)
    {
      var crc = new Crc32();
      crc.Add((byte)purpose_1.Data);
      if (purpose_1.Data == DataEntry.Value)
        crc.Add((byte)purpose_1.Value);
      crc.Add(description_2);
      crc.Add(userDefinedPurpose_3);
      crc.Add(internalLocation_4);
      crc.Add(addressLines_5);
      crc.Add(postalBox_6);
      crc.Add(town_7);
      crc.Add(region_8);
      crc.Add(postalCode_9);
      crc.Add(country_10);
      return crc.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Hashes Purpose as ComputeContentHash does, but each reference contributes the deep hash of
    /// what it points to in Database instead of its id. The deep hash of this entity's add-on set
    /// is folded in last, with null passed when addOns has no entry for it.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();
      hash.Add((byte)Purpose.Data);
      if (Purpose.Data == DataEntry.Value)
        hash.Add((byte)Purpose.Value);
      hash.AddDeepHash(Database, Description, addOns);
      hash.AddDeepHash(Database, UserDefinedPurpose, addOns);
      hash.AddDeepHash(Database, InternalLocation, addOns);
      hash.AddDeepHash(Database, AddressLines, addOns);
      hash.AddDeepHash(Database, PostalBox, addOns);
      hash.AddDeepHash(Database, Town, addOns);
      hash.AddDeepHash(Database, Region, addOns);
      hash.AddDeepHash(Database, PostalCode, addOns);
      hash.AddDeepHash(Database, Country, addOns);
      var a = addOns != null && addOns.TryGetValue(this.IfcId, out var _a) ? _a : null;
      hash.Add(Database.DeepHashExpressSet(a, addOns, true));
      return hash.Inverse;
    }

    /// <summary>
    /// Deep comparison across two databases. Purpose must match exactly, each reference is resolved
    /// in its own database and compared by content, and the add-on sets are compared last. The
    /// first mismatch returns false without checking the rest.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null)
        return false;
      if (!(item is IfcPostalAddress other))
        return false;
      if (Purpose != other.Purpose)
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(UserDefinedPurpose, thisAddOns, other.Database, other.UserDefinedPurpose, itemAddOns))
        return false;
      if (!Database.DeepEquals(InternalLocation, thisAddOns, other.Database, other.InternalLocation, itemAddOns))
        return false;
      if (!Database.DeepEquals(AddressLines, thisAddOns, other.Database, other.AddressLines, itemAddOns))
        return false;
      if (!Database.DeepEquals(PostalBox, thisAddOns, other.Database, other.PostalBox, itemAddOns))
        return false;
      if (!Database.DeepEquals(Town, thisAddOns, other.Database, other.Town, itemAddOns))
        return false;
      if (!Database.DeepEquals(Region, thisAddOns, other.Database, other.Region, itemAddOns))
        return false;
      if (!Database.DeepEquals(PostalCode, thisAddOns, other.Database, other.PostalCode, itemAddOns))
        return false;
      if (!Database.DeepEquals(Country, thisAddOns, other.Database, other.Country, itemAddOns))
        return false;
      // A null map, or an id absent from its map, gives a null set for the final comparison.
      var a = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisA) ? thisA : null;
      var i = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemA) ? itemA : null;
      return Database.DeepEqualsExpressSet(a, thisAddOns, other.Database, i, itemAddOns, true);
    }
    #endregion
  }
}
