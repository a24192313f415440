/*
 * Represents one IFC4 nesting relationship: a relating object id and a list of related object ids,
 * held inside an IfcDatabase. Instances come from Spawn, from parsing a STEP attribute list, or
 * from copying into another database, and the public constructor computes a content hash over
 * name, description and both relationship attributes before registering the object. ToString
 * writes the attributes back in the same order the parser reads them. The copy methods share a map
 * from source ids to target ids, so each object is copied once and a deeply equal object already
 * in the target is reused. RespawnRelationship rebuilds or removes the relationship when ids it
 * points to are deprecated, and the shallow (SameData, SameContent) and deep (DeepHash,
 * DeepEquals) comparisons decide equivalence.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Only the two relationship attributes are stored here; guid, owner history, name, description
    /// and the content hash go to the base constructor.
    /// </summary>
    public sealed class IfcRelNests : IfcRelDecomposes
    {
        // Fields
        public readonly Entry<IfcId> RelatingObject; //     IfcObjectDefinition
        /// <summary>
        /// Readers check Data and a null list, and skip null ids inside the list;
        /// RespawnRelationship treats an empty list as grounds for removal.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects; //     IfcObjectDefinition : LIST[1:?] OF      

        // Constructors
        public override IfcClassId ClassId() => IfcClassId.IfcRelNests;


        /// <summary>
        /// The content hash is computed from the arguments before chaining, so the private
        /// constructor receives a finished value. The caller must supply an unused id; Spawn and
        /// the copy paths use MaxIfcId() + 1.
        /// </summary>
        public IfcRelNests(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6, ComputeContentHash(name_3, description_4, relatingObject_5, relatedObjects_6))
        {
            // Registration runs after the private constructor has assigned both fields, so the
            // database sees a complete object.
            AddToDatabase();
        }



        /// <summary>
        /// Does not register the object, so SpawnDeepCopyTo can build an unregistered probe with a
        /// null database, and a copy it registers itself.
        /// </summary>
        private IfcRelNests(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatingObject = relatingObject_5;
            RelatedObjects = relatedObjects_6;
        }

        // Static
        public static IfcRelNests Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
        {
			// A duplicate guid is rejected before any id is taken; otherwise the new object gets
			// the next id, e.g. a current maximum of 41 yields 42.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcRelNests.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
            return new IfcRelNests(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6);
        }

        /// <summary>
        /// data[0] is not read here because the guid arrives already parsed as globalId_1;
        /// positions 1 to 5 map to owner history through related objects. Each failed parse logs a
        /// warning, clears success and substitutes a Null entry, yet the object is still built and
        /// registered, so the caller gets an object even when success is false.
        /// </summary>
        public static (bool success, IfcBase result) TryRelNestsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;
            // A short list reads as unset: with three items, positions 3, 4 and 5 all fall back to
            // "$".
            s = (1 < data.Count) ? data[1] : "$";

            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelNests " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (2 < data.Count) ? data[2] : "$";

            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelNests " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (3 < data.Count) ? data[3] : "$";

            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelNests " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (4 < data.Count) ? data[4] : "$";

            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingObject_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelNests " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                relatingObject_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (5 < data.Count) ? data[5] : "$";

            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRelNests " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // The fallback list is the shared empty collection, not null, with Data set to
                // Null so readers still ignore it.
                relatedObjects_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (success, new IfcRelNests(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6));
        }

        /// <summary>
        /// Name and description go through SelectToIfcString with the database, unlike the other
        /// attributes, which are written directly.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCRELNESTS(" +
                                                         global::ImportIO.ToIfcString(GlobalId) + "," +
                                                         ImportIO.ToIfcString(OwnerHistory) + "," +
                                                         ImportIO.SelectToIfcString(Name, Database) + "," +
                                                         ImportIO.SelectToIfcString(Description, Database) + "," +
                                                         ImportIO.ToIfcString(RelatingObject) + "," +
                                                         ImportIO.ToIfcString(RelatedObjects) + ");";



        /// <summary>
        /// Returns the stored id as it is, without consulting Data.
        /// </summary>
        public override IfcId GetRelatingObjectId() => RelatingObject.Value;

        /// <summary>
        /// Yields lazily; an unset or null list yields nothing, and null ids inside the list are
        /// skipped.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if ((RelatedObjects.Data == DataEntry.Value) &&
                (RelatedObjects.Value != null))
            {
                foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }


        /// <summary>
        /// Yields the base ids first, then the relating id, then the related ids; duplicates are
        /// not removed.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (RelatingObject.Data == DataEntry.Value)
            {
                IfcId id = RelatingObject.Value;
                if (!id.IsNull)
                {
                    yield return RelatingObject.Value;
                }
            }
            if ((RelatedObjects.Data == DataEntry.Value) &&
                (RelatedObjects.Value != null))
            {
                foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }



        /// <summary>
        /// Every id, including this object's own, is translated through the map, while the guid is
        /// kept. The public constructor registers the result in other, so nothing needs returning.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> relatingObject_5 = RelatingObject.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_6 = RelatedObjects.IfcIdCopy(map);

            new IfcRelNests(other, newId, this.GlobalId, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6);
        }

        /// <summary>
        /// The map check makes repeated calls for the same object do nothing. Referenced objects
        /// are spawned first, which fills the map, then the target is searched for an equivalent by
        /// content hash and only if none matches is a new object created.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> relatingObject_5 = RelatingObject.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> relatedObjects_6 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The source guid is kept unless the target already uses it, in which case a fresh
                // guid is drawn.
                QGuid globalId_1 = (target.GetIfcIdForGuid(GlobalId).HasValue) ? target.SpawnGuid() : GlobalId;

                // search for equivalent
                uint contentHash = ComputeContentHash(name_3, description_4, relatingObject_5, relatedObjects_6);
                // The probe uses the private constructor, so it is never registered; it exists
                // only to ask the target for candidates with the same content hash.
                IEnumerable<IfcId> search = target.ExistingIfcId(new IfcRelNests(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6, contentHash));

                if (search != null)
                {
                    // Candidates are tried in ascending id order, so the lowest matching id wins.
                    // DeepEquals runs with callAsAddOn false, so the relating object must match
                    // too.
                    foreach (IfcId existsId in search.OrderBy(x => x.Id))
                    {
                        IfcRelNests exists = (IfcRelNests)target.GetObject(existsId);

                        if (this.DeepEquals(thisAddOns, exists, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existsId);
                            return;
                        }
                    }
                }
                // The copy is created with the precomputed hash and the next free id in the
                // target.
                IfcRelNests copy = new IfcRelNests(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6, contentHash);

                // call AddToDatabase after copy has been constructed completely to
                // avoid inconsistencies
                copy.AddToDatabase();

                // Recorded after registration, so any later lookup through the map finds a
                // registered object.
                map.Add(this.IfcId, copy.IfcId);

                // Add-ons hooked to this object in the source are copied next, each hooked to the
                // new copy's id; ids that resolve to no object are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> adds) && (adds != null))
                {
                    var add = adds.Select<IfcId, IfcBase>(id => Database.GetObject(id)).Where(x => x != null);
                    foreach (var a in add)
                    {
                        a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// The relating object is replaced by hookId instead of being copied, and a new object with
        /// a fresh guid is always created through Spawn, with no search for an equivalent. The copy
        /// is then listed under hookId in targetAddOns, which starts a new list the first time.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> relatingObject_5 = new Entry<IfcId>(DataEntry.Value, hookId);
                Entry<ReadOnlyCollection<IfcId>> relatedObjects_6 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                QGuid globalId_1 = target.SpawnGuid();

                var copy = IfcRelNests.Spawn(target, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6);

                map.Add(this.IfcId, copy.IfcId);

                if (targetAddOns.TryGetValue(hookId, out List<IfcId> adds))
                {
                    adds.Add(copy.IfcId);
                }
                else
                {
                    targetAddOns.Add(hookId, new List<IfcId>() { copy.IfcId });
                }
            }
        }


        /// <summary>
        /// Three outcomes: IfcId.Null when the relationship is removed, null when nothing changes,
        /// and the new id when it is rebuilt. Example: related [5, 6, 7] with deprecations {6}
        /// removes this object and creates a new one with [5, 7].
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool change = false;

            Entry<ReadOnlyCollection<IfcId>> relatedObjects_6;

            // Without a valid, non-deprecated relating object the relationship has no anchor, so
            // it is removed.
            if ((RelatingObject.Data != DataEntry.Value) ||
                (RelatingObject.Value.IsNull || deprecations.Contains(RelatingObject.Value)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            // A missing or empty list, or one whose ids are all deprecated, leaves nothing to
            // nest, so the relationship is removed.
            if ((RelatedObjects.Data != DataEntry.Value) ||
                (RelatedObjects.Value == null) ||
                (RelatedObjects.Value.Count == 0) ||
                RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }


            relatedObjects_6 = RelatedObjects;
            // Only deprecated ids are filtered out; any null ids in the list are kept.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjects_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(
                    RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                change = true;
            }

            if (!change)
            {
                return null;
            }

            // The old object is removed before the replacement, which reuses the same GlobalId and
            // other attributes, is constructed and registered, so the database never holds both.
            Database.RemoveObject(IfcId);

            IfcRelNests result = new IfcRelNests(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingObject, relatedObjects_6);
            return result.IfcId;
        }


        /// <summary>
        /// Requires the same guid and owner history on top of equal content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if ((item != null) &&
                (item is IfcRelNests data) &&
                (GlobalId == data.GlobalId) &&
                (OwnerHistory == data.OwnerHistory))
            {
                return SameContent(data);
            }
            return false;
        }

        /// <summary>
        /// Compares the same four attributes that ComputeContentHash covers, leaving guid and owner
        /// history to SameData.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if ((item != null) &&
                (item is IfcRelNests data) &&
                (Name == data.Name) &&
                (Description == data.Description) &&
                (RelatingObject == data.RelatingObject) &&
                RelatedObjects.ContentEquals(data.RelatedObjects))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Feeds the four attributes into a CRC32 in a fixed order and returns its Inverse; the
        /// order is part of the hash value that SpawnDeepCopyTo compares against.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
        {
            Crc32 crc = new Crc32();

            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, relatingObject_5);
            crc.Add(relatedObjects_6);

            return crc.Inverse;
        }

        /// <summary>
        /// Marks this relationship as an add-on of its relating object; an unset or null relating
        /// id yields an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatingObject.Data == DataEntry.Value)
            {
                IfcId id = RelatingObject.Value;
                if (!id.IsNull)
                {
                    return new[] { RelatingObject.Value };
                }
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// As an add-on the relating object is left out, since SpawnAddOnTo replaces it with the
        /// hook id anyway. The add-on set of this object is hashed last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 result = new Crc32();

            result.AddDeepHash(Database, Name, addOns);
            result.AddDeepHash(Database, Description, addOns);
            if (!callAsAddOn)
            {
                result.AddDeepHash(Database, RelatingObject, addOns);
            }
            result.AddDeepHash(Database, RelatedObjects, addOns);

            // Null when there is no add-on dictionary or no entry for this object.
            List<IfcId> v = (addOns != null) && addOns.TryGetValue(IfcId, out var val) ? val : null;
            result.Add(Database.DeepHashExpressSet(v, addOns, true));

            return result.Inverse;
        }


        /// <summary>
        /// Checks the same attributes, in the same order and with the same callAsAddOn exception as
        /// DeepHash, returning false at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcRelNests data))
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, data.Database, data.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, data.Database, data.Description, itemAddOns))
            {
                return false;
            }
            if (!callAsAddOn)
            {
                if (!Database.DeepEquals(RelatingObject, thisAddOns, data.Database, data.RelatingObject, itemAddOns))
                {
                    return false;
                }
            }
            if (!Database.DeepEquals(RelatedObjects, thisAddOns, data.Database, data.RelatedObjects, itemAddOns))
            {
                return false;
            }

            List<IfcId> v = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var val) ? val : null;
            List<IfcId> vd = (itemAddOns != null) && itemAddOns.TryGetValue(data.IfcId, out var vald) ? vald : null;

            // Add-on lists are compared last, passing true just as DeepHash does for its add-on
            // set.
            return Database.DeepEqualsExpressSet(v, thisAddOns, data.Database, vd, itemAddOns, true);
        }
    }
}
