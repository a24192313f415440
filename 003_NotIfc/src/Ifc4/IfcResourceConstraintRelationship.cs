/*
 * Models a relationship that links one constraint to a set of resource objects, held as an
 * immutable entity in an IfcDatabase. Every instance is built with a CRC-32 content hash over its
 * fields, which lets the database find equal candidates, so Spawn and the deep-copy path map onto
 * an existing entity instead of duplicating it. A parser turns four attribute strings into
 * entries, and ToString emits them in that order. Cross-database copies share an id map; because
 * AddOnTo names the related objects, the entity is carried along as an add-on of those objects.
 */
using Obtevia;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcResourceConstraintRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// The constraint is a single id entry that is written out plainly, while the related
        /// objects further down form a collection handled by the select helpers.
        /// </summary>
        public readonly Entry<IfcId> RelatingConstraint;
        /// <summary>
        /// Its Value is read only when Data is DataEntry.Value, and null ids inside it are filtered
        /// out wherever it is walked.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedResourceObjects;

        public override IfcClassId ClassId() => IfcClassId.IfcResourceConstraintRelationship;

        /// <summary>
        /// Hashes the fields and registers the new object at once; parsing and AddCopyTo come
        /// through here, so neither checks for an existing equal entity.
        /// </summary>
        public IfcResourceConstraintRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4) :
            this(database, id, name_1, description_2, relatingConstraint_3, relatedResourceObjects_4, ComputeContentHash(name_1, description_2, relatingConstraint_3, relatedResourceObjects_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Assigns fields without registering, which is what allows the probe objects below to
        /// carry a null database and IfcId.Null for ExistingIfcId to compare against.
        /// </summary>
        IfcResourceConstraintRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4, uint contentHash) :
            base(database, id, name_1, description_2, contentHash)
        {
            RelatingConstraint = relatingConstraint_3;
            RelatedResourceObjects = relatedResourceObjects_4;
        }

        #region ADD TO DATABASE

        /// <summary>
        /// Finds or makes an entity with this content in db: an equal one already stored is
        /// returned, otherwise a new one is registered under the next id.
        /// </summary>
        public static IfcResourceConstraintRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4)
        {
            uint hash = ComputeContentHash(name_1, description_2, relatingConstraint_3, relatedResourceObjects_4);

            var existing = db.ExistingIfcId(
                new IfcResourceConstraintRelationship(null, IfcId.Null, name_1, description_2, relatingConstraint_3, relatedResourceObjects_4, hash)
                );

            if (existing != null)
            {
                // With matches #30 and #18, the smaller id #18 is returned.
                return (IfcResourceConstraintRelationship)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }

            // The id is MaxIfcId plus one, so a database whose highest id is 57 gives this object
            // #58.
            IfcResourceConstraintRelationship result = new IfcResourceConstraintRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingConstraint_3, relatedResourceObjects_4, hash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads one exchange-file record from its split attribute list. Absent trailing attributes
        /// are treated as "$", the unset marker, so a two-attribute record leaves the constraint
        /// and related objects unset. Each failed field logs an error, falls back to an unset entry
        /// and turns the returned flag false, yet the object is still built and registered under
        /// id.
        /// </summary>
        public static (bool, IfcBase) TryResourceConstraintRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool success_8 = true;
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
            {
                success_8 = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceConstraintRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2))
            {
                success_8 = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceConstraintRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            // The constraint is parsed as a plain id entry without the database.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingConstraint_3))
            {
                success_8 = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceConstraintRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                relatingConstraint_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            // The related objects use the select parser with the database, and on failure they
            // fall back to the shared empty collection rather than null.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4))
            {
                success_8 = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceConstraintRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                relatedResourceObjects_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            return (success_8, new IfcResourceConstraintRelationship(database, id, name_1, description_2, relatingConstraint_3, relatedResourceObjects_4));
        }


        /// <summary>
        /// Attribute order matches the parser: name, description, constraint, related objects.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(this.IfcId)}= IFCRESOURCECONSTRAINTRELATIONSHIP({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(RelatingConstraint)},{ImportIO.SelectToIfcString(RelatedResourceObjects, Database)});";

        /// <summary>
        /// Yields the base references, then the constraint if it is set and not null, then each
        /// non-null related id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId a in base.ReferencedIfcIds())
                yield return a;
            if (RelatingConstraint.Data == DataEntry.Value && !RelatingConstraint.Value.IsNull)
                yield return RelatingConstraint.Value;
            if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null)
                foreach (IfcId a in RelatedResourceObjects.Value.Where(id => !id.IsNull))
                    yield return a;
        }


        #endregion

        #region INTERACT WITH OTHER DATABASE



        /// <summary>
        /// Rebuilds this entity in other with every id, its own included, passed through map, and
        /// registers it without looking for an equal one.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcid_5 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> name_6 = Name.IfcIdCopy(map);
            Entry<IfcId> description_7 = Description.IfcIdCopy(map);
            Entry<IfcId> relatingConstraint_8 = RelatingConstraint.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_9 = RelatedResourceObjects.IfcIdCopy(map);
            new IfcResourceConstraintRelationship(other, ifcid_5, name_6, description_7, relatingConstraint_8, relatedResourceObjects_9);
        }

        /// <summary>
        /// Deep-copies into target by spawning every referenced object first, so the fields can be
        /// expressed in target ids, then mapping onto an equal target entity if one passes
        /// DeepEquals, or creating one. Add-ons hooked on this entity are spawned only for a new
        /// copy and hooked on it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A mapped id has already been handled, so calling this again on the same entity is
            // harmless.
            if (map.ContainsKey(this.IfcId)) return;
            Entry<IfcId> name_6 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_7 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> relatingConstraint_8 = RelatingConstraint.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_9 = RelatedResourceObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // The hash is taken over the translated fields because candidates in target are stored
            // with target-side ids.
            uint hash = ComputeContentHash(name_6, description_7, relatingConstraint_8, relatedResourceObjects_9);
            var existing = target.ExistingIfcId(
                new IfcResourceConstraintRelationship(null, IfcId.Null, name_6, description_7, relatingConstraint_8, relatedResourceObjects_9, hash)
            );

            if (existing != null)
            {
                // Candidates sharing content are checked in ascending id order, and the first one
                // that also matches deeply, including both sides' hooked add-ons, is used.
                foreach (var item in existing.OrderBy(x=>x.Id))
                {

                    var check = (IfcResourceConstraintRelationship)target.GetObject(item);
                    if (DeepEquals(thisAddOns, check, targetAddOns, false))
                    {
                        // A matching target entity already carries equal add-ons, so the method
                        // stops without spawning any.
                        map.Add(this.IfcId, item);
                        return;
                    }
                }
            }

            var newObj = new IfcResourceConstraintRelationship(target, new IfcId(target.MaxIfcId() + 1), name_6, description_7, relatingConstraint_8, relatedResourceObjects_9, hash);
            newObj.AddToDatabase();
            // Recording the mapping before spawning add-ons lets any path that leads back here
            // stop at the map guard.
            map.Add(this.IfcId, newObj.IfcId);
            // Add-on ids that resolve to no object in this database are skipped; each resolved
            // add-on is hooked on the new copy's id.
            if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
                if (addOns != null)
                    foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId);
        }


        /// <summary>
        /// Spawns this entity as an add-on of hookId, which is already a target id.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (map.ContainsKey(this.IfcId)) return;
            Entry<IfcId> name_6 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_7 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> relatingConstraint_8 = RelatingConstraint.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // The original related set is dropped in favour of just the hook, so an entity linking
            // #4 and #9 spawned for hook #150 links only #150 in target.
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { hookId }));
            // Spawn may hand back an existing equal entity instead of a new one, and that result
            // is what gets mapped.
            var newObj = Spawn(target, name_6, description_7, relatingConstraint_8, relatedResourceObjects_9);
            map.Add(this.IfcId, newObj.IfcId);
            // The spawned id is added to the hook's list in targetAddOns, and a list is started if
            // the hook had none.
            if (targetAddOns.TryGetValue(hookId, out var expMap))
                expMap.Add(newObj.IfcId);
            else
                targetAddOns.Add(hookId, new List<IfcId>() { newObj.IfcId });
        }


        #endregion INTERACT WITH OTHER DATABASE

        #region DATABASE

        /// <summary>
        /// Data equality is defined as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Field-by-field check in hash order: three entries compared with ==, and the related
        /// objects with ContentEqualsExpressSet.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcResourceConstraintRelationship tmp)
            {
                if (Name == tmp.Name)
                {
                    if (Description == tmp.Description)
                    {
                        if (RelatingConstraint == tmp.RelatingConstraint)
                        {
                            if (RelatedResourceObjects.ContentEqualsExpressSet(tmp.RelatedResourceObjects))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// CRC-32 over name, description, constraint and related set, in that order; reordering
        /// these calls alters every hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_1);
            crc32.Add(description_2);
            crc32.Add(relatingConstraint_3);
            crc32.AddExpressSet(relatedResourceObjects_4);
            return crc32.Inverse;
        }

        #endregion DATABASE

        #region MetaDATA HELPERS FOR TOPOLOGY MODEL
        /// <summary>
        /// Declares this entity an add-on of every non-null related resource, or of none when the
        /// collection is unset.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null)
                return RelatedResourceObjects.Value.Where(id => !id.IsNull);

            return Enumerable.Empty<IfcId>();
        }
        #endregion

        #region // DEEP COMPARISON FUNCTIONS
        /// <summary>
        /// Hash that follows referenced objects through the database and then folds in the add-ons
        /// hooked on this entity.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, RelatingConstraint, addOns);
            // As an add-on, the related set only names the hook, so it is skipped and otherwise
            // equal add-ons on different hooks hash alike.
            if (!callAsAddOn)
            {
                crc32.AddDeepHashExpressSet(Database, RelatedResourceObjects, addOns);
            }
            // With no add-on map or no entry for this id, a null list goes to DeepHashExpressSet.
            List<IfcId> hookedAddons = null;
            if (addOns != null)
                if (addOns.TryGetValue(this.IfcId, out var list))
                    hookedAddons = list;
            crc32.Add(Database.DeepHashExpressSet(hookedAddons, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Same field order and same add-on rule as DeepHash, and it returns false at the first
        /// field that differs between the two databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            //Check if item is not null and compare type
            if (item == null) return false;
            if (!(item is IfcResourceConstraintRelationship tmp)) return false;

            if (!Database.DeepEquals(Name, thisAddOns, tmp.Database, tmp.Name, itemAddOns)) return false;

            if (!Database.DeepEquals(Description, thisAddOns, tmp.Database, tmp.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(RelatingConstraint, thisAddOns, tmp.Database, tmp.RelatingConstraint, itemAddOns)) return false;

            if (!callAsAddOn)
            {
                if (!Database.DeepEqualsExpressSet(RelatedResourceObjects, thisAddOns, tmp.Database, tmp.RelatedResourceObjects, itemAddOns)) return false;
            }
            // The final step compares the add-on lists hooked on each object, each found by that
            // object's own id in its own map; a side with no entry passes null.
            List<IfcId> hookedAddons1 = null;
            if (thisAddOns != null)
                if (thisAddOns.TryGetValue(this.IfcId, out var list))
                    hookedAddons1 = list;
            List<IfcId> hookedAddons2 = null;
            if (itemAddOns != null)
                if (itemAddOns.TryGetValue(tmp.IfcId, out var list))
                    hookedAddons2 = list;
            return Database.DeepEqualsExpressSet(hookedAddons1, thisAddOns, tmp.Database, hookedAddons2, itemAddOns, true);

        }
        #endregion
    }
}
