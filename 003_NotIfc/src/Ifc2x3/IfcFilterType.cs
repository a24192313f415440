/*
 * Models an IFC 2x3 filter type entity stored in an IfcDatabase, holding the inherited type
 * attributes plus one predefined-type enum entry. The public constructor hashes every attribute
 * except GlobalId and OwnerHistory into a CRC32 content hash, hands it to the base through the
 * private constructor, and then calls AddToDatabase. Spawn creates a new entity with a fresh id,
 * TryFilterTypeFromIfcString builds one from positional text parameters, and ToString writes it
 * back in the same attribute order. Copying, shallow comparison, deep hashing and deep equality
 * all visit the attributes in that same order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcFilterType : IfcFlowTreatmentDeviceType
  {
    /// <summary>
    /// Enum attribute added by this type; assigned once in the private constructor, after the base
    /// has stored the inherited attributes.
    /// </summary>
    public readonly Entry<IfcFilterTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcFilterType;

    /// <summary>
    /// The content hash is computed from the arguments before chaining, so it is ready when the
    /// base constructor receives it; GlobalId and OwnerHistory are left out, just as SameContent
    /// leaves them out.
    /// </summary>
    public IfcFilterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFilterTypeEnum> predefinedType_10) : this(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10))
    {
      // Runs only after the chained constructors have set every field, so the database is handed a
      // fully initialised entity.
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not register the entity itself; registration happens only
    /// in the public constructor.
    /// </summary>
    private IfcFilterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFilterTypeEnum> predefinedType_10, uint contentHash) : base(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    public static IfcFilterType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFilterTypeEnum> predefinedType_10)
    {
      // Rejects a guid that the database already maps to an id, so each guid belongs to one
      // entity.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcFilterType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      // The new id is one past the current maximum, e.g. a database whose highest id is 41 gives
      // the new entity 42.
      return new IfcFilterType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Reads data by attribute position, with 1 through 9 mapping to OwnerHistory through
    /// PredefinedType; index 0 is not read because the guid arrives separately. A bad parameter
    /// logs an error, clears success and substitutes a null entry, and parsing continues, so an
    /// entity is always built and the flag tells the caller whether every field parsed.
    /// </summary>
    public static (bool, IfcBase) TryFilterTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string dataParameter;
      bool success = true;
      // Missing trailing parameters are read as "$", e.g. a list of 5 strings supplies "$" for
      // positions 5 to 9.
      dataParameter = (1 < data.Count ? data[1] : "$");
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(dataParameter, out ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.ERROR, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataParameter);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      dataParameter = (2 < data.Count ? data[2] : "$");
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(dataParameter, out name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.ERROR, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataParameter);
        name_3 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      dataParameter = (3 < data.Count ? data[3] : "$");
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(dataParameter, out description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.ERROR, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataParameter);
        description_4 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      dataParameter = (4 < data.Count ? data[4] : "$");
      Entry<IfcId> applicableOccurrence_5;
      if (!ImportIO.TryFromIfcString(dataParameter, out applicableOccurrence_5))
      {
        success = false;
        Messages.Handle(Messages.Type.ERROR, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataParameter);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      dataParameter = (5 < data.Count ? data[5] : "$");
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
      if (!ImportIO.TryFromIfcString(dataParameter, out hasPropertySets_6))
      {
        success = false;
        Messages.Handle(Messages.Type.ERROR, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataParameter);
        // Collection attributes fall back to an empty collection flagged Null rather than to a
        // null reference.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
      }
      dataParameter = (6 < data.Count ? data[6] : "$");
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
      if (!ImportIO.TryFromIfcString(dataParameter, out representationMaps_7))
      {
        success = false;
        Messages.Handle(Messages.Type.ERROR, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataParameter);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
      }
      dataParameter = (7 < data.Count ? data[7] : "$");
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(dataParameter, out tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.ERROR, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataParameter);
        tag_8 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      dataParameter = (8 < data.Count ? data[8] : "$");
      Entry<IfcId> elementType_9;
      if (!ImportIO.TryFromIfcString(dataParameter, out elementType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.ERROR, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataParameter);
        elementType_9 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      dataParameter = (9 < data.Count ? data[9] : "$");
      Entry<IfcFilterTypeEnum> predefinedType_10;
      if (!ImportIO.TryFromIfcString(dataParameter, out predefinedType_10))
      {
        success = false;
        Messages.Handle(Messages.Type.ERROR, "IfcFilterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcFilterTypeEnum> from " + dataParameter);
        // The enum falls back to its NULL member with a Null data flag.
        predefinedType_10 = new Entry<IfcFilterTypeEnum>(DataEntry.Null,IfcFilterTypeEnum.NULL);
      }
      // Uses the public constructor, so even a partly failed parse is hashed and registered in the
      // database.
      return (success, new IfcFilterType(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10));
    }

    /// <summary>
    /// Emits the id, the entity keyword and the attributes in the same order the parser reads them;
    /// Name, Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString
    /// with the database, and the rest go through ToIfcString.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCFILTERTYPE(" 
      + global::ImportIO.ToIfcString(GlobalId) + ","
      + ImportIO.ToIfcString(OwnerHistory) + ","
      + ImportIO.SelectToIfcString(Name,Database) + ","
      + ImportIO.SelectToIfcString(Description,Database) + ","
      + ImportIO.SelectToIfcString(ApplicableOccurrence,Database) + ","
      + ImportIO.ToIfcString(HasPropertySets) + ","
      + ImportIO.ToIfcString(RepresentationMaps) + ","
      + ImportIO.SelectToIfcString(Tag,Database) + ","
      + ImportIO.SelectToIfcString(ElementType,Database) + ","
      + ImportIO.ToIfcString(PredefinedType) + ");";

    /// <summary>
    /// Yields only the base type's references, since the one field added here is an enum and refers
    /// to no other entity.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId item in base.ReferencedIfcIds()){ yield return item; }
      yield break;
    }

    /// <summary>
    /// Remaps this entity's id and every id-valued attribute through map, then builds the copy
    /// through the public constructor so that it registers in other. GlobalId and PredefinedType
    /// are carried over unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id_copy = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3_copy = Name.IfcIdCopy(map);
      Entry<IfcId> description_4_copy = Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrence_5_copy = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6_copy = HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7_copy = RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> tag_8_copy = Tag.IfcIdCopy(map);
      Entry<IfcId> elementType_9_copy = ElementType.IfcIdCopy(map);
      IfcFilterType copy = new IfcFilterType(other,id_copy,GlobalId,ownerHistory_2_copy,name_3_copy,description_4_copy,applicableOccurrence_5_copy,hasPropertySets_6_copy,representationMaps_7_copy,tag_8_copy,elementType_9_copy,PredefinedType);
    }

    /// <summary>
    /// Stricter than SameContent: GlobalId and OwnerHistory must also match.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (null == item) { return false; }
      if (!(item is IfcFilterType castItem)) { return false; }
      if (GlobalId != castItem.GlobalId) { return false; }
      if (OwnerHistory != castItem.OwnerHistory) { return false; }
      return SameContent(castItem);
    }

    /// <summary>
    /// Compares every attribute that feeds ComputeContentHash, so entities with equal content also
    /// have equal content hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (null == item) { return false; }
      if (!(item is IfcFilterType castItem)) { return false; }
      if (Name != castItem.Name) { return false; }
      if (Description != castItem.Description) { return false; }
      if (ApplicableOccurrence != castItem.ApplicableOccurrence) { return false; }
      // HasPropertySets uses the express-set comparison while RepresentationMaps uses
      // ContentEquals, mirroring AddExpressSet and Add in the hash.
      if (!HasPropertySets.ContentEqualsExpressSet(castItem.HasPropertySets)) { return false; }
      if (!RepresentationMaps.ContentEquals(castItem.RepresentationMaps)) { return false; }
      if (Tag != castItem.Tag) { return false; }
      if (ElementType != castItem.ElementType) { return false; }
      if (PredefinedType != castItem.PredefinedType) { return false; }
      return true;
    }

    /// <summary>
    /// The order of the Add calls determines the resulting value, so reordering them changes the
    /// hash of every entity of this type.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFilterTypeEnum> predefinedType_10)
    {
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32,name_3);
      ImportIO.Add(crc32,description_4);
      ImportIO.Add(crc32,applicableOccurrence_5);
      crc32.AddExpressSet(hasPropertySets_6);
      crc32.Add(representationMaps_7);
      ImportIO.Add(crc32,tag_8);
      ImportIO.Add(crc32,elementType_9);
      // The data flag is hashed first, and the enum value is hashed only when the flag is Value,
      // so null and set entries hash differently.
      crc32.Add((byte) predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) { crc32.Add((byte) predefinedType_10.Value); }
      return crc32.Inverse;
    }

    /// <summary>
    /// Yields nothing, so this entity declares no entities it is an add-on to.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      foreach (IfcId item in System.Linq.Enumerable.Empty<IfcId>()){ yield return item; }
      yield break;
    }

    /// <summary>
    /// Unlike ComputeContentHash, this follows referenced ids through Database, so the hash
    /// reflects the content of referenced entities as well as the ids themselves.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc32.AddDeepHash(Database, RepresentationMaps, addOns);
      crc32.AddDeepHash(Database, Tag, addOns);
      crc32.AddDeepHash(Database, ElementType, addOns);
      crc32.Add((byte) PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) { crc32.Add((byte) PredefinedType.Value); }
      // The list is null when no add-on map is given or when this entity's id has no entry in it.
      List<IfcId> addOnsList = (null != addOns && addOns.TryGetValue(IfcId,out List<IfcId> list)) ? list :  (null);
      // This entity's own add-ons are folded in through the express-set deep hash.
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database,addOnsList,addOns,true));
      return crc32.Inverse;
    }

    /// <summary>
    /// The two entities may belong to different databases, so each side resolves references with
    /// its own database and its own add-on map. Attributes are checked in the same order as
    /// DeepHash, and the first mismatch returns false.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) { return false; }
      if (!(item is IfcFilterType castItem)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,castItem.Database,castItem.Name,itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns,castItem.Database,castItem.Description,itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database,ApplicableOccurrence,thisAddOns,castItem.Database,castItem.ApplicableOccurrence,itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database,HasPropertySets,thisAddOns,castItem.Database,castItem.HasPropertySets,itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database,RepresentationMaps,thisAddOns,castItem.Database,castItem.RepresentationMaps,itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns,castItem.Database,castItem.Tag,itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database,ElementType,thisAddOns,castItem.Database,castItem.ElementType,itemAddOns)) { return false; }
      // The enum holds no references, so a direct comparison is enough.
      if (PredefinedType != castItem.PredefinedType) { return false; }
      // Each side's add-on list is looked up by that side's own id, and it is null when the map or
      // the entry is absent.
      List<IfcId> thisAddOnsList = (null != thisAddOns && thisAddOns.TryGetValue(IfcId,out List<IfcId> thisList)) ? thisList :  (null);
      List<IfcId> itemAddOnsList = (null != itemAddOns && itemAddOns.TryGetValue(castItem.IfcId,out List<IfcId> itemList)) ? itemList :  (null);
      // Add-on lists are compared with the express-set deep comparison, matching how DeepHash
      // folds them in.
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns,
        castItem.Database, itemAddOnsList, itemAddOns, true)) return false;
      return true;
    }
  }
} // Ifc2x3
