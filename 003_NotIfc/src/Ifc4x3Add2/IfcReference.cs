using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// An attribute-value reference entity. Identity for deduplication is its content: two instances
  /// with equal fields hash and compare equal regardless of their ids.
  /// </summary>
  public sealed class IfcReference : IfcBase, IIfcAppliedValueSelect, IIfcBase, IEquatable<IIfcBase>, IIfcMetricValueSelect
  {
    public readonly Entry<IfcId> TypeIdentifier;

    public readonly Entry<IfcId> AttributeIdentifier;

    public readonly Entry<IfcId> InstanceName;

    public readonly Entry<ReadOnlyCollection<int>> ListPositions;

    public readonly Entry<IfcId> InnerReference;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcReference;
    }

    /// <summary>
    /// Public constructor registers the new object in the database right away. The private overload
    /// does not register, so it can be used to build probe objects.
    /// </summary>
    public IfcReference(IfcDatabase database, IfcId id, 
      Entry<IfcId> typeIdentifier_1, Entry<IfcId> attributeIdentifier_2, Entry<IfcId> instanceName_3, Entry<ReadOnlyCollection<int>> listPositions_4, Entry<IfcId> innerReference_5) 
      : this(database, id, typeIdentifier_1, attributeIdentifier_2, instanceName_3, listPositions_4, innerReference_5, 
          ComputeContentHash(typeIdentifier_1, attributeIdentifier_2, instanceName_3, listPositions_4, innerReference_5)) 
    {
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash so callers that already hashed the fields do not hash twice. It
    /// does not add the object to any database.
    /// </summary>
    private IfcReference(IfcDatabase database, IfcId id, 
      Entry<IfcId> typeIdentifier_1, Entry<IfcId> attributeIdentifier_2, Entry<IfcId> instanceName_3, Entry<ReadOnlyCollection<int>> listPositions_4, Entry<IfcId> innerReference_5, 
      uint contentHash) : base(database, id, contentHash)
    {
      this.TypeIdentifier = typeIdentifier_1;
      this.AttributeIdentifier = attributeIdentifier_2;
      this.InstanceName = instanceName_3;
      this.ListPositions = listPositions_4;
      this.InnerReference = innerReference_5;
    }

    /// <summary>
    /// Create a new instance of the class, setting the ifcId to MaxIfcId + 1
    /// </summary>
    public static IfcReference Spawn(IfcDatabase db, 
      Entry<IfcId> typeIdentifier_1, Entry<IfcId> attributeIdentifier_2, Entry<IfcId> instanceName_3, Entry<ReadOnlyCollection<int>> listPositions_4, Entry<IfcId> innerReference_5)
    {
      var contentHash = ComputeContentHash(typeIdentifier_1, attributeIdentifier_2, instanceName_3, listPositions_4, innerReference_5);
      // Builds a probe with a null database and a null id only to look up content-equal objects.
      // It is never registered, so a failed lookup leaves the database unchanged.
      var existing = db.ExistingIfcId(new IfcReference(null, IfcId.Null, typeIdentifier_1, attributeIdentifier_2, instanceName_3, listPositions_4, innerReference_5, contentHash));
      if (existing != null)
        return (IfcReference)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // The new id is one past the current maximum, so ids stay unique as long as MaxIfcId
      // reflects every registered object.
      var result = new IfcReference(db, new IfcId(db.MaxIfcId() + 1), typeIdentifier_1, attributeIdentifier_2, instanceName_3, listPositions_4, innerReference_5, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// Create a new instance of the class
    /// </summary>
    public static (bool success, IfcBase value) TryReferenceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      bool success = true;
      var index = 0;

      // A missing trailing argument is read as "$", the unset marker, so short argument lists
      // parse as unset fields rather than failing.
      string s1 = index < data.Count ? data[index] : "$";
      // On a parse failure the field falls back to a null entry and parsing continues. An object
      // is still built and registered, and the caller learns of the problem only through the
      // success flag.
      if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> typeIdentifier_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReference " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s1); typeIdentifier_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      ++index;

      string s2 = index < data.Count ? data[index] : "$";
      if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> attributeIdentifier_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReference " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s2); attributeIdentifier_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      ++index;

      string s3 = index < data.Count ? data[index] : "$";
      if (!ImportIO.TryFromIfcString(s3, out Entry<IfcId> instanceName_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReference " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s3); instanceName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      ++index;

      string s4 = index < data.Count ? data[index] : "$";
      if (!ImportIO.TryFromIfcString(s4, out Entry<ReadOnlyCollection<int>> listPositions_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReference " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s4); listPositions_4 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); };
      ++index;

      string s5 = index < data.Count ? data[index] : "$";
      if (!ImportIO.TryFromIfcString(s5, out Entry<IfcId> innerReference_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcReference " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s5); innerReference_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      ++index;

      // Construction runs even when success is false, so the returned object may hold fallback
      // null fields.
      var result = new IfcReference(database, id, 
        typeIdentifier_1, attributeIdentifier_2, instanceName_3, listPositions_4, innerReference_5);

      return (success, result);
    }

    /// <summary>
    /// Provides a string like a valid ifc step part, e.g. #123=IFCCARTESIANPOINT((0.0,25.0,50.0));
    /// </summary>
    public override string ToString()
    {
      // The first three fields are select types and are written through the database, which may
      // render an inline value rather than a plain id. The list and the inner reference are
      // written directly.
      return IfcId.ToIfcString() + "= IFCREFERENCE(" +
              TypeIdentifier.SelectToIfcString(Database) + "," +
              AttributeIdentifier.SelectToIfcString(Database) + "," +
              InstanceName.SelectToIfcString(Database) + "," +
              ListPositions.ToIfcString() + "," +
              InnerReference.ToIfcString() + 
          ");";
    }

    /// <summary>
    /// Return all the ifc ids that are references by this object
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Only entries that hold a value with a non-null id are reported. Unset or derived entries
      // contribute nothing, so the result may be empty.
      if (TypeIdentifier.Data == DataEntry.Value) { var x = TypeIdentifier.Value; if (!x.IsNull) { yield return TypeIdentifier.Value; } }
      if (AttributeIdentifier.Data == DataEntry.Value) { var x = AttributeIdentifier.Value; if (!x.IsNull) { yield return AttributeIdentifier.Value; } }
      if (InstanceName.Data == DataEntry.Value) { var x = InstanceName.Value; if (!x.IsNull) { yield return InstanceName.Value; } }
      if (InnerReference.Data == DataEntry.Value) { var x = InnerReference.Value; if (!x.IsNull) { yield return InnerReference.Value; } }
    }

    /// <summary>
    /// Add a copy of this object to the specified database with a mapped id
    /// </summary>
    /// <param name="map">mapping from this database to the other database</param>
    /// <param name="other">where to add the copy</param>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id-bearing field is remapped through the map. ListPositions holds plain integers, so
      // it is passed along unchanged.
      var myId = this.IfcId.IfcIdCopy(map);
      var TypeIdentifier_1 = TypeIdentifier.IfcIdCopy(map);
      var AttributeIdentifier_2 = AttributeIdentifier.IfcIdCopy(map);
      var InstanceName_3 = InstanceName.IfcIdCopy(map);
      var InnerReference_5 = InnerReference.IfcIdCopy(map);

      // The constructor adds the copy to the other database itself; the local variable is not
      // needed afterwards.
      var result = new IfcReference(other, myId,
        TypeIdentifier_1, AttributeIdentifier_2, InstanceName_3, ListPositions, InnerReference_5);
    }

    // memory /////////////////////////////

    /// <summary>
    /// Check if this is exactly the same as the other item, will check parent classes too
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      // The entity has no identity fields outside its content, so exact equality and content
      // equality are the same test.
      return this.SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      var x = item as IfcReference;
      if (x == null)
        return false;
      if (this.TypeIdentifier != x.TypeIdentifier)
        return false;
      if (this.AttributeIdentifier != x.AttributeIdentifier)
        return false;
      if (this.InstanceName != x.InstanceName)
        return false;
      // The list is compared element by element rather than by reference, so two separately parsed
      // lists with equal positions match.
      if (!ListPositions.ContentEquals(x.ListPositions))
        return false;
      if (this.InnerReference != x.InnerReference)
        return false;
      return true;
    }

    /// <summary>
    /// required for walking the entire database trying to find equal objects
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> typeIdentifier_1, Entry<IfcId> attributeIdentifier_2, Entry<IfcId> instanceName_3, Entry<ReadOnlyCollection<int>> listPositions_4, Entry<IfcId> innerReference_5)
    {
      // The field order here must match the order used in DeepHash and SameContent's sense of
      // equality. Otherwise equal objects could hash differently and be missed during
      // deduplication.
      Crc32 r = new Obtevia.Crc32();
      ImportIO.Add(r, typeIdentifier_1);
      ImportIO.Add(r, attributeIdentifier_2);
      ImportIO.Add(r, instanceName_3);
      ImportExtensions.Add(r, listPositions_4);
      ImportIO.Add(r, innerReference_5);
      return r.Inverse;
    }
    
    // connected add on functions

    /// <summary>
    /// Return the ids of any object that have an Id property set to the ifcId of this object
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Compute a hash over this object and possibly (if callAsAddOn == false) the objects on
    /// that are list in the addOns dictionary. The result is independent of the ids of the objects
    /// that are referenced and their order. For two objects to have the same hash they must and have
    /// the same data, the same data of any objAddOns (but not the ids) and in the same order (only for sets or lists).
    /// </summary>
    /// <param name="addOns">the objects that have the Id set</param>
    /// <param name="callAsAddOn">Should this function add the addon data (false then true)?</param>
    /// <returns>A hash value</returns>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var r = new Crc32();
      ImportDeepComparison.AddDeepHash(r, Database, TypeIdentifier, addOns);
      ImportDeepComparison.AddDeepHash(r, Database, AttributeIdentifier, addOns);
      ImportDeepComparison.AddDeepHash(r, Database, InstanceName, addOns);
      ImportExtensions.Add(r, ListPositions);
      ImportDeepComparison.AddDeepHash(r, Database, InnerReference, addOns);
      // Add-ons are looked up by this object's own id. When the dictionary is null or has no
      // entry, a null set is hashed, so objects without add-ons still get a stable hash.
      var aos = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
      // The add-on set hash is mixed in as one value, so the order of add-ons does not change the
      // result only to the extent DeepHashExpressSet makes it so.
      r.Add(SharedDeepComparison.DeepHashExpressSet(Database, aos, addOns, true));
      return r.Inverse;
    }

    /// <summary>
    /// Compare objects of this class by looking at class attributes and optionally (callAsAddOn == false) at addon lists.
    /// Does not compare the ifc ids of the two objects: returns the same result for exactly the same and for equal objects.
    /// </summary>
    /// <param name="thisAddOns">addOn objects regarding this object</param>
    /// <param name="item">the other object</param>
    /// <param name="itemAddOns">addOn objects regarding the other object</param>
    /// <param name="callAsAddOn">should this function add the comparison of the addon data (false then true)?</param>
    /// <returns>true if the objects and optionally the addon lists are equal.</returns>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) { return false; }
      var o = item as IfcReference;
      if (o == null) { return false; }
      // Referenced objects are compared by content in their own databases, so two objects in
      // different stores with different ids can still be equal.
      if (!ImportDeepComparison.DeepEquals(Database, TypeIdentifier, thisAddOns, o.Database, o.TypeIdentifier, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, AttributeIdentifier, thisAddOns, o.Database, o.AttributeIdentifier, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, InstanceName, thisAddOns, o.Database, o.InstanceName, itemAddOns)) { return false; }
      if (!ListPositions.ContentEquals(o.ListPositions)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, InnerReference, thisAddOns, o.Database, o.InnerReference, itemAddOns)) { return false; }

      // Each side's add-ons come from its own dictionary under its own id, because the two objects
      // may live in different databases with different numbering.
      var aos1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x1) ? x1 : null;
      var aos2 = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var x2) ? x2 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, aos1, thisAddOns, o.Database, aos2, itemAddOns, true);
    }
  }
}
