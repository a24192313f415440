/*
 * Models a burner type as an immutable record in an IfcDatabase that registers itself when
 * constructed. Spawn, TryBurnerTypeFromIfcString and AddCopyTo all build through the public
 * constructor, which hashes the content before calling AddToDatabase. Besides single references it
 * holds two id lists, HasPropertySets and RepresentationMaps. In shallow equality, the content
 * hash, the deep hash and deep equality, the first list always goes through the set helpers and
 * the second through the plain ones. DeepHash and DeepEquals also fold in attached add-on items so
 * that types can be matched across databases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// <para>IFC definition of IfcBurnerType:</para>
  /// <para>Defines the common attributes and commonly shared information for burner occurrences.</para>
  /// </summary>
  public sealed class IfcBurnerType : IfcEnergyConversionDeviceType
  {
    /// <summary>
    /// Set once in the private constructor; its state and value enter the content hash, the deep
    /// hash and each comparison.
    /// </summary>
    public readonly Entry<IfcBurnerTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcBurnerType;

    /// <summary>
    /// Hashes every attribute except GlobalId and OwnerHistory before chaining, then registers the
    /// finished object with its database.
    /// </summary>
    public IfcBurnerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
      Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBurnerTypeEnum> predefinedType_10)
      :
      this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
        hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
        ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, 
          tag_8, elementType_9, predefinedType_10))
    {
      // Runs only after the chained constructors have set every field, so the database never
      // receives a partly built type.
      AddToDatabase();
    }

    /// <summary>
    /// Private so the hash handed to the base always comes from ComputeContentHash on the same
    /// arguments; it does not register the object itself.
    /// </summary>
    IfcBurnerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
      Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBurnerTypeEnum> predefinedType_10, uint contentHash)
      :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
        hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// <para>Replacement for the constructor, that assigns an unused IfcId in the spawned Database, and computes the HashCode.</para>
    /// </summary>
    public static IfcBurnerType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
      Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBurnerTypeEnum> predefinedType_10)
    {
      // A guid may occur only once per database; the check precedes construction because the
      // constructor registers the object immediately.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcBurnerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one above the current maximum, e.g. a MaxIfcId() of 41 yields 42.
      return new IfcBurnerType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
        hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Parses data[1] to data[9] into the ten schema attributes after GlobalId; data[0] is not read
    /// because the global id is passed in already parsed. Each field is tried on its own, so every
    /// bad field is reported, not just the first.
    /// </summary>
    public static (bool, IfcBase) TryBurnerTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      string dataString;
      bool success = true;
      // Missing trailing fields read as the STEP unset marker "$", e.g. with data.Count of 7, Tag,
      // ElementType and PredefinedType (indexes 7 to 9) are all treated as unset.
      dataString = data.Count>1 ? data[1] : "$";
      // On a parse failure the error is logged, success turns false and a Null entry is
      // substituted; each attribute below follows the same pattern.
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>2 ? data[2] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>3 ? data[3] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>4 ? data[4] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> applicableOccurrence_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>5 ? data[5] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString);
        // The list fallback is a Null entry that carries ImportIO.EmptyIfcIdCollection instead of
        // leaving the collection unset.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); 
      }
      dataString = data.Count>6 ? data[6] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); 
      }
      dataString = data.Count>7 ? data[7] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>8 ? data[8] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcId> elementType_9))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = data.Count>9 ? data[9] : "$";
      if (false == ImportIO.TryFromIfcString(dataString, out Entry<IfcBurnerTypeEnum> predefinedType_10))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBurnerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBurnerTypeEnum> from " + dataString);
        predefinedType_10 = new Entry<IfcBurnerTypeEnum>(DataEntry.Null, IfcBurnerTypeEnum.NULL);
      }
      // Construction happens whatever the flag says, so a partly failed record is still added to
      // the database with Null fallbacks in place.
      return (success, new IfcBurnerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, 
        hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }
    public override string ToString()
    {
      // Writes the fields in parser order; Name, Description, ApplicableOccurrence, Tag and
      // ElementType use SelectToIfcString with the database, while the two lists use ToIfcString.
      return ImportIO.ToIfcString(IfcId) + "= IFCBURNERTYPE("+ global::ImportIO.ToIfcString(GlobalId) + "," +ImportIO.ToIfcString(OwnerHistory) + "," +ImportIO.SelectToIfcString(Name, Database) + "," +ImportIO.SelectToIfcString(Description, Database) + "," +ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +ImportIO.ToIfcString(HasPropertySets) + "," +ImportIO.ToIfcString(RepresentationMaps) + "," +ImportIO.SelectToIfcString(Tag, Database) + "," +ImportIO.SelectToIfcString(ElementType, Database) + "," +ImportIO.ToIfcString(PredefinedType) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // PredefinedType holds no reference, so the base list already covers every referenced id.
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// <para>Copy from this database to another, do this by first copying all the required references of this class.</para>
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every database id, including the ids inside both lists, is translated through map before
      // the copy is built; GlobalId and PredefinedType are carried over unchanged.
      IfcId id = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> OwnerHistory_2nd = (OwnerHistory).IfcIdCopy(map);
      Entry<IfcId> Name_3rd = (Name).IfcIdCopy(map);
      Entry<IfcId> Description_4th = (Description).IfcIdCopy(map);
      Entry<IfcId> ApplicableOccurrence_5th = (ApplicableOccurrence).IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> HasPropertySets_6th = (HasPropertySets).IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> RepresentationMaps_7th = (RepresentationMaps).IfcIdCopy(map);
      Entry<IfcId> Tag_8th = (Tag).IfcIdCopy(map);
      Entry<IfcId> ElementType_9th = (ElementType).IfcIdCopy(map);
      // No reference is kept, because the public constructor has already registered the new object
      // in other.
      new IfcBurnerType(other, id, GlobalId, OwnerHistory_2nd, Name_3rd, Description_4th, ApplicableOccurrence_5th, HasPropertySets_6th, RepresentationMaps_7th, Tag_8th, ElementType_9th, PredefinedType);
      return;
    }

    /// <summary>
    /// Compares the identity fields GlobalId and OwnerHistory first, then hands the remaining
    /// attributes to SameContent; referenced ids are compared as they are and are not followed.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcBurnerType v)) return false;
        if (this.GlobalId != v.GlobalId) return false;
        if (this.OwnerHistory != v.OwnerHistory) return false;
      return SameContent(v);
    }
    /// <summary>
    /// Checks exactly the attributes that ComputeContentHash covers; keep the two in step so
    /// objects this method treats as equal always share a content hash.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcBurnerType v)) return false;
        if (this.Name != v.Name) return false;
        if (this.Description != v.Description) return false;
        if (this.ApplicableOccurrence != v.ApplicableOccurrence) return false;
        // HasPropertySets is compared with the set helper and RepresentationMaps with the plain
        // one; ComputeContentHash, DeepHash and DeepEquals use the matching kind for each list.
        if (false == ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, v.HasPropertySets)) return false;
        if (false == ImportExtensions.ContentEquals(this.RepresentationMaps, v.RepresentationMaps)) return false;
        if (this.Tag != v.Tag) return false;
        if (this.ElementType != v.ElementType) return false;
        if (this.PredefinedType != v.PredefinedType) return false;
      return true;
    }
    /// <summary>
    /// Feeds the attributes into a CRC32 in schema order; reordering the calls changes the hash of
    /// identical data.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBurnerTypeEnum> predefinedType_10)
    {
      Obtevia.Crc32 crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, applicableOccurrence_5);
      // The set helper is used for HasPropertySets here as it is in SameContent, so the hash
      // agrees with that comparison.
      ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
      ImportExtensions.Add(crc, representationMaps_7);
      ImportIO.Add(crc, tag_8);
      ImportIO.Add(crc, elementType_9);
      // The Data state byte is always written, and the value byte only when a value is present, so
      // an unset entry and a null entry hash differently.
      crc.Add((byte) predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
      return crc.Inverse;
    }

    /// <summary>
    /// <para>Gives a link to the abstract that caller is an addon to, which is used when deep-equaling abstracts.</para>
    /// <para>Example: The caller is an IfcPropertySingleValue, the returned link is the containing pset.</para>
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // A burner type is never an add-on to another object, so deep comparison treats it as a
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
      // Mirrors ComputeContentHash attribute for attribute, but each reference is replaced by the
      // deep hash of what it points to, so the same type held in two databases under different ids
      // can hash alike.
      Obtevia.Crc32 crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.ApplicableOccurrence, addOns);
      // The property-set list takes the set variant here as it does in DeepEquals, which keeps
      // deep hashing and deep equality in agreement.
      ImportDeepComparison.AddDeepHashExpressSet(crc, this.Database, this.HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc, this.Database, this.ElementType, addOns);
      crc.Add((byte) PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
      
      //AddOn part, produces hash that has translated addOn-item ids so comparable to
      //itself from another database... or at least ignoring the actual ids of addOns
      List<IfcId> AddOnsIds = addOns == null ? null : addOns.TryGetValue(this.IfcId, out var found) ? found : null;
      // The add-on items attached to this type are hashed together as a set; with no map, or no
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
      // Checks the same attributes as DeepHash and returns at the first mismatch; references are
      // compared across the two databases, each side using its own add-on map.
      if (item == null) return false;
      if (item is not IfcBurnerType v) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, v.Database, v.Name, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, v.Database, v.Description, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, ApplicableOccurrence, thisAddOns, v.Database, v.ApplicableOccurrence, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEqualsExpressSet(this.Database, HasPropertySets, thisAddOns, v.Database, v.HasPropertySets, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, RepresentationMaps, thisAddOns, v.Database, v.RepresentationMaps, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, Tag, thisAddOns, v.Database, v.Tag, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals(this.Database, ElementType, thisAddOns, v.Database, v.ElementType, itemAddOns)) return false;
      // The enum holds no reference, so a direct comparison is enough.
      if (this.PredefinedType != v.PredefinedType) return false;
      
      //AddOn part, compares the addOn-items by content so both sides are comparable
      //across databases... or at least ignoring the actual ids of addOns
      List<IfcId> addOnsIds = thisAddOns == null ? null : thisAddOns.TryGetValue(this.IfcId, out var tid) ? tid : null;
      List<IfcId> itemAddOnsIds = itemAddOns == null ? null : itemAddOns.TryGetValue(v.IfcId, out var iid) ? iid : null;
      // The add-on items of the two types are compared last, as sets across both databases.
      return this.Database.DeepEqualsExpressSet(addOnsIds, thisAddOns, v.Database, itemAddOnsIds, itemAddOns, true);
    }
  }
}
