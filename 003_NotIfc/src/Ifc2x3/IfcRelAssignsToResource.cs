using Obtevia;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRelAssignsToResource : IfcRelAssigns
    {
        /// <summary>
        /// The single target id of the relationship; GetRelatingObjectId returns its Value, and it
        /// is both hashed and listed by ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> RelatingResource;
        public override IfcClassId ClassId() => IfcClassId.IfcRelAssignsToResource;

        /// <summary>
        /// Chains to the private constructor with a hash of attributes 3 to 7, then registers, so
        /// every public construction (Spawn, parsing, copying, respawning) adds the object to its
        /// database; guid and owner history stay out of the hash, so equal content under different
        /// guids hashes alike.
        /// </summary>
        public IfcRelAssignsToResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingResource_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingResource_7, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingResource_7)) { AddToDatabase(); }
        /// <summary>
        /// Takes a precomputed hash and does not register on its own; the public constructor
        /// supplies both the hash and the registration.
        /// </summary>
        private IfcRelAssignsToResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingResource_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash) { RelatingResource = relatingResource_7; }

        public static IfcRelAssignsToResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingResource_7)
        {
            // A duplicate guid throws instead of creating a second record; the new id is one past
            // the maximum, e.g. a maximum of 41 gives 42.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcRelAssignsToResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelAssignsToResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingResource_7);
        }

        /// <summary>
        /// Reads attribute i from data[i], skipping data[0] because the guid arrives separately; a
        /// missing position counts as "$", so a list of 5 strings reads data[5] and data[6] as "$".
        /// A failed parse logs an error, stores a Null entry, clears parsedOk and carries on, so
        /// the object is always built and registered.
        /// </summary>
        public static (bool, IfcBase) TryRelAssignsToResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var parsedOk = true;
            Entry<IfcId> ownerHistory_2;
            {
                var strg = 1 < data.Count ? data[1] : "$";
                if (!strg.TryFromIfcString(out ownerHistory_2))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strg);
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<IfcId> name_3;
            {
                var strg = 2 < data.Count ? data[2] : "$";
                if (!strg.TryFromIfcString(out name_3))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strg);
                    name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<IfcId> description_4;
            {
                var strg = 3 < data.Count ? data[3] : "$";
                if (!strg.TryFromIfcString(out description_4))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strg);
                    description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
            {
                var strg = 4 < data.Count ? data[4] : "$";
                if (!strg.TryFromIfcString(out relatedObjects_5))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + strg);
                    relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
                }
            }
            Entry<IfcObjectTypeEnum> relatedObjectsType_6;
            {
                var strg = 5 < data.Count ? data[5] : "$";
                if (!strg.TryFromIfcString(out relatedObjectsType_6))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from " + strg);
                    relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
                }
            }
            Entry<IfcId> relatingResource_7;
            {
                var strg = 6 < data.Count ? data[6] : "$";
                if (!strg.TryFromIfcString(out relatingResource_7))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strg);
                    relatingResource_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            // The object is returned and already registered even when parsedOk is false; callers
            // must check the flag themselves.
            return (parsedOk, new IfcRelAssignsToResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingResource_7));
        }

        /// <summary>
        /// Field order matches the parse indices; only Name and Description go through
        /// SelectToIfcString, which is also given the Database.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTORESOURCE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.ToIfcString(RelatedObjects) + "," +
                ImportIO.ToIfcString(RelatedObjectsType) + "," +
                ImportIO.ToIfcString(RelatingResource) + ");";

        /// <summary>
        /// Returns Value without checking Data, so a Null entry yields the stored value, which is
        /// IfcId.Null after a parse failure.
        /// </summary>
        public override IfcId GetRelatingObjectId() => RelatingResource.Value;

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {

            // Yields nothing when the list entry is absent or its collection is null, and skips
            // null ids inside a present list.
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (var it in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return it;
        }

        /// <summary>
        /// Adds only the relating resource, when present and not null, to the base references;
        /// related objects are not yielded by this override.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var it in base.ReferencedIfcIds())
                yield return it;
            if (RelatingResource.Data == DataEntry.Value)
            {
                var ifcId = RelatingResource.Value;
                if (!ifcId.IsNull)
                    yield return RelatingResource.Value;
            }
        }

        /// <summary>
        /// Maps each id-bearing attribute through map into the target database; GlobalId and the
        /// enum are kept as they are, and the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var relAssigns_1 = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            var relatingResource_7 = RelatingResource.IfcIdCopy(map);
            new IfcRelAssignsToResource(other, relAssigns_1, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingResource_7);
        }

        /// <summary>
        /// Returns IfcId.Null when the record is deleted, null when nothing changed, or the id of a
        /// replacement. Example: related [5,6,7], resource 9, deprecations {6} gives a new record
        /// with [5,7] and the same GlobalId; deprecations {5,6,7} or {9} deletes it.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool shortened = false;

            // With no usable related ids left there is nothing to assign, so the record is
            // deleted.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }

            var relatedObjects = RelatedObjects;
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                // The shortened list is built first, but nothing is written until the relating
                // resource has been checked below.
                relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                shortened = true;
            }
            // A missing, null or deprecated resource deletes the record even when some related
            // objects survive.
            if (RelatingResource.Data != DataEntry.Value || RelatingResource.Value.IsNull || deprecations.Contains(RelatingResource.Value))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }

            if (!shortened)
                return null;

            // The old record goes before the replacement is built, so the database never holds two
            // records with this GlobalId at once.
            Database.RemoveObject(IfcId);
            return new IfcRelAssignsToResource(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatedObjectsType, RelatingResource).IfcId;
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item) => item is IfcRelAssignsToResource sp && GlobalId == sp.GlobalId && OwnerHistory == sp.OwnerHistory && SameContent(sp);

        /// <summary>
        /// Compares the same fields that ComputeContentHash covers; RelatedObjects uses
        /// ContentEqualsExpressSet, matching AddExpressSet in the hash.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcRelAssignsToResource sp && Name == sp.Name && Description == sp.Description && RelatedObjects.ContentEqualsExpressSet(sp.RelatedObjects) && RelatedObjectsType == sp.RelatedObjectsType && RelatingResource == sp.RelatingResource;

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingResource_7)
        {
            Crc32 total = new Crc32();
            total.Add(name_3);
            total.Add(description_4);
            total.AddExpressSet(relatedObjects_5);
            // The presence byte goes in first and the value byte only when Data is Value, so a
            // Null entry hashes the same whatever value it holds.
            total.Add((byte)relatedObjectsType_6.Data);
            if (relatedObjectsType_6.Data == DataEntry.Value)
                total.Add((byte)relatedObjectsType_6.Value);
            total.Add(relatingResource_7);
            return total.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Follows ComputeContentHash but hashes referenced objects through the Database and
        /// addOns, then adds the set of add-on ids registered under this object's IfcId.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 total = new Crc32();
            total.AddDeepHash(Database, Name, addOns);
            total.AddDeepHash(Database, Description, addOns);
            total.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            total.Add((byte)RelatedObjectsType.Data);
            if (RelatedObjectsType.Data == DataEntry.Value)
                total.Add((byte)RelatedObjectsType.Value);
            total.AddDeepHash(Database, RelatingResource, addOns);
            // A null addOns map or a missing key passes null as this object's add-on list.
            var myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var myAddOn)) ? myAddOn : null;
            total.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return total.Inverse;
        }
        /// <summary>
        /// Checks the same fields in the same order as DeepHash and stops at the first mismatch;
        /// the enum is compared directly because it holds no id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is not IfcRelAssignsToResource isItem)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, isItem.Database, isItem.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, isItem.Database, isItem.Description, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, isItem.Database, isItem.RelatedObjects, itemAddOns))
                return false;
            if (RelatedObjectsType != isItem.RelatedObjectsType)
                return false;
            if (!Database.DeepEquals(RelatingResource, thisAddOns, isItem.Database, isItem.RelatingResource, itemAddOns))
                return false;
            var thisMyAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisMyAddOn)) ? thisMyAddOn : null;
            // Each side looks up add-ons under its own IfcId, since matching objects in two
            // databases can have different ids.
            var itemMyAddOns = (itemAddOns != null && itemAddOns.TryGetValue(isItem.IfcId, out var itemMyAddOn)) ? itemMyAddOn : null;
            return Database.DeepEqualsExpressSet(thisMyAddOns, thisAddOns, isItem.Database, itemMyAddOns, itemAddOns, true);
        }
    }
}
