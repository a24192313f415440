/*
 * Represents a relationship, held in an IfcDatabase, that links a set of related object ids to one
 * relating type id. Instances come from the public constructor, from Spawn with a fresh id, from
 * parsing positional attribute strings, or from copying into another database. The content hash
 * covers Name, Description, RelatedObjects (as a set) and RelatingType, and it leaves out GlobalId
 * and OwnerHistory. Deep copying shares a source-to-target id map across calls: referenced entries
 * are spawned first, an equal object already in the target is reused when found, and add-ons
 * hooked to the source follow the copy. RespawnRelationship prunes deprecated ids and either
 * removes, replaces or keeps the relationship.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
    public sealed class IfcRelDefinesByType : IfcRelDefines
    {
        /// <inheritdoc cref="IfcBase.ClassId" />
        public override IfcClassId ClassId() { return IfcClassId.IfcRelDefinesByType; }

        // Attributes
        public readonly NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> RelatedObjects;
        /// <summary>
        /// RelatedObjects may be non-Value, may hold a null collection or may contain Null ids, so
        /// every reader below checks Data, null and IsNull before using its ids.
        /// </summary>
        public readonly NotIfc.Entry<NotIfc.IfcId> RelatingType;

        /// <summary>
        /// Constructor method.
        /// </summary>
        public IfcRelDefinesByType(NotIfc.Ifc4.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> relatedObjects_5, NotIfc.Entry<NotIfc.IfcId> relatingType_6)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingType_6, IfcRelDefinesByType.ComputeContentHash(name_3, description_4, relatedObjects_5, relatingType_6))
        {
            // Runs after the private constructor has set both fields and the content hash, so the
            // object is registered with its full state; the private constructor alone never
            // registers, which the probe and copy paths below rely on.
            AddToDatabase();
        }

        /// <summary>
        /// Constructor method with content hash specified (internal when associated with a database).
        /// <para>The content hash can be queried with the method <see cref="IfcBase.ContentHash" /></para>
        /// </summary>
        private IfcRelDefinesByType(NotIfc.Ifc4.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> relatedObjects_5, NotIfc.Entry<NotIfc.IfcId> relatingType_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            this.RelatedObjects = relatedObjects_5;
            this.RelatingType = relatingType_6;
        }

        /// <summary>
        /// Instantiate an object of this class in a database provided that the database
        /// as not yet an object with the same GlobalId. Entity attribute values as provided.
        /// </summary>
        public static IfcRelDefinesByType Spawn(NotIfc.Ifc4.IfcDatabase db, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> relatedObjects_5, NotIfc.Entry<NotIfc.IfcId> relatingType_6)
        {
            // GlobalId must be unique in the database, so a GUID that already maps to an id makes
            // Spawn throw instead of adding a duplicate.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcRelDefinesByType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            else
            {
                // The new id is one past the current maximum; for example, a database whose
                // highest id is 41 gives the new relation id 42, and the public constructor then
                // registers it.
                return new IfcRelDefinesByType(
                    db, new IfcId(db.MaxIfcId() + 1),
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    relatedObjects_5,
                    relatingType_6
                    );
            }
        }

        /// <summary>
        /// data holds the attribute strings by position, and this method reads positions 1 to 5,
        /// with GlobalId already passed in separately. A field that fails to parse is logged,
        /// replaced by a Null entry, and parsing goes on, so an object is still built and the
        /// failure is reported only through the returned flag.
        /// </summary>
        public static (bool, NotIfc.Ifc4.IfcBase) TryRelDefinesByTypeFromIfcString(NotIfc.Ifc4.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string secondPossibleParseCandidate;
            bool parseSucceeded;
            parseSucceeded = true;
            // A missing position is read as "$"; for example, with data.Count of 3, positions 3 to
            // 5 all fall back to "$" and are parsed from that.
            secondPossibleParseCandidate = (1 < data.Count) ? data[1] : "$";
            NotIfc.Entry<NotIfc.IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(secondPossibleParseCandidate, out ownerHistory_2))
            {
                parseSucceeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + secondPossibleParseCandidate);
                ownerHistory_2 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
            }
            secondPossibleParseCandidate = (2 < data.Count) ? data[2] : "$";
            NotIfc.Entry<NotIfc.IfcId> name_3;
            if (!ImportIO.TryFromIfcString(secondPossibleParseCandidate, out name_3))
            {
                parseSucceeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + secondPossibleParseCandidate);
                name_3 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
            }
            secondPossibleParseCandidate = (3 < data.Count) ? data[3] : "$";
            NotIfc.Entry<NotIfc.IfcId> description_4;
            if (!ImportIO.TryFromIfcString(secondPossibleParseCandidate, out description_4))
            {
                parseSucceeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + secondPossibleParseCandidate);
                description_4 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
            }
            secondPossibleParseCandidate = (4 < data.Count) ? data[4] : "$";
            NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> relatedObjects_5;
            if (!ImportIO.TryFromIfcString(secondPossibleParseCandidate, out relatedObjects_5))
            {
                parseSucceeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + secondPossibleParseCandidate);
                // A failed list parse gets an empty id collection rather than null, so later
                // readers see zero related objects.
                relatedObjects_5 = new NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            secondPossibleParseCandidate = (5 < data.Count) ? data[5] : "$";
            NotIfc.Entry<NotIfc.IfcId> relatingType_6;
            if (!ImportIO.TryFromIfcString(secondPossibleParseCandidate, out relatingType_6))
            {
                parseSucceeded = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelDefinesByType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + secondPossibleParseCandidate);
                relatingType_6 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The public constructor is used here, so the parsed object is added to the database
            // even when parseSucceeded is false.
            return (parseSucceeded, new IfcRelDefinesByType(
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                relatedObjects_5,
                relatingType_6)
            );
        }

        /// <inheritdoc cref="IfcBase.ToString" />
        public override string ToString()
        {
            // Writes attributes in the same order the parser reads them. Name and Description go
            // through SelectToIfcString with the database, unlike the other id entries.
            return ImportIO.ToIfcString(IfcId) + "= IFCRELDEFINESBYTYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.ToIfcString(RelatedObjects) + "," +
                ImportIO.ToIfcString(RelatingType) + ");";
        }

        /// <inheritdoc cref="IfcRelDefines.GetRelatingObjectId" />
        public override NotIfc.IfcId GetRelatingObjectId()
        {
            // Returns RelatingType.Value without checking Data, so callers get whatever id is
            // stored even when the entry is not marked as a value.
            return RelatingType.Value;
        }

        /// <inheritdoc cref="IfcRelDefines.GetRelatedObjectIds" />
        public override IEnumerable<NotIfc.IfcId> GetRelatedObjectIds()
        {
            // Yields nothing when the entry is not a value or its collection is null, and skips
            // Null ids inside it.
            if (this.RelatedObjects.Data == DataEntry.Value && this.RelatedObjects.Value != null)
            {
                foreach(var id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }

        /// <inheritdoc cref="IfcBase.ReferencedIfcIds"/>
        public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
        {
            // Base references come first, then related objects, then the relating type.
            foreach(NotIfc.IfcId id in base.ReferencedIfcIds())
                yield return id;
            if (this.RelatedObjects.Data == DataEntry.Value && this.RelatedObjects.Value != null)
            {
                foreach(var id in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return id;
            }
            // The relating type counts only when it is a value and its id is not Null.
            if (this.RelatingType.Data == DataEntry.Value)
            {
                NotIfc.IfcId refId = RelatingType.Value;
                if (!refId.IsNull) yield return RelatingType.Value;
            }
        }

        /// <inheritdoc cref="IfcBase.AddCopyTo" />
        public override void AddCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, NotIfc.Ifc4.IfcDatabase other)
        {
            // Every id, including this object's own, is translated through map, so map must
            // already hold entries for all of them; the GlobalId is carried over unchanged.
            NotIfc.IfcId IfcId = this.IfcId.IfcIdCopy(map);
            Obtevia.QGuid GlobalId = this.GlobalId;
            NotIfc.Entry<NotIfc.IfcId> OwnerHistory = this.OwnerHistory.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> Name = this.Name.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> Description = this.Description.IfcIdCopy(map);
            NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> RelatedObjects = this.RelatedObjects.IfcIdCopy(map);
            NotIfc.Entry<NotIfc.IfcId> RelatingType = this.RelatingType.IfcIdCopy(map);
            // The public constructor recomputes the hash and registers the copy in other.
            new IfcRelDefinesByType(
                other,
                IfcId,
                GlobalId,
                OwnerHistory,
                Name,
                Description,
                RelatedObjects,
                RelatingType);
        }

        /// <inheritdoc cref="IfcBase.SpawnDeepCopyTo" />
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.Ifc4.IfcDatabase target, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> targetAddOns)
        {
            // Once this source id is in map it has already been copied or matched, so repeated
            // calls do nothing.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced entries are spawned into the target first, so the copied attributes
                // hold target ids before the hash is computed from them.
                NotIfc.Entry<NotIfc.IfcId> OwnerHistory = ImportExtensions.IfcIdSpawn(this.OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                NotIfc.Entry<NotIfc.IfcId> Name = ImportExtensions.IfcIdSpawn(this.Name, Database, thisAddOns, target, targetAddOns, map);
                NotIfc.Entry<NotIfc.IfcId> Description = ImportExtensions.IfcIdSpawn(this.Description, Database, thisAddOns, target, targetAddOns, map);
                NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> RelatedObjects = ImportExtensions.IfcIdSpawn(this.RelatedObjects, Database, thisAddOns, target, targetAddOns, map);
                NotIfc.Entry<NotIfc.IfcId> RelatingType = ImportExtensions.IfcIdSpawn(this.RelatingType, Database, thisAddOns, target, targetAddOns, map);
                // If the target already uses this GUID, a fresh one is generated so the copy does
                // not collide.
                Obtevia.QGuid GlobalId = target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;
                // The hash is computed once and used both for the probe and for the copy.
                var relHash = IfcRelDefinesByType.ComputeContentHash(Name, Description, RelatedObjects, RelatingType);

                // The probe has a null database and a Null id and is built with the private
                // constructor, so it is never registered; it only carries the hash and attributes
                // for the lookup, which may return null.
                var probes = target.ExistingIfcId(new IfcRelDefinesByType(
                    null,
                    NotIfc.IfcId.Null,
                    GlobalId,
                    OwnerHistory,
                    Name,
                    Description,
                    RelatedObjects,
                    RelatingType,
                    relHash)
                );
                if (probes != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-numbered
                    // deep-equal match is chosen and repeated runs choose the same one.
                    foreach(NotIfc.IfcId probeId in probes.OrderBy(x => x.Id))
                    {
                        var probe = (IfcRelDefinesByType)target.GetObject(probeId);
                        // callAsAddOn is false, so RelatedObjects is part of the comparison and a
                        // match must relate the same objects.
                        if (this.DeepEquals(thisAddOns, probe, targetAddOns, false))
                        {
                            // A match is reused rather than copied, and the early return also
                            // skips copying this object's add-ons.
                            map.Add(this.IfcId, probeId);
                            return;
                        }
                    }
                }

                // Built with the private constructor and the precomputed hash, so it is registered
                // only by the explicit AddToDatabase call below.
                var copy = new IfcRelDefinesByType(
                    target,
                    new IfcId(target.MaxIfcId() + 1),
                    GlobalId,
                    OwnerHistory,
                    Name,
                    Description,
                    RelatedObjects,
                    RelatingType,
                    relHash);

                copy.AddToDatabase();

                // The mapping is recorded only after the referenced entries were spawned above.
                map.Add(this.IfcId, copy.IfcId);

                // Add-ons hooked to this source object are spawned onto the new copy, using
                // copy.IfcId as their hook; ids missing from the source database are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out var thisAddons) && thisAddons != null)
                {
                    foreach(var addOn in thisAddons
                        .Select(id => this.Database.GetObject(id))
                        .Where(x => x != null))
                    {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }

        /// <inheritdoc cref="IfcBase.SpawnAddOnTo" />
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.Ifc4.IfcDatabase target, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> targetAddOns, NotIfc.IfcId hookId)
        {
            // Copies this relation as an add-on of hookId: other references are spawned as usual,
            // but RelatedObjects is replaced by the hook alone, so an original relating [#10,#11]
            // and hooked to #57 ends up relating only [#57].
            if (!map.ContainsKey(this.IfcId))
            {
                NotIfc.Entry<NotIfc.IfcId> OwnerHistory = ImportExtensions.IfcIdSpawn(this.OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                NotIfc.Entry<NotIfc.IfcId> Name = ImportExtensions.IfcIdSpawn(this.Name, Database, thisAddOns, target, targetAddOns, map);
                NotIfc.Entry<NotIfc.IfcId> Description = ImportExtensions.IfcIdSpawn(this.Description, Database, thisAddOns, target, targetAddOns, map);
                NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> RelatedObjects = new NotIfc.Entry<ReadOnlyCollection<IfcId>>(NotIfc.DataEntry.Value, new ReadOnlyCollection<IfcId>(new [] { hookId }));
                NotIfc.Entry<NotIfc.IfcId> RelatingType = ImportExtensions.IfcIdSpawn(this.RelatingType, Database, thisAddOns, target, targetAddOns, map);
                // A fresh GUID is always used; Spawn throws if the GUID is already present.
                Obtevia.QGuid GlobalId = target.SpawnGuid();

                var add = IfcRelDefinesByType.Spawn(
                    target,
                    GlobalId,
                    OwnerHistory,
                    Name,
                    Description,
                    RelatedObjects,
                    RelatingType);
                // The map entry is written after Spawn has registered the object, so it points to
                // an id that exists in target.
                map.Add(this.IfcId, add.IfcId);

                // The new relation is recorded under hookId in targetAddOns, extending the
                // existing list or starting a new one.
                if (targetAddOns.TryGetValue(hookId, out var hookAddOns))
                    hookAddOns.Add(add.IfcId);
                else targetAddOns.Add(hookId, new List<IfcId>() { add.IfcId });
            }
        }

        /// <inheritdoc cref="IfcObjectDefinition.RespawnRelationship" />
        public override IfcId? RespawnRelationship(System.Collections.Generic.HashSet<NotIfc.IfcId> deprecations)
        {
            // Returns IfcId.Null when the relation is removed, the new id when it is replaced, and
            // null when it is left unchanged.
            bool needsReplacement = false;

            // With no usable related ids left the relation is removed; for example, related
            // [#5,#6] with deprecations {#5,#6} matches All and is removed.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 ||
                RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            Entry<ReadOnlyCollection<IfcId>> RelatedObjects_ = RelatedObjects;
            // Only surviving ids are kept; for example, [#5,#6,#7] with {#6} becomes [#5,#7].
            // Nothing is written to the database yet.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                RelatedObjects_ = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value,
                    new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                needsReplacement = true;
            }

            // A missing, Null or deprecated relating type also removes the relation, even when
            // some related ids survived the filter above.
            if (this.RelatingType.Data != DataEntry.Value || this.RelatingType.Value.IsNull ||
                deprecations.Contains(this.RelatingType.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            if (needsReplacement)
            {
                // The old object is removed before the replacement is created, so the replacement
                // can reuse the same GlobalId. It takes the next free id, and the public
                // constructor computes a new hash and registers it.
                Database.RemoveObject(IfcId);
                var newId = new IfcId(Database.MaxIfcId() + 1);
                var replacement = new IfcRelDefinesByType(
                    Database,
                    newId,
                    GlobalId,
                    OwnerHistory,
                    Name,
                    Description,
                    RelatedObjects_,
                    RelatingType
                    );
                return replacement.IfcId;
            }

            // Null here means nothing changed and the existing relation stays.
            return null;
        }

        /// <inheritdoc cref="IfcBase.SameData" />
        public override bool SameData(NotIfc.IIfcBase item)
        {
            // SameData also compares GlobalId and OwnerHistory on top of SameContent, so two
            // objects with the same content can still differ here.
            if (item == null) return false;
            NotIfc.Ifc4.IfcRelDefinesByType iItem = item as NotIfc.Ifc4.IfcRelDefinesByType;
            if (iItem == null) return false;
            return
                this.GlobalId == iItem.GlobalId &&
                this.OwnerHistory == iItem.OwnerHistory && SameContent(iItem);
        }

        /// <inheritdoc cref="IfcBase.SameContent" />
        public override bool SameContent(NotIfc.IIfcBase item)
        {
            if (item == null) return false;
            NotIfc.Ifc4.IfcRelDefinesByType iItem = item as NotIfc.Ifc4.IfcRelDefinesByType;
            if (iItem == null) return false;
            // These are the same fields that feed ComputeContentHash; RelatedObjects is compared
            // with ContentEqualsExpressSet rather than ==.
            return
                this.Name == iItem.Name &&
                this.Description == iItem.Description &&
                this.RelatedObjects.ContentEqualsExpressSet(iItem.RelatedObjects) &&
                this.RelatingType == iItem.RelatingType;
        }

        private static uint ComputeContentHash(NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> relatedObjects_5, NotIfc.Entry<NotIfc.IfcId> relatingType_6)
        {
            // Feeds the hash in a fixed order: Name, Description, RelatedObjects through the set
            // variant AddExpressSet, then RelatingType. GlobalId and OwnerHistory are left out, so
            // objects that differ only in those hash alike.
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportExtensions.AddExpressSet(crc32, relatedObjects_5);
            ImportIO.Add(crc32, relatingType_6);
            return crc32.Inverse;
        }

        /// <inheritdoc cref="IfcBase.AddOnTo" />
        public override IEnumerable<NotIfc.IfcId> AddOnTo()
        {
            // The ids this relation hangs on as an add-on: its non-Null related objects, or none
            // when the entry is not a usable value.
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
            {
                return RelatedObjects.Value.Where(id => !id.IsNull);
            }
            return System.Linq.Enumerable.Empty<NotIfc.IfcId>();
        }

        /// <inheritdoc cref="IfcBase.DeepHash" />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Uses the same field order as DeepEquals. When callAsAddOn is true RelatedObjects is
            // left out, since SpawnAddOnTo rewrites it to the hook, which differs from one
            // database to the next.
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            if (!callAsAddOn)
                ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, RelatedObjects, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, RelatingType, addOns);
            // Add-ons hooked to this object are folded into the hash as a set; a missing addOns
            // map or a missing entry counts as no add-ons.
            List<IfcId> hookedAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, hookedAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <inheritdoc cref="IfcBase.DeepEquals" />
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Null or a different class is never equal. The fields are then checked in the same
            // order DeepHash feeds them, and the first mismatch returns false.
            if (item == null)
                return false;
            IfcRelDefinesByType that = item as IfcRelDefinesByType;
            if (that == null)
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, that.Database, that.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, that.Database, that.Description, itemAddOns))
                return false;
            if (!callAsAddOn)
                if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, that.Database,
                    that.RelatedObjects, itemAddOns))
                    return false;

            if (!ImportDeepComparison.DeepEquals(Database, RelatingType, thisAddOns, that.Database, that.RelatingType, itemAddOns))
                return false;

            // Each side looks up its own hooked add-ons in its own map, and the two lists are then
            // compared as sets across the two databases.
            List<IfcId> thisHookedAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
            List<IfcId> thatHookedAddOns = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out List<IfcId> y) ? y : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisHookedAddOns, thisAddOns, that.Database, thatHookedAddOns, itemAddOns, true);
        }
    }
}
