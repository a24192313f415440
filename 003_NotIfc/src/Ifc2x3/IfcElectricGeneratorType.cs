/*
 * Represents one electric generator type record inside an IfcDatabase and handles creating it,
 * parsing it from text fields, writing it back as a text line, copying it into another database,
 * and comparing it with other records. The public constructor computes a content hash from every
 * attribute except GlobalId and OwnerHistory, hands it to the private constructor, and then calls
 * AddToDatabase. Spawn, TryElectricGeneratorTypeFromIfcString and AddCopyTo all build through that
 * public constructor, so each also reaches AddToDatabase. The equality checks come in three
 * levels: SameData, SameContent, and DeepEquals, which is paired with DeepHash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;
namespace NotIfc.Ifc2x3
{
  public sealed class IfcElectricGeneratorType : IfcEnergyConversionDeviceType
  {
    /// <summary>
    /// Readonly and set once in the private constructor; it is the only attribute this class adds
    /// to the base type, and every method below handles it by value, never as a reference.
    /// </summary>
    public readonly Entry<IfcElectricGeneratorTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcElectricGeneratorType; }
    /// <summary>
    /// The content hash is worked out here, before the base constructor runs, so the hash is fixed
    /// when the record is built. It covers the same eight attributes that SameContent compares.
    /// </summary>
    public IfcElectricGeneratorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {    
      // Runs after the private constructor has set PredefinedType, so the record is complete when
      // it is added.
      AddToDatabase();
    }
    /// <summary>
    /// Takes a hash that is already computed. Only the public constructor calls it, which keeps the
    /// AddToDatabase call in one place.
    /// </summary>
    IfcElectricGeneratorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricGeneratorTypeEnum> predefinedType_10, uint contentHash)
      :  base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      {PredefinedType = predefinedType_10;}
    }
    public static IfcElectricGeneratorType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)
    {
      // Refuses a duplicate GlobalId by throwing, so a database never gets a second record with
      // the same guid by this route.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcElectricGeneratorType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      // The new id is one above the current maximum; for example, if MaxIfcId returns 41, the
      // record gets id 42.
      return new IfcElectricGeneratorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }
    /// <summary>
    /// Reads attributes from data[1] through data[9] in declaration order; data[0] is not read,
    /// because the global id comes in as its own argument. A parse failure does not stop the
    /// import: it logs a warning, sets success to false, falls back to a null entry, and parsing
    /// goes on. The record is built and returned even when success is false.
    /// </summary>
    public static (bool, IfcBase) TryElectricGeneratorTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
    {
      var success = true;
      var index_11 = 1;
      // A list that is too short counts as "$" for each missing position; with five items, indices
      // 5 through 9 all become "$".
      string data_11 = (index_11 < data.Count ? data[index_11] : "$");
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(data_11, out ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_11); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var index_21 = 2;
      string data_21 = (index_21 < data.Count ? data[index_21] : "$");
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(data_21, out name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_21); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var index_31 = 3;
      string data_31 = (index_31 < data.Count ? data[index_31] : "$");
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(data_31, out description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_31); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var index_41 = 4;
      string data_41 = (index_41 < data.Count ? data[index_41] : "$");
      Entry<IfcId> applicableOccurrence_5;
      if (!ImportIO.TryFromIfcString(data_41, out applicableOccurrence_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_41); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var index_51 = 5;
      string data_51 = (index_51 < data.Count ? data[index_51] : "$");
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
      // Collection attributes fall back to the shared empty id collection instead of IfcId.Null.
      if (!ImportIO.TryFromIfcString(data_51, out hasPropertySets_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data_51); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      var index_61 = 6;
      string data_61 = (index_61 < data.Count ? data[index_61] : "$");
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
      if (!ImportIO.TryFromIfcString(data_61, out representationMaps_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data_61); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      var index_71 = 7;
      string data_71 = (index_71 < data.Count ? data[index_71] : "$");
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(data_71, out tag_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_71); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var index_81 = 8;
      string data_81 = (index_81 < data.Count ? data[index_81] : "$");
      Entry<IfcId> elementType_9;
      if (!ImportIO.TryFromIfcString(data_81, out elementType_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_81); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var index_91 = 9;
      string data_91 = (index_91 < data.Count ? data[index_91] : "$");
      Entry<IfcElectricGeneratorTypeEnum> predefinedType_10;
      // The enum attribute falls back to IfcElectricGeneratorTypeEnum.NULL with a null data state.
      if (!ImportIO.TryFromIfcString(data_91, out predefinedType_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcElectricGeneratorTypeEnum> from " + data_91); predefinedType_10 = new Entry<IfcElectricGeneratorTypeEnum>(DataEntry.Null, IfcElectricGeneratorTypeEnum.NULL); }
      return (success, new IfcElectricGeneratorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }
    /// <summary>
    /// Writes the id, the entity keyword and the ten attributes, separated by commas, in the same
    /// order the parser reads them. Name, Description, ApplicableOccurrence, Tag and ElementType go
    /// through SelectToIfcString with the database, while the others are written straight.
    /// </summary>
    public override string ToString() { return (ImportIO.ToIfcString(IfcId) + "= IFCELECTRICGENERATORTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"); }
    /// <summary>
    /// PredefinedType is an enum and holds no ids, so this type adds no references beyond those of
    /// the base.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    /// <summary>
    /// Puts a copy into the other database. Its own id and each referenced id are translated
    /// through the map, while GlobalId and PredefinedType keep their values. The copy is added to
    /// the other database by the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id_11 = SharedExtensions.IfcIdCopy(this.IfcId, map);
      var ownerHistory_21 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var name_31 = ImportExtensions.IfcIdCopy(Name, map);
      var description_41 = ImportExtensions.IfcIdCopy(Description, map);
      var applicableOccurrence_51 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
      var hasPropertySets_61 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
      var representationMaps_71 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
      var tag_81 = ImportExtensions.IfcIdCopy(Tag, map);
      var elementType_91 = ImportExtensions.IfcIdCopy(ElementType, map);
      var predefinedType_101 = PredefinedType;
      var copy = new IfcElectricGeneratorType(other, id_11, GlobalId, ownerHistory_21, name_31, description_41, applicableOccurrence_51, hasPropertySets_61, representationMaps_71, tag_81, elementType_91, predefinedType_101);
    }
    /// <summary>
    /// Is stricter than SameContent: the GlobalId and OwnerHistory must match as well as all the
    /// content attributes.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) { return false; }
      var x = item as IfcElectricGeneratorType;
      if (x == null) { return false; }
      if (GlobalId != x.GlobalId) { return false; }
      if (OwnerHistory != x.OwnerHistory) { return false; }
      // Returns false for a record of any other class, even one with identical fields.
      return SameContent(x);
    }
    /// <summary>
    /// Compares the attributes covered by the content hash, ignoring GlobalId and OwnerHistory.
    /// References are compared as ids, not as the records they point to.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) { return false; }
      var x = item as IfcElectricGeneratorType;
      if (x == null) { return false; }
      if (!(Name == x.Name)) { return false; }
      if (!(Description == x.Description)) { return false; }
      if (!(ApplicableOccurrence == x.ApplicableOccurrence)) { return false; }
      // HasPropertySets goes through the set comparison helper, while RepresentationMaps at the
      // next line uses the plain helper; the hash functions below make the same split.
      if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, x.HasPropertySets)) { return false; }
      if (!ImportExtensions.ContentEquals(RepresentationMaps, x.RepresentationMaps)) { return false; }
      if (!(Tag == x.Tag)) { return false; }
      if (!(ElementType == x.ElementType)) { return false; }
      if (!(PredefinedType == x.PredefinedType)) { return false; }
      return true;
    }
    /// <summary>
    /// Feeds the attributes into a CRC32 in the same order and with the same set and plain helpers
    /// as SameContent. Records that SameContent counts as equal should therefore hash alike.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
      ImportExtensions.Add(crc, representationMaps_7);
      ImportIO.Add(crc, tag_8);
      ImportIO.Add(crc, elementType_9);
      // The data state byte always goes in. The enum byte is added only when the state is Value,
      // so two entries that share a non-value state hash the same, whatever enum value they carry.
      crc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
      return crc.Inverse;
    }
    /// <summary>
    /// Returns an empty sequence, so this type attaches to no other record as an add-on.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Unlike the content hash, it follows referenced ids into the database through the deep
    /// helpers and passes the add-on map along. Equal hashes can therefore come from different
    /// databases where the ids differ.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
      // When there is no add-on map, or it has no entry for this id, a null list is passed, and
      // the helper handles that case.
      var addOnList_0 = (addOns != null && addOns.TryGetValue(this.IfcId, out var onList_0) ? onList_0 : null);
      // The final true appears to mark the add-on list for set-style handling, the same way
      // HasPropertySets is handled.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList_0, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Mirrors DeepHash step by step: each reference is compared by following it into the database
    /// that owns it, this one or x's. The enum is compared directly, and the add-on lists of both
    /// records are compared last.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) { return false; }
      var x = item as IfcElectricGeneratorType;
      if (x == null) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, x.Database, x.ElementType, itemAddOns)) { return false; }
      if (PredefinedType != x.PredefinedType) { return false; }
      // Each side looks up its own add-on list by its own IfcId, because the two records may have
      // different ids in different databases.
      var addOnList_0 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var onList_0) ? onList_0 : null);
      var yaddOnList_0 = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var yonList_0) ? yonList_0 : null);
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList_0, thisAddOns, x.Database, yaddOnList_0, itemAddOns, true);
    }
  } // class
} // namespace
