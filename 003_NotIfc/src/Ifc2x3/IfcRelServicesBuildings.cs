/*
 * Represents a relationship from one system object to a collection of building objects in an
 * IfcDatabase. Spawn or the position-based import parser builds the object, and the public
 * constructor hashes its content and registers it. The remaining methods cover STEP output,
 * reference enumeration, copying through an id map, pruning deprecated targets and comparison.
 * Because RelatedBuildings is a collection, hashing and equality go through the ExpressSet
 * helpers, and the enumerators and pruning work element by element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;

using static ImportIO;
using static NotIfc.ImportExtensions;

using static NotIfc.SharedExtensions;
using static NotIfc.ImportDeepComparison;


using static NotIfc.SharedDeepComparison;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcRelServicesBuildings : IfcRelConnects
  {
    public readonly Entry<IfcId> RelatingSystem;
    /// <summary>
    /// The enumerators and RespawnRelationship tolerate a Value state holding a null collection.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> RelatedBuildings;

    public override IfcClassId ClassId() { return IfcClassId.IfcRelServicesBuildings; }

    /// <summary>
    /// The hash leaves out the guid and owner history; registration runs only after the private
    /// constructor has assigned both relationship fields.
    /// </summary>
    public IfcRelServicesBuildings(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6) :
      this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSystem_5, relatedBuildings_6, ComputeContentHash(name_3, description_4, relatingSystem_5, relatedBuildings_6))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Only the public constructor calls this one, and it does not register the object.
    /// </summary>
    private IfcRelServicesBuildings(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6, uint contentHash) :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      RelatingSystem = relatingSystem_5;
      RelatedBuildings = relatedBuildings_6;
    }

    public static IfcRelServicesBuildings Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6)
    {
      // Throws on a guid already in the database; the new id is MaxIfcId() + 1.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcRelServicesBuildings.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcRelServicesBuildings(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingSystem_5, relatedBuildings_6);
    }

    /// <summary>
    /// Positions 1 to 5 of data map to owner history, name, description, system and buildings, and
    /// a short list reads missing positions as "$". Each failure is logged and clears success, but
    /// an object is still built and registered.
    /// </summary>
    public static ValueTuple<bool, IfcBase> TryRelServicesBuildingsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;
      string s;
      s = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      s = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(s, out name_3))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      s = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(s, out description_4))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      s = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> relatingSystem_5;
      if (!ImportIO.TryFromIfcString(s, out relatingSystem_5))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        relatingSystem_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      s = 5 < data.Count ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6;
      if (!ImportIO.TryFromIfcString(s, out relatedBuildings_6))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // The fallback holds ImportIO.EmptyIfcIdCollection rather than null, although its Null
        // state still marks it as unset.
        relatedBuildings_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
      }
      return (success, new IfcRelServicesBuildings(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSystem_5, relatedBuildings_6));
    }

    /// <summary>
    /// Writes the attributes in parse order as one STEP instance line.
    /// </summary>
    public override String ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCRELSERVICESBUILDINGS("
      + GlobalId.ToIfcString() + ","
      + ImportIO.ToIfcString(OwnerHistory) + ","
      + Name.SelectToIfcString(Database) + ","
      + Description.SelectToIfcString(Database) + ","
      + ImportIO.ToIfcString(RelatingSystem) + ","
      + ImportIO.ToIfcString(RelatedBuildings) + ");"
      ;
    }

    /// <summary>
    /// Reads Value without checking Data, so an unset entry returns whatever id it holds.
    /// </summary>
    public override IfcId GetRelatingObjectId() { return RelatingSystem.Value; }
    /// <summary>
    /// Yields each non-null building id in collection order; yields nothing when the entry is unset
    /// or its collection is null.
    /// </summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      if (RelatedBuildings.Data == DataEntry.Value && RelatedBuildings.Value != null)
        foreach (var t in RelatedBuildings.Value.Where(id => !id.IsNull))
          yield return t;
    }

    /// <summary>
    /// Appends the system id and the non-null building ids to the base class references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach(var t in base.ReferencedIfcIds())
        yield return t;
      if (RelatingSystem.Data == DataEntry.Value)
        if (!RelatingSystem.Value.IsNull)
          yield return RelatingSystem.Value;
      if (RelatedBuildings.Data == DataEntry.Value && RelatedBuildings.Value != null)
        foreach (var t in RelatedBuildings.Value.Where(id => !id.IsNull))
          yield return t;
    }

    /// <summary>
    /// Translates this object's id and every reference, the building collection included, through
    /// map. The guid is kept, and the public constructor registers the copy in the other database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> relatingSystem_5 = RelatingSystem.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6 = RelatedBuildings.IfcIdCopy(map);

      new IfcRelServicesBuildings(
        other
      , id
      , GlobalId
      , ownerHistory_2
      , name_3
      , description_4
      , relatingSystem_5
      , relatedBuildings_6
      );

    }

    /// <summary>
    /// Deletes the relationship and returns IfcId.Null when the system is unset, null or
    /// deprecated, or when the building list is unset, null, empty or made up only of deprecated
    /// ids. If only some buildings are deprecated, the old object is replaced by one holding the
    /// survivors, and the new id is returned. With no deprecated buildings it returns null and
    /// changes nothing. For example, buildings {5, 6, 7} with 6 deprecated give a new object
    /// holding {5, 7}.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      bool needsRefresh = false;
      if (RelatingSystem.Data != DataEntry.Value || RelatingSystem.Value.IsNull || deprecations.Contains(RelatingSystem.Value))
        { Database.RemoveObject(IfcId); return IfcId.Null; }
      if (RelatedBuildings.Data != DataEntry.Value || RelatedBuildings.Value == null || RelatedBuildings.Value.Count == 0 || RelatedBuildings.Value.All(id => deprecations.Contains(id)))
        { Database.RemoveObject(IfcId); return IfcId.Null; }
      Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6 = RelatedBuildings;
      // The filtered copy keeps the surviving ids in their original order.
      if (RelatedBuildings.Value.Any(id => deprecations.Contains(id)))
      { relatedBuildings_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedBuildings.Value.Where(id => !deprecations.Contains(id)).ToArray()));
        needsRefresh = true; }
      if (!needsRefresh)
        return null;
      // The old object is removed before the replacement is registered with the same guid and the
      // next free id.
      Database.RemoveObject(IfcId);
      return new IfcRelServicesBuildings(
        Database,
        new IfcId(Database.MaxIfcId() + 1),
        GlobalId,
        OwnerHistory,
        Name,
        Description,
        RelatingSystem,
        relatedBuildings_6
      ).IfcId;
    }

    /// <summary>
    /// Requires the same type, guid and owner history, then defers to SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcRelServicesBuildings s)
        {
          if (GlobalId != s.GlobalId || OwnerHistory != s.OwnerHistory)
            return false;
          return SameContent(s);
        }
      }
      return false;
    }

    /// <summary>
    /// Compares scalar references with != and compares the building collection through
    /// ContentEqualsExpressSet.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if ((item is IfcRelServicesBuildings s))
        {
          if (Name != s.Name)
            return false;
          if (Description != s.Description)
            return false;
          if (RelatingSystem != s.RelatingSystem)
            return false;
          if (!RelatedBuildings.ContentEqualsExpressSet(s.RelatedBuildings))
            return false;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Adds the building list through AddExpressSet, pairing it with the set comparison used in
    /// SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6)
    {
      Crc32 crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(relatingSystem_5);
      crc.AddExpressSet(relatedBuildings_6);
      return crc.Inverse;
    }

    // Function does not apply to this class
    public override IEnumerable<IfcId> AddOnTo()
				{
					return Enumerable.Empty<IfcId>();
				}

    /// <summary>
    /// Follows each reference into the database, including every building through
    /// AddDeepHashExpressSet, and then folds in the add-ons listed under this object's id; a null
    /// dictionary or missing key passes null.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, RelatingSystem, addOns);
      crc.AddDeepHashExpressSet(Database, RelatedBuildings, addOns);

      List<IfcId> itemAddOns;
      List<IfcId> addOn0 = addOns is object && addOns.TryGetValue(IfcId, out itemAddOns) ? itemAddOns : null;
      crc.Add(Database.DeepHashExpressSet(addOn0, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares references through both databases and the buildings through DeepEqualsExpressSet.
    /// It then compares the add-on lists, each looked up under its own object's id, and returns
    /// false at the first mismatch.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (!(item is IfcRelServicesBuildings rel))
        return false;

      if (!Database.DeepEquals(Name, thisAddOns, rel.Database, rel.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, rel.Database, rel.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatingSystem, thisAddOns, rel.Database, rel.RelatingSystem, itemAddOns))
        return false;
      if (!Database.DeepEqualsExpressSet(RelatedBuildings, thisAddOns, rel.Database, rel.RelatedBuildings, itemAddOns))
        return false;

      List<IfcId> itemAddOnsa;
      List<IfcId> addOn0 = thisAddOns is object && thisAddOns.TryGetValue(IfcId, out itemAddOnsa) ? itemAddOnsa : null;

      List<IfcId> addOn1 = itemAddOns is object && itemAddOns.TryGetValue(rel.IfcId, out itemAddOnsa) ? itemAddOnsa : null;

      return Database.DeepEqualsExpressSet(addOn0, thisAddOns, rel.Database, addOn1, itemAddOns, true);
    }
  }
}
