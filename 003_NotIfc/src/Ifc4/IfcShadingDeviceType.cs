/*
 * Holds one shading-device type record in an IfcDatabase and moves it between text, hashes and
 * other databases. Records are built from parsed text fields, from Spawn with a fresh id, or as
 * copies. Each carries a content hash, computed from every field except the global id and owner
 * history, which is the same set of fields SameContent compares. Deep copying spawns referenced
 * records into the target first, reuses a deep-equal existing record when one is found, and
 * otherwise creates a new one and brings its add-ons along.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// The only field added to the inherited building-element-type data is PredefinedType; references
  /// to other records are held as IfcId entries resolved through Database.
  /// </summary>
  public sealed class IfcShadingDeviceType : IfcBuildingElementType
  {
    /// <summary>
    /// An enum entry with no references, so copying passes it through unchanged and
    /// ReferencedIfcIds adds nothing for it.
    /// </summary>
    public readonly Entry<IfcShadingDeviceTypeEnum> PredefinedType;

    public override IfcClassId ClassId() { return IfcClassId.IfcShadingDeviceType; }

    /// <summary>
    /// Public construction always registers the record through AddToDatabase after computing its
    /// content hash, so every caller of this constructor (parsing, Spawn, AddCopyTo) adds to the
    /// given database.
    /// </summary>
    public IfcShadingDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcShadingDeviceTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
    /// <summary>
    /// Does not register the record, which lets SpawnDeepCopyTo build an unregistered probe and
    /// pass in a hash it has already computed.
    /// </summary>
    private IfcShadingDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcShadingDeviceTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Picks the next id as one above the database's current maximum, e.g. a maximum of 41 gives id
    /// 42.
    /// </summary>
    public static IfcShadingDeviceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcShadingDeviceTypeEnum> predefinedType_10)
    {
      // A global id already present in the database is rejected with an exception rather than
      // creating a second record that carries it.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcShadingDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);

      return new IfcShadingDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Reads fields 1 to 9 of the parsed list in the order ToString writes them; index 0 is the
    /// global id, which arrives already parsed. A field that fails to parse is logged, replaced by
    /// a null entry and clears success, but the record is still built and added to the database.
    /// </summary>
    public static (bool, IfcBase) TryShadingDeviceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string item;
      bool success = true;
      // Positions past the end of the list are read as "$", so a short list yields unset entries
      // instead of an index error.
      item = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcShadingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      item = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcShadingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      item = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcShadingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      item = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> applicableOccurrence_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcShadingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      item = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcShadingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
        // Collection fields fall back to the shared empty id collection instead of a null
        // collection.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      item = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcShadingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      item = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcShadingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      item = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> elementType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcShadingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      item = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcShadingDeviceTypeEnum> predefinedType_10))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcShadingDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcShadingDeviceTypeEnum> from " + item);
        predefinedType_10 = new Entry<IfcShadingDeviceTypeEnum>(DataEntry.Null, IfcShadingDeviceTypeEnum.NULL);
      }
      // The public constructor is used, so even a partly failed parse leaves a registered record;
      // the caller has to check the returned flag.
      return (success, new IfcShadingDeviceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    /// <summary>
    /// Writes the fields in the same order TryShadingDeviceTypeFromIfcString reads them; the
    /// reference fields that go through SelectToIfcString are given Database so they can be written
    /// from the record they point to.
    /// </summary>
    public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSHADINGDEVICETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // PredefinedType refers to no record, so only the inherited references are listed.
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Rewrites every reference through map, keeps the same global id and builds the copy in other
    /// through the public constructor, which rehashes and registers it.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The record's own id is also translated, so map has to give ids for this record and all it
      // references before the call.
      IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
      Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
      new IfcShadingDeviceType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
    }

    /// <summary>
    /// Copies this record into target unless map already has it, reusing an equal record in target
    /// when one exists.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        // Referenced records are spawned first so that their target ids are known before this
        // record's hash and probe are built.
        Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the source global id unless target already uses it, in which case target makes a
        // new one.
        QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
        uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);

        // The probe has no database and a null id; it only serves to look up same-hash candidates
        // in target.
        IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcShadingDeviceType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
        if (existing != null)
        {
          // Candidates are tried in ascending id order, so when several match, the lowest id is
          // reused.
          foreach (IfcId copy in existing.OrderBy(x => x.Id))
          {
            if (DeepEquals(thisAddOns, (IfcShadingDeviceType)target.GetObject(copy), targetAddOns, false))
            {
              // Once a deep-equal record is found, only the mapping is recorded; no new record or
              // add-ons are created.
              map.Add(IfcId, copy);
              return;
            }
          }
        }

        // A new record gets one above target's current maximum id and is built with the private
        // constructor, so AddToDatabase is called explicitly next.
        IfcShadingDeviceType e = new IfcShadingDeviceType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
        e.AddToDatabase();
        // The mapping is recorded before the add-ons are spawned, so their spawning can already
        // resolve this record's new id.
        map.Add(IfcId, e.IfcId);
        // Add-on ids that no longer resolve to an object in Database are skipped; each remaining
        // add-on attaches itself to the new record's id.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
        {
          foreach (IfcBase a in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
          {
            a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, e.IfcId);
          }
        }
      }
    }

    /// <summary>
    /// Has no body, matching AddOnTo, which names no record to hook onto.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Equal only when global id and owner history match as well as every field SameContent checks.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcShadingDeviceType ifc)
        {
          if (GlobalId == ifc.GlobalId)
          {
            if (OwnerHistory == ifc.OwnerHistory)
            {
              return SameContent(ifc);
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Compares the same fields ComputeContentHash covers; when a field is added to one, the other
    /// has to change too, or equal records could hash apart.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcShadingDeviceType ifc)
        {
          if (Name == ifc.Name)
          {
            if (Description == ifc.Description)
            {
              if (ApplicableOccurrence == ifc.ApplicableOccurrence)
              {
                // Property sets go through the set comparison, the same form ComputeContentHash
                // uses for them, while representation maps use ContentEquals.
                if (HasPropertySets.ContentEqualsExpressSet(ifc.HasPropertySets))
                {
                  if (RepresentationMaps.ContentEquals(ifc.RepresentationMaps))
                  {
                    if (Tag == ifc.Tag)
                    {
                      if (ElementType == ifc.ElementType)
                      {
                        return PredefinedType == ifc.PredefinedType;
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
    /// Combines the same fields SameContent compares into one CRC value; the global id and owner
    /// history are left out, so records that differ only there hash the same.
    /// </summary>
    static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcShadingDeviceTypeEnum> predefinedType_10)
    {
      Crc32 crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(applicableOccurrence_5);
      crc.AddExpressSet(hasPropertySets_6);
      crc.Add(representationMaps_7);
      crc.Add(tag_8);
      crc.Add(elementType_9);
      // The entry's data state is hashed first, so an unset entry and one holding a value give
      // different hashes even before any value is added.
      crc.Add((byte)predefinedType_10.Data);
      // The enum value is added only when the entry holds a value, so an unset entry adds one byte
      // and a set entry adds two.
      if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
      return crc.Inverse;
    }

    /// <summary>
    /// Returns nothing, so this record is never hooked onto another record as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Like ComputeContentHash, but references are followed through Database and hashed by what
    /// they point to, and this record's add-ons are folded in at the end.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc.AddDeepHash(Database, RepresentationMaps, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.AddDeepHash(Database, ElementType, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
      List<IfcId> made;
      // A record with no add-on list, or a null addOns map, is hashed with a null list.
      made = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> iAddOns) ? iAddOns : null;
      crc.Add(Database.DeepHashExpressSet(made, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares fields by following references in each record's own database, so records in
    /// different databases can be equal, then compares their add-on lists as sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcShadingDeviceType ifc)) return false;
      if (!Database.DeepEquals(Name, thisAddOns, ifc.Database, ifc.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, ifc.Database, ifc.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, ifc.Database, ifc.ApplicableOccurrence, itemAddOns)) return false;
      if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, ifc.Database, ifc.HasPropertySets, itemAddOns)) return false;
      if (!Database.DeepEquals(RepresentationMaps, thisAddOns, ifc.Database, ifc.RepresentationMaps, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, ifc.Database, ifc.Tag, itemAddOns)) return false;
      if (!Database.DeepEquals(ElementType, thisAddOns, ifc.Database, ifc.ElementType, itemAddOns)) return false;
      // The enum entry is compared directly, since it holds no reference to follow.
      if (PredefinedType != ifc.PredefinedType) return false;
      List<IfcId> my, their;
      // Each side's add-ons are looked up under its own id; a missing list is passed on as null.
      my = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> iMy) ? iMy : null;
      their = itemAddOns != null && itemAddOns.TryGetValue(ifc.IfcId, out List<IfcId> iTheir) ? iTheir : null;
      return Database.DeepEqualsExpressSet(my, thisAddOns, ifc.Database, their, itemAddOns, true);
    }
  }
}
