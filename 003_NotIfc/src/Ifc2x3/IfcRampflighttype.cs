/*
 * Holds one IFC2x3 ramp flight type record in an IfcDatabase, adding a single PredefinedType enum
 * entry to the attributes kept by IfcBuildingElementType. A record is registered through the
 * public constructor, which computes a content hash over everything except GlobalId and
 * OwnerHistory before calling AddToDatabase. Spawn and the string parser both end in that
 * constructor: Spawn refuses a GlobalId the database already knows, and the parser turns
 * positional text fields into entries. ToString writes the fields back in the same order the
 * parser reads them. SameData and SameContent compare stored values directly, while DeepHash and
 * DeepEquals resolve referenced ids through the database and include each record's add-on list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using static ImportIO;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcRampFlightType: IfcBuildingElementType
  {
    /// <summary>
    /// The only attribute beyond the base type; it holds no id, so copying passes it through
    /// unchanged and hashing adds it as raw bytes.
    /// </summary>
    public readonly Entry<IfcRampFlightTypeEnum> PredefinedType;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRampFlightType;
    }

    /// <summary>
    /// The content hash is computed from attributes 3 to 10 only, so two records differing just in
    /// GlobalId or OwnerHistory get the same hash.
    /// </summary>
    public IfcRampFlightType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10): this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      // Registration runs after the private constructor has assigned PredefinedType, so the
      // database receives a fully initialised record.
      AddToDatabase();
    }

    /// <summary>
    /// Takes an already computed hash and does not register the record; only the public constructor
    /// calls it here.
    /// </summary>
    private IfcRampFlightType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    public static IfcRampFlightType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10)
    {
      // A GlobalId already in the database aborts with an exception, so Spawn never yields two
      // records sharing one GlobalId.
      var guidId = db.GetIfcIdForGuid(globalId_1);
      if (guidId != null)
        throw new Exception("IfcRampFlightType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum, e.g. a maximum of 41 gives 42; no
      // content-based reuse is attempted, and the public constructor registers the record.
      return new IfcRampFlightType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// GlobalId arrives already parsed, so reading starts at data[1]; each field that fails to
    /// parse is logged, sets result to false and is replaced by a null entry, so an entity is still
    /// built and registered even when false is returned.
    /// </summary>
    public static (bool, IfcBase) TryRampFlightTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      var result = true;
      string s;
      // An index past the end of data is read as "$", e.g. with six items fields 6 to 9 all see
      // "$".
      s = (1 < data.Count) ? data[1] : "$";
      Entry<IfcId> ownerHistoryParsed;
      if(!ImportIO.TryFromIfcString(s, out ownerHistoryParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        ownerHistoryParsed = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (2 < data.Count) ? data[2] : "$";
      Entry<IfcId> nameParsed;
      if(!ImportIO.TryFromIfcString(s, out nameParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        nameParsed = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (3 < data.Count) ? data[3] : "$";
      Entry<IfcId> descriptionParsed;
      if(!ImportIO.TryFromIfcString(s, out descriptionParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        descriptionParsed = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (4 < data.Count) ? data[4] : "$";
      Entry<IfcId> applicableOccurrenceParsed;
      if(!ImportIO.TryFromIfcString(s, out applicableOccurrenceParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        applicableOccurrenceParsed = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (5 < data.Count) ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> hasPropertySetsParsed;
      if(!ImportIO.TryFromIfcString(s, out hasPropertySetsParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // List attributes fall back to a null entry holding the shared empty id collection rather
        // than a null reference.
        hasPropertySetsParsed = new Entry<ReadOnlyCollection<IfcId>> (DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = (6 < data.Count) ? data[6] : "$";
      Entry<ReadOnlyCollection<IfcId>> representationMapsParsed;
      if(!ImportIO.TryFromIfcString(s, out representationMapsParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        representationMapsParsed = new Entry<ReadOnlyCollection<IfcId>> (DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = (7 < data.Count) ? data[7] : "$";
      Entry<IfcId> tagParsed;
      if(!ImportIO.TryFromIfcString(s, out tagParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        tagParsed = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (8 < data.Count) ? data[8] : "$";
      Entry<IfcId> elementTypeParsed;
      if(!ImportIO.TryFromIfcString(s, out elementTypeParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        elementTypeParsed = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (9 < data.Count) ? data[9] : "$";
      Entry<IfcRampFlightTypeEnum> predefinedTypeParsed;
      if(!ImportIO.TryFromIfcString(s, out predefinedTypeParsed))
      {
        result = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRampFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcRampFlightTypeEnum> from " + s);
        // The enum falls back to its NULL member with a Null data flag.
        predefinedTypeParsed = new Entry<IfcRampFlightTypeEnum>(DataEntry.Null, IfcRampFlightTypeEnum.NULL);
      }
      // The public constructor computes the hash and adds the entity to database under the given
      // id.
      var entityParsed = new IfcRampFlightType(database, id, globalId_1, ownerHistoryParsed, nameParsed, descriptionParsed, applicableOccurrenceParsed, hasPropertySetsParsed, representationMapsParsed, tagParsed, elementTypeParsed, predefinedTypeParsed);
      return (result, entityParsed);
    }

    /// <summary>
    /// Name, Description, ApplicableOccurrence, Tag and ElementType are written through
    /// SelectToIfcString with the database, the other fields through plain ToIfcString; field order
    /// must stay in step with the parser's indexes.
    /// </summary>
    public override string ToString()
    {
      return
        ImportIO.ToIfcString(IfcId) + "= IFCRAMPFLIGHTTYPE(" +
        global::ImportIO.ToIfcString(GlobalId) + "," +                                    // GlobalId
        ImportIO.ToIfcString(OwnerHistory) + "," +                                       // OwnerHistory
        ImportIO.SelectToIfcString(Name, Database) + "," +                                                 // Name
        ImportIO.SelectToIfcString(Description, Database) + "," +                                                 // Description
        ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +                                                 // ApplicableOccurrence
        ImportIO.ToIfcString(HasPropertySets) + "," +                              // HasPropertySets
        ImportIO.ToIfcString(RepresentationMaps) + "," +                             // RepresentationMaps
        ImportIO.SelectToIfcString(Tag, Database) + "," +                                                 // Tag
        ImportIO.SelectToIfcString(ElementType, Database) + "," +                                                 // ElementType
        ImportIO.ToIfcString(PredefinedType) +                                   // PredefinedType
        ");";
    }

    /// <summary>
    /// PredefinedType contains no id, so the base list is complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }


    /// <summary>
    /// Every id-bearing attribute is remapped through map, while GlobalId and PredefinedType are
    /// reused as they are, so the copy in other keeps the same GlobalId; the public constructor
    /// registers it there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newId = IfcId.IfcIdCopy(map);
      var newOwnerHistory = OwnerHistory.IfcIdCopy(map);
      var newName = Name.IfcIdCopy(map);
      var newDescription = Description.IfcIdCopy(map);
      var newApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
      var newHasPropertySets = HasPropertySets.IfcIdCopy(map);
      var newRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
      var newTag = Tag.IfcIdCopy(map);
      var newElementType = ElementType.IfcIdCopy(map);
      new IfcRampFlightType(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
    }

    /// <summary>
    /// Besides the content, SameData also requires matching GlobalId and OwnerHistory, which the
    /// content hash leaves out.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if(item != null)
      {
        var x = item as IfcRampFlightType;
        if(x != null)
          if(GlobalId == x.GlobalId)
            if(OwnerHistory == x.OwnerHistory)
              return SameContent(x);
      }
      return false;
    }

    /// <summary>
    /// HasPropertySets is compared with the express-set helper and RepresentationMaps with
    /// ContentEquals, mirroring how ComputeContentHash adds the two lists.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if(item != null)
      {
        var x = item as IfcRampFlightType;
        if(x != null)
          if(Name == x.Name)
            if(Description == x.Description)
              if(ApplicableOccurrence == x.ApplicableOccurrence)
                if(HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets))
                  if(RepresentationMaps.ContentEquals(x.RepresentationMaps))
                    if(Tag == x.Tag)
                      if(ElementType == x.ElementType)
                        return PredefinedType == x.PredefinedType;
      }
      return false;
    }


    // 32 bit checksum of the content.
    new private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampFlightTypeEnum> predefinedType_10)
    {
      // Fields are added in declaration order; changing the order changes every stored hash.
      var Hash = new Obtevia.Crc32();

      Hash.Add(name_3);
      Hash.Add(description_4);
      Hash.Add(applicableOccurrence_5);
      Hash.AddExpressSet(hasPropertySets_6);
      Hash.Add(representationMaps_7);
      Hash.Add(tag_8);
      Hash.Add(elementType_9);
      // The data flag byte goes in first and the value byte only when the entry holds a value, so
      // a null entry never hashes its placeholder.
      Hash.Add((byte)(predefinedType_10.Data));
      if (predefinedType_10.Data == DataEntry.Value) Hash.Add((byte)predefinedType_10.Value);
            
      // The hash is finished by taking Inverse of the running checksum.
      return Hash.Inverse;
    }

    /// <summary>
    /// An empty result means this record is never attached as an add-on to another record.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Referenced records are hashed through the database rather than by their ids, so equal
    /// structures under different ids in different databases can hash alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var Hash = new Obtevia.Crc32();

      Hash.AddDeepHash((IfcDataStorage)Database, Name, addOns);
      Hash.AddDeepHash((IfcDataStorage)Database, Description, addOns);
      Hash.AddDeepHash((IfcDataStorage)Database, ApplicableOccurrence, addOns);
      Hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      Hash.AddDeepHash((IfcDataStorage)Database, RepresentationMaps, addOns);
      Hash.AddDeepHash((IfcDataStorage)Database, Tag, addOns);
      Hash.AddDeepHash((IfcDataStorage)Database, ElementType, addOns);
      Hash.Add((byte)(PredefinedType.Data));
      if (PredefinedType.Data == DataEntry.Value) Hash.Add((byte)PredefinedType.Value);

      List<IfcId> l;
      // Add-ons are looked up by this record's id; with no dictionary or no entry the list is
      // null.
      var addOnsHere = (addOns != null) && addOns.TryGetValue(this.IfcId, out l) ? l : null;
      // The add-on list is hashed as an express set and folded in as one value.
      Hash.Add(Database.DeepHashExpressSet(addOnsHere, addOns, true));

      return Hash.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash field by field, comparing referenced records across the two databases and
    /// then the add-on lists.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Any other type, including null, is unequal.
      if(!(item is IfcRampFlightType)) return false;
      var x = (IfcRampFlightType)item;
      if(!((IfcDataStorage)Database).DeepEquals(Name, thisAddOns, (IfcDataStorage)x.Database, x.Name, itemAddOns)) return false;
      if(!((IfcDataStorage)Database).DeepEquals(Description, thisAddOns, (IfcDataStorage)x.Database, x.Description, itemAddOns)) return false;
      if(!((IfcDataStorage)Database).DeepEquals(ApplicableOccurrence, thisAddOns, (IfcDataStorage)x.Database, x.ApplicableOccurrence, itemAddOns)) return false;
      if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns)) return false;
      if(!((IfcDataStorage)Database).DeepEquals(RepresentationMaps, thisAddOns, (IfcDataStorage)x.Database, x.RepresentationMaps, itemAddOns)) return false;
      if(!((IfcDataStorage)Database).DeepEquals(Tag, thisAddOns, (IfcDataStorage)x.Database, x.Tag, itemAddOns)) return false;
      if(!((IfcDataStorage)Database).DeepEquals(ElementType, thisAddOns, (IfcDataStorage)x.Database, x.ElementType, itemAddOns)) return false;
      // The enum holds no reference, so direct comparison suffices.
      if(PredefinedType != x.PredefinedType) return false;

      List<IfcId> l;
      // Each side looks up its own add-ons by its own id, since the two records may carry
      // different ids.
      var addOnsHere = (thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out l) ? l : null;
      List<IfcId> l1;
      var itemAddOnsHere = (itemAddOns != null) && itemAddOns.TryGetValue(x.IfcId, out l1)? l1 : null;
      return Database.DeepEqualsExpressSet(addOnsHere, thisAddOns, x.Database, itemAddOnsHere, itemAddOns, true);
    }
  } // IfcRampFlightType
} // Ifc2x3
