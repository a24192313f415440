/*
 * Models a burner occurrence as an immutable record in an IfcDatabase that registers itself when
 * constructed. Spawn, TryBurnerFromIfcString and AddCopyTo all build through the public
 * constructor. That constructor hashes the content fields first and then calls AddToDatabase.
 * ToString writes the entity back as a STEP line. Equality comes in layers: SameData adds GlobalId
 * and OwnerHistory to SameContent, while DeepHash and DeepEquals follow references and attached
 * add-on items so that objects in different databases can be matched by content.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// <para>IFC definition of IfcBurner:</para>
  /// <para>An IfcBurner defines a class of devices in which a fluid substance is burned as a source of heat energy.</para>
  /// </summary>
  public sealed class IfcBurner : IfcEnergyConversionDevice
  {
    /// <summary>
    /// Set once in the private constructor; its state and value feed the content hash, the deep
    /// hash and every comparison below.
    /// </summary>
    public readonly Entry<IfcBurnerTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcBurner;

    /// <summary>
    /// Hashes the content fields before chaining so the base receives the finished hash, then
    /// registers the object; GlobalId and OwnerHistory stay out of the hash, matching SameContent.
    /// </summary>
    public IfcBurner(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
      Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
      Entry<IfcId> tag_8, Entry<IfcBurnerTypeEnum> predefinedType_9)
      :
      this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
        objectPlacement_6, representation_7, tag_8, predefinedType_9,
        ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7,
          tag_8, predefinedType_9))
    {
      // Runs only after all chained constructors finish, so the database never sees an object
      // whose PredefinedType is not yet set.
      AddToDatabase();
    }

    /// <summary>
    /// Private so no caller can pass a hash that disagrees with the fields; it neither computes a
    /// hash nor registers the object.
    /// </summary>
    IfcBurner(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
      Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
      Entry<IfcId> tag_8, Entry<IfcBurnerTypeEnum> predefinedType_9, uint contentHash)
      :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
        objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// <para>Replacement for the constructor, that assigns an unused IfcId in the spawned Database, and computes the HashCode.</para>
    /// </summary>
    public static IfcBurner Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
      Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
      Entry<IfcId> tag_8, Entry<IfcBurnerTypeEnum> predefinedType_9)
    {
      // A guid may occur only once per database; the check has to come first because constructing
      // the object registers it at once.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcBurner.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // Takes the next id above the current maximum, e.g. MaxIfcId() returning 41 gives the new
      // burner id 42.
      return new IfcBurner(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, 
        objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>
    /// Rebuilds a burner from the split attribute strings of a STEP record; data[0] is not read
    /// because the global id arrives already parsed, and each later field is parsed independently
    /// so one bad value does not stop the rest.
    /// </summary>
    public static (bool, IfcBase) TryBurnerFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      string dataString;
      bool success = true;
      // A short record is padded: an index past the end reads as the STEP unset marker "$", e.g.
      // with data.Count of 5 every field from ObjectPlacement onward is treated as unset.
      dataString = data.Count>1 ? data[1] : "$";
      // On failure the field is logged, the result flag turns false and a Null entry stands in so
      // construction can still go ahead; every attribute below repeats this pattern.
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurner " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>2 ? data[2] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurner " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>3 ? data[3] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurner " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>4 ? data[4] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurner " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>5 ? data[5] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurner " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>6 ? data[6] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> representation_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurner " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>7 ? data[7] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurner " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>8 ? data[8] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcBurnerTypeEnum> predefinedType_9))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurner " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBurnerTypeEnum> from " + dataString);
        predefinedType_9 = new Entry<IfcBurnerTypeEnum>(DataEntry.Null, IfcBurnerTypeEnum.NULL);
      }
      // The object is built, and therefore added to the database, even when success is false; only
      // the flag tells callers that some field fell back to Null.
      return (success, new IfcBurner(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
        objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    /// <summary>
    /// Writes the attributes in the same order the parser reads them; Name, Description, ObjectType
    /// and Tag go through SelectToIfcString with the database.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCBURNER("+ global::ImportIO.ToIfcString(GlobalId) + "," +ImportIO.ToIfcString(OwnerHistory) + "," +ImportIO.SelectToIfcString(Name, Database) + "," +ImportIO.SelectToIfcString(Description, Database) + "," +ImportIO.SelectToIfcString(ObjectType, Database) + "," +ImportIO.ToIfcString(ObjectPlacement) + "," +ImportIO.ToIfcString(Representation) + "," +ImportIO.SelectToIfcString(Tag, Database) + "," +ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// PredefinedType is an enum rather than a reference, so this class adds nothing to the base
    /// list.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// <para>Copy from this database to another, do this by first copying all the required references of this class.</para>
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The object's own id and every referenced id are translated through map; GlobalId and
      // PredefinedType hold no database ids and pass unchanged.
      IfcId id = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> OwnerHistory_2nd = (OwnerHistory).IfcIdCopy(map);
      Entry<IfcId> Name_3rd = (Name).IfcIdCopy(map);
      Entry<IfcId> Description_4th = (Description).IfcIdCopy(map);
      Entry<IfcId> ObjectType_5th = (ObjectType).IfcIdCopy(map);
      Entry<IfcId> ObjectPlacement_6th = (ObjectPlacement).IfcIdCopy(map);
      Entry<IfcId> Representation_7th = (Representation).IfcIdCopy(map);
      Entry<IfcId> Tag_8th = (Tag).IfcIdCopy(map);
      // The result is not kept, because the public constructor has already registered the copy in
      // other.
      new IfcBurner(other, id, GlobalId, OwnerHistory_2nd, Name_3rd, Description_4th, ObjectType_5th, ObjectPlacement_6th, Representation_7th, Tag_8th, PredefinedType);
      return;
    }

    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcBurner v)) return false;
        if (this.GlobalId != v.GlobalId) return false;
        if (this.OwnerHistory != v.OwnerHistory) return false;
      return SameContent(v);
    }
    /// <summary>
    /// Checks exactly the fields that ComputeContentHash hashes; adding an attribute to one but not
    /// the other would let equal objects hash differently.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcBurner v)) return false;
        if (this.Name != v.Name) return false;
        if (this.Description != v.Description) return false;
        if (this.ObjectType != v.ObjectType) return false;
        if (this.ObjectPlacement != v.ObjectPlacement) return false;
        if (this.Representation != v.Representation) return false;
        if (this.Tag != v.Tag) return false;
        if (this.PredefinedType != v.PredefinedType) return false;
      return true;
    }
    /// <summary>
    /// Feeds the fields into a CRC32 in schema order, so swapping two calls changes the hash of
    /// identical data.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
      Entry<IfcId> tag_8, Entry<IfcBurnerTypeEnum> predefinedType_9)
    {
      Obtevia.Crc32 crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      ImportIO.Add(crc, objectPlacement_6);
      ImportIO.Add(crc, representation_7);
      ImportIO.Add(crc, tag_8);
      // Writes the Data state byte and adds the value byte only when a value is present, so unset
      // and null entries hash differently and a leftover value inside a non-value entry is
      // ignored.
      crc.Add((byte) predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
      return crc.Inverse;
    }

    /// <summary>
    /// <para>Gives a link to the abstract that caller is an addon to, which is used when deep-equaling abstracts.</para>
    /// <para>Example: The caller is an IfcPropertySingleValue, the returned link is the containing pset.</para>
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // A burner is never an add-on to another object, so deep comparison treats it as a
      // standalone item.
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// <para>Computes a hash based on the deep content of this object, where referenced
    /// objects that support AddOns are replaced by their content's hash (which is why
    /// the addOns information is needed).</para>
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Covers the same fields as ComputeContentHash but resolves each reference through
      // AddDeepHash, so the result depends on what the ids point to rather than the raw ids;
      // DeepEquals checks the same fields, so objects it finds equal hash alike.
      Obtevia.Crc32 crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Tag, addOns);
      crc.Add((byte) PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
      
      //AddOn part, produces hash that has translated addOn-item ids so comparable to
      //itself from another database... or at least ignoring the actual ids of addOns
      List<IfcId> AddOnsIds = addOns == null ? null : addOns.TryGetValue(this.IfcId, out var found) ? found : null;
      // Add-on items attached to this object are hashed as one set; if addOns is null or has no
      // entry for this id, a null list is passed on.
      crc.Add(Database.DeepHashExpressSet(AddOnsIds, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// <para>Test two objects, one in this database, the other in a given database,
    /// for equality of their deep contents.</para>
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Walks the same attributes as DeepHash and returns at the first mismatch; each reference is
      // compared across the two databases, each side using its own add-on map.
      if (item == null) return false;
      if (item is not IfcBurner v) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, v.Database, v.Name, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, v.Database, v.Description, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, ObjectType, thisAddOns, v.Database, v.ObjectType, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, ObjectPlacement, thisAddOns, v.Database, v.ObjectPlacement, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, Representation, thisAddOns, v.Database, v.Representation, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, Tag, thisAddOns, v.Database, v.Tag, itemAddOns)) return false;
      if (this.PredefinedType != v.PredefinedType) return false;
      
      //AddOn part, compares the addOn-items by content so both sides are comparable
      //across databases... or at least ignoring the actual ids of addOns
      List<IfcId> addOnsIds = thisAddOns == null ? null : thisAddOns.TryGetValue(this.IfcId, out var tid) ? tid : null;
      List<IfcId> itemAddOnsIds = itemAddOns == null ? null : itemAddOns.TryGetValue(v.IfcId, out var iid) ? iid : null;
      // The add-on items of the two objects are compared last, as sets across both databases.
      return this.Database.DeepEqualsExpressSet(addOnsIds, thisAddOns, v.Database, itemAddOnsIds, itemAddOns, true);
    }
  }
}
