/*
 * Represents a sequence relation between two process objects in an IFC4 object database. It also
 * carries that relation through text parsing and output, copying between databases, relationship
 * cleanup and structural comparison. Every attribute is a readonly Entry that records whether a
 * value is present, alongside the value itself. The public constructor computes the content hash
 * and registers the object, while the private one only stores fields; SpawnDeepCopyTo uses the
 * private one to build an unregistered probe for duplicate lookup. ComputeContentHash and
 * SameContent cover the same seven attributes, and DeepHash and DeepEquals extend them to
 * referenced objects and attached add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc.Ifc4;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc4;

public sealed class IfcRelSequence : IfcRelConnects
{
    /// <summary>
    /// Each Entry&lt;IfcId&gt; field holds an object reference, except where printing routes it
    /// through SelectToIfcString. SequenceType is the only field that never refers to another
    /// object, so the id-walking methods below skip it.
    /// </summary>
    public readonly Entry<IfcId> RelatingProcess;
    public readonly Entry<IfcId> RelatedProcess;
    public readonly Entry<IfcId> TimeLag;
    public readonly Entry<IfcSequenceEnum> SequenceType;
    public readonly Entry<IfcId> UserDefinedSequenceType;

    public override IfcClassId ClassId() => IfcClassId.IfcRelSequence;

    /// <summary>
    /// Hashes the content before chaining to the private constructor, then registers the finished
    /// object. Callers therefore get an object that is already in database, holding the id they
    /// passed.
    /// </summary>
    public IfcRelSequence(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<IfcId> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8, Entry<IfcId> userDefinedSequenceType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8, userDefinedSequenceType_9, ComputeContentHash(name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8, userDefinedSequenceType_9))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Stores fields without registering, so an instance built here with a null database is only a
    /// probe; the base receives the precomputed hash.
    /// </summary>
    private IfcRelSequence(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<IfcId> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8, Entry<IfcId> userDefinedSequenceType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
        RelatingProcess = relatingProcess_5;
        RelatedProcess = relatedProcess_6;
        TimeLag = timeLag_7;
        SequenceType = sequenceType_8;
        UserDefinedSequenceType = userDefinedSequenceType_9;
    }

    /// <summary>
    /// Creates a relation with a fresh id one above the current maximum, for example 42 when
    /// MaxIfcId returns 41. A GlobalId already present in db is rejected with an exception instead
    /// of being given a new guid.
    /// </summary>
    public static IfcRelSequence Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<IfcId> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8, Entry<IfcId> userDefinedSequenceType_9)
    {
        if (db.GetIfcIdForGuid(globalId_1) is not null)
        {
            throw new Exception("IfcRelSequence.Spawn : database already contains guid " + globalId_1.IfcGuid);
        }
        return new IfcRelSequence(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8, userDefinedSequenceType_9);
    }

    /// <summary>
    /// Parses attributes 2 to 9 from the split attribute strings; data[0] is not read because the
    /// global id arrives as globalId_1. Any index past the end of data falls back to "$", the STEP
    /// null token, so a short list such as five items leaves data_6 to data_9 as "$". A failed
    /// parse logs an error, substitutes a null Entry and clears valid, but parsing continues. The
    /// object is always built and registered, so the caller sees every error for the line and still
    /// gets an instance.
    /// </summary>
    public static (bool, IfcBase) TryRelSequenceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
        string data_2 = data.Count > 1 ? data[1] : "$";
        Entry<IfcId> ownerHistory_2;
        bool valid = true;
        if (!ImportIO.TryFromIfcString(data_2, out ownerHistory_2))
        {
            valid = false;
            Handle(Messages.Type.Error, $"IfcRelSequence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_2}");
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string data_3 = data.Count > 2 ? data[2] : "$";
        Entry<IfcId> name_3;
        if (!ImportIO.TryFromIfcString(data_3, out name_3))
        {
            valid = false;
            Handle(Messages.Type.Error, $"IfcRelSequence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_3}");
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string data_4 = data.Count > 3 ? data[3] : "$";
        Entry<IfcId> description_4;
        if (!ImportIO.TryFromIfcString(data_4, out description_4))
        {
            valid = false;
            Handle(Messages.Type.Error, $"IfcRelSequence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_4}");
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string data_5 = data.Count > 4 ? data[4] : "$";
        Entry<IfcId> relatingProcess_5;
        if (!ImportIO.TryFromIfcString(data_5, out relatingProcess_5))
        {
            valid = false;
            Handle(Messages.Type.Error, $"IfcRelSequence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_5}");
            relatingProcess_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string data_6 = data.Count > 5 ? data[5] : "$";
        Entry<IfcId> relatedProcess_6;
        if (!ImportIO.TryFromIfcString(data_6, out relatedProcess_6))
        {
            valid = false;
            Handle(Messages.Type.Error, $"IfcRelSequence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_6}");
            relatedProcess_6= new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string data_7 = data.Count > 6 ? data[6] : "$";
        Entry<IfcId> timeLag_7;
        if (!ImportIO.TryFromIfcString(data_7, out timeLag_7))
        {
            valid = false;
            Handle(Messages.Type.Error, $"IfcRelSequence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_7}");
            timeLag_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string data_8 = data.Count > 7 ? data[7] : "$";
        Entry<IfcSequenceEnum> sequenceType_8;
        if (!ImportIO.TryFromIfcString(data_8, out sequenceType_8))
        {
            valid = false;
            Handle(Messages.Type.Error, $"IfcRelSequence {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcSequenceEnum> from {data_8}");
            sequenceType_8 = new Entry<IfcSequenceEnum>(DataEntry.Null, IfcSequenceEnum.NULL);
        }
        string data_9 = data.Count > 8 ? data[8] : "$";
        Entry<IfcId> userDefinedSequenceType_9;
        if (!ImportIO.TryFromIfcString(data_9, out userDefinedSequenceType_9))
        {
            valid = false;
            Handle(Messages.Type.Error, $"IfcRelSequence {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_9}");
            userDefinedSequenceType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        return (valid, new IfcRelSequence(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8, userDefinedSequenceType_9));
    }

    /// <summary>
    /// Writes one STEP instance line in attribute order. Name, Description and
    /// UserDefinedSequenceType are written through SelectToIfcString with the database, while the
    /// other attributes format themselves directly.
    /// </summary>
    public override string ToString() => $"{this.IfcId.ToIfcString()}= IFCRELSEQUENCE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{RelatingProcess.ToIfcString()},{RelatedProcess.ToIfcString()},{TimeLag.ToIfcString()},{SequenceType.ToIfcString()},{ImportIO.SelectToIfcString(UserDefinedSequenceType, Database)});";

    /// <summary>
    /// Returns the raw value without checking Data, so an unset RelatingProcess yields whatever id
    /// the Entry stores.
    /// </summary>
    public override IfcId GetRelatingObjectId() => RelatingProcess.Value;

    /// <summary>
    /// Yields at most one id: nothing when RelatedProcess is unset or holds the null id.
    /// </summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
        if (RelatedProcess.Data == DataEntry.Value)
        {
            if (!RelatedProcess.Value.IsNull)
            {
                yield return RelatedProcess.Value;
            }
        }
        yield break;
    }

    /// <summary>
    /// Lists the ids this object points to, the base attributes first, then each set, non-null
    /// reference in attribute order.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach (IfcId id in base.ReferencedIfcIds())
            yield return id;
        if (RelatingProcess.Data == DataEntry.Value)
        {
            if (!RelatingProcess.Value.IsNull)
            {
                yield return RelatingProcess.Value;
            }
        }
        if (RelatedProcess.Data == DataEntry.Value)
        {
            if (!RelatedProcess.Value.IsNull)
            {
                yield return RelatedProcess.Value;
            }
        }
        if (TimeLag.Data == DataEntry.Value)
        {
            if (!TimeLag.Value.IsNull)
            {
                yield return TimeLag.Value;
            }
        }
        if (UserDefinedSequenceType.Data == DataEntry.Value)
        {
            if (!UserDefinedSequenceType.Value.IsNull)
            {
                yield return UserDefinedSequenceType.Value;
            }
        }
        yield break;
    }

    /// <summary>
    /// Rewrites every reference through map and registers the copy in other under the mapped id.
    /// The map must already cover each referenced id. SequenceType and GlobalId carry over
    /// unchanged because they hold no object ids.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId id = this.IfcId.IfcIdCopy(map);
        Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
        Entry<IfcId> name_3 = Name.IfcIdCopy(map);
        Entry<IfcId> description_4 = Description.IfcIdCopy(map);
        Entry<IfcId> relatingProcess_5 = RelatingProcess.IfcIdCopy(map);
        Entry<IfcId> relatedProcess_6 = RelatedProcess.IfcIdCopy(map);
        Entry<IfcId> timeLag_7 = TimeLag.IfcIdCopy(map);
        Entry<IfcId> userDefinedSequenceType_9 = UserDefinedSequenceType.IfcIdCopy(map);
        new IfcRelSequence(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, SequenceType, userDefinedSequenceType_9);
    }

    /// <summary>
    /// Returns at once when this object is already mapped, so shared references and cycles are
    /// copied only once.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        if (!map.ContainsKey(this.IfcId))
        {
            // References are spawned first so that their target ids are known before the content
            // hash and duplicate probe are built.
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> relatingProcess_5 = RelatingProcess.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> relatedProcess_6 = RelatedProcess.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> timeLag_7 = TimeLag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> userDefinedSequenceType_9 = UserDefinedSequenceType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source GlobalId unless target already uses it, in which case the copy gets
            // a freshly spawned guid.
            QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId) is not null ? target.SpawnGuid() : GlobalId;
            uint contentHash = ComputeContentHash(name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, SequenceType, userDefinedSequenceType_9);
            // The probe has a null database and is never registered; it only carries the hash and
            // fields for ExistingIfcId to match against.
            var previous = target.ExistingIfcId(new IfcRelSequence(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, SequenceType, userDefinedSequenceType_9, contentHash));
            if (previous is not null)
            {
                // Candidates are tried in ascending id order, so when several deep-equal objects
                // exist the lowest id is reused, and map points this object at it without creating
                // anything.
                foreach (var id in previous.OrderBy(x => x.Id))
                {
                    var obj = (IfcRelSequence)target.GetObject(id);
                    if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                    {
                        map.Add(this.IfcId, id);
                        return;
                    }
                }
            }
            var copy = new IfcRelSequence(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, SequenceType, userDefinedSequenceType_9, contentHash);
            // The mapping is recorded only after registration and before add-ons are spawned, so
            // add-ons that refer back to this relation resolve to copy.IfcId.
            copy.AddToDatabase();
            map.Add(this.IfcId, copy.IfcId);
            if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
            {
                if (addOns is not null)
                {
                    // Add-on ids that no longer resolve to an object are skipped silently.
                    foreach (var obj in addOns.Select(id => Database.GetObject(id)).Where(x => x is not null))
                    {
                        obj!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing, since this relation never attaches itself as an add-on to another object;
    /// AddOnTo returns no hooks to match.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Has three outcomes: IfcId.Null when the relation was deleted, null when nothing changed, or
    /// the id of a rebuilt replacement.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
        bool respawn = false;
        // Both process ends are required, so an unset, null or deprecated end removes the whole
        // relation instead of rebuilding it.
        if (RelatingProcess.Data != DataEntry.Value || RelatingProcess.Value.IsNull || deprecations.Contains(RelatingProcess.Value))
        {
            Database.RemoveObject(this.IfcId);
            return NotIfc.IfcId.Null;
        }
        if (RelatedProcess.Data != DataEntry.Value || RelatedProcess.Value.IsNull || deprecations.Contains(RelatedProcess.Value))
        {
            Database.RemoveObject(this.IfcId);
            return NotIfc.IfcId.Null;
        }
        Entry<IfcId> timeLag_7 = TimeLag;
        // An optional reference is only cleared, not fatal: a deprecated TimeLag becomes a null
        // Entry and forces a rebuild.
        if (TimeLag.Data == DataEntry.Value)
        {
            if (deprecations.Contains(TimeLag.Value))
            {
                respawn = true;
                timeLag_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
        }
        Entry<IfcId> userDefinedSequenceType_9 = UserDefinedSequenceType;
        if (UserDefinedSequenceType.Data == DataEntry.Value)
        {
            if (deprecations.Contains(UserDefinedSequenceType.Value))
            {
                respawn = true;
                userDefinedSequenceType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
        }
        if (!respawn)
        {
            return null;
        }
        // The original is removed before the replacement is created, so the two never sit in the
        // database together under the same GlobalId. The replacement keeps GlobalId, OwnerHistory
        // and the other attributes, and takes a new id above the current maximum.
        Database.RemoveObject(this.IfcId);
        return new IfcRelSequence(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingProcess, RelatedProcess, timeLag_7, SequenceType, userDefinedSequenceType_9).IfcId;
    }

    /// <summary>
    /// Extends SameContent with GlobalId and OwnerHistory, so two objects can share content yet
    /// differ here.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        if (item is null) return false;
        if (item is not IfcRelSequence other) return false;
        return this.GlobalId.Equals(other.GlobalId) && this.OwnerHistory.Equals(other.OwnerHistory) && this.SameContent(other);
    }

    /// <summary>
    /// Compares the same attributes that ComputeContentHash feeds, which keeps matching content
    /// consistent with matching hashes; references are compared as ids, not followed.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item is null) return false;
        if (item is not IfcRelSequence other) return false;
        return this.Name.Equals(other.Name) && this.Description.Equals(other.Description) && this.RelatingProcess.Equals(other.RelatingProcess) && this.RelatedProcess.Equals(other.RelatedProcess) && this.TimeLag.Equals(other.TimeLag) && this.SequenceType.Equals(other.SequenceType) && this.UserDefinedSequenceType.Equals(other.UserDefinedSequenceType);
    }

    /// <summary>
    /// GlobalId and OwnerHistory are left out of the hash, so copies that differ only in those
    /// attributes hash alike. For the enum, the Data byte is always added but the value only when
    /// Data is Value, so an unset SequenceType hashes the same whatever value it stores. The result
    /// is the inverted CRC-32.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<IfcId> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8, Entry<IfcId> userDefinedSequenceType_9)
    {
        Obtevia.Crc32 crc32 = new Obtevia.Crc32();
        crc32.Add(name_3);
        crc32.Add(description_4);
        crc32.Add(relatingProcess_5);
        crc32.Add(relatedProcess_6);
        crc32.Add(timeLag_7);
        crc32.Add((byte)sequenceType_8.Data);
        if (sequenceType_8.Data == DataEntry.Value)
        {
            crc32.Add((byte)sequenceType_8.Value);
        }
        crc32.Add(userDefinedSequenceType_9);
        return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, follows each reference into Database, so equal structures in
    /// different databases with different ids can hash alike. The attached add-on set is then
    /// folded in as well.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
        Obtevia.Crc32 crc32 = new Obtevia.Crc32();
        crc32.AddDeepHash(Database, Name, addOns);
        crc32.AddDeepHash(Database, Description, addOns);
        crc32.AddDeepHash(Database, RelatingProcess, addOns);
        crc32.AddDeepHash(Database, RelatedProcess, addOns);
        crc32.AddDeepHash(Database, TimeLag, addOns);
        crc32.Add((byte)SequenceType.Data);
        if (SequenceType.Data == DataEntry.Value)
        {
            crc32.Add((byte)SequenceType.Value);
        }
        crc32.AddDeepHash(Database, UserDefinedSequenceType, addOns);
        List<IfcId>? addOns_2;
        // An object without an entry in addOns, or a null addOns, contributes a null list to the
        // set hash.
        addOns_2 = addOns != null && addOns.TryGetValue(this.IfcId, out var x) ? x : null;
        crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_2, addOns, true));
        return crc32.Inverse;
    }

    /// <summary>
    /// Compares attribute by attribute, following references into each side's own database, and
    /// stops at the first difference.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
        if (item is null) return false;
        if (item is not IfcRelSequence other) return false;
        if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
        if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
        if (!Database.DeepEquals(RelatingProcess, thisAddOns, other.Database, other.RelatingProcess, itemAddOns)) return false;
        if (!Database.DeepEquals(RelatedProcess, thisAddOns, other.Database, other.RelatedProcess, itemAddOns)) return false;
        if (!Database.DeepEquals(TimeLag, thisAddOns, other.Database, other.TimeLag, itemAddOns)) return false;
        // SequenceType holds no reference, so a plain Entry comparison is enough here.
        if (SequenceType != other.SequenceType) return false;
        if (!Database.DeepEquals(UserDefinedSequenceType, thisAddOns, other.Database, other.UserDefinedSequenceType, itemAddOns)) return false;
        List<IfcId>? thisAddOns_1;
        thisAddOns_1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var x) ? x : null;
        List<IfcId>? itemAddOns_1;
        itemAddOns_1 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var y) ? y : null;
        // After all attributes match, each object's own add-on list is looked up, with null when
        // it has none, and the two sets are compared as unordered sets.
        return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_1, thisAddOns, other.Database, itemAddOns_1, itemAddOns, true);
    }
}
