/*
 * Models a transport element type entity: the type-object fields it inherits plus one
 * PredefinedType enum entry. The code covers creating it, parsing it from the split attributes of
 * a STEP record, writing it back as a record line, copying it into another database, and comparing
 * it. Spawn, the parser and AddCopyTo all build through the public constructor, which computes a
 * CRC32 content hash over every field except GlobalId and OwnerHistory before calling
 * AddToDatabase. HasPropertySets is handled with the ExpressSet variants of the hash, equality and
 * deep-comparison helpers, while RepresentationMaps uses the plain variants. Each of the four
 * comparison paths (content hash, SameContent, DeepHash and DeepEquals) has to keep that split.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Adds only PredefinedType to what IfcTransportationDeviceType holds. The two collection fields,
  /// HasPropertySets and RepresentationMaps, come from the base and are processed here alongside
  /// the single-id fields.
  /// </summary>
  public sealed class IfcTransportElementType : IfcTransportationDeviceType
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTransportElementType;
    } 
    /// <summary>
    /// Set once in the private constructor. It holds an enum, not an id, so ReferencedIfcIds adds
    /// nothing for it and AddCopyTo passes it through unmapped.
    /// </summary>
    public readonly Entry<IfcTransportElementTypeEnum> PredefinedType;

    #region constructor

     /// <summary>
     /// Chains to the private constructor with a content hash computed from Name through
     /// PredefinedType, including both collections, then calls AddToDatabase on the given database.
     /// </summary>
     public IfcTransportElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>>  hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>>  representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransportElementTypeEnum> predefinedType_10)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Only reachable from the public constructor. It passes the precomputed hash and both
    /// collections to the base and does not call AddToDatabase itself.
    /// </summary>
    private IfcTransportElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>>  hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>>  representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransportElementTypeEnum> predefinedType_10, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }
    public static IfcTransportElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>>  hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>>  representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransportElementTypeEnum> predefinedType_10)
    {
      // A duplicate guid throws before any id is allocated or any object is built.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcTransportElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The id is one past the database's current maximum; with MaxIfcId returning 99, the new
      // type gets id 100.
      return new IfcTransportElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }
    /// <summary>
    /// Reads attributes by position, from index 1 to index 9; index 0 is skipped because the global
    /// id arrives already parsed. Each attribute is parsed on its own, and a failure logs a
    /// warning, clears valid and substitutes a Null entry, so later attributes are still read.
    /// </summary>
    public static (bool, IfcBase) TryTransportElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string dataString;
      bool valid = true;
      // A record cut short is read as "$" for every missing position. For example, with eight
      // entries, ElementType (index 8) and PredefinedType (index 9) both read "$".
      dataString = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(dataString, out ownerHistory_2))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(dataString, out name_3))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(dataString, out description_4))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> applicableOccurrence_5;
      if (!ImportIO.TryFromIfcString(dataString, out applicableOccurrence_5))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 5 < data.Count ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
      if (!ImportIO.TryFromIfcString(dataString, out hasPropertySets_6))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString);
        // Collection fallbacks carry the Null tag together with ImportIO.EmptyIfcIdCollection, so
        // the entry holds an empty collection rather than a null reference.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      dataString = 6 < data.Count ? data[6] : "$";
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
      if (!ImportIO.TryFromIfcString(dataString, out representationMaps_7))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      dataString = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(dataString, out tag_8))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 8 < data.Count ? data[8] : "$";
      Entry<IfcId> elementType_9;
      if (!ImportIO.TryFromIfcString(dataString, out elementType_9))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 9 < data.Count ? data[9] : "$";
      Entry<IfcTransportElementTypeEnum> predefinedType_10;
      if (!ImportIO.TryFromIfcString(dataString, out predefinedType_10))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElementType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTransportElementTypeEnum> from " + dataString);
        // The enum fallback pairs the Null tag with the enum's NULL member.
        predefinedType_10 = new Entry<IfcTransportElementTypeEnum>(DataEntry.Null, IfcTransportElementTypeEnum.NULL);
      }
      // The type is constructed, and so passes through AddToDatabase, whether or not every
      // attribute parsed; only the returned flag reports failures.
      return ( valid, new IfcTransportElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }
    #endregion

    public override string ToString()
    {
      // Writes attributes in the same order the parser reads them. The collections and
      // OwnerHistory use plain ToIfcString, and Name, Description, ApplicableOccurrence, Tag and
      // ElementType use SelectToIfcString with the database.
      return this.IfcId.ToIfcString() + "= IFCTRANSPORTELEMENTTYPE(" + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + ApplicableOccurrence.SelectToIfcString(Database) + ","
        + HasPropertySets.ToIfcString() + ","
        + RepresentationMaps.ToIfcString() + ","
        + Tag.SelectToIfcString(Database) + ","
        + ElementType.SelectToIfcString(Database) + ","
        + PredefinedType.ToIfcString() + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Nothing is added because the only field declared here is the enum.
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // This type's own id, every single-id field and both collections are translated through map.
      // GlobalId and PredefinedType are reused as they are.
      IfcId thisIfcIdCopy = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistoryCopy_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> nameCopy_3 = Name.IfcIdCopy(map);
      Entry<IfcId> descriptionCopy_4 = Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrenceCopy_5 = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>>  hasPropertySetsCopy_6 = HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>>  representationMapsCopy_7 = RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> tagCopy_8 = Tag.IfcIdCopy(map);
      Entry<IfcId> elementTypeCopy_9 = ElementType.IfcIdCopy(map);

      // The public constructor builds the copy in other, recomputes its content hash from the
      // mapped entries and runs AddToDatabase against other.
      var c = new IfcTransportElementType(other, thisIfcIdCopy, GlobalId, ownerHistoryCopy_2, nameCopy_3, descriptionCopy_4, applicableOccurrenceCopy_5, hasPropertySetsCopy_6, representationMapsCopy_7, tagCopy_8, elementTypeCopy_9, PredefinedType);
    }
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        IfcTransportElementType typedItem = item as IfcTransportElementType;
        if (typedItem != null)
        {
          // Returns false for null or any other class. Otherwise it compares GlobalId and
          // OwnerHistory, then defers to SameContent for the remaining fields.
          if (GlobalId  != typedItem.GlobalId) return false;
          if (OwnerHistory  != typedItem.OwnerHistory) return false;
          return SameContent(typedItem);
        }
      }
      return false;
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        IfcTransportElementType typedItem = item as IfcTransportElementType;
        if (typedItem != null)
        {
          // Compares the same fields as ComputeContentHash, so matching content implies matching
          // hashes; a new field must be added to both.
          if (Name  != typedItem.Name) return false;
          if (Description  != typedItem.Description) return false;
          if (ApplicableOccurrence  != typedItem.ApplicableOccurrence) return false;
          // HasPropertySets goes through ContentEqualsExpressSet, while RepresentationMaps below
          // uses ContentEquals. ComputeContentHash, DeepHash and DeepEquals make the same split,
          // and changing it in only one place would let equal items hash differently.
          if (!HasPropertySets .ContentEqualsExpressSet(typedItem.HasPropertySets )) return false;
          if (!RepresentationMaps .ContentEquals(typedItem.RepresentationMaps )) return false;
          if (Tag  != typedItem.Tag) return false;
          if (ElementType  != typedItem.ElementType) return false;
          if (PredefinedType  != typedItem.PredefinedType) return false;
          return true;
        }
      }
      return false;
    }

    //compute all the fields content hash
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>>  hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>>  representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransportElementTypeEnum> predefinedType_10)
    {
      // GlobalId and OwnerHistory are omitted, so two types differing only in guid or owner
      // history get the same content hash.
      Crc32 crc32Builder = new Crc32();
      crc32Builder.Add(name_3);
      crc32Builder.Add(description_4);
      crc32Builder.Add(applicableOccurrence_5);
      // AddExpressSet here matches ContentEqualsExpressSet in SameContent, and the plain Add on
      // the next line matches ContentEquals for RepresentationMaps.
      crc32Builder.AddExpressSet(hasPropertySets_6);
      crc32Builder.Add(representationMaps_7);
      crc32Builder.Add(tag_8);
      crc32Builder.Add(elementType_9);
      // The data tag byte goes in first, and the enum byte follows only when the tag is Value, so
      // every Null PredefinedType hashes the same.
      crc32Builder.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) crc32Builder.Add((byte)predefinedType_10.Value);
      return crc32Builder.Inverse;
    }

    #region deep hash and deep equal

    public override IEnumerable<IfcId> AddOnTo()
    {
      // An empty result means this type attaches itself to no other item as an add-on.
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Covers the same fields as ComputeContentHash, but resolves references through Database and
      // addOns; HasPropertySets uses the ExpressSet variant here as well.
      Crc32 hashBuilder = new Crc32();
      hashBuilder.AddDeepHash(Database, Name, addOns);
      hashBuilder.AddDeepHash(Database, Description, addOns);
      hashBuilder.AddDeepHash(Database, ApplicableOccurrence, addOns);
      hashBuilder.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      hashBuilder.AddDeepHash(Database, RepresentationMaps, addOns);
      hashBuilder.AddDeepHash(Database, Tag, addOns);
      hashBuilder.AddDeepHash(Database, ElementType, addOns);
      hashBuilder.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        hashBuilder.Add((byte)PredefinedType.Value);
      List<IfcId> propertySetsForDeepHash;
      // The add-on list is found under this type's own id. A missing map or key gives null, which
      // is still handed to DeepHashExpressSet.
      propertySetsForDeepHash = addOns != null && addOns.TryGetValue(this.IfcId, out var propertySets) ? propertySets : null;
      {
        hashBuilder.Add(Database.DeepHashExpressSet(propertySetsForDeepHash, addOns, true));
      }
      return hashBuilder.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Walks the fields in the same order and with the same helper variants as DeepHash, so a
      // field added to one must be added to the other.
      if (item == null) return false;
      IfcTransportElementType typedItem = item as IfcTransportElementType;
      if (typedItem == null) return false;
      if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns)) return false;
      if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns)) return false;
      if (!Database.DeepEquals(RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
      if (!Database.DeepEquals(ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns)) return false;
      // PredefinedType is compared by value, since there is no reference to follow.
      if (PredefinedType != typedItem.PredefinedType) return false;
      List<IfcId> propertySetsForDeepHash;
      propertySetsForDeepHash = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var propertySets) ? propertySets : null;
      List<IfcId> typedItemPropertySetsForDeepHash;
      typedItemPropertySetsForDeepHash = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var typedItemPropertySets) ? typedItemPropertySets : null;
      // Compares this type's add-on list, looked up under its own id, with the other item's list,
      // looked up under the other item's id, each resolved in its own database.
      if (!Database.DeepEqualsExpressSet(propertySetsForDeepHash, thisAddOns, typedItem.Database, typedItemPropertySetsForDeepHash, itemAddOns, true)) return false;
      return true;
    }

    #endregion
  } // IfcTransportElementType
} // Ifc4x3Add2
