/*
 * Holds one geographic element record of an IfcDatabase and covers its whole life. It parses the
 * record from a positional argument list, writes it back as a text line, creates a new record with
 * the next free id, copies it into another database with id remapping, and compares records by
 * content or in depth. Every construction computes a CRC32 content hash over all fields except
 * GlobalId and OwnerHistory and hands it to the base class. The public constructor then registers
 * the object with AddToDatabase; the private one does not, so SpawnDeepCopyTo can build an
 * unregistered probe for lookup and register the real copy itself.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  // Entity
  public sealed class IfcGeographicElement : IfcElement
  {
    /// <summary>
    /// Reports the class tag the database uses to tell entity kinds apart.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcGeographicElement;

    /// <summary>
    /// Holds a DataEntry state plus an enum value; the hash code reads the value only when the
    /// state is DataEntry.Value.
    /// </summary>
    public readonly Entry<IfcGeographicElementTypeEnum> PredefinedType;

    /// <summary>
    /// Computes the content hash from the arguments before chaining, then registers the object.
    /// Because the hash leaves out globalId_1 and ownerHistory_2, elements that differ only in
    /// those two fields share a hash, which matches what SameContent compares.
    /// </summary>
    public IfcGeographicElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcGeographicElementTypeEnum> predefinedType_9) :
      this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) =>
      AddToDatabase();

    /// <summary>
    /// Assigns fields from a hash the caller has already computed and does not register, so the
    /// instance stays out of the database unless AddToDatabase is called later.
    /// </summary>
    private IfcGeographicElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcGeographicElementTypeEnum> predefinedType_9, uint contentHash) :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) =>
      PredefinedType = predefinedType_9;

    /// <summary>
    /// Throws if db already maps globalId_1 to an id; otherwise takes MaxIfcId() + 1, so with 41 as
    /// the largest id the new element gets 42. It is registered through the public constructor.
    /// </summary>
    public static IfcGeographicElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcGeographicElementTypeEnum> predefinedType_9)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcGeographicElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcGeographicElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    /// <summary>
    /// Position 0 of data is the GlobalId, which the caller has already parsed into globalId_1;
    /// positions 1 to 8 map in order to owner history through predefined type. A field that fails
    /// to parse logs an error, gets a null entry and clears success, but parsing continues and an
    /// object is still built and registered, so callers must check the returned bool.
    /// </summary>
    public static (bool, IfcBase) TryGeographicElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
    {
      bool success = true;
      // Missing trailing positions are read as the text "$"; with data.Count of 3, owner history
      // and name come from data[1] and data[2] and every later field from "$".
      string ownerHistory_2c = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(ownerHistory_2c, out Entry<IfcId> ownerHistory_2e))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, nameof(IfcGeographicElement) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ownerHistory_2c);
        // The substituted null entry lets the remaining fields still be parsed and their own
        // errors reported.
        ownerHistory_2e = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      string name_3c = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(name_3c, out Entry<IfcId> name_3e))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, nameof(IfcGeographicElement) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + name_3c);
        name_3e = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      string description_4c = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(description_4c, out Entry<IfcId> description_4e))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, nameof(IfcGeographicElement) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + description_4c);
        description_4e = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      string objectType_5c = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(objectType_5c, out Entry<IfcId> objectType_5e))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, nameof(IfcGeographicElement) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectType_5c);
        objectType_5e = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      string objectPlacement_6c = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(objectPlacement_6c, out Entry<IfcId> objectPlacement_6e))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, nameof(IfcGeographicElement) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectPlacement_6c);
        objectPlacement_6e = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      string representation_7c = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(representation_7c, out Entry<IfcId> representation_7e))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, nameof(IfcGeographicElement) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + representation_7c);
        representation_7e = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      string tag_8c = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(tag_8c, out Entry<IfcId> tag_8e))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, nameof(IfcGeographicElement) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tag_8c);
        tag_8e = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // The enum field uses its own parse overload, and its fallback is
      // IfcGeographicElementTypeEnum.NULL rather than IfcId.Null.
      string predefinedType_9c = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(predefinedType_9c, out Entry<IfcGeographicElementTypeEnum> predefinedType_9e))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, nameof(IfcGeographicElement) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcGeographicElementTypeEnum> from " + predefinedType_9c);
        predefinedType_9e = new Entry<IfcGeographicElementTypeEnum>(DataEntry.Null, IfcGeographicElementTypeEnum.NULL);
      }
      return (success, new IfcGeographicElement(database, id, globalId_1, ownerHistory_2e, name_3e, description_4e, objectType_5e, objectPlacement_6e, representation_7e, tag_8e, predefinedType_9e));
    }
    /// <summary>
    /// Writes fields in the same positional order TryGeographicElementFromIfcString reads them.
    /// Name, Description, ObjectType and Tag go through SelectToIfcString with Database; the other
    /// references are written directly.
    /// </summary>
    public override string ToString() =>
      ImportIO.ToIfcString(IfcId) + "= IFCGEOGRAPHICELEMENT("
      + global::ImportIO.ToIfcString(GlobalId) + ","
      + ImportIO.ToIfcString(OwnerHistory) + ","
      + ImportIO.SelectToIfcString(Name, Database) + ","
      + ImportIO.SelectToIfcString(Description, Database) + ","
      + ImportIO.SelectToIfcString(ObjectType, Database) + ","
      + ImportIO.ToIfcString(ObjectPlacement) + ","
      + ImportIO.ToIfcString(Representation) + ","
      + ImportIO.SelectToIfcString(Tag, Database) + ","
      + ImportIO.ToIfcString(PredefinedType) + ");";
    /// <summary>
    /// Builds a replacement with the same IfcId and new placement and representation; a null id
    /// becomes an entry marked DataEntry.Null, any other id an entry marked Value. The public
    /// constructor registers the new instance under that same IfcId.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) =>
      new IfcGeographicElement(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);

    /// <summary>
    /// PredefinedType holds no id reference, so nothing is added to the base list.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Rewrites its own id and every id-valued field through map, keeps GlobalId and PredefinedType
    /// unchanged, and builds the copy in other through the public constructor, which registers it.
    /// Unlike SpawnDeepCopyTo, it neither searches for an equal existing entity nor writes to map.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId newIfcId = this.IfcId.IfcIdCopy(map);
      var newOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var newName = ImportExtensions.IfcIdCopy(Name, map);
      var newDescription = ImportExtensions.IfcIdCopy(Description, map);
      var newObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
      var newObjectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
      var newRepresentation = ImportExtensions.IfcIdCopy(Representation, map);
      var newTag = ImportExtensions.IfcIdCopy(Tag, map);
      new IfcGeographicElement(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // A mapped id means this element was already copied or matched, so it is not copied a second
      // time when several entities refer to it.
      if (map.ContainsKey(this.IfcId))
        return;
      // Referenced entities are spawned into target first, so their new ids feed the hash and the
      // duplicate lookup below.
      var newOwnerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
      var newName = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
      var newDescription = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
      var newObjectType = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
      var newObjectPlacement = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
      var newRepresentation = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
      var newTag = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
      // Keeps the GUID unless target already holds it; in that case it draws a fresh one, because
      // Spawn-style uniqueness would otherwise be broken in target.
      QGuid newGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
      var contentHash = ComputeContentHash
            (newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
      // The probe has a null database and a null id and comes from the private constructor, so it
      // is never registered; it only carries content for ExistingIfcId to match.
      var existing = target.ExistingIfcId(new IfcGeographicElement(null, NotIfc.IfcId.Null, newGlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType, contentHash));
      if (existing != null)
      {
        // Candidates are tried in ascending id order, so the lowest-numbered deep-equal match wins
        // every time.
        foreach (var id in existing.OrderBy(x => x.Id))
        {
          IfcGeographicElement obj = ((IfcGeographicElement)target.GetObject(id));
          if (DeepEquals(thisAddOns, obj, targetAddOns, false))
          {
            // On a match the old id maps to the existing entity, and neither a new entity nor
            // copies of the add-ons are created.
            map.Add(this.IfcId, id);
            return;
          }
        }
      }
      // The private constructor reuses the precomputed hash, and registration is then explicit;
      // the id is target.MaxIfcId() + 1.
      var newEntity = new IfcGeographicElement(target, new IfcId(target.MaxIfcId() + 1), newGlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType, contentHash);
      newEntity.AddToDatabase();
      // The mapping is recorded before the add-ons are spawned, so add-on copies that look this
      // element up in map already find it.
      map.Add(this.IfcId, newEntity.IfcId);
      // Add-ons are entities listed for this id in thisAddOns. Each one that resolves to an object
      // is spawned into target and hooked to the new id; ids whose GetObject returns null are
      // skipped.
      var addOnList = thisAddOns.TryGetValue(this.IfcId, out var l) ? l : null;
      if (addOnList != null)
        foreach (IfcBase x in addOnList.Select(id => Database.GetObject(id)).Where(x => x != null))
          x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newEntity.IfcId);
    }
    /// <summary>
    /// A geographic element never attaches to another entity as an add-on (AddOnTo is empty), so
    /// there is nothing to do here.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Adds GlobalId and OwnerHistory equality on top of SameContent, which ignores both, as the
    /// content hash does.
    /// </summary>
    public override bool SameData(IIfcBase item) => (item is IfcGeographicElement x) && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);

    public override bool SameContent(IIfcBase item) => (item is IfcGeographicElement x) &&
      Name == x.Name &&
      Description == x.Description &&
      ObjectType == x.ObjectType &&
      ObjectPlacement == x.ObjectPlacement &&
      Representation == x.Representation &&
      Tag == x.Tag &&
      PredefinedType == x.PredefinedType;

    /// <summary>
    /// Fields go in a fixed order, and changing the order changes every hash. The enum contributes
    /// its state byte and adds its value byte only when the state is Value, so two non-Value
    /// entries with different leftover values hash the same.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcGeographicElementTypeEnum> predefinedType_9)
    {
      var hashCodeBuilder = new Crc32();
      hashCodeBuilder.Add(name_3);
      hashCodeBuilder.Add(description_4);
      hashCodeBuilder.Add(objectType_5);
      hashCodeBuilder.Add(objectPlacement_6);
      hashCodeBuilder.Add(representation_7);
      hashCodeBuilder.Add(tag_8);
      hashCodeBuilder.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        hashCodeBuilder.Add((byte)predefinedType_9.Value);
      return hashCodeBuilder.Inverse;

    }

    /// <summary>
    /// Returns an empty list because this element never hangs off another entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Resembles the content hash, but AddDeepHash follows each reference into Database, so what a
    /// referenced entity contains counts, not its raw id. The hash of this element's own add-on set
    /// is then folded in, using a null list when addOns is null or has no entry for this id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hashCodeBuilder = new Crc32();
      ImportDeepComparison.AddDeepHash(hashCodeBuilder, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hashCodeBuilder, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hashCodeBuilder, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(hashCodeBuilder, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(hashCodeBuilder, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(hashCodeBuilder, Database, Tag, addOns);
      hashCodeBuilder.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        hashCodeBuilder.Add((byte)PredefinedType.Value);
      var thisAddOnList = (addOns != null && addOns.TryGetValue(this.IfcId, out var l)) ? l : null;
      hashCodeBuilder.Add(Database.DeepHashExpressSet(thisAddOnList, addOns, true));
      return hashCodeBuilder.Inverse;
    }

    /// <summary>
    /// Returns false at the first mismatch. References are compared across the two databases with
    /// Database.DeepEquals, PredefinedType is compared directly, and the add-on sets are compared
    /// last; a missing table or missing entry is treated as a null list on that side.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcGeographicElement n))
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, n.Database, n.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, n.Database, n.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, n.Database, n.ObjectType, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, n.Database, n.ObjectPlacement, itemAddOns)) return false;
      if (!Database.DeepEquals(Representation, thisAddOns, n.Database, n.Representation, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, n.Database, n.Tag, itemAddOns)) return false;
      if (PredefinedType != n.PredefinedType) return false;
      var thisAddOnList = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var L1)) ? L1 : null;
      var nAddOnList = (itemAddOns != null && itemAddOns.TryGetValue(n.IfcId, out var L2)) ? L2 : null;
      return Database.DeepEqualsExpressSet(thisAddOnList, thisAddOns, n.Database, nAddOnList, itemAddOns, true);
    }
  }
}
