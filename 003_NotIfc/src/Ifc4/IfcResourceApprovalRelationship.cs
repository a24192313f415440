/*
 * Models a relationship that ties a set of resource objects to one approval, held as an immutable
 * entity inside an IfcDatabase. Each instance carries a content hash built from its four fields.
 * The database uses that hash to find candidates with equal content, so Spawn and the deep-copy
 * path reuse an existing entity instead of adding a duplicate. Parsing turns four attribute
 * strings into entries, and ToString writes them back in the same layout. Copying to another
 * database goes through a shared id map, and because AddOnTo reports the related objects, the
 * entity travels as an add-on hooked onto those objects rather than as an independent node.
 */
using Obtevia;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcResourceApprovalRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// Each field is an Entry whose Data flag tells whether a value is present; the code below
        /// reads Value only after checking that Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedResourceObjects;
        /// <summary>
        /// Single reference to the approval; ToString writes it as a plain id, not through the
        /// select writer used for the other fields.
        /// </summary>
        public readonly Entry<IfcId> RelatingApproval;

        public override IfcClassId ClassId() => IfcClassId.IfcResourceApprovalRelationship;

        /// <summary>
        /// Computes the content hash and registers the object straight away, so every caller of
        /// this constructor (parsing and AddCopyTo) adds to the database with no duplicate check;
        /// Spawn is the path that checks first.
        /// </summary>
        public IfcResourceApprovalRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3, Entry<IfcId> relatingApproval_4) :
            this(database, id, name_1, description_2, relatedResourceObjects_3, relatingApproval_4, ComputeContentHash(name_1, description_2, relatedResourceObjects_3, relatingApproval_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds the object without registering it, which lets Spawn and SpawnDeepCopyTo create
        /// throwaway probes with a null database and IfcId.Null whose only job is to be compared by
        /// ExistingIfcId.
        /// </summary>
        IfcResourceApprovalRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3, Entry<IfcId> relatingApproval_4, uint contentHash) :
            base(database, id, name_1, description_2, contentHash)
        {
            RelatedResourceObjects = relatedResourceObjects_3;
            RelatingApproval = relatingApproval_4;
        }

        #region ADD TO DATABASE

        /// <summary>
        /// Returns an entity with the given content in db, reusing one the database already holds
        /// and otherwise allocating the next id and registering a new object.
        /// </summary>
        public static IfcResourceApprovalRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3, Entry<IfcId> relatingApproval_4)
        {
            uint hash = ComputeContentHash(name_1, description_2, relatedResourceObjects_3, relatingApproval_4);

            var existing = db.ExistingIfcId(
                new IfcResourceApprovalRelationship(null, IfcId.Null, name_1, description_2, relatedResourceObjects_3, relatingApproval_4, hash)
                );

            if (existing != null)
            {
                // Several equal entities may exist; the smallest id wins, so with matches #12 and
                // #7 the result is #7.
                return (IfcResourceApprovalRelationship)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }

            // New ids are one past the current maximum: if MaxIfcId returns 120, the object
            // becomes #121. The hash computed above is reused rather than recomputed.
            IfcResourceApprovalRelationship result = new IfcResourceApprovalRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatedResourceObjects_3, relatingApproval_4, hash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Builds an entity from the already split attribute strings of one exchange-file line.
        /// Missing trailing attributes default to "$", the unset marker, so a line with only two
        /// attributes yields unset related objects and approval. A field that fails to parse is
        /// logged and replaced by an unset entry, and it makes the first tuple item false. The
        /// object is still constructed and, through the public constructor, registered under the
        /// given id.
        /// </summary>
        public static (bool, IfcBase) TryResourceApprovalRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool success_8 = true;
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
            {
                success_8 = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceApprovalRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2))
            {
                success_8 = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceApprovalRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            // The related objects go through the select parser, which also takes the database,
            // unlike the plain id fields; on failure they fall back to the shared empty collection
            // rather than null.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3))
            {
                success_8 = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceApprovalRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                relatedResourceObjects_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingApproval_4))
            {
                success_8 = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceApprovalRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                relatingApproval_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (success_8, new IfcResourceApprovalRelationship(database, id, name_1, description_2, relatedResourceObjects_3, relatingApproval_4));
        }


        /// <summary>
        /// Writes the attributes in the same order the parser reads them: name, description,
        /// related objects, approval.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(this.IfcId)}= IFCRESOURCEAPPROVALRELATIONSHIP({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(RelatedResourceObjects, Database)},{ImportIO.ToIfcString(RelatingApproval)});";

        /// <summary>
        /// Yields the base-class references first, then every non-null related id, then the
        /// approval when it is set; unset entries and null ids contribute nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId a in base.ReferencedIfcIds())
                yield return a;
            if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null)
                foreach (IfcId a in RelatedResourceObjects.Value.Where(id => !id.IsNull))
                    yield return a;
            if (RelatingApproval.Data == DataEntry.Value && !RelatingApproval.Value.IsNull)
                yield return RelatingApproval.Value;
        }


        #endregion

        #region INTERACT WITH OTHER DATABASE



        /// <summary>
        /// Copies this entity into other with every id, its own included, translated through map,
        /// and registers it through the public constructor; unlike Spawn, no equal entity is looked
        /// for here.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcid_5 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> name_6 = Name.IfcIdCopy(map);
            Entry<IfcId> description_7 = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_8 = RelatedResourceObjects.IfcIdCopy(map);
            Entry<IfcId> relatingApproval_9 = RelatingApproval.IfcIdCopy(map);
            new IfcResourceApprovalRelationship(other, ifcid_5, name_6, description_7, relatedResourceObjects_8, relatingApproval_9);
        }

        /// <summary>
        /// Deep-copies into target. Everything this entity references is spawned first, so its
        /// translated ids exist; then the entity either maps to an equal one already in target or
        /// is created anew. Add-ons hooked on this entity in thisAddOns are spawned last and hooked
        /// on the new copy.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entry in map means this entity was already copied or matched, so shared
            // references are handled once.
            if (map.ContainsKey(this.IfcId)) return;
            // The fields are translated to target ids before hashing, because the hash and the
            // candidate lookup must be computed on target-side values.
            Entry<IfcId> name_6 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_7 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_8 = RelatedResourceObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> relatingApproval_9 = RelatingApproval.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            uint hash = ComputeContentHash(name_6, description_7, relatedResourceObjects_8, relatingApproval_9);
            var existing = target.ExistingIfcId(
                new IfcResourceApprovalRelationship(null, IfcId.Null, name_6, description_7, relatedResourceObjects_8, relatingApproval_9, hash)
            );

            if (existing != null)
            {
                // Candidates are tried from the lowest id up, so when several match, the choice is
                // deterministic; DeepEquals is called with callAsAddOn false, so the related set
                // and the add-ons hooked on both sides are compared too.
                foreach (var item in existing.OrderBy(x=>x.Id))
                {

                    var check = (IfcResourceApprovalRelationship)target.GetObject(item);
                    if (DeepEquals(thisAddOns, check, targetAddOns, false))
                    {
                        // Because DeepEquals already compared the hooked add-ons, a match needs no
                        // add-on spawning.
                        map.Add(this.IfcId, item);
                        return;
                    }
                }
            }

            var newObj = new IfcResourceApprovalRelationship(target, new IfcId(target.MaxIfcId() + 1), name_6, description_7, relatedResourceObjects_8, relatingApproval_9, hash);
            newObj.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so anything reaching this entity
            // again through them hits the map guard above instead of copying it twice.
            map.Add(this.IfcId, newObj.IfcId);
            // Each add-on gets the new copy's id as its hook; ids with no object in this database
            // are skipped.
            if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
                if (addOns != null)
                    foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId);
        }


        /// <summary>
        /// Copies this entity as an add-on of hookId, an id already in target. Spawn then reuses an
        /// equal entity if target has one.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (map.ContainsKey(this.IfcId)) return;
            Entry<IfcId> name_6 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_7 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // The related objects are not translated but replaced by a one-element set holding the
            // hook, so an original linking #10 and #11 that is spawned for hook #200 ends up
            // linking only #200.
            Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { hookId }));
            Entry<IfcId> relatingApproval_9 = RelatingApproval.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var newObj = Spawn(target, name_6, description_7, relatedResourceObjects_8, relatingApproval_9);
            map.Add(this.IfcId, newObj.IfcId);
            // The result is appended to the add-on list of hookId in targetAddOns, and that list
            // is created on first use.
            if (targetAddOns.TryGetValue(hookId, out var expMap))
                expMap.Add(newObj.IfcId);
            else
                targetAddOns.Add(hookId, new List<IfcId>() { newObj.IfcId });
        }


        #endregion INTERACT WITH OTHER DATABASE

        #region DATABASE

        /// <summary>
        /// For this entity, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Compares the four fields in hash order; the related objects use ContentEqualsExpressSet,
        /// and the other fields use the Entry == operator.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcResourceApprovalRelationship tmp)
            {
                if (Name == tmp.Name)
                {
                    if (Description == tmp.Description)
                    {
                        if (RelatedResourceObjects.ContentEqualsExpressSet(tmp.RelatedResourceObjects))
                        {
                            if (RelatingApproval == tmp.RelatingApproval)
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
        /// CRC-32 over name, description, related set and approval, in that order, so reordering
        /// these calls changes every hash value.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3, Entry<IfcId> relatingApproval_4)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_1);
            crc32.Add(description_2);
            crc32.AddExpressSet(relatedResourceObjects_3);
            crc32.Add(relatingApproval_4);
            return crc32.Inverse;
        }

        #endregion DATABASE

        #region MetaDATA HELPERS FOR TOPOLOGY MODEL
        /// <summary>
        /// Declares this entity an add-on of each related resource, skipping null ids; with the
        /// collection unset, it hooks onto nothing.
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
        /// Hash that follows references into the database and also covers the add-ons hooked on
        /// this entity.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            // When the entity is hashed as an add-on, the related set only points back at the
            // hook, so it is left out and otherwise equal add-ons on different hooks hash the
            // same.
            if (!callAsAddOn)
            {
                crc32.AddDeepHashExpressSet(Database, RelatedResourceObjects, addOns);
            }
            crc32.AddDeepHash(Database, RelatingApproval, addOns);
            // hookedAddons stays null when there is no map or no entry for this id, and that null
            // is what DeepHashExpressSet receives.
            List<IfcId> hookedAddons = null;
            if (addOns != null)
                if (addOns.TryGetValue(this.IfcId, out var list))
                    hookedAddons = list;
            crc32.Add(Database.DeepHashExpressSet(hookedAddons, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash and returns at the first difference: fields are compared across the two
        /// databases in the same order, the related set only when not called as an add-on, and then
        /// the add-on lists hooked on each side.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            //Check if item is not null and compare type
            if (item == null) return false;
            if (!(item is IfcResourceApprovalRelationship tmp)) return false;

            if (!Database.DeepEquals(Name, thisAddOns, tmp.Database, tmp.Name, itemAddOns)) return false;

            if (!Database.DeepEquals(Description, thisAddOns, tmp.Database, tmp.Description, itemAddOns)) return false;
            if (!callAsAddOn)
            {
                if (!Database.DeepEqualsExpressSet(RelatedResourceObjects, thisAddOns, tmp.Database, tmp.RelatedResourceObjects, itemAddOns)) return false;
            }
            if (!Database.DeepEquals(RelatingApproval, thisAddOns, tmp.Database, tmp.RelatingApproval, itemAddOns)) return false;
            List<IfcId> hookedAddons1 = null;
            if (thisAddOns != null)
                if (thisAddOns.TryGetValue(this.IfcId, out var list))
                    hookedAddons1 = list;
            // Each side's add-ons are looked up by that object's own id in its own map; either
            // list may stay null.
            List<IfcId> hookedAddons2 = null;
            if (itemAddOns != null)
                if (itemAddOns.TryGetValue(tmp.IfcId, out var list))
                    hookedAddons2 = list;
            return Database.DeepEqualsExpressSet(hookedAddons1, thisAddOns, tmp.Database, hookedAddons2, itemAddOns, true);

        }
        #endregion
    }
}
