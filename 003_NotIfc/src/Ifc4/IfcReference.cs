/*
 * Models one IFC reference record as five attribute entries and keeps it registered in an
 * IfcDatabase. The four Entry<IfcId> attributes may point at other records, while ListPositions
 * holds plain integers. Objects come from the public constructor, from Spawn, from string fields
 * parsed by TryReferenceFromIfcString, or from copies into another database. A CRC32 content hash
 * over the five attributes is handed to the base and paired with ExistingIfcId to find records
 * with matching content. DeepHash and DeepEquals follow the id entries through the database and
 * also cover the add-ons listed under this record's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
  public sealed class IfcReference : IfcBase, IIfcAppliedValueSelect, IIfcMetricValueSelect
  {
    /// <summary>
    /// The four Entry&lt;IfcId&gt; fields are the ones ReferencedIfcIds reports and the copy
    /// methods remap through the id map; ListPositions is hashed and compared by content and passed
    /// to copies unchanged.
    /// </summary>
    public readonly Entry<IfcId> TypeIdentifier;
    public readonly Entry<IfcId> AttributeIdentifier;
    public readonly Entry<IfcId> InstanceName;
    public readonly Entry<ReadOnlyCollection<int>> ListPositions;
    public readonly Entry<IfcId> InnerReference;

    public override IfcClassId ClassId() => IfcClassId.IfcReference;
    /// <summary>
    /// Computes the content hash from the arguments and registers the object with AddToDatabase at
    /// once, without checking for an existing record with equal content.
    /// </summary>
    public IfcReference
      (
        IfcDatabase database, IfcId id,
        Entry<IfcId> typeIdentifier_1,
        Entry<IfcId> attributeIdentifier_2,
        Entry<IfcId> instanceName_3,
        Entry<ReadOnlyCollection<int>> listPositions_4,
        Entry<IfcId> innerReference_5)
      : this
      (
        database, id,
        typeIdentifier_1,
        attributeIdentifier_2,
        instanceName_3,
        listPositions_4,
        innerReference_5,
        ComputeContentHash
        (
          typeIdentifier_1,
          attributeIdentifier_2,
          instanceName_3,
          listPositions_4,
          innerReference_5
        )
      )
    { AddToDatabase(); }
    /// <summary>
    /// Takes a precomputed hash and does not register, so callers can build an unregistered probe
    /// with a null database, or register later themselves.
    /// </summary>
    private IfcReference
      (
        IfcDatabase database, IfcId id,
        Entry<IfcId> typeIdentifier_1,
        Entry<IfcId> attributeIdentifier_2,
        Entry<IfcId> instanceName_3,
        Entry<ReadOnlyCollection<int>> listPositions_4,
        Entry<IfcId> innerReference_5,
        uint contentHash
      )
      : base(database, id, contentHash)
    {
      TypeIdentifier = typeIdentifier_1;
      AttributeIdentifier = attributeIdentifier_2;
      InstanceName = instanceName_3;
      ListPositions = listPositions_4;
      InnerReference = innerReference_5;
    }
    public static IfcReference Spawn(IfcDatabase db,
        Entry<IfcId> typeIdentifier_1,
        Entry<IfcId> attributeIdentifier_2,
        Entry<IfcId> instanceName_3,
        Entry<ReadOnlyCollection<int>> listPositions_4,
        Entry<IfcId> innerReference_5)
    {
      // The hash is computed once and reused, both for the lookup probe and for the object built
      // when no match exists.
      var hashCode = ComputeContentHash(
        typeIdentifier_1,
        attributeIdentifier_2,
        instanceName_3,
        listPositions_4,
        innerReference_5
      );
      // The probe object only carries content and hash for ExistingIfcId; it has a null database
      // and IfcId.Null and is never added.
      var res = db.ExistingIfcId(new IfcReference
      (
        null, IfcId.Null,
        typeIdentifier_1,
        attributeIdentifier_2,
        instanceName_3,
        listPositions_4,
        innerReference_5,
        hashCode
      ));
      // When matches exist, the smallest id wins: matches with ids 12 and 7 return the object at
      // 7, and no new object is created.
      if (res != null) return (IfcReference) db.GetObject(new IfcId(res.Select(x => x.Id).Min()));
      // The new id is one past the database's current maximum, so a maximum of 41 gives 42.
      var n = new IfcReference(db, new IfcId(db.MaxIfcId() + 1),
        typeIdentifier_1,
        attributeIdentifier_2,
        instanceName_3,
        listPositions_4,
        innerReference_5,
        hashCode
      );
      n.AddToDatabase();
      return n;

    }
    /// <summary>
    /// Always builds and registers an object, even when some fields fail to parse; success reports
    /// whether all five fields parsed cleanly.
    /// </summary>
    public static (bool success, IfcBase result) TryReferenceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      var success = true;
      // Absent positions read as "$", so a list of three strings leaves s3 and s4 as "$" and
      // parses them like explicit unset values.
      var s0 = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> a0))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0);
        // On a parse failure the error is logged and the field falls back to an unset entry
        // holding IfcId.Null, so later fields are still parsed.
        a0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // $
      }
      var s1 = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> a1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s1);
        a1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // $
      }
      var s2 = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> a2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
        a2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // $
      }
      var s3 = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s3, out Entry<ReadOnlyCollection<int>> a3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s3);
        // The list fallback holds ImportIO.EmptyInt32Collection rather than a null collection.
        a3 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); // $
      }
      var s4 = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s4, out Entry<IfcId> a4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s4);
        a4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // $
      }
      return (
        success,
        new IfcReference(
          database,
          id,
          a0,
          a1,
          a2,
          a3,
          a4
        )
      );
    }
    /// <summary>
    /// The first three id entries are written through SelectToIfcString with the owning Database,
    /// while the list and InnerReference use plain ToIfcString.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCREFERENCE("
      + ImportIO.SelectToIfcString(TypeIdentifier, Database) + ","
      + ImportIO.SelectToIfcString(AttributeIdentifier, Database) + ","
      + ImportIO.SelectToIfcString(InstanceName, Database) + ","
      + ImportIO.ToIfcString(ListPositions) + ","
      + ImportIO.ToIfcString(InnerReference)
      + ");";
    /// <summary>
    /// Yields an id only when its entry holds a value that is not IfcId.Null; unset entries and
    /// ListPositions are never reported.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (TypeIdentifier.Data == DataEntry.Value
        && !TypeIdentifier.Value.IsNull){ yield return TypeIdentifier.Value; }
      if (AttributeIdentifier.Data == DataEntry.Value
        && !AttributeIdentifier.Value.IsNull){ yield return AttributeIdentifier.Value; }
      if (InstanceName.Data == DataEntry.Value
        && !InstanceName.Value.IsNull){ yield return InstanceName.Value; }
      if (InnerReference.Data == DataEntry.Value
        && !InnerReference.Value.IsNull){ yield return InnerReference.Value; }
    }
    /// <summary>
    /// Remaps this record's id and each id entry through map, then builds the copy in other; the
    /// constructor registers it there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newIfcId = IfcId.IfcIdCopy(map);
      var c_TypeIdentifier = TypeIdentifier.IfcIdCopy(map);
      var c_AttributeIdentifier = AttributeIdentifier.IfcIdCopy(map);
      var c_InstanceName = InstanceName.IfcIdCopy(map);
      var c_InnerReference = InnerReference.IfcIdCopy(map);
      new IfcReference(other,
        newIfcId,
        c_TypeIdentifier,
        c_AttributeIdentifier,
        c_InstanceName,
        ListPositions,
        c_InnerReference
      );
    }
    /// <summary>
    /// Does nothing when this id is already mapped, which stops repeated copying of a record
    /// reached along several paths.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        // Referenced records are spawned into target before this one, so the returned entries hold
        // target-side ids.
        var c_TypeIdentifier = TypeIdentifier.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var c_AttributeIdentifier = AttributeIdentifier.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var c_InstanceName = InstanceName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var c_InnerReference = InnerReference.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // The hash is built from the remapped entries, so it can match records already stored in
        // target.
        uint commonHashCode = ComputeContentHash(
          c_TypeIdentifier,
          c_AttributeIdentifier,
          c_InstanceName,
          ListPositions,
          c_InnerReference
        );
        var candidate = target.ExistingIfcId(new IfcReference
        (
          null, IfcId.Null,
          c_TypeIdentifier,
          c_AttributeIdentifier,
          c_InstanceName,
          ListPositions,
          c_InnerReference,
          commonHashCode
        ));
        if (candidate != null)
        {
          // Candidates are tried in ascending id order, so the lowest-id deep-equal record is
          // reused; in that case it is only mapped, and add-ons are not copied.
          foreach (var existingIfcId in candidate.OrderBy(x => x.Id))
          {
            var candidateMatch = (IfcReference) target.GetObject(existingIfcId);
            if (DeepEquals(thisAddOns, candidateMatch, targetAddOns, false))
            {
              map.Add(IfcId, existingIfcId);
              return;
            }
          }
        }
        // With no deep-equal match, the copy gets an id one past target's maximum and reuses the
        // hash computed above.
        var newIfc = new IfcReference(target,
          id: new IfcId(target.MaxIfcId() + 1),
          typeIdentifier_1: c_TypeIdentifier,
          attributeIdentifier_2: c_AttributeIdentifier,
          instanceName_3: c_InstanceName,
          listPositions_4: ListPositions,
          innerReference_5: c_InnerReference,
          contentHash: commonHashCode
        );
        newIfc.AddToDatabase();
        // The mapping is recorded before the add-ons are spawned.
        map.Add(IfcId, newIfc.IfcId);
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns)
          && addOns != null)
        {
          // Add-on ids are resolved in the source Database, unresolved ones are skipped, and each
          // remaining object attaches itself to the new copy's id.
          foreach (var x in addOns
            .Select(id => Database.GetObject(id))
            .Where(x => x != null))
          { x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfc.IfcId); }
        }
      }
    }
    /// <summary>
    /// Empty body: spawning this record as an add-on of another record has no effect.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    /// <summary>
    /// Data equality and content equality are the same test here.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcReference ifc)
      {
        // The id entries are compared with ==, while the list is compared element by element
        // through ContentEquals.
        if (TypeIdentifier == ifc.TypeIdentifier
          && AttributeIdentifier == ifc.AttributeIdentifier
          && InstanceName == ifc.InstanceName
          && ListPositions.ContentEquals(ifc.ListPositions)
          && InnerReference == ifc.InnerReference
        )
        {return true;}
      }
      return false;
    }
    /// <summary>
    /// The five attributes feed the CRC in a fixed order, so the same values in different fields
    /// give a different hash.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> typeIdentifier_1,
      Entry<IfcId> attributeIdentifier_2,
      Entry<IfcId> instanceName_3,
      Entry<ReadOnlyCollection<int>> listPositions_4,
      Entry<IfcId> innerReference_5
    )
    {
      var crc32 = new Crc32();
      ImportIO.Add(crc32, typeIdentifier_1);
      ImportIO.Add(crc32, attributeIdentifier_2);
      ImportIO.Add(crc32, instanceName_3);
      ImportExtensions.Add(crc32, listPositions_4);
      ImportIO.Add(crc32, innerReference_5);
      return crc32.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc32 = new Crc32();

      ImportDeepComparison.AddDeepHash(crc32, Database, TypeIdentifier, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, AttributeIdentifier, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, InstanceName, addOns);
      ImportExtensions.Add(crc32, ListPositions);
      ImportDeepComparison.AddDeepHash(crc32, Database, InnerReference, addOns);
      // A null add-on map, or no entry for this id, passes a null list to DeepHashExpressSet.
      var addOnItems = (addOns == null) ? null : (addOns.TryGetValue(IfcId, out List<IfcId> ids) ? ids : null);
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnItems, addOns, true));
      return crc32.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Any object that is not an IfcReference, or null, is unequal.
      if (item is null || item is not IfcReference item_IfcReference)
      {
        return false;
      }
      // The id entries are compared through ImportDeepComparison, each side resolved in its own
      // database, so records with different ids can still be equal.
      if (!ImportDeepComparison.DeepEquals(Database, TypeIdentifier, thisAddOns, item_IfcReference.Database, item_IfcReference.TypeIdentifier, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, AttributeIdentifier, thisAddOns, item_IfcReference.Database, item_IfcReference.AttributeIdentifier, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, InstanceName, thisAddOns, item_IfcReference.Database, item_IfcReference.InstanceName, itemAddOns))
      {
        return false;
      }
      if (!ListPositions.ContentEquals(item_IfcReference.ListPositions))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, InnerReference, thisAddOns, item_IfcReference.Database, item_IfcReference.InnerReference, itemAddOns))
      {
        return false;
      }
      // As in DeepHash, a missing map or missing key gives a null add-on list, and the two lists
      // are compared as sets last, after all attributes have matched.
      var thisList = (thisAddOns == null) ? null : (thisAddOns.TryGetValue(IfcId, out List<IfcId> thisIds) ? thisIds : null);
      var itemList = (itemAddOns == null) ? null : (itemAddOns.TryGetValue(item_IfcReference.IfcId, out List<IfcId> itemIds) ? itemIds : null);
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, item_IfcReference.Database, itemList, itemAddOns, true);
    }
  }
}
