/*
 * Models a transport element entity: the object fields it inherits plus one PredefinedType enum
 * entry. The code covers creating it, parsing it from the split attributes of a STEP record,
 * writing it back as a record line, copying it into another database, and comparing it. Spawn, the
 * parser and AddCopyTo all build through the public constructor, which computes a CRC32 content
 * hash over every field except GlobalId and OwnerHistory before calling AddToDatabase. SameContent
 * checks that same field set, while SameData also checks GlobalId and OwnerHistory. DeepHash and
 * DeepEquals resolve references through the database and also take in the property sets that the
 * add-on map lists for this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Adds only PredefinedType to what IfcTransportationDevice holds, so every override below lists
  /// the inherited fields explicitly and then handles PredefinedType on its own.
  /// </summary>
  public sealed class IfcTransportElement : IfcTransportationDevice
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTransportElement;
    } 
    /// <summary>
    /// Set once in the private constructor. It holds an enum, not an id, so it is left out of
    /// ReferencedIfcIds and is passed unmapped in AddCopyTo.
    /// </summary>
    public readonly Entry<IfcTransportElementTypeEnum> PredefinedType;

    #region constructor

     /// <summary>
     /// Chains to the private constructor with a content hash computed from Name through
     /// PredefinedType, then calls AddToDatabase on the database it was given.
     /// </summary>
     public IfcTransportElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransportElementTypeEnum> predefinedType_9)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Only reachable from the public constructor. It hands the precomputed hash to the base and
    /// does not call AddToDatabase itself.
    /// </summary>
    private IfcTransportElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransportElementTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }
    public static IfcTransportElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransportElementTypeEnum> predefinedType_9)
    {
      // A duplicate guid throws before any id is taken or any object is built.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcTransportElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the database's current maximum; if MaxIfcId returns 41, the element
      // gets id 42.
      return new IfcTransportElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    /// <summary>
    /// Reads the record's attributes by position, starting at index 1; index 0 is not read here
    /// because the global id arrives already parsed. Each attribute is parsed on its own, and a
    /// failure logs a warning, clears valid and substitutes a Null entry, so one bad attribute does
    /// not stop the rest from loading.
    /// </summary>
    public static (bool, IfcBase) TryTransportElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string dataString;
      bool valid = true;
      // Positions past the end of data count as "$". For example, with six entries, indices 6, 7
      // and 8 (Representation, Tag and PredefinedType) all read "$".
      dataString = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(dataString, out ownerHistory_2))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(dataString, out name_3))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(dataString, out description_4))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(dataString, out objectType_5))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (!ImportIO.TryFromIfcString(dataString, out objectPlacement_6))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (!ImportIO.TryFromIfcString(dataString, out representation_7))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(dataString, out tag_8))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      dataString = 8 < data.Count ? data[8] : "$";
      Entry<IfcTransportElementTypeEnum> predefinedType_9;
      if (!ImportIO.TryFromIfcString(dataString, out predefinedType_9))
      {
        valid = false; Messages.Handle(Messages.Type.Warning, "IfcTransportElement " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTransportElementTypeEnum> from " + dataString);
        // The enum fallback pairs the Null data tag with the enum's NULL member, so the hash and
        // comparisons treat it as unset.
        predefinedType_9 = new Entry<IfcTransportElementTypeEnum>(DataEntry.Null, IfcTransportElementTypeEnum.NULL);
      }
      // The element is constructed, and so passes through AddToDatabase, even when valid is false;
      // the caller learns of any parse failure only from the flag.
      return ( valid, new IfcTransportElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    #endregion

    public override string ToString()
    {
      // Writes the attributes in the same positional order the parser reads them. Name,
      // Description, ObjectType and Tag are rendered with SelectToIfcString and the database, and
      // the other fields with plain ToIfcString.
      return this.IfcId.ToIfcString() + "= IFCTRANSPORTELEMENT(" + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + ObjectType.SelectToIfcString(Database) + ","
        + ObjectPlacement.ToIfcString() + ","
        + Representation.ToIfcString() + ","
        + Tag.SelectToIfcString(Database) + ","
        + PredefinedType.ToIfcString() + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // No ids are added here, since PredefinedType is the only field this class declares and it
      // holds none.
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // This element's own id and every id-bearing field are translated through map. GlobalId and
      // PredefinedType are reused unchanged.
      IfcId thisIfcIdCopy = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistoryCopy_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> nameCopy_3 = Name.IfcIdCopy(map);
      Entry<IfcId> descriptionCopy_4 = Description.IfcIdCopy(map);
      Entry<IfcId> objectTypeCopy_5 = ObjectType.IfcIdCopy(map);
      Entry<IfcId> objectPlacementCopy_6 = ObjectPlacement.IfcIdCopy(map);
      Entry<IfcId> representationCopy_7 = Representation.IfcIdCopy(map);
      Entry<IfcId> tagCopy_8 = Tag.IfcIdCopy(map);

      // Building with the public constructor on other recomputes the content hash from the mapped
      // entries and runs AddToDatabase against other rather than this database.
      var c = new IfcTransportElement(other, thisIfcIdCopy, GlobalId, ownerHistoryCopy_2, nameCopy_3, descriptionCopy_4, objectTypeCopy_5, objectPlacementCopy_6, representationCopy_7, tagCopy_8, PredefinedType);
    }
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        IfcTransportElement typedItem = item as IfcTransportElement;
        if (typedItem != null)
        {
          // Returns false for null or any other class. Otherwise it compares the identity fields
          // and defers the rest to SameContent.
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
        IfcTransportElement typedItem = item as IfcTransportElement;
        if (typedItem != null)
        {
          // This field list matches ComputeContentHash, so items that compare equal here also have
          // equal content hashes; a new field must be added to both.
          if (Name  != typedItem.Name) return false;
          if (Description  != typedItem.Description) return false;
          if (ObjectType  != typedItem.ObjectType) return false;
          if (ObjectPlacement  != typedItem.ObjectPlacement) return false;
          if (Representation  != typedItem.Representation) return false;
          if (Tag  != typedItem.Tag) return false;
          if (PredefinedType  != typedItem.PredefinedType) return false;
          return true;
        }
      }
      return false;
    }

    //compute all the fields content hash
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransportElementTypeEnum> predefinedType_9)
    {
      // GlobalId and OwnerHistory are deliberately absent, which lets two elements with different
      // guids share a content hash.
      Crc32 crc32Builder = new Crc32();
      crc32Builder.Add(name_3);
      crc32Builder.Add(description_4);
      crc32Builder.Add(objectType_5);
      crc32Builder.Add(objectPlacement_6);
      crc32Builder.Add(representation_7);
      crc32Builder.Add(tag_8);
      // The data tag byte goes in first, and the enum byte follows only when the tag is Value, so
      // all Null entries hash alike whatever enum member they carry.
      crc32Builder.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) crc32Builder.Add((byte)predefinedType_9.Value);
      return crc32Builder.Inverse;
    }

    #region deep hash and deep equal

    public override IEnumerable<IfcId> AddOnTo()
    {
      // An empty result means this element attaches itself to no other item as an add-on.
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Hashes the same fields as ComputeContentHash, but references are resolved through Database
      // and addOns, so the result reflects the referenced content rather than raw ids.
      Crc32 hashBuilder = new Crc32();
      hashBuilder.AddDeepHash(Database, Name, addOns);
      hashBuilder.AddDeepHash(Database, Description, addOns);
      hashBuilder.AddDeepHash(Database, ObjectType, addOns);
      hashBuilder.AddDeepHash(Database, ObjectPlacement, addOns);
      hashBuilder.AddDeepHash(Database, Representation, addOns);
      hashBuilder.AddDeepHash(Database, Tag, addOns);
      hashBuilder.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        hashBuilder.Add((byte)PredefinedType.Value);
      List<IfcId> propertySetsForDeepHash;
      // The add-on list is looked up by this element's own id; a missing map or missing key yields
      // null, which is still passed on to DeepHashExpressSet.
      propertySetsForDeepHash = addOns != null && addOns.TryGetValue(this.IfcId, out var propertySets) ? propertySets : null;
      {
        hashBuilder.Add(Database.DeepHashExpressSet(propertySetsForDeepHash, addOns, true));
      }
      return hashBuilder.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Checks the fields in the same order and with the same helpers as DeepHash, so the two stay
      // consistent; a field added to one must be added to the other.
      if (item == null) return false;
      IfcTransportElement typedItem = item as IfcTransportElement;
      if (typedItem == null) return false;
      if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns)) return false;
      if (!Database.DeepEquals(Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
      // PredefinedType is compared by value because it holds no reference to resolve.
      if (PredefinedType != typedItem.PredefinedType) return false;
      List<IfcId> propertySetsForDeepHash;
      propertySetsForDeepHash = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var propertySets) ? propertySets : null;
      List<IfcId> typedItemPropertySetsForDeepHash;
      typedItemPropertySetsForDeepHash = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var typedItemPropertySets) ? typedItemPropertySets : null;
      // Compares this element's add-on list, found under its own id, with the other item's list,
      // found under the other item's id, each resolved in its own database.
      if (!Database.DeepEqualsExpressSet(propertySetsForDeepHash, thisAddOns, typedItem.Database, typedItemPropertySetsForDeepHash, itemAddOns, true)) return false;
      return true;
    }

    #endregion
  } // IfcTransportElement
} // Ifc4x3Add2
