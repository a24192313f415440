/*
 * Holds one cable segment type record: nine inherited attributes plus PredefinedType, with a
 * content hash fixed at construction from every attribute except GlobalId and OwnerHistory.
 * TryCableSegmentTypeFromIfcString builds it from text fields, and ToString writes the same fields
 * back in the same order. Spawn, AddCopyTo and SpawnDeepCopyTo place it in a database. The deep
 * copy first spawns what it references, then looks up hash candidates in the target and reuses one
 * that DeepEquals accepts. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the
 * same attributes, treating HasPropertySets as a set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  #region Class

  /// <summary>
  /// Sealed, so the type tests in SameContent and DeepEquals match only this exact class.
  /// </summary>
  public sealed class IfcCableSegmentType : IfcFlowSegmentType
  {
    /// <summary>
    /// The only attribute declared here. It holds no IfcId, so AddCopyTo copies it unchanged and
    /// ReferencedIfcIds leaves it out.
    /// </summary>
    public readonly Entry<IfcCableSegmentTypeEnum> PredefinedType;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcCableSegmentType;
    }

    /// <summary>
    /// Computes the content hash from the attributes, then registers the object through
    /// AddToDatabase, so an object built this way is already in database when the constructor
    /// returns; import, Spawn and AddCopyTo use this path.
    /// </summary>
    public IfcCableSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not register the object; SpawnDeepCopyTo uses it for a
    /// probe with a null database and for the new item it registers itself.
    /// </summary>
    private IfcCableSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    public static IfcCableSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10)
    {
      // A guid may appear only once per database; a duplicate throws before any id is taken.
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcCableSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum: with MaxIfcId() at 41 the object gets 42.
      return new IfcCableSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Fields come from data[1] to data[9], and data[0] is not read here because the guid arrives
    /// as globalId_1. When the list is short, each missing field reads as "$". A field that fails
    /// to parse is logged, replaced by a Null entry and clears ok, yet the object is still built
    /// and registered, so callers must check the returned flag.
    /// </summary>
    public static (bool, IfcBase) TryCableSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string s;
      bool ok = true;
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // Collection fields fall back to an empty collection rather than a null reference, so
        // hashing and set comparison still have a collection to read.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcCableSegmentTypeEnum> predefinedType_10))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCableSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCableSegmentTypeEnum> from " + s);
        predefinedType_10 = new Entry<IfcCableSegmentTypeEnum>(DataEntry.Null, IfcCableSegmentTypeEnum.NULL);
      }
      // The public constructor registers the parsed object under the id given, even when ok is
      // false.
      return (ok, new IfcCableSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    public override string ToString()
    {
      // Writes attributes in the order the parser reads them; the single-id attributes other than
      // OwnerHistory go through SelectToIfcString with Database, while OwnerHistory and the two
      // collections use ToIfcString.
      return ImportIO.ToIfcString(IfcId) + "= IFCCABLESEGMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// PredefinedType holds no id, so the base list is complete for this type.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Remaps its own id and every id-bearing attribute through map, then builds the copy in other
    /// through the public constructor, which registers it there; GlobalId and PredefinedType are
    /// carried over unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var thisId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      var elementType_9 = ElementType.IfcIdCopy(map);
      new IfcCableSegmentType(other, thisId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An entry in map means this object was already copied or matched, so a repeat call does
      // nothing.
      if (!map.ContainsKey(IfcId))
        {
        // Referenced objects are spawned into target first, so these values hold target ids and
        // the hash and comparison below run on target data.
        var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // If target already uses this guid, a fresh one comes from SpawnGuid; otherwise the guid
        // is kept.
        var globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
        // GlobalId and OwnerHistory are not hashed, so a target object that differs only in those
        // can still be found as a candidate.
        var contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        // The probe has no database and a Null id; it only carries the hash and attributes for
        // ExistingIfcId.
        var existingIds = target.ExistingIfcId(new IfcCableSegmentType(null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
        if (existingIds != null)
          {
          // Candidates are tried from the lowest id up, and the first that DeepEquals accepts is
          // reused, so the result does not hang on the order ExistingIfcId returns them in.
          foreach (var otherId in existingIds.OrderBy(x => x.Id))
            {
            var otherItem = (IfcCableSegmentType)target.GetObject(otherId);
            if (DeepEquals(thisAddOns, otherItem, targetAddOns, false))
              {
              map.Add(IfcId, otherId);
              return;
              }
            }
          }
        // With no match, a new object takes the next id and is registered. Its map entry is made
        // before the add-ons are spawned, so an add-on that refers back to it resolves to the new
        // id.
        var item = new IfcCableSegmentType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
        item.AddToDatabase();
        map.Add(IfcId, item.IfcId);
        if (thisAddOns.TryGetValue(IfcId, out var references) && references != null)
          {
          // Add-ons are read from the source Database; ids that resolve to no object are skipped,
          // and each one found is hooked onto the new item's id.
          foreach (var addOn in from id in references select Database.GetObject(id) into x where x != null select x)
            {
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
            }
          }
        }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item)
    {
      // Adds GlobalId and OwnerHistory to the SameContent checks, so two objects differing only in
      // guid are SameContent but not SameData.
      return item is IfcCableSegmentType x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
    }

    public override bool SameContent(IIfcBase item)
    {
      // HasPropertySets uses the set comparison and RepresentationMaps plain ContentEquals,
      // matching AddExpressSet and Add in ComputeContentHash; changing one side without the other
      // makes equal objects hash apart.
      return item is IfcCableSegmentType x && Name == x.Name && Description == x.Description && ApplicableOccurrence == x.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets) && RepresentationMaps.ContentEquals(x.RepresentationMaps) && Tag == x.Tag && ElementType == x.ElementType && PredefinedType == x.PredefinedType;
    }

    /// <summary>
    /// Feeds the attributes SameContent compares into a CRC in a fixed order and returns its
    /// Inverse.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableSegmentTypeEnum> predefinedType_10)
    {
      var crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, applicableOccurrence_5);
      crc.AddExpressSet(hasPropertySets_6);
      crc.Add(representationMaps_7);
      ImportIO.Add(crc, tag_8);
      ImportIO.Add(crc, elementType_9);
      // The entry state byte goes first, and the value byte only when the state is Value, so a
      // Null entry adds one byte and a set value two; the cast keeps only the low eight bits of
      // the enum value.
      crc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
      {
        crc.Add((byte)predefinedType_10.Value);
      }
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Mirrors ComputeContentHash, but each id-bearing attribute is hashed through the object it
    /// points to in Database, so equal structures with different ids hash alike. The add-ons listed
    /// for this id are folded in last, with a null list when addOns is null or has no entry.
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
      var addOnReferences = addOns != null && addOns.TryGetValue(IfcId, out var references) ? references : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnReferences, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Checks attributes in the order DeepHash hashes them, each id-bearing one resolved in its own
    /// database, and stops at the first difference. PredefinedType is compared directly, and the
    /// two add-on lists come last.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      if (!(item is IfcCableSegmentType otherIfcCableSegmentType)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, otherIfcCableSegmentType.Database, otherIfcCableSegmentType.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, otherIfcCableSegmentType.Database, otherIfcCableSegmentType.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, otherIfcCableSegmentType.Database, otherIfcCableSegmentType.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, otherIfcCableSegmentType.Database, otherIfcCableSegmentType.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, otherIfcCableSegmentType.Database, otherIfcCableSegmentType.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, otherIfcCableSegmentType.Database, otherIfcCableSegmentType.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, otherIfcCableSegmentType.Database, otherIfcCableSegmentType.ElementType, itemAddOns)) return false;
      if (PredefinedType != otherIfcCableSegmentType.PredefinedType) return false;
      // A null dictionary or a missing key gives a null list for that side, which is passed on
      // unchanged.
      var addOnReferences = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var references) ? references : null;
      var otherReferences = itemAddOns != null && itemAddOns.TryGetValue(otherIfcCableSegmentType.IfcId, out var otherList) ? otherList : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnReferences, thisAddOns, otherIfcCableSegmentType.Database, otherReferences, itemAddOns, true);
    }
  }
  #endregion
}
