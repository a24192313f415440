/*
 * Holds one covering-type record in an IfcDatabase, keeping the predefined type here and passing
 * the other nine attributes to the base class. Records enter through the public constructor, which
 * computes a content hash and registers the object; Spawn adds a fresh id and a guid check, and
 * TryCoveringTypeFromIfcString builds one from the split fields of a text record that ToString
 * writes back in the same order. AddCopyTo rebuilds the record in another database with remapped
 * ids. SameData/SameContent and ComputeContentHash compare and hash the stored ids directly, while
 * DeepHash/DeepEquals follow referenced entities and the add-on lists keyed by this record's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcCoveringType : IfcBuiltElementType
  {
    /// <summary>
    /// Entry pairs a DataEntry flag with a value; the value only counts for hashing when the flag
    /// is DataEntry.Value.
    /// </summary>
    public readonly Entry<IfcCoveringTypeEnum> PredefinedType;

    public override IfcClassId ClassId() { return IfcClassId.IfcCoveringType; }

    /// <summary>
    /// Every object built through this constructor is added to the database, including those made
    /// by Spawn, the importer and AddCopyTo; the hash leaves out the global id and owner history,
    /// matching what SameContent compares.
    /// </summary>
    public IfcCoveringType (IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoveringTypeEnum> predefinedType_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      // Registration runs last, after the base constructor and the PredefinedType assignment, so
      // the stored object is complete when it enters the database.
      AddToDatabase();
    }

    /// <summary>
    /// Taking the hash as a parameter lets the public constructor compute it with a static call in
    /// its initializer, before the base constructor runs.
    /// </summary>
    private IfcCoveringType (IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoveringTypeEnum> predefinedType_10, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      this.PredefinedType = predefinedType_10;
    }

    public static IfcCoveringType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoveringTypeEnum> predefinedType_10)
    {
      // A duplicate guid throws instead of creating a second record with the same global id.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcCoveringType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one above the current maximum; with a maximum of 41 the record gets id 42.
      return new IfcCoveringType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Index 0 of data is not read here, because the global id arrives already parsed; indexes 1 to
    /// 9 map in order to the remaining attributes. A field that fails to parse is logged, sets ok
    /// to false and is replaced by a null entry, but the object is still constructed and
    /// registered, so the caller must check the returned flag.
    /// </summary>
    public static (bool, IfcBase) TryCoveringTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      bool ok = true;
      string w;
      // A record shorter than expected is padded with "$"; with only 5 fields, indexes 5 to 9 all
      // parse as "$".
      w = data.Count > 1 ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(w, out ownerHistory_2))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + w);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      w = data.Count > 2 ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(w, out name_3))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + w);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      w = data.Count > 3 ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(w, out description_4))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + w);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      w = data.Count > 4 ? data[4] : "$";
      Entry<IfcId> applicableOccurrence_5;
      if (!ImportIO.TryFromIfcString(w, out applicableOccurrence_5))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + w);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      w = data.Count > 5 ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
      if (!ImportIO.TryFromIfcString(w, out hasPropertySets_6))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + w);
        // Collection attributes fall back to an empty collection instead of a null reference, so
        // later hashing and comparison can iterate them.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      w = data.Count > 6 ? data[6] : "$";
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
      if (!ImportIO.TryFromIfcString(w, out representationMaps_7))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + w);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      w = data.Count > 7 ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(w, out tag_8))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + w);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      w = data.Count > 8 ? data[8] : "$";
      Entry<IfcId> elementType_9;
      if (!ImportIO.TryFromIfcString(w, out elementType_9))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + w);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      w = data.Count > 9 ? data[9] : "$";
      Entry<IfcCoveringTypeEnum> predefinedType_10;
      if (!ImportIO.TryFromIfcString(w, out predefinedType_10))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCoveringTypeEnum> from " + w);
        // The enum fallback uses IfcCoveringTypeEnum.NULL together with the Null flag.
        predefinedType_10 = new Entry<IfcCoveringTypeEnum>(DataEntry.Null, IfcCoveringTypeEnum.NULL);
      }
      return (ok, new IfcCoveringType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    public override string ToString() 
    {
      // The attribute order here matches the indexes read by the importer, so a written record can
      // be parsed back into the same fields.
      return ImportIO.ToIfcString(this.IfcId) + "= IFCCOVERINGTYPE(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + "," + ImportIO.SelectToIfcString(this.Name, this.Database) + "," + ImportIO.SelectToIfcString(this.Description, this.Database) + "," + ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database) + "," + ImportIO.ToIfcString(this.HasPropertySets) + "," + ImportIO.ToIfcString(this.RepresentationMaps) + "," + ImportIO.SelectToIfcString(this.Tag, this.Database) + "," + ImportIO.SelectToIfcString(this.ElementType, this.Database) + "," + ImportIO.ToIfcString(this.PredefinedType) + ");";
    }
    
    /// <summary>
    /// PredefinedType is an enum and references no other entity, so the base list is complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, including this record's own, goes through the map, so references point to the
      // copies in the other database; GlobalId and PredefinedType carry no ids and are passed
      // unchanged.
      IfcId newId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = this.RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> tag_8 = this.Tag.IfcIdCopy(map);
      Entry<IfcId> elementType_9 = this.ElementType.IfcIdCopy(map);
      // Constructing the copy is enough, because the public constructor registers it in other.
      var c = new IfcCoveringType(other, newId, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType);
    }
    
    public override bool SameData(IIfcBase item)
    {
      if (item != null && item is IfcCoveringType casted)
      {
        // SameData is SameContent plus the two attributes that the content hash leaves out.
        return this.GlobalId == casted.GlobalId && this.OwnerHistory == casted.OwnerHistory && SameContent(casted);
      }
      return false;
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcCoveringType casted)
      {
        // HasPropertySets uses the set comparison and RepresentationMaps the plain one, the same
        // split as in ComputeContentHash, so records that compare equal here also hash equally.
        return this.Name == casted.Name && this.Description == casted.Description && this.ApplicableOccurrence == casted.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(casted.HasPropertySets) && this.RepresentationMaps.ContentEquals(casted.RepresentationMaps) && this.Tag == casted.Tag && this.ElementType == casted.ElementType && this.PredefinedType == casted.PredefinedType;
      }
      return false;
    }

    /// <summary>
    /// Feeds the same eight attributes that SameContent compares into a CRC32, in a fixed order.
    /// </summary>
    static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoveringTypeEnum> predefinedType_10)
    {
      var hc = new Obtevia.Crc32();
      ImportIO.Add(hc, name_3);
      ImportIO.Add(hc, description_4);
      ImportIO.Add(hc, applicableOccurrence_5);
      hc.AddExpressSet(hasPropertySets_6);
      hc.Add(representationMaps_7);
      ImportIO.Add(hc, tag_8);
      ImportIO.Add(hc, elementType_9);
      // The flag byte is always added but the enum value only when present, so a null entry hashes
      // the same whatever placeholder value it holds.
      hc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
      {
        hc.Add((byte)predefinedType_10.Value);
      }
      // The hash is taken from Inverse, as in DeepHash.
      return hc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() 
    {
      // This type attaches itself to no other entity.
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, referenced entities are hashed through the database, so two records
    /// whose references point to equal content in different databases can hash alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(hc, this.Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hc, this.Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hc, this.Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(hc, this.Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(hc, this.Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(hc, this.Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(hc, this.Database, ElementType, addOns);
      hc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
      {
        hc.Add((byte)PredefinedType.Value);
      }
      // Sort in addoned items
      var addOnList = addOns != null && addOns.TryGetValue(this.IfcId, out var l) ? l : null;
      // The attached items are combined as a set, so their order in the list does not change the
      // result.
      hc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnList, addOns, true));
      return hc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // A null item or one of another type is never deeply equal.
      if (item == null || !(item is IfcCoveringType casted))
      {
        return false;
      }
      // The attributes are checked in the same order as DeepHash, and the first mismatch ends the
      // comparison.
      if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, casted.Database, casted.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, casted.Database, casted.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, ApplicableOccurrence, thisAddOns, casted.Database, casted.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, HasPropertySets, thisAddOns, casted.Database, casted.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, RepresentationMaps, thisAddOns, casted.Database, casted.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, Tag, thisAddOns, casted.Database, casted.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, ElementType, thisAddOns, casted.Database, casted.ElementType, itemAddOns)) return false;
      // The enum is compared directly because it holds no references to follow.
      if (this.PredefinedType != casted.PredefinedType) return false;
      // Check addOns
      var thisList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var l1) ? l1 : null;
      var itemList = itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out var l2) ? l2 : null;
      // Each side looks up its own add-on list by its own id, since the two records can come from
      // different databases with different ids.
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisList, thisAddOns, casted.Database, itemList, itemAddOns, true);
    }
  }
}
