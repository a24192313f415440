/*
 * Models a relationship that attaches one property definition, held as a select id, to a set of
 * related object ids, alongside name, description and owner history ids. Instances arise from
 * Spawn, from parsing field strings, from AddCopyTo into a second database and from
 * RespawnRelationship after related ids are deprecated, each by way of the public constructor,
 * which computes the content hash and calls AddToDatabase. The property definition is parsed and
 * written through the select helpers with the database, unlike the plain id fields. Comparison
 * runs at three levels: SameData, SameContent and the add-on-aware DeepHash/DeepEquals pair.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelDefinesByProperties : IfcRelDefines
    {
        /// <summary>
        /// Treated as present only when Data is Value and the collection is non-null; null ids in
        /// it are ignored by the enumerating members below.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
        public readonly Entry<IfcId> RelatingPropertyDefinition;
        public override IfcClassId ClassId() => IfcClassId.IfcRelDefinesByProperties;
        /// <summary>
        /// Hash first, fields next, AddToDatabase last: an instance is in the database as soon as
        /// this constructor returns.
        /// </summary>
        public IfcRelDefinesByProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6)) => AddToDatabase();
        private IfcRelDefinesByProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatedObjects = relatedObjects_5;
            RelatingPropertyDefinition = relatingPropertyDefinition_6;
        }
        /// <summary>
        /// Rejects a GlobalId already in the database with an exception; otherwise allocates id
        /// MaxIfcId()+1, so a database topping out at #100 gets #101.
        /// </summary>
        public static IfcRelDefinesByProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcRelDefinesByProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelDefinesByProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6);
        }
        /// <summary>
        /// Reads fields 1 to 5 of one record; the GlobalId was parsed by the caller. Each failing
        /// field logs an error and falls back to a Null entry or empty collection, so a half-broken
        /// record still yields a registered entity, with false as the first tuple item.
        /// </summary>
        public static (bool, IfcBase) TryRelDefinesByPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            // OwnerHistory (IfcId)
            var str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Name (IText)
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Description (IText)
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // RelatedObjects (IfcObjectDefinition)
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // RelatingPropertyDefinition (IfcPropertySetDefinitionSelect)
            str = 5 < data.Count ? data[5] : "$";
            // Unlike the other fields, this one is parsed with the database, through the select
            // parser.
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> relatingPropertyDefinition_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                relatingPropertyDefinition_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (success, new IfcRelDefinesByProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6));
        }
        /// <summary>
        /// Emits fields in the parser's order; Name, Description and the property definition use
        /// the select writer with the database.
        /// </summary>
        public override string ToString() =>
            this.IfcId.ToIfcString() + "= IFCRELDEFINESBYPROPERTIES(" +
            GlobalId.ToIfcString() + "," +
            OwnerHistory.ToIfcString() + "," +
            Name.SelectToIfcString(Database) + "," +
            Description.SelectToIfcString(Database) + "," +
            RelatedObjects.ToIfcString() + "," +
            RelatingPropertyDefinition.SelectToIfcString(Database) + ");";
        public override IfcId GetRelatingObjectId() => RelatingPropertyDefinition.Value;
        /// <summary>
        /// Empty when the set is unset or missing; null ids are filtered out.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
        }
        /// <summary>
        /// Yields base references, then non-null related ids, then the property definition if set
        /// and not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
            if (RelatingPropertyDefinition.Data == DataEntry.Value)
            {
                var item = RelatingPropertyDefinition.Value;
                if (!item.IsNull)
                    yield return RelatingPropertyDefinition.Value;
            }
        }
        /// <summary>
        /// Each id is remapped with map, this entity's included, and GlobalId is reused, so other
        /// gets a copy registered by the constructor; nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            var relatingPropertyDefinition_6 = RelatingPropertyDefinition.IfcIdCopy(map);
            new IfcRelDefinesByProperties(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6);
        }
        /// <summary>
        /// Three outcomes: IfcId.Null after deleting the relationship, null when no related id is
        /// deprecated, or the id of a rebuilt entity. Example: related {#3,#4}, deprecations {#4},
        /// live property definition: the set becomes {#3}, the entity is removed and a replacement
        /// with the same GlobalId and id max+1 is returned.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var somethingRemains = false;
            // Deleted outright when the related set is unset, empty or entirely deprecated; this
            // test runs before the property definition is looked at.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }
            var relatedObjects_5 = RelatedObjects;
            // The flag becomes true only if some related id is filtered out, meaning a replacement
            // must be built.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                somethingRemains = true;
            }
            // A property definition that is unset, null or deprecated also ends the relationship,
            // whatever related ids survive.
            if (
                    RelatingPropertyDefinition.Data != DataEntry.Value
                    ||
                    (RelatingPropertyDefinition.Value.IsNull)
                    ||
                    deprecations.Contains(RelatingPropertyDefinition.Value)
                )
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }
            // Neither side changed, so the existing entity is kept.
            if (!somethingRemains)
                return null;
            // The old entity goes first so the GlobalId it hands on is never shared by two live
            // entities.
            Database.RemoveObject(IfcId);
            return (new IfcRelDefinesByProperties(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatingPropertyDefinition)).IfcId;
        }
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcRelDefinesByProperties compare &&
                GlobalId == compare.GlobalId &&
                OwnerHistory == compare.OwnerHistory)
                return SameContent(compare);
            return false;
        }
        /// <summary>
        /// Must cover the same fields as ComputeContentHash, with the related set compared through
        /// the set helper as it is hashed; altering one without the other breaks the equal-content,
        /// equal-hash rule.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRelDefinesByProperties compare &&
                Name == compare.Name &&
                Description == compare.Description &&
                ImportExtensions.ContentEqualsExpressSet(RelatedObjects, compare.RelatedObjects) &&
                RelatingPropertyDefinition == compare.RelatingPropertyDefinition)
                return true;
            return false;
        }
        /// <summary>
        /// Static since it is evaluated inside the constructor chain before the object has fields;
        /// GlobalId and OwnerHistory are excluded.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> relatingPropertyDefinition_6)
        {
            var hasher = new Crc32();
            hasher.Add(name_3);
            hasher.Add(description_4);
            hasher.AddExpressSet(relatedObjects_5);
            hasher.Add(relatingPropertyDefinition_6);
            return hasher.Inverse;
        }
        /// <summary>
        /// Lists the non-null related objects this relationship attaches to as an add-on; none when
        /// the set is unset.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                return RelatedObjects.Value.Where(id => !id.IsNull);
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// References are hashed through the database. With callAsAddOn the related set is omitted,
        /// keeping the hash independent of the objects this is attached to; the add-ons recorded
        /// for this entity's id are hashed at the end, or null if it has none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            hasher.AddDeepHash(Database, Name, addOns);
            hasher.AddDeepHash(Database, Description, addOns);
            if (!callAsAddOn)
                hasher.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            hasher.AddDeepHash(Database, RelatingPropertyDefinition, addOns);
            var currentAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var adds) ? adds : null;
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, currentAddOns, addOns, true));
            return hasher.Inverse;
        }
        /// <summary>
        /// Same fields and the same callAsAddOn rule as DeepHash, so the two agree; both sides'
        /// add-ons are matched last, each found by its own id in its own map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcRelDefinesByProperties compare))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, compare.Database, compare.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, compare.Database, compare.Description, itemAddOns))
                return false;
            if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, compare.Database, compare.RelatedObjects, itemAddOns))
                return false;
            if (!Database.DeepEquals(RelatingPropertyDefinition, thisAddOns, compare.Database, compare.RelatingPropertyDefinition, itemAddOns))
                return false;
            var currentAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var adds) ? adds : null;
            var compareAddOns = itemAddOns != null && itemAddOns.TryGetValue(compare.IfcId, out var radds) ? radds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, currentAddOns, thisAddOns, compare.Database, compareAddOns, itemAddOns, true);
        }
    }
}
