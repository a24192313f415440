/*
 * Holds one planar structural surface action as an entity of an IfcDatabase, and handles creating
 * it, parsing it from a list of argument strings, writing it back as a STEP line, and copying or
 * matching it across databases. Entities are added to their database through the public
 * constructor or through an explicit AddToDatabase call. The private constructor only builds an
 * instance, so it also serves as an unregistered probe for lookups. The content hash covers every
 * field except the global id and the owner history, and ExistingIfcId finds candidates by that
 * hash. The deep copy passes a source-to-target id map and two add-on dictionaries through
 * recursive calls on the referenced entities.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4;

/// <summary>
/// All the attribute values are passed to the base class. This type adds construction,
/// serialization, copying and comparison that list those attributes in their schema order.
/// </summary>
public sealed class IfcStructuralPlanarAction : IfcStructuralSurfaceAction
{
    public sealed override IfcClassId ClassId() => IfcClassId.IfcStructuralPlanarAction;
    /// <summary>
    /// Computes the content hash from the attribute values, chains to the private constructor, and
    /// then registers the new instance with AddToDatabase. Every instance built this way is added
    /// to the database it is given.
    /// </summary>
    public IfcStructuralPlanarAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12)) { AddToDatabase(); }
    /// <summary>
    /// Does not register the instance. SpawnDeepCopyTo uses it to build a probe with a null
    /// database and a null id, and to build a real copy whose hash it has already computed.
    /// </summary>
    private IfcStructuralPlanarAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, contentHash) { }
    /// <summary>
    /// Creates and registers a new entity in db under a fresh id. It refuses to create the entity
    /// if the global id is already in use there.
    /// </summary>
    public static IfcStructuralPlanarAction Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12)
{
        // Global ids must be unique within one database, so a clash throws instead of creating a
        // second entity with the same guid.
        if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcStructuralPlanarAction.Spawn : database already contains guid " + globalId_1.IfcGuid);
        // The new id is one past the current maximum. For example, if MaxIfcId returns 41, the
        // entity gets id 42 and is registered by the public constructor.
        return new IfcStructuralPlanarAction(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12);
    }
    /// <summary>
    /// Parses the attributes from data, starting at index 1, because the global id arrives
    /// separately as globalId_1. Each attribute that fails to parse is logged as an error, replaced
    /// with a null entry and marks the result false. Parsing continues after a failure, so one call
    /// reports every bad attribute. The entity is still built and registered even when the result
    /// is false.
    /// </summary>
    public static (bool,IfcBase) TryStructuralPlanarActionFromIfcString(IfcDatabase database, IfcId id,QGuid globalId_1, List<string> data)
{
        string argString;
        bool result = true;
        // A missing trailing argument is read as "$", the STEP null token. For example, with
        // data.Count of 5, indices 5 to 11 all parse as "$".
        argString = data.Count > 1 ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> ownerHistory_2))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<IfcId> from {argString}");
            // The fallback entry is marked DataEntry.Null, so later serialization and hashing
            // treat this attribute as unset.
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        argString = data.Count > 2 ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> name_3))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<IfcId> from {argString}");
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        argString = data.Count > 3 ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> description_4))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<IfcId> from {argString}");
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        argString = data.Count > 4 ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> objectType_5))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<IfcId> from {argString}");
            objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        argString = data.Count > 5 ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> objectPlacement_6))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<IfcId> from {argString}");
            objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        argString = data.Count > 6 ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> representation_7))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<IfcId> from {argString}");
            representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        argString = data.Count > 7 ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcId> appliedLoad_8))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<IfcId> from {argString}");
            appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        argString = data.Count > 8 ? data[8] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcGlobalOrLocalEnum> from {argString}");
            // Enum attributes fall back to their NULL member together with DataEntry.Null.
            globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
        }
        argString = data.Count > 9 ? data[9] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<bool> destabilizingLoad_10))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<bool> from {argString}");
            // For the boolean, the stored false means nothing because the entry is marked
            // DataEntry.Null. ComputeContentHash therefore hashes it through the entry, not
            // through the bare value.
            destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
        }
        argString = data.Count > 10 ? data[10] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcProjectedOrTrueLengthEnum> from {argString}");
            projectedOrTrue_11 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
        }
        argString = data.Count > 11 ? data[11] : "$";
        if (!ImportIO.TryFromIfcString(argString, out Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12))
        {
            result = false;
            Messages.Handle(Obtevia.Messages.Type.Error, $"IfcStructuralPlanarAction {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcStructuralSurfaceActivityTypeEnum> from {argString}");
            predefinedType_12 = new Entry<IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Null, IfcStructuralSurfaceActivityTypeEnum.NULL);
        }
        // The public constructor adds the entity to database under the id it was given.
        return (result, new IfcStructuralPlanarAction(database, id,globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12));
    }
    /// <summary>
    /// Writes the entity as a STEP instance line of the form "#id=
    /// IFCSTRUCTURALPLANARACTION(...);". Name, Description and ObjectType are written through
    /// SelectToIfcString with the database, while the other references are written with plain
    /// ToIfcString.
    /// </summary>
    public override string ToString() =>  IfcId.ToIfcString() + "= IFCSTRUCTURALPLANARACTION(" + GlobalId.ToIfcString() + ","+ OwnerHistory.ToIfcString() + ","+ Name.SelectToIfcString( Database) + ","+ Description.SelectToIfcString( Database) + ","+ ObjectType.SelectToIfcString( Database) + ","+ ObjectPlacement.ToIfcString() + ","+ Representation.ToIfcString() + ","+ AppliedLoad.ToIfcString() + ","+ GlobalOrLocal.ToIfcString() + ","+ DestabilizingLoad.ToIfcString() + ","+ ProjectedOrTrue.ToIfcString() + ","+ PredefinedType.ToIfcString() + ");";

    /// <summary>
    /// Returns a new instance with the same IfcId in which only the placement and representation
    /// are replaced. A null id becomes an entry marked DataEntry.Null rather than a value entry.
    /// The instance is built through the public constructor, so its hash is recomputed and
    /// AddToDatabase runs for this IfcId.
    /// </summary>
    public sealed override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) =>
        new IfcStructuralPlanarAction(
            Database,IfcId,
            GlobalId,
            OwnerHistory,
            Name,
            Description,
            ObjectType,
            new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value,objectPlacementId),
            new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value,representationId),
            AppliedLoad,
            GlobalOrLocal,
            DestabilizingLoad,
            ProjectedOrTrue,
            PredefinedType);

    /// <summary>
    /// This type adds no references beyond those the base class reports.
    /// </summary>
    public sealed override IEnumerable<IfcId> ReferencedIfcIds() =>
        base.ReferencedIfcIds();

    /// <summary>
    /// Rebuilds the entity in other with every id reference translated through map. The enum and
    /// boolean attributes and the GlobalId are copied unchanged. Unlike Spawn, this path does not
    /// check whether other already holds the same guid.
    /// </summary>
    public sealed override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
        IfcId newIfcId_1 = IfcId.IfcIdCopy(map);
        Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
        Entry<IfcId> name_3 = Name.IfcIdCopy(map);
        Entry<IfcId> description_4 = Description.IfcIdCopy(map);
        Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
        Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
        Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
        Entry<IfcId> appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
        new IfcStructuralPlanarAction(other,newIfcId_1,GlobalId,ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8,GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
    }

    /// <summary>
    /// Copies this entity and everything it references into target, or reuses an equal entity
    /// already in target. It records the result in map so that later references resolve to the
    /// target id.
    /// </summary>
    public sealed override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
{
        // Already mapped entities are skipped, so an entity reached through several referrers is
        // copied or matched only once.
        if (!map.ContainsKey(IfcId))
        {
            // Referenced entities are spawned first. Their target ids must exist before the
            // content hash and the probe below can be built from them.
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> appliedLoad_8 = AppliedLoad.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source guid unless target already uses it, in which case target supplies a
            // new guid.
            QGuid newGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

            // The hash leaves out the guid and the owner history. Entities that differ only in
            // those two attributes therefore land in the same lookup bucket.
            uint contentHash = ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8,GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
            // The probe has a null database and a null id, and the private constructor leaves it
            // unregistered. It exists only to query target for ids of existing entities with the
            // same content.
            var sameItem = target.ExistingIfcId( new IfcStructuralPlanarAction(null, IfcId.Null, newGlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8,GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType,contentHash ));
            if (sameItem != null)
            {
                // Candidates are tried in ascending id order, so when several of them are
                // deep-equal the lowest id is reused.
                foreach (var possibleMatchId in sameItem.OrderBy(x => x.Id))
                {
                    var possibleMatch = (IfcStructuralPlanarAction)target.GetObject(possibleMatchId);
                    // A deep-equal match is reused as it is. Nothing new is added to target, and
                    // add-ons are not spawned for it.
                    if (DeepEquals(thisAddOns, possibleMatch, targetAddOns, false)) { map.Add(IfcId, possibleMatchId);return; }
                }
            }

            // No match was found, so a new entity is built with the precomputed hash and
            // registered explicitly, because the private constructor does not register.
            var newIfcItem = new IfcStructuralPlanarAction(target,new IfcId(target.MaxIfcId()+1),newGlobalId,ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8,GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType, contentHash);
            newIfcItem.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so map already contains this
            // entity when each add-on receives it.
            map.Add(IfcId, newIfcItem.IfcId);
            // Spawns each add-on attached to this entity in the source database and hooks it to
            // the new target id. Add-on ids that the source database does not resolve are skipped.
            if (thisAddOns.TryGetValue(IfcId,out var useList) && useList != null) foreach (var newDep in useList.Select(id => Database.GetObject(id)).Where(x => x != null)) newDep.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfcItem.IfcId);
        }
    }

    /// <summary>
    /// This type does nothing when it is reached as an add-on of another entity.
    /// </summary>
    public sealed override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
{
    }

    /// <summary>
    /// Compares the global id and the owner history first, then defers to SameContent for the
    /// remaining attributes.
    /// </summary>
    public sealed override bool SameData(IIfcBase item)
{
        if (item is not IfcStructuralPlanarAction ifcItem) return false;
        return (GlobalId != ifcItem.GlobalId || OwnerHistory != ifcItem.OwnerHistory ? false : SameContent(ifcItem));
    }

    /// <summary>
    /// References are compared as entries with !=, not by following them, so a match here needs the
    /// same id values in both entities. Comparison stops at the first differing attribute.
    /// </summary>
    public sealed override bool SameContent(IIfcBase item)
{
        if (item is not IfcStructuralPlanarAction ifcItem) return false;
        return ( (Name != ifcItem.Name || Description != ifcItem.Description || ObjectType != ifcItem.ObjectType || ObjectPlacement != ifcItem.ObjectPlacement || Representation != ifcItem.Representation || AppliedLoad != ifcItem.AppliedLoad ? false : (GlobalOrLocal != ifcItem.GlobalOrLocal || DestabilizingLoad != ifcItem.DestabilizingLoad || ProjectedOrTrue != ifcItem.ProjectedOrTrue ? false : (PredefinedType == ifcItem.PredefinedType))));
    }

    /// <summary>
    /// Hashes the attributes in schema order. Each enum contributes its DataEntry byte, plus a
    /// value byte only when the entry holds a value. A null entry therefore never hashes the same
    /// as a value entry, and the placeholder value behind a null entry never affects the hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12)
    {
        Crc32 hash = new ();
        hash.Add(name_3);
        hash.Add(description_4);
        hash.Add(objectType_5);
        hash.Add(objectPlacement_6);
        hash.Add(representation_7);
        hash.Add(appliedLoad_8);
        hash.Add((byte)globalOrLocal_9.Data);
        if(globalOrLocal_9.Data == DataEntry.Value) hash.Add((byte)globalOrLocal_9.Value);
        hash.Add(destabilizingLoad_10);
        hash.Add((byte)projectedOrTrue_11.Data);
        if(projectedOrTrue_11.Data == DataEntry.Value) hash.Add((byte)projectedOrTrue_11.Value);
        hash.Add((byte)predefinedType_12.Data);
        if(predefinedType_12.Data == DataEntry.Value) hash.Add((byte)predefinedType_12.Value);
        // Returns Inverse, the final form of the CRC, rather than the running state.
        return hash.Inverse;
    }

    /// <summary>
    /// An empty sequence means this entity is not an add-on of any other entity.
    /// </summary>
    public sealed override IEnumerable<IfcId> AddOnTo() =>
        Enumerable.Empty<IfcId>();

    /// <summary>
    /// Unlike ComputeContentHash, this follows each reference into Database through AddDeepHash.
    /// The result then reflects the referenced content rather than the id numbers, so equal
    /// structures in different databases can hash alike.
    /// </summary>
    public sealed override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 hash = new ();
        ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
        ImportDeepComparison.AddDeepHash(hash, Database, AppliedLoad, addOns);
        hash.Add((byte)GlobalOrLocal.Data);
        if(GlobalOrLocal.Data == DataEntry.Value) hash.Add((byte)GlobalOrLocal.Value);
        hash.Add(DestabilizingLoad);
        hash.Add((byte)ProjectedOrTrue.Data);
        if(ProjectedOrTrue.Data == DataEntry.Value) hash.Add((byte)ProjectedOrTrue.Value);
        hash.Add((byte)PredefinedType.Data);
        if(PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
        // An entity with no entry in addOns hashes with a null closure, which DeepHashExpressSet
        // receives as is.
        List<IfcId> closure = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
        hash.Add(SharedDeepComparison.DeepHashExpressSet(Database,closure,addOns,true));
        return hash.Inverse;
    }

    /// <summary>
    /// Follows each reference into its own database and compares what it points to, so the two
    /// items may live in different databases with different ids. Comparison stops at the first
    /// difference, and the add-on sets are compared only after every attribute has matched.
    /// </summary>
    public sealed override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        if (item is not IfcStructuralPlanarAction ifcItem) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcItem.Database, ifcItem.Name, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcItem.Database, ifcItem.Description, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcItem.Database, ifcItem.ObjectType, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, ifcItem.Database, ifcItem.ObjectPlacement, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, ifcItem.Database, ifcItem.Representation, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, ifcItem.Database, ifcItem.AppliedLoad, itemAddOns)) return false;
        // Enum and boolean attributes hold no references, so a direct entry comparison is enough
        // for them.
        if (GlobalOrLocal != ifcItem.GlobalOrLocal) return false;
        if (DestabilizingLoad != ifcItem.DestabilizingLoad) return false;
        if (ProjectedOrTrue != ifcItem.ProjectedOrTrue) return false;
        if (PredefinedType != ifcItem.PredefinedType) return false;
        // The add-on lists are looked up by each item's own IfcId in its own dictionary. A missing
        // dictionary or key gives a null list.
        List<IfcId> closureThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var selfSet) ? selfSet : null;
        List<IfcId> closureOther = itemAddOns != null && itemAddOns.TryGetValue(ifcItem.IfcId, out var otherSet) ? otherSet : null;
        return SharedDeepComparison.DeepEqualsExpressSet(Database,closureThis,thisAddOns, ifcItem.Database, closureOther, itemAddOns, true);
    }
}
