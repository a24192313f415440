/*
 * Holds one relationship linking a single relating object to a set of related object ids, with
 * name, description and owner history kept as ids into the same database. Spawn, the text parser,
 * AddCopyTo and RespawnRelationship all build instances through the public constructor, which
 * hashes the content and registers the entity. Equality comes in three strengths: SameContent,
 * SameData (which adds GlobalId and owner history), and DeepHash/DeepEquals, which follow
 * references and attached add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelDefinesByObject : IfcRelDefines
    {
        /// <summary>
        /// Read only when Data is Value and the collection is non-null; the enumerating members
        /// below skip null ids inside it.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
        public readonly Entry<IfcId> RelatingObject;
        public override IfcClassId ClassId() => IfcClassId.IfcRelDefinesByObject;
        /// <summary>
        /// The content hash is computed from the arguments before the private constructor runs, and
        /// AddToDatabase follows field assignment, so constructing an instance is enough to
        /// register it.
        /// </summary>
        public IfcRelDefinesByObject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingObject_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingObject_6)) => AddToDatabase();
        private IfcRelDefinesByObject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingObject_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatedObjects = relatedObjects_5;
            RelatingObject = relatingObject_6;
        }
        /// <summary>
        /// Throws if the GlobalId is already taken; the new id is one past the current maximum,
        /// e.g. a highest id of 41 gives 42.
        /// </summary>
        public static IfcRelDefinesByObject Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingObject_6)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcRelDefinesByObject.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelDefinesByObject(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6);
        }
        /// <summary>
        /// Index 0 is skipped because the GlobalId arrives already parsed. A failing field is
        /// logged and replaced by a Null entry (an empty collection for RelatedObjects), so the
        /// entity is always built and registered; the flag only reports whether every field parsed.
        /// </summary>
        public static (bool, IfcBase) TryRelDefinesByObjectFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            // OwnerHistory (IfcId)
            var str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Name (IText)
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Description (IText)
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // RelatedObjects (IfcObjectDefinition)
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByObject " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // RelatingObject (IfcObject)
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> relatingObject_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByObject " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                relatingObject_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (success, new IfcRelDefinesByObject(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6));
        }
        /// <summary>
        /// Field order matches the parser; Name and Description use the database-aware select
        /// writer.
        /// </summary>
        public override string ToString() =>
            this.IfcId.ToIfcString() + "= IFCRELDEFINESBYOBJECT(" +
            GlobalId.ToIfcString() + "," +
            OwnerHistory.ToIfcString() + "," +
            Name.SelectToIfcString(Database) + "," +
            Description.SelectToIfcString(Database) + "," +
            RelatedObjects.ToIfcString() + "," +
            RelatingObject.ToIfcString() + ");";
        /// <summary>
        /// Returns the stored id without checking Data.
        /// </summary>
        public override IfcId GetRelatingObjectId() => RelatingObject.Value;
        /// <summary>
        /// Yields nothing when the set is unset; null ids are omitted.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
        }
        /// <summary>
        /// Base references come first, then related ids, then the relating id; unset entries and
        /// null ids add nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
            if (RelatingObject.Data == DataEntry.Value)
            {
                var item = RelatingObject.Value;
                if (!item.IsNull)
                    yield return RelatingObject.Value;
            }
        }
        /// <summary>
        /// Ids, including this entity's own, are translated through map while GlobalId is kept; the
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            var relatingObject_6 = RelatingObject.IfcIdCopy(map);
            new IfcRelDefinesByObject(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingObject_6);
        }
        /// <summary>
        /// Returns IfcId.Null if the relationship is deleted, null if unchanged, else the id of a
        /// rebuilt entity. Example: related {#5,#6,#7}, deprecations {#6}, live relating object:
        /// the set becomes {#5,#7}, this entity is removed and a new one with the same GlobalId and
        /// id max+1 is returned.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var somethingRemains = false;
            // An unset, empty or fully deprecated set leaves nothing to relate, so deletion
            // happens before the relating object is checked.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }
            var relatedObjects_5 = RelatedObjects;
            // somethingRemains is set only when some related id is dropped; that alone decides
            // whether a replacement is built.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                somethingRemains = true;
            }
            // A missing or deprecated relating object deletes the relationship even if related ids
            // survive.
            if (
                    RelatingObject.Data != DataEntry.Value
                    ||
                    (RelatingObject.Value.IsNull)
                    ||
                    deprecations.Contains(RelatingObject.Value)
                )
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }
            // Nothing was deprecated, so the entity stays as is.
            if (!somethingRemains)
                return null;
            // Removing first keeps the reused GlobalId on one entity at a time.
            Database.RemoveObject(IfcId);
            return (new IfcRelDefinesByObject(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatingObject)).IfcId;
        }
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcRelDefinesByObject compare &&
                GlobalId == compare.GlobalId &&
                OwnerHistory == compare.OwnerHistory)
                return SameContent(compare);
            return false;
        }
        /// <summary>
        /// Compares exactly the fields ComputeContentHash covers, so equal content gives equal
        /// hashes; change both together.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRelDefinesByObject compare &&
                Name == compare.Name &&
                Description == compare.Description &&
                ImportExtensions.ContentEqualsExpressSet(RelatedObjects, compare.RelatedObjects) &&
                RelatingObject == compare.RelatingObject)
                return true;
            return false;
        }
        /// <summary>
        /// Static because it runs as an argument of the constructor chain, before any field is
        /// assigned.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> relatingObject_6)
        {
            var hasher = new Crc32();
            hasher.Add(name_3);
            hasher.Add(description_4);
            hasher.AddExpressSet(relatedObjects_5);
            hasher.Add(relatingObject_6);
            return hasher.Inverse;
        }
        /// <summary>
        /// Each non-null related object gets this relationship as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                return RelatedObjects.Value.Where(id => !id.IsNull);
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// When called as an add-on, the related set is left out so the hash does not depend on the
        /// objects this is attached to; the add-ons attached to this entity are hashed last, null
        /// when it has none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            hasher.AddDeepHash(Database, Name, addOns);
            hasher.AddDeepHash(Database, Description, addOns);
            if (!callAsAddOn)
                hasher.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            hasher.AddDeepHash(Database, RelatingObject, addOns);
            var currentAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var adds) ? adds : null;
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, currentAddOns, addOns, true));
            return hasher.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash field for field, including the callAsAddOn skip; keep the two in step.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcRelDefinesByObject compare))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, compare.Database, compare.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, compare.Database, compare.Description, itemAddOns))
                return false;
            if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, compare.Database, compare.RelatedObjects, itemAddOns))
                return false;
            if (!Database.DeepEquals(RelatingObject, thisAddOns, compare.Database, compare.RelatingObject, itemAddOns))
                return false;
            var currentAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var adds) ? adds : null;
            var compareAddOns = itemAddOns != null && itemAddOns.TryGetValue(compare.IfcId, out var radds) ? radds : null;
            // Each side's add-ons are looked up by its own id in its own map.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, currentAddOns, thisAddOns, compare.Database, compareAddOns, itemAddOns, true);
        }
    }
}
