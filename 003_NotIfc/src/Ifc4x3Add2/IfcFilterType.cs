/*
 * Holds one filter type definition as an immutable record: inherited type attributes, two id
 * collections (HasPropertySets and RepresentationMaps) and the PredefinedType enumeration entry,
 * bound to an IfcDatabase. An instance is made through Spawn, through TryFilterTypeFromIfcString
 * or through AddCopyTo, and each path ends in the public constructor, which hashes the content and
 * registers the object. The two collections are handled differently throughout: HasPropertySets
 * always goes through the "ExpressSet" variants in hashing and comparison, while
 * RepresentationMaps uses the plain ones. ToString writes the attributes back in the same
 * positional order the parser reads.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// A filter type defines a common definition of a physical part of a filter that ensures that features are filtered from fluids or gases.
  /// </summary>
  public sealed class IfcFilterType : IfcFlowTreatmentDeviceType
  {
    /// <summary>
    /// When parsing fails this entry becomes DataEntry.Null with IfcFilterTypeEnum.NULL; AddCopyTo
    /// copies it unchanged because it holds no id.
    /// </summary>
    public readonly Entry<IfcFilterTypeEnum> PredefinedType;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcFilterType;
    }
    /// <summary>
    /// ComputeContentHash runs inside the chained call, before any base construction, over every
    /// attribute except globalId and ownerHistory; those two are left to SameData.
    /// </summary>
    public IfcFilterType(IfcDatabase database, IfcId id
      , QGuid globalId
      , Entry<IfcId> ownerHistory
      , Entry<IfcId> name
      , Entry<IfcId> description
      , Entry<IfcId> applicableOccurrence
      , Entry<ReadOnlyCollection<IfcId>> hasPropertySets
      , Entry<ReadOnlyCollection<IfcId>> representationMaps
      , Entry<IfcId> tag
      , Entry<IfcId> elementType
      , Entry<IfcFilterTypeEnum> predefinedType
      ) : this(database, id
      , globalId
      , ownerHistory
      , name
      , description
      , applicableOccurrence
      , hasPropertySets
      , representationMaps
      , tag
      , elementType
      , predefinedType
      , ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType)
      )
    {
      // Registration comes after the private constructor has assigned PredefinedType, so the
      // object is complete when the database receives it.
      AddToDatabase();
    }
    /// <summary>
    /// Within this class it is called only from the public constructor, which supplies contentHash;
    /// on its own it does not register the object.
    /// </summary>
    private IfcFilterType(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcFilterTypeEnum> predefinedType, uint contentHash) : base(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, contentHash)
    {
      PredefinedType = predefinedType;
    }
    public static IfcFilterType Spawn(IfcDatabase db
      , QGuid globalId
      , Entry<IfcId> ownerHistory
      , Entry<IfcId> name
      , Entry<IfcId> description
      , Entry<IfcId> applicableOccurrence
      , Entry<ReadOnlyCollection<IfcId>> hasPropertySets
      , Entry<ReadOnlyCollection<IfcId>> representationMaps
      , Entry<IfcId> tag
      , Entry<IfcId> elementType
      , Entry<IfcFilterTypeEnum> predefinedType
      )
    {
      // A guid that the database already maps to an id makes Spawn throw. Otherwise the id is one
      // above the current maximum, for example 100 gives 101.
      if (db.GetIfcIdForGuid(globalId).HasValue) throw new Exception("IfcFilterType.Spawn : database already contains guid " + globalId.IfcGuid);
      return new IfcFilterType(db, new IfcId(db.MaxIfcId() + 1)
        , globalId
        , ownerHistory
        , name
        , description
        , applicableOccurrence
        , hasPropertySets
        , representationMaps
        , tag
        , elementType
        , predefinedType
        );
    }
    /// <summary>
    /// Reads positions 1 to 9 of data (ownerHistory through predefinedType); position 0 is skipped
    /// because globalId is passed in already parsed. Each field that fails to parse is logged,
    /// clears success and is replaced by a Null entry. The object is still built and registered, so
    /// a false success still comes with a live instance.
    /// </summary>
    public static (bool success, IfcBase ifc) TryFilterTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
    {
      bool success = true;
      Entry<IfcId> ownerHistory;
      // A position past the end of data is read as "$", the STEP notation for an unset attribute;
      // with 7 items, positions 7, 8 and 9 all become "$".
      string v = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(v, out ownerHistory))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> name;
      v = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(v, out name))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> description;
      v = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(v, out description))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> applicableOccurrence;
      v = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(v, out applicableOccurrence))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        applicableOccurrence = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets;
      v = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(v, out hasPropertySets))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + v);
        // Collection fallbacks pair DataEntry.Null with ImportIO.EmptyIfcIdCollection rather than
        // a null collection, so later code that walks the collection still gets an empty one.
        hasPropertySets = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      Entry<ReadOnlyCollection<IfcId>> representationMaps;
      v = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(v, out representationMaps))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + v);
        representationMaps = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      Entry<IfcId> tag;
      v = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(v, out tag))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcId> elementType;
      v = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(v, out elementType))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
        elementType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      Entry<IfcFilterTypeEnum> predefinedType;
      v = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(v, out predefinedType))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFilterTypeEnum> from " + v);
        // The enum fallback is NULL with DataEntry.Null, so only the Data byte of this attribute
        // reaches the hash.
        predefinedType = new Entry<IfcFilterTypeEnum>(DataEntry.Null, IfcFilterTypeEnum.NULL);
      }
      // The eleven-argument public constructor is used, so the result is hashed and added to
      // database whatever the value of success.
      return (success, new IfcFilterType(database, id
      , globalId
      , ownerHistory
      , name
      , description
      , applicableOccurrence
      , hasPropertySets
      , representationMaps
      , tag
      , elementType
      , predefinedType
      ));
    }
    public override string ToString()
    {
      // The output order matches the parser's positions 0 to 9. Name, Description,
      // ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with Database; the
      // collections, OwnerHistory and the enum use ToIfcString.
      return ImportIO.ToIfcString(this.IfcId) + "= IFCFILTERTYPE("
        + global::ImportIO.ToIfcString(GlobalId) + ","
        + ImportIO.ToIfcString(OwnerHistory) + ","
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ","
        + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
        + ImportIO.ToIfcString(HasPropertySets) + ","
        + ImportIO.ToIfcString(RepresentationMaps) + ","
        + ImportIO.SelectToIfcString(Tag, Database) + ","
        + ImportIO.SelectToIfcString(ElementType, Database) + ","
        + ImportIO.ToIfcString(PredefinedType) + ");";
    }
    /// <summary>
    /// The enum adds no reference, so the ids reported are exactly those from the base class.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// This object's id and every id-valued attribute, including each id inside both collections,
    /// are translated through map. GlobalId and PredefinedType are kept as they are. The public
    /// constructor on other registers the copy in that database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId = IfcId.IfcIdCopy(map);
      var ownerHistory = OwnerHistory.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var description = Description.IfcIdCopy(map);
      var applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets = HasPropertySets.IfcIdCopy(map);
      var representationMaps = RepresentationMaps.IfcIdCopy(map);
      var tag = Tag.IfcIdCopy(map);
      var elementType = ElementType.IfcIdCopy(map);
      var copy = new IfcFilterType(other
      , ifcId
      , GlobalId
      , ownerHistory
      , name
      , description
      , applicableOccurrence
      , hasPropertySets
      , representationMaps
      , tag
      , elementType
      , PredefinedType
    );
    }
    /// <summary>
    /// GlobalId and OwnerHistory are checked here and nowhere else; the remaining attributes are
    /// left to SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      var anotherItem = item as IfcFilterType;
      if (anotherItem == null) return false;
      if (GlobalId != anotherItem.GlobalId) return false;
      if (OwnerHistory != anotherItem.OwnerHistory) return false;
      return SameContent(anotherItem);
    }
    /// <summary>
    /// Each attribute here is also fed to ComputeContentHash, with matching methods:
    /// HasPropertySets uses ContentEqualsExpressSet and is hashed with AddExpressSet, while
    /// RepresentationMaps uses ContentEquals and plain Add. Changing the method for one attribute
    /// in only one of these places can leave equal items with different hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      var anotherItem = item as IfcFilterType;
      if (anotherItem == null) return false;
      if (Name != anotherItem.Name) return false;
      if (Description != anotherItem.Description) return false;
      if (ApplicableOccurrence != anotherItem.ApplicableOccurrence) return false;
      if (!HasPropertySets.ContentEqualsExpressSet(anotherItem.HasPropertySets)) return false;
      if (!RepresentationMaps.ContentEquals(anotherItem.RepresentationMaps)) return false;
      if (Tag != anotherItem.Tag) return false;
      if (ElementType != anotherItem.ElementType) return false;
      if (PredefinedType != anotherItem.PredefinedType) return false;
      return true;
    }
    /// <summary>
    /// Returns crc.Inverse of a CRC32 fed in a fixed attribute order. The collections use the same
    /// set and non-set split as SameContent, and changing the order changes every computed hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name
      , Entry<IfcId> description
      , Entry<IfcId> applicableOccurrence
      , Entry<ReadOnlyCollection<IfcId>> hasPropertySets
      , Entry<ReadOnlyCollection<IfcId>> representationMaps
      , Entry<IfcId> tag
      , Entry<IfcId> elementType
      , Entry<IfcFilterTypeEnum> predefinedType
      )
    {
      var crc = new Crc32();
      ImportIO.Add(crc, name);
      ImportIO.Add(crc, description);
      ImportIO.Add(crc, applicableOccurrence);
      crc.AddExpressSet(hasPropertySets);
      crc.Add(representationMaps);
      ImportIO.Add(crc, tag);
      ImportIO.Add(crc, elementType);
      // The Data flag is always added, and the enum byte only when Data is Value, so Null entries
      // hash alike whatever Value they carry.
      crc.Add((byte)predefinedType.Data);
      if (predefinedType.Data == DataEntry.Value)
      {
        crc.Add((byte)predefinedType.Value);
      }
      return crc.Inverse;
    }
    /// <summary>
    /// A filter type is never attached as an add-on to another entity, so the sequence is empty.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Resolves each reference through Database instead of hashing raw ids. HasPropertySets uses
    /// AddDeepHashExpressSet to match DeepEquals, the enum is hashed as in ComputeContentHash, and
    /// the hash of this item's own add-on list comes last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
      {
        crc.Add((byte)PredefinedType.Value);
      }
      List<IfcId> ownAddOn;
      // A null addOns map, or one without this IfcId, makes the add-on list null.
      var ownAddOns = (addOns != null && addOns.TryGetValue(IfcId, out ownAddOn)) ? ownAddOn : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Compares two filter types that may sit in different databases, each side resolving its
    /// references with its own database and add-on map. HasPropertySets uses the set comparison,
    /// matching DeepHash, and PredefinedType is compared directly. Both items' own add-on lists are
    /// compared last as sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      var anotherItem = item as IfcFilterType;
      if (anotherItem == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, anotherItem.Database, anotherItem.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, anotherItem.Database, anotherItem.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, anotherItem.Database, anotherItem.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, anotherItem.Database, anotherItem.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, anotherItem.Database, anotherItem.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, anotherItem.Database, anotherItem.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, anotherItem.Database, anotherItem.ElementType, itemAddOns)) return false;
      // The enum holds no reference, so it is compared directly rather than through
      // ImportDeepComparison.
      if (PredefinedType != anotherItem.PredefinedType) return false;
      List<IfcId> ownAddOn, anotherOwnAddOn;
      var ownAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out ownAddOn)) ? ownAddOn : null;
      var anotherOwnAddOns = (itemAddOns != null && itemAddOns.TryGetValue(anotherItem.IfcId, out anotherOwnAddOn)) ? anotherOwnAddOn : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, anotherItem.Database, anotherOwnAddOns, itemAddOns, true);
    }
  }
}
