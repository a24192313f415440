/*
 * Represents one medical device type entity inside an IfcDatabase and moves it between record
 * text, databases and comparisons. Objects enter a database in three ways: parsed from the
 * attribute strings of one record, created fresh by Spawn, or copied from another database by
 * AddCopyTo or SpawnDeepCopyTo. A content hash over every attribute except GlobalId and
 * OwnerHistory is computed before construction and passed to the base, and SameContent compares
 * exactly those attributes. References to other entities are held as IfcId entries and are
 * remapped through a caller-owned dictionary when copying.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcMedicalDeviceType : IfcFlowTerminalType
  {
    /// <summary>
    /// The only attribute this type adds to its base. It is an enum rather than an IfcId, so
    /// ReferencedIfcIds and both copy methods pass it through unchanged.
    /// </summary>
    public readonly Entry<IfcMedicalDeviceTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcMedicalDeviceType; }
    /// <summary>
    /// Computes the content hash from the arguments and registers the object through AddToDatabase.
    /// Every call therefore puts the object into the database it is given, including the calls from
    /// TryMedicalDeviceTypeFromIfcString and AddCopyTo.
    /// </summary>
    public IfcMedicalDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMedicalDeviceTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
    /// <summary>
    /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses it for a
    /// throwaway probe with a null database and again for the real copy, which it then registers
    /// itself.
    /// </summary>
    private IfcMedicalDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMedicalDeviceTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }
    /// <summary>
    /// Creates and registers a new object whose id is one above the database's current maximum. It
    /// throws rather than add a second object for a GUID the database already maps to an id.
    /// </summary>
    public static IfcMedicalDeviceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMedicalDeviceTypeEnum> predefinedType_10)
    {
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcMedicalDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcMedicalDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }
    /// <summary>
    /// Builds the object from the attribute strings of one record, with data[1] through data[9]
    /// feeding attributes 2 to 10. data[0] is not read; the GUID arrives already parsed as
    /// globalId_1. A field that fails to parse is reported as an error and replaced with a null
    /// entry, or an empty collection for the two lists. The object is still constructed and
    /// registered in that case, and the returned bool tells the caller whether every field parsed.
    /// </summary>
    public static (bool, IfcBase) TryMedicalDeviceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool result = true;
      string text;
      // Positions past the end of the list read as "$". For example, a list of 5 entries leaves
      // attributes 6 to 10 to be parsed from "$".
      text = (1 < data.Count ? data[1] : "$");
      Entry<IfcId> attrib2;
      if (ImportIO.TryFromIfcString(text, out attrib2) == false) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); attrib2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      text = (2 < data.Count ? data[2] : "$");
      Entry<IfcId> attrib3;
      if (ImportIO.TryFromIfcString(text, out attrib3) == false) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); attrib3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      text = (3 < data.Count ? data[3] : "$");
      Entry<IfcId> attrib4;
      if (ImportIO.TryFromIfcString(text, out attrib4) == false) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); attrib4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      text = (4 < data.Count ? data[4] : "$");
      Entry<IfcId> attrib5;
      if (ImportIO.TryFromIfcString(text, out attrib5) == false) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); attrib5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      text = (5 < data.Count ? data[5] : "$");
      Entry<ReadOnlyCollection<IfcId>> attrib6;
      if (ImportIO.TryFromIfcString(text, out attrib6) == false) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text); attrib6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      text = (6 < data.Count ? data[6] : "$");
      Entry<ReadOnlyCollection<IfcId>> attrib7;
      if (ImportIO.TryFromIfcString(text, out attrib7) == false) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text); attrib7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      text = (7 < data.Count ? data[7] : "$");
      Entry<IfcId> attrib8;
      if (ImportIO.TryFromIfcString(text, out attrib8) == false) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); attrib8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      text = (8 < data.Count ? data[8] : "$");
      Entry<IfcId> attrib9;
      if (ImportIO.TryFromIfcString(text, out attrib9) == false) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); attrib9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      text = (9 < data.Count ? data[9] : "$");
      Entry<IfcMedicalDeviceTypeEnum> attrib10;
      if (ImportIO.TryFromIfcString(text, out attrib10) == false) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcMedicalDeviceTypeEnum> from " + text); attrib10 = new Entry<IfcMedicalDeviceTypeEnum>(DataEntry.Null, IfcMedicalDeviceTypeEnum.NULL); }
      return (result, new IfcMedicalDeviceType(database, id, globalId_1, attrib2, attrib3, attrib4, attrib5, attrib6, attrib7, attrib8, attrib9, attrib10));
    }
    /// <summary>
    /// Writes the entity as one record line: the id, then "= IFCMEDICALDEVICETYPE(", the ten
    /// attributes in declaration order separated by commas, and finally ");". Attributes that may
    /// hold a select are written through SelectToIfcString, which is also given the database. The
    /// rest use plain ToIfcString.
    /// </summary>
    public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCMEDICALDEVICETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }
    /// <summary>
    /// Adds no references beyond the base's, since PredefinedType holds an enum value and not an
    /// id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    /// <summary>
    /// Copies this object into other, with every IfcId translated through map, including its own
    /// id. GlobalId and PredefinedType are kept as they are. Unlike SpawnDeepCopyTo, it neither
    /// looks for an equal existing object nor adds entries to map.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId attrib1 = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> attrib3 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> attrib4 = Name.IfcIdCopy(map);
      Entry<IfcId> attrib5 = Description.IfcIdCopy(map);
      Entry<IfcId> attrib6 = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> attrib7 = HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> attrib8 = RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> attrib9 = Tag.IfcIdCopy(map);
      Entry<IfcId> attrib10 = ElementType.IfcIdCopy(map);
      new IfcMedicalDeviceType(other, attrib1, GlobalId, attrib3, attrib4, attrib5, attrib6, attrib7, attrib8, attrib9, attrib10, PredefinedType);
    }
    /// <summary>
    /// Copies this object into target, reusing an equal object already there when one is found. The
    /// map records source id to target id. If the id is already present, the object was handled
    /// earlier and the call does nothing. Referenced ids are passed through IfcIdSpawn first so
    /// that their target ids are known.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (map.ContainsKey(IfcId) == false)
      {
        Entry<IfcId> attrib3 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> attrib4 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> attrib5 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> attrib6 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> attrib7 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> attrib8 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> attrib9 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> attrib10 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the GUID unless target already uses it, in which case a fresh one comes from
        // SpawnGuid.
        QGuid id_1 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
        // Hashes the remapped attributes, so the hash can match objects already in target that
        // reference the same target ids.
        uint newHash = ComputeContentHash(attrib4, attrib5, attrib6, attrib7, attrib8, attrib9, attrib10, PredefinedType);
        IEnumerable<IfcId> existing;
        // Builds a probe object with a null database and a null id only to look up candidates in
        // target. The private constructor keeps the probe out of every database.
        existing = target.ExistingIfcId(new IfcMedicalDeviceType(null, IfcId.Null, id_1, attrib3, attrib4, attrib5, attrib6, attrib7, attrib8, attrib9, attrib10, PredefinedType, newHash));
        if (existing != null)
        {
          // Tries candidates in ascending id order, so the lowest id that passes DeepEquals with
          // callAsAddOn false is the one reused.
          foreach (var item in existing.OrderBy(x => x.Id))
          {
            var oldObject = (IfcMedicalDeviceType)target.GetObject(item);
            if (DeepEquals(thisAddOns, oldObject, targetAddOns, false))
            {
              // On reuse, the source id maps to the existing object and nothing new is created,
              // not even add-ons.
              map.Add(IfcId, item);
              return;
            }
          }
        }
        // When nothing matches, creates the object with the next id in target, registers it, and
        // records the mapping.
        var newObject = new IfcMedicalDeviceType(target, new IfcId(target.MaxIfcId() + 1), id_1, attrib3, attrib4, attrib5, attrib6, attrib7, attrib8, attrib9, attrib10, PredefinedType, newHash);
        newObject.AddToDatabase();
        // Records the mapping before the add-ons are spawned. Any add-on that refers back to this
        // id then finds it already in map, so this object is not spawned twice.
        map.Add(IfcId, newObject.IfcId);
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list))
        {
          if (list != null)
          {
            // Spawns each add-on listed for this id in thisAddOns that resolves in the source
            // database onto the new object, passing the new id as hookId. Ids that resolve to null
            // are skipped.
            foreach (IfcBase source in list.Select(id => Database.GetObject(id)).Where(x => x != null)) { source.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId); }
          }
        }
      }
    }
    /// <summary>
    /// Does nothing when asked to attach as an add-on. AddOnTo likewise reports no host ids for
    /// this type.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
    /// <summary>
    /// Full equality requires a matching GlobalId and OwnerHistory, after which SameContent checks
    /// the rest. A null item or one of another type gives false.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcMedicalDeviceType ifcMedicalDeviceType)
        {
          if (GlobalId == ifcMedicalDeviceType.GlobalId)
          {
            if (OwnerHistory == ifcMedicalDeviceType.OwnerHistory)
            {
              return SameContent(ifcMedicalDeviceType);
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Compares the hashed attributes only, excluding GlobalId and OwnerHistory, so two objects
    /// that differ only in those still count as equal content. References are compared by IfcId
    /// without following them. HasPropertySets uses the set comparison and RepresentationMaps the
    /// plain one, the same split as AddExpressSet and Add in ComputeContentHash.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcMedicalDeviceType ifcMedicalDeviceType)
        {
          if (Name == ifcMedicalDeviceType.Name)
          {
            if (Description == ifcMedicalDeviceType.Description)
            {
              if (ApplicableOccurrence == ifcMedicalDeviceType.ApplicableOccurrence)
              {
                if (this.HasPropertySets.ContentEqualsExpressSet(ifcMedicalDeviceType.HasPropertySets))
                {
                  if (this.RepresentationMaps.ContentEquals(ifcMedicalDeviceType.RepresentationMaps))
                  {
                    if (Tag == ifcMedicalDeviceType.Tag)
                    {
                      if (ElementType == ifcMedicalDeviceType.ElementType)
                      {
                        if (PredefinedType == ifcMedicalDeviceType.PredefinedType)
                        {
                          return true;
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Computes a CRC32 over the same attributes SameContent compares, in the same order, and
    /// returns it as hasher.Inverse.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMedicalDeviceTypeEnum> predefinedType_10)
    {
      var hasher = new Crc32();
      hasher.Add(name_3);
      hasher.Add(description_4);
      hasher.Add(applicableOccurrence_5);
      hasher.AddExpressSet(hasPropertySets_6);
      hasher.Add(representationMaps_7);
      hasher.Add(tag_8);
      hasher.Add(elementType_9);
      {
        // Hashes the enum as its Data flag byte, plus its value byte only when Data is Value. A
        // null or unset entry therefore hashes the same whatever value it carries.
        hasher.Add((byte)predefinedType_10.Data);
        if (predefinedType_10.Data == DataEntry.Value) { hasher.Add((byte)predefinedType_10.Value); }
      }
      return hasher.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Builds a structural hash. Each reference is passed, together with this object's database, to
    /// AddDeepHash rather than hashed as a raw id as in ComputeContentHash. The add-ons attached to
    /// this object are hashed last as a set with callAsAddOn true. A null list is passed when
    /// addOns is null or has no entry for this id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hasher = new Crc32();
      hasher.AddDeepHash(Database, Name, addOns);
      hasher.AddDeepHash(Database, Description, addOns);
      hasher.AddDeepHash(Database, ApplicableOccurrence, addOns);
      hasher.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      hasher.AddDeepHash(Database, RepresentationMaps, addOns);
      hasher.AddDeepHash(Database, Tag, addOns);
      hasher.AddDeepHash(Database, ElementType, addOns);
      {
        hasher.Add((byte)PredefinedType.Data);
        if (PredefinedType.Data == DataEntry.Value) { hasher.Add((byte)PredefinedType.Value); }
      }
      List<IfcId> list;
      {
        List<IfcId> tmp;
        if (addOns != null && addOns.TryGetValue(IfcId, out tmp)) { list = tmp; } else { list = null; }
      }
      hasher.Add(Database.DeepHashExpressSet(list, addOns, true));
      return hasher.Inverse;
    }
    /// <summary>
    /// Checks structural equality against an object that may live in another database. Each
    /// reference is compared through Database.DeepEquals with both databases, and the enum is
    /// compared directly. The first mismatch returns false. Last, the add-on lists of both objects
    /// must match as sets; each list is looked up in its own dictionary and is null when absent.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) { return false; }
      if (!(item is IfcMedicalDeviceType other)) { return false; }
      if ((Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns) == false)) { return false; }
      if ((Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns) == false)) { return false; }
      if ((Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns) == false)) { return false; }
      if ((Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns) == false)) { return false; }
      if ((Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns) == false)) { return false; }
      if ((Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns) == false)) { return false; }
      if ((Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns) == false)) { return false; }
      if ((PredefinedType != other.PredefinedType)) { return false; }
      List<IfcId> list;
      {
        List<IfcId> tmp;
        if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out tmp)) { list = tmp; } else { list = null; }
      }
      List<IfcId> otherList;
      {
        List<IfcId> tmp;
        if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out tmp)) { otherList = tmp; } else { otherList = null; }
      }
      // The add-on lists are compared with callAsAddOn true, the same flag DeepHash uses when
      // hashing this object's add-on list.
      if (Database.DeepEqualsExpressSet(list, thisAddOns, other.Database, otherList, itemAddOns, true) == false) { return false; }
      return true;
    }
  }
}
