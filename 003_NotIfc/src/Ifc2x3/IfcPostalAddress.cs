/*
 * Holds one postal address in an IfcDatabase: three entries passed to the IfcAddress base plus
 * seven of its own, all folded into a content hash when the object is built.
 * TryPostalAddressFromIfcString reads the entries from a list of text tokens, and ToString writes
 * them back in the same order as one IFCPOSTALADDRESS record. The public constructor registers the
 * object at once. Spawn first asks the database for an equal object and reuses it. AddCopyTo
 * rebuilds the object in another database with its ids remapped. The content hash, SameContent,
 * DeepHash and DeepEquals all visit the fields in the same order.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// Sealed, so each comparison can demand exactly this type through an as-cast.
  /// </summary>
  public sealed class IfcPostalAddress : IfcAddress
  {
    /// <summary>
    /// Each entry pairs a DataEntry state with an IfcId, and only the Value state with a non-null
    /// id counts as a reference in ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcId> InternalLocation;
    /// <summary>
    /// The Value of this entry may be null, so readers check it before enumerating.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> AddressLines;
    public readonly Entry<IfcId> PostalBox;
    public readonly Entry<IfcId> Town;
    public readonly Entry<IfcId> Region;
    public readonly Entry<IfcId> PostalCode;
    public readonly Entry<IfcId> Country;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcPostalAddress;
    }

    /// <summary>
    /// Computes the hash from the arguments, stores them through the private constructor and then
    /// calls AddToDatabase. Every call therefore registers the object under the id the caller
    /// supplies, and both the parser and AddCopyTo rely on that.
    /// </summary>
    public IfcPostalAddress(IfcDatabase database, IfcId id,
                            Entry<IfcAddressTypeEnum> purpose_1,
                            Entry<IfcId> description_2,
                            Entry<IfcId> userDefinedPurpose_3,
                            Entry<IfcId> internalLocation_4,
                            Entry<ReadOnlyCollection<IfcId>> addressLines_5,
                            Entry<IfcId> postalBox_6,
                            Entry<IfcId> town_7,
                            Entry<IfcId> region_8,
                            Entry<IfcId> postalCode_9,
                            Entry<IfcId> country_10)
    : this(database, id, purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10, ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Stores the fields without registering anything. Spawn uses it for a throwaway probe with no
    /// database and for a new object that it registers itself.
    /// </summary>
    private IfcPostalAddress(IfcDatabase database, IfcId id,
                             Entry<IfcAddressTypeEnum> purpose_1,
                             Entry<IfcId> description_2,
                             Entry<IfcId> userDefinedPurpose_3,
                             Entry<IfcId> internalLocation_4,
                             Entry<ReadOnlyCollection<IfcId>> addressLines_5,
                             Entry<IfcId> postalBox_6,
                             Entry<IfcId> town_7,
                             Entry<IfcId> region_8,
                             Entry<IfcId> postalCode_9,
                             Entry<IfcId> country_10,
                             uint contentHash)
    : base(database, id, purpose_1, description_2, userDefinedPurpose_3, contentHash)
    {
      this.InternalLocation = internalLocation_4;
      this.AddressLines = addressLines_5;
      this.PostalBox = postalBox_6;
      this.Town = town_7;
      this.Region = region_8;
      this.PostalCode = postalCode_9;
      this.Country = country_10;
    }

    public static IfcPostalAddress Spawn(IfcDatabase db,
                            Entry<IfcAddressTypeEnum> purpose_1,
                            Entry<IfcId> description_2,
                            Entry<IfcId> userDefinedPurpose_3,
                            Entry<IfcId> internalLocation_4,
                            Entry<ReadOnlyCollection<IfcId>> addressLines_5,
                            Entry<IfcId> postalBox_6,
                            Entry<IfcId> town_7,
                            Entry<IfcId> region_8,
                            Entry<IfcId> postalCode_9,
                            Entry<IfcId> country_10)
    {
      // The hash is computed once and passed to both constructions below, so it is not recomputed.
      uint contentHash = ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10);
      // The probe has a null database and IfcId.Null, so only its content can matter to the
      // lookup.
      IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPostalAddress(null, IfcId.Null, purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10, contentHash));
      if (existing != null)
      {
        // If several matching ids come back, the lowest is reused. For matches 7 and 3, object 3
        // is returned.
        return (IfcPostalAddress)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      // A new object takes one more than the current highest id. With highest id 41 it gets 42,
      // and it is registered only after it is fully built.
      IfcPostalAddress result = new IfcPostalAddress(db, new IfcId(db.MaxIfcId() + 1), purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// Parses ten positional tokens. It never stops at the first error: every bad field is logged
    /// and replaced by a Null entry, and the flag reports whether any field failed.
    /// </summary>
    public static ValueTuple<bool, IfcBase> TryPostalAddressFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string str;
      bool result = true;
      // A list shorter than ten tokens is read as if the missing positions held "$".
      str = 0 < data.Count ? data[0] : "$";
      Entry<IfcAddressTypeEnum> purpose_1;
      if (!ImportIO.TryFromIfcString(str, out purpose_1))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcAddressTypeEnum> from " + str);
        // The fallback keeps the object buildable, so the rest of the fields are still parsed and
        // reported.
        purpose_1 = new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL);
      }
      str = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> description_2;
      if (!ImportIO.TryFromIfcString(str, out description_2))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> userDefinedPurpose_3;
      if (!ImportIO.TryFromIfcString(str, out userDefinedPurpose_3))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        userDefinedPurpose_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> internalLocation_4;
      if (!ImportIO.TryFromIfcString(str, out internalLocation_4))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        internalLocation_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 4 < data.Count ? data[4] : "$";
      Entry<ReadOnlyCollection<IfcId>> addressLines_5;
      if (!ImportIO.TryFromIfcString(str, out addressLines_5))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        // The collection fallback uses the shared empty collection rather than null.
        addressLines_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> postalBox_6;
      if (!ImportIO.TryFromIfcString(str, out postalBox_6))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        postalBox_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> town_7;
      if (!ImportIO.TryFromIfcString(str, out town_7))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        town_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> region_8;
      if (!ImportIO.TryFromIfcString(str, out region_8))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        region_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 8 < data.Count ? data[8] : "$";
      Entry<IfcId> postalCode_9;
      if (!ImportIO.TryFromIfcString(str, out postalCode_9))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        postalCode_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 9 < data.Count ? data[9] : "$";
      Entry<IfcId> country_10;
      if (!ImportIO.TryFromIfcString(str, out country_10))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, "IfcPostalAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        country_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Built through the public constructor, so the object is registered under id even when
      // result is false.
      return new ValueTuple<bool, IfcBase>(result, new IfcPostalAddress(database, id, purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10));
    }

    public override string ToString()
    {
      // Purpose is written with ToIfcString. The other entries go through SelectToIfcString with
      // the database, since they can name other entities. The output order matches the parse
      // positions 0 to 9.
      return ImportIO.ToIfcString(IfcId) + "= IFCPOSTALADDRESS("
               + ImportIO.ToIfcString(Purpose) + ","
               + ImportIO.SelectToIfcString(Description, Database) + ","
               + ImportIO.SelectToIfcString(UserDefinedPurpose, Database) + ","
               + ImportIO.SelectToIfcString(InternalLocation, Database) + ","
               + ImportIO.SelectToIfcString(AddressLines, Database) + ","
               + ImportIO.SelectToIfcString(PostalBox, Database) + ","
               + ImportIO.SelectToIfcString(Town, Database) + ","
               + ImportIO.SelectToIfcString(Region, Database) + ","
               + ImportIO.SelectToIfcString(PostalCode, Database) + ","
               + ImportIO.SelectToIfcString(Country, Database) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The base class's references come first, then this class's fields in declaration order.
      foreach (IfcId id in base.ReferencedIfcIds())
      {
        yield return id;
      }
      if (InternalLocation.Data == DataEntry.Value)
      {
        IfcId id = InternalLocation.Value;
        if (!id.IsNull)
        {
          yield return InternalLocation.Value;
        }
      }
      // An entry marked Value whose collection is null yields nothing.
      if (AddressLines.Data == DataEntry.Value && AddressLines.Value != null)
      {
        // Null ids inside the list are skipped. Duplicates are not removed, here or across fields,
        // so an id used twice is yielded twice.
        foreach (IfcId lineId in AddressLines.Value.Where(id => !id.IsNull))
        {
          yield return lineId;
        }
      }
      if (PostalBox.Data == DataEntry.Value)
      {
        IfcId id = PostalBox.Value;
        if (!id.IsNull)
        {
          yield return PostalBox.Value;
        }
      }
      if (Town.Data == DataEntry.Value)
      {
        IfcId id = Town.Value;
        if (!id.IsNull)
        {
          yield return Town.Value;
        }
      }
      if (Region.Data == DataEntry.Value)
      {
        IfcId id = Region.Value;
        if (!id.IsNull)
        {
          yield return Region.Value;
        }
      }
      if (PostalCode.Data == DataEntry.Value)
      {
        IfcId id = PostalCode.Value;
        if (!id.IsNull)
        {
          yield return PostalCode.Value;
        }
      }
      if (Country.Data == DataEntry.Value)
      {
        IfcId id = Country.Value;
        if (!id.IsNull)
        {
          yield return Country.Value;
        }
      }
    }

    /// <summary>
    /// Every id-bearing entry, including this object's own id, is translated through map. The
    /// public constructor then registers the copy in other, which is why the result is not kept.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId ifcid_1 = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> description_2 = Description.IfcIdCopy(map);
      Entry<IfcId> userDefinedPurpose_3 = UserDefinedPurpose.IfcIdCopy(map);
      Entry<IfcId> internalLocation_4 = InternalLocation.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> addressLines_5 = AddressLines.IfcIdCopy(map);
      Entry<IfcId> postalBox_6 = PostalBox.IfcIdCopy(map);
      Entry<IfcId> town_7 = Town.IfcIdCopy(map);
      Entry<IfcId> region_8 = Region.IfcIdCopy(map);
      Entry<IfcId> postalCode_9 = PostalCode.IfcIdCopy(map);
      Entry<IfcId> country_10 = Country.IfcIdCopy(map);
      // Purpose is passed unchanged because it holds an enum value, not an id.
      new IfcPostalAddress(other, ifcid_1, Purpose, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10);
    }

    /// <summary>
    /// No data beyond the content exists, so data equality is content equality.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
      {
        return false;
      }
      IfcPostalAddress item_1 = item as IfcPostalAddress;
      // AddressLines is compared with ContentEquals while the scalar entries use ==. Every field
      // must match for true, and another type or null gives false.
      return
                item_1 != null &&
        this.Purpose == item_1.Purpose && this.Description == item_1.Description && this.UserDefinedPurpose == item_1.UserDefinedPurpose && this.InternalLocation == item_1.InternalLocation && this.AddressLines.ContentEquals(item_1.AddressLines) && this.PostalBox == item_1.PostalBox && this.Town == item_1.Town && this.Region == item_1.Region && this.PostalCode == item_1.PostalCode && this.Country == item_1.Country;
    }

    private static uint ComputeContentHash(Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, Entry<IfcId> internalLocation_4, Entry<ReadOnlyCollection<IfcId>> addressLines_5, Entry<IfcId> postalBox_6, Entry<IfcId> town_7, Entry<IfcId> region_8, Entry<IfcId> postalCode_9, Entry<IfcId> country_10)
    {
      // The field order here fixes the hash value. Reordering or re-encoding changes every hash
      // this method computes.
      Crc32 crc = new Crc32();
      // The state byte goes first and the enum byte only when a value is present, so an unset
      // purpose and a set one hash differently.
      crc.Add((byte)purpose_1.Data);
      if (purpose_1.Data == DataEntry.Value)
      {
        crc.Add((byte)purpose_1.Value);
      }
      ImportIO.Add(crc, description_2);
      ImportIO.Add(crc, userDefinedPurpose_3);
      ImportIO.Add(crc, internalLocation_4);
      // The collection entry uses a Crc32.Add overload instead of ImportIO.Add.
      crc.Add(addressLines_5);
      ImportIO.Add(crc, postalBox_6);
      ImportIO.Add(crc, town_7);
      ImportIO.Add(crc, region_8);
      ImportIO.Add(crc, postalCode_9);
      ImportIO.Add(crc, country_10);
      return crc.Inverse;
    }

    /// <summary>
    /// An empty result means this object attaches itself as an add-on to no other entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, this follows referenced entities through the database, so two
    /// objects in different databases can hash alike when what they point to matches.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 hash = new Crc32();
      hash.Add((byte)Purpose.Data);
      if (Purpose.Data == DataEntry.Value)
      {
        hash.Add((byte)Purpose.Value);
      }
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, UserDefinedPurpose, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, InternalLocation, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, AddressLines, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, PostalBox, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Town, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Region, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, PostalCode, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Country, addOns);
      List<IfcId> aggregates;
      // A null dictionary or a missing key both mean no add-ons. Their set hash is still added,
      // with a null list.
      List<IfcId> addOnsOfThis = addOns != null && addOns.TryGetValue(this.IfcId, out aggregates) ? aggregates : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfThis, addOns, true));
      return hash.Inverse;
    }

    /// <summary>
    /// Checks the fields in the same order as DeepHash and returns false at the first mismatch. The
    /// last step compares the add-ons registered for each side.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      IfcPostalAddress cast = item as IfcPostalAddress;
      if (cast == null)
      {
        return false;
      }
      // Purpose holds no id, so it is compared directly rather than resolved.
      if (this.Purpose != cast.Purpose)
      {
        return false;
      }
      // Each reference is resolved in its own object's database, so the two objects may live in
      // different databases.
      if (!ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, cast.Database, cast.Description, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, this.UserDefinedPurpose, thisAddOns, cast.Database, cast.UserDefinedPurpose, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, this.InternalLocation, thisAddOns, cast.Database, cast.InternalLocation, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, this.AddressLines, thisAddOns, cast.Database, cast.AddressLines, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, this.PostalBox, thisAddOns, cast.Database, cast.PostalBox, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, this.Town, thisAddOns, cast.Database, cast.Town, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, this.Region, thisAddOns, cast.Database, cast.Region, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, this.PostalCode, thisAddOns, cast.Database, cast.PostalCode, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, this.Country, thisAddOns, cast.Database, cast.Country, itemAddOns))
      {
        return false;
      }
      List<IfcId> aggregates;
      // The out variable aggregates is shared by both lookups. Each lookup assigns its own result
      // before that result is read.
      List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out aggregates) ? aggregates : null;
      List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out aggregates) ? aggregates : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, cast.Database, itemAddOn, itemAddOns, true);
    }
  }
}
