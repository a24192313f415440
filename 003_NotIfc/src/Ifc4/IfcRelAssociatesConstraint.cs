/*
 * Holds one relationship that ties a set of related object ids to a single relating constraint id,
 * with an optional intent reference. Objects are created in four ways: the public constructor
 * (computes a content hash and registers itself), Spawn (picks the next free id after a guid
 * check), parsing a list of attribute strings, or copying from another database. ToString writes
 * the attributes back in the same order that parsing reads them. SpawnDeepCopyTo reuses a
 * deep-equal object already in the target where one exists, and SpawnAddOnTo re-attaches a copy to
 * a single hook object. RespawnRelationship prunes deprecated ids and removes or rebuilds the
 * object.
 */
#pragma warning disable CS0108, CS1591, CS1573

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static ImportIO;
using NotIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcRelAssociatesConstraint : IfcRelAssociates
    {
        /// <summary>
        /// Optional reference. RespawnRelationship replaces a deprecated intent with a null entry
        /// rather than dropping the whole relationship.
        /// </summary>
        public readonly Entry<IfcId> Intent;
        /// <summary>
        /// Required in practice: RespawnRelationship removes the relationship when this is not a
        /// value, is a null id, or is deprecated. GetRelatingObjectId reports it.
        /// </summary>
        public readonly Entry<IfcId> RelatingConstraint;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelAssociatesConstraint;
        }
        /// <summary>
        /// The content hash covers name, description, related objects, intent and relating
        /// constraint, but not the global id or owner history. Two relationships that differ only
        /// in those two attributes therefore hash alike. The object is added to the database only
        /// after the private constructor has set every field.
        /// </summary>
        public IfcRelAssociatesConstraint(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> intent_6, Entry<IfcId> relatingConstraint_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, intent_6, relatingConstraint_7, ComputeContentHash(name_3, description_4, relatedObjects_5, intent_6, relatingConstraint_7))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash and does not register itself. SpawnDeepCopyTo uses it for a
        /// throwaway probe with a null database and for a result that it then registers explicitly.
        /// </summary>
        private IfcRelAssociatesConstraint(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> intent_6, Entry<IfcId> relatingConstraint_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
        {
            Intent = intent_6;
            RelatingConstraint = relatingConstraint_7;
        }

        public static IfcRelAssociatesConstraint Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> intent_6, Entry<IfcId> relatingConstraint_7)
        {
            // Global ids must be unique within a database, so a reused guid aborts creation with
            // an exception before any id is allocated.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception($"{nameof(IfcRelAssociatesConstraint)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
            // The new id is one past the current maximum, for example 42 when the largest id is
            // 41; the public constructor then registers it.
            return new IfcRelAssociatesConstraint(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, intent_6, relatingConstraint_7);
        }

        /// <summary>
        /// Index 0 of data is skipped because the global id arrives already parsed as globalId_1.
        /// Each later attribute that fails to parse is logged as an error, replaced by a null
        /// entry, and clears success. Parsing still continues, so an object is always built and
        /// registered. For example, with only five strings in data, indices 5 and 6 default to "$"
        /// and intent and relating constraint parse as nulls.
        /// </summary>
        public static (bool success, IfcBase result) TryRelAssociatesConstraintFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success_1 = true;
            var val_1 = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(val_1, out Entry<IfcId> ownerHistory_2))
            {
                success_1 = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelAssociatesConstraint)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {val_1}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var val_2 = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(val_2, out Entry<IfcId> name_3))
            {
                success_1 = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelAssociatesConstraint)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {val_2}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var val_3 = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(val_3, out Entry<IfcId> description_4))
            {
                success_1 = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelAssociatesConstraint)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {val_3}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var val_4 = data.Count > 4 ? data[4] : "$";
            // Related objects go through the select-aware parser, which needs the database. On
            // failure the fallback keeps an empty collection rather than a null value, so later
            // code reading Value still gets a collection.
            if (!ImportIO.TrySelectFromIfcString(val_4, database, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                success_1 = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelAssociatesConstraint)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {val_4}");
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var val_5 = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(val_5, out Entry<IfcId> intent_6))
            {
                success_1 = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelAssociatesConstraint)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {val_5}");
                intent_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var val_6 = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(val_6, out Entry<IfcId> relatingConstraint_7))
            {
                success_1 = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRelAssociatesConstraint)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {val_6}");
                relatingConstraint_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The object is constructed and added to the database even when success is false;
            // callers must check the flag.
            return (success_1, new IfcRelAssociatesConstraint(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, intent_6, relatingConstraint_7));
        }

        public override string ToString()
        {
            // The attribute order matches the indices read by the parser. Name, Description,
            // RelatedObjects and Intent are written in select form with the database; OwnerHistory
            // and RelatingConstraint are written plainly.
            return ImportIO.ToIfcString(IfcId) + "= IFCRELASSOCIATESCONSTRAINT" + $"({(global::ImportIO.ToIfcString(this.GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(RelatedObjects, Database)},{ImportIO.SelectToIfcString(Intent, Database)},{ImportIO.ToIfcString(RelatingConstraint)});";
        }

        /// <summary>
        /// Returns the stored value without checking whether the entry's Data state is a value.
        /// </summary>
        public override IfcId GetRelatingObjectId() { return RelatingConstraint.Value; }

        /// <summary>
        /// Yields nothing unless the collection is present as a value, and skips null ids inside
        /// it.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
        }

        /// <summary>
        /// Base references come first, then intent and relating constraint when they are set and
        /// non-null. Ids that repeat across attributes are not removed.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (Intent.Data == DataEntry.Value)
            {
                var id = Intent.Value;
                if (!id.IsNull) yield return Intent.Value;
            }
            if (RelatingConstraint.Data == DataEntry.Value)
            {
                var id = RelatingConstraint.Value;
                if (!id.IsNull) yield return RelatingConstraint.Value;
            }
        }

        /// <summary>
        /// Every id, including this object's own, is translated through map. The global id is kept
        /// as it is. The public constructor recomputes the hash from the remapped values and
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var thisIfcIdCopy = this.IfcId.IfcIdCopy(map);
            var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
            var nameCopy = Name.IfcIdCopy(map);
            var descriptionCopy = Description.IfcIdCopy(map);
            var relatedObjectsCopy = RelatedObjects.IfcIdCopy(map);
            var intentCopy = Intent.IfcIdCopy(map);
            var relatingConstraintCopy = RelatingConstraint.IfcIdCopy(map);
            new IfcRelAssociatesConstraint(other, thisIfcIdCopy, this.GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, relatedObjectsCopy, intentCopy, relatingConstraintCopy);
        }

        /// <summary>
        /// Does nothing if this object is already mapped. Referenced objects are spawned first, so
        /// the copies used for hashing and comparison carry target-side ids. The guid is replaced
        /// with a fresh one only if the target already uses it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                var ownerHistoryCopy = OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var nameCopy = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var descriptionCopy = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var relatedObjectsCopy = RelatedObjects.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var intentCopy = Intent.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var relatingConstraintCopy = RelatingConstraint.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var globalId_1Copy = target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;

                var contentHash_2 = ComputeContentHash(nameCopy, descriptionCopy, relatedObjectsCopy, intentCopy, relatingConstraintCopy);
                // The probe has a null database and id and is never registered. It only carries
                // the copied attributes and their hash for the lookup of candidates.
                var existingIfcIds = target.ExistingIfcId(new IfcRelAssociatesConstraint(null, NotIfc.IfcId.Null, globalId_1Copy, ownerHistoryCopy, nameCopy, descriptionCopy, relatedObjectsCopy, intentCopy, relatingConstraintCopy, contentHash_2));
                if (existingIfcIds != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-id deep-equal
                    // match is the one reused. A match is mapped and no new object is created.
                    foreach (var existingId in existingIfcIds.OrderBy(x => x.Id))
                    {
                        var found = (IfcRelAssociatesConstraint)target.GetObject(existingId);
                        if (this.DeepEquals(thisAddOns, found, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingId);
                            return;
                        }
                    }
                }
                var result = new IfcRelAssociatesConstraint(target, new IfcId(target.MaxIfcId() + 1), globalId_1Copy, ownerHistoryCopy, nameCopy, descriptionCopy, relatedObjectsCopy, intentCopy, relatingConstraintCopy, contentHash_2);
                // Needed because the private constructor does not register the object.
                result.AddToDatabase();
                map.Add(this.IfcId, result.IfcId);
                // Add-ons hooked to the source object are copied and attached to the new result.
                // This branch is skipped when an existing object was reused.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    foreach (var addOnItem in addOns.Select(id => this.Database.GetObject(id)).Where(x => x != null))
                        addOnItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                }
            }
        }

        /// <summary>
        /// Unlike a deep copy, the related objects become a one-element collection holding hookId,
        /// and a fresh guid is always drawn. No existing object is reused. The result is recorded
        /// in map and appended to the hook's add-on list in targetAddOns, creating the list when
        /// absent.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                var ownerHistoryCopy = OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var nameCopy = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var descriptionCopy = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var relatedObjectsCopy = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { hookId }));
                var intentCopy = Intent.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var relatingConstraintCopy = RelatingConstraint.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var globalId_1Copy = target.SpawnGuid();
                var result = IfcRelAssociatesConstraint.Spawn(target, globalId_1Copy, ownerHistoryCopy, nameCopy, descriptionCopy, relatedObjectsCopy, intentCopy, relatingConstraintCopy);
                map.Add(this.IfcId, result.IfcId);
                if (targetAddOns.TryGetValue(hookId, out var objAddOns))
                    objAddOns.Add(result.IfcId);
                else
                    targetAddOns.Add(hookId, new List<IfcId>() { result.IfcId });
            }
        }

        /// <summary>
        /// Returns null when nothing changed, IfcId.Null when the object was removed, or the id of
        /// a rebuilt replacement. Example: related {#5, #7}, deprecations {#7}, relating constraint
        /// #9 not deprecated. The old object is removed and a new one is created with related {#5}
        /// under id max+1, reusing the same GlobalId.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var deprWasUsed = false;
            // If related objects are missing, empty or all deprecated, nothing would remain to
            // relate, so the object is removed outright.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }
            var relatedObjectsCopy = this.RelatedObjects;
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjectsCopy = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                deprWasUsed = true;
            }
            var intentCopy = this.Intent;
            if (Intent.Data == DataEntry.Value && deprecations.Contains(Intent.Value))
            {
                deprWasUsed = true;
                intentCopy = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // This check runs after deprWasUsed may already be set. A bad relating constraint
            // still wins and removes the object.
            if (RelatingConstraint.Data != DataEntry.Value || RelatingConstraint.Value.IsNull || deprecations.Contains(RelatingConstraint.Value))
            {
                Database.RemoveObject(IfcId);
                return NotIfc.IfcId.Null;
            }
            if (!deprWasUsed)
                return null;
            // The old object is removed before the replacement is constructed, so the replacement
            // can carry the same GlobalId.
            Database.RemoveObject(IfcId);
            var result = new IfcRelAssociatesConstraint(this.Database, new IfcId(this.Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjectsCopy, intentCopy, RelatingConstraint);
            return result.IfcId;
        }

        /// <summary>
        /// SameData adds the global id and owner history on top of SameContent. SameContent
        /// compares the same fields that feed the content hash, with related objects compared
        /// through ContentEqualsExpressSet rather than ==.
        /// </summary>
        public override bool SameData(IIfcBase item) { return item is IfcRelAssociatesConstraint p && GlobalId == p.GlobalId && OwnerHistory == p.OwnerHistory && SameContent(p); }

        public override bool SameContent(IIfcBase item) { return item is IfcRelAssociatesConstraint p && Name == p.Name && Description == p.Description && RelatedObjects.ContentEqualsExpressSet(p.RelatedObjects) && Intent == p.Intent && RelatingConstraint == p.RelatingConstraint; }

        /// <summary>
        /// Fields are fed to the hash in attribute order, and related objects go through the
        /// set-specific adder.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> intent_6, Entry<IfcId> relatingConstraint_7)
        {
            var hasher_1 = new Crc32();
            ImportIO.Add(hasher_1, name_3);
            ImportIO.Add(hasher_1, description_4);
            ImportExtensions.AddExpressSet(hasher_1, relatedObjects_5);
            ImportIO.Add(hasher_1, intent_6);
            ImportIO.Add(hasher_1, relatingConstraint_7);
            return hasher_1.Inverse;
        }

        /// <summary>
        /// Uses the same filter as GetRelatedObjectIds: absent collections give an empty sequence,
        /// and null ids are skipped.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                return RelatedObjects.Value.Where(id => !id.IsNull);
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes referenced objects by their deep content through the add-on map, not by raw id.
        /// When called as an add-on, related objects are left out, as DeepEquals also does, since
        /// an add-on copy's related objects are replaced by its hook. The hash of this object's own
        /// add-ons is mixed in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher_1 = new Crc32();
            ImportDeepComparison.AddDeepHash(hasher_1, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hasher_1, (IfcDataStorage)Database, Description, addOns);
            if (!callAsAddOn) ImportDeepComparison.AddDeepHashExpressSet(hasher_1, Database, RelatedObjects, addOns);
            ImportDeepComparison.AddDeepHash(hasher_1, (IfcDataStorage)Database, Intent, addOns);
            ImportDeepComparison.AddDeepHash(hasher_1, (IfcDataStorage)Database, RelatingConstraint, addOns);
            List<IfcId> addOns_2 = null;
            if (addOns != null) addOns.TryGetValue(this.IfcId, out addOns_2);
            hasher_1.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_2, addOns, true));
            return hasher_1.Inverse;
        }

        /// <summary>
        /// Checks attributes in the same order as DeepHash and returns false at the first mismatch.
        /// It then compares the add-on lists attached to each side, looking each up by its own
        /// object's id in its own map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcRelAssociatesConstraint obj)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)obj.Database, obj.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)obj.Database, obj.Description, itemAddOns)) return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, obj.Database, obj.RelatedObjects, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Intent, thisAddOns, (IfcDataStorage)obj.Database, obj.Intent, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RelatingConstraint, thisAddOns, (IfcDataStorage)obj.Database, obj.RelatingConstraint, itemAddOns)) return false;
            List<IfcId> addOns_1 = null;
            if (thisAddOns != null) thisAddOns.TryGetValue(this.IfcId, out addOns_1);
            List<IfcId> addOns_2 = null;
            if (itemAddOns != null) itemAddOns.TryGetValue(obj.IfcId, out addOns_2);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns_1, thisAddOns, obj.Database, addOns_2, itemAddOns, true);
        }
    }
}

#pragma warning restore CS0108, CS1591, CS1573
