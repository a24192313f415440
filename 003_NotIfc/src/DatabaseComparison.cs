/*
 * Compares two IFC databases and changes the original in place so its content matches the novel
 * one, reusing original entities where they match. Compare first matches the IfcObject and
 * IfcContext class ranges through FindChanges, which fills a shared map (novel id to original id)
 * plus remove and add sets. It then deletes unmatched originals, deep-copies unmatched novel
 * entities into the original, and repairs or reports relationships that still point at deleted
 * ids. The matching is repeated for non-add-on relationship classes, without guids, and those
 * matches are merged into the map before their removals and additions are applied. FullPrint
 * recursively logs an entity together with its references and add-ons.
 */
using NotIfc.Ifc4;
using Obtevia;
using static NotIfc.SharedDeepComparison;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc
{
    public static class DatabaseComparison
    {

        /// <summary>
        /// Matches one class bucket between the two databases: matched pairs go into map (novel id
        /// to original id), unmatched original ids into remove and unmatched novel ids into add.
        /// With hasGuid, entities whose guid occurs once on each side are paired first. All other
        /// entities are grouped by a DeepWrap key built without add-ons, and groups with several
        /// entities are split again by an add-on-aware key. map.Add throws on an existing key, so
        /// no novel entity may be matched twice into the same map.
        /// </summary>
        static void FindChanges(ushort classNr, bool hasGuid, IfcDataStorage original, Dictionary<IfcId, List<IfcId>> origAddOns, IfcDataStorage novel, Dictionary<IfcId, List<IfcId>> novelAddOns,
            Dictionary<IfcId, IfcId> map, HashSet<IfcId> remove, HashSet<IfcId> add)
        {
            // Ids already paired by guid, so the deep pass skips them and each entity gets exactly
            // one outcome.
            HashSet<IfcId> oldResolved = new HashSet<IfcId>();
            HashSet<IfcId> newResolved = new HashSet<IfcId>();
            // GetGuid().Value is read without a check, so hasGuid should be true only for classes
            // whose entities all carry a guid.
            if (hasGuid) // we match all those we can because they have unique guids
            {
                // One dictionary serves both sides: Item1 collects original entities and Item2
                // novel entities with that guid.
                Dictionary<QGuid, (List<IIfcBase>, List<IIfcBase>)> oldGuids = new Dictionary<QGuid, (List<IIfcBase>, List<IIfcBase>)>();
                foreach (IIfcBase ch in original.GetSingleBucket(classNr))
                {
                    QGuid guid = ch.GetGuid().Value;
                    if (oldGuids.TryGetValue(guid, out var chg))
                        chg.Item1.Add(ch);
                    else
                        oldGuids.Add(guid, (new List<IIfcBase>() { ch }, new List<IIfcBase>()));
                }

                foreach (IIfcBase db in novel.GetSingleBucket(classNr))
                {
                    QGuid guid = db.GetGuid().Value;
                    if (oldGuids.TryGetValue(guid, out var chg))
                        chg.Item2.Add(db);
                    else
                        oldGuids.Add(guid, (new List<IIfcBase>(), new List<IIfcBase>() { db }));
                }

                // Only guids with exactly one entity on each side are paired. A duplicated guid,
                // or one present on a single side (counts 1 and 0), stays unresolved and falls
                // through to the deep pass.
                foreach ((IIfcBase ch, IIfcBase db) in oldGuids.Where(kvp => kvp.Value.Item1.Count == 1 && kvp.Value.Item2.Count == 1).Select(kvp => (kvp.Value.Item1[0], kvp.Value.Item2[0])))
                {
                    oldResolved.Add(ch.GetIfcId());
                    newResolved.Add(db.GetIfcId());
                    // The same guid with different content, add-ons included, counts as a
                    // replacement: the old entity is removed and the new one added instead of
                    // mapped.
                    if (ch.DeepEquals(origAddOns, db, novelAddOns, false))
                        map.Add(db.GetIfcId(), ch.GetIfcId());
                    else
                    {
                        remove.Add(ch.GetIfcId());
                        add.Add(db.GetIfcId());
                    }
                }
            }

            // now deep equals comparison
            Dictionary<DeepWrap, (List<IIfcBase>, List<IIfcBase>)> deeps = new Dictionary<DeepWrap, (List<IIfcBase>, List<IIfcBase>)>();
            // The key is built with no add-on dictionary, so entities that differ only in their
            // add-ons land in the same group here.
            foreach (IIfcBase ch in original.GetSingleBucket(classNr).Where(x => !oldResolved.Contains(x.GetIfcId())))
            {
                DeepWrap ctx = new DeepWrap(ch, null, false);
                if (deeps.TryGetValue(ctx, out var chg))
                    chg.Item1.Add(ch);
                else
                    deeps.Add(ctx, (new List<IIfcBase>() { ch }, new List<IIfcBase>()));
            }
            foreach (IIfcBase db in novel.GetSingleBucket(classNr).Where(x => !newResolved.Contains(x.GetIfcId())))
            {
                DeepWrap ctx = new DeepWrap(db, null, false);
                if (deeps.TryGetValue(ctx, out var chg))
                    chg.Item2.Add(db);
                else
                    deeps.Add(ctx, (new List<IIfcBase>(), new List<IIfcBase>() { db }));
            }
            foreach ((List<IIfcBase> ch, List<IIfcBase> db)in deeps.Values)
            {
                // A group present on one side only has no counterpart: novel-only entities are
                // added and original-only ones are removed.
                if (ch.Count == 0)
                    add.UnionWith(db.Select(x => x.GetIfcId()));
                else if (db.Count == 0)
                    remove.UnionWith(ch.Select(x => x.GetIfcId()));
                else if (ch.Count == 1 && db.Count == 1)
                {
                    // With one entity per side, the full DeepEquals with add-ons decides between
                    // mapping and remove-plus-add.
                    if (ch[0].DeepEquals(origAddOns, db[0], novelAddOns, false))
                        map.Add(db[0].GetIfcId(), ch[0].GetIfcId());
                    else
                    {
                        remove.Add(ch[0].GetIfcId());
                        add.Add(db[0].GetIfcId());
                    }
                }
                else
                {
                    // Several candidates: regroup them with add-on-aware keys, so that pairs form
                    // only among entities whose add-ons also agree.
                    Dictionary<DeepWrap, (List<IIfcBase>, List<IIfcBase>)> ws = new Dictionary<DeepWrap, (List<IIfcBase>, List<IIfcBase>)>();
                    foreach (IIfcBase ch2 in ch)
                    {
                        DeepWrap ctx = new DeepWrap(ch2, origAddOns, false);
                        if (ws.TryGetValue(ctx, out var chg))
                            chg.Item1.Add(ch2);
                        else
                            ws.Add(ctx, (new List<IIfcBase>() { ch2 }, new List<IIfcBase>()));
                    }
                    foreach (IIfcBase db2 in db)
                    {
                        DeepWrap ctx = new DeepWrap(db2, novelAddOns, false);
                        if (ws.TryGetValue(ctx, out var chg))
                            chg.Item2.Add(db2);
                        else
                            ws.Add(ctx, (new List<IIfcBase>(), new List<IIfcBase>() { db2 }));
                    }
                    foreach ((List<IIfcBase> chs, List<IIfcBase> dbs) in ws.Values)
                    {
                        // Entities in a sub-group are interchangeable, so they are paired by
                        // position. Example: 2 originals and 1 novel give min 1, so novel[0] maps
                        // to original[0] and original[1] is removed. With 1 original and 3 novels,
                        // novel[1] and novel[2] are added.
                        int min = Math.Min(chs.Count, dbs.Count);
                        for (int i = 0; i < min; ++i)
                            map.Add(dbs[i].GetIfcId(), chs[i].GetIfcId());
                        for (int i = min; i < dbs.Count; ++i)
                            add.Add(dbs[i].GetIfcId());
                        for (int i = min; i < chs.Count; ++i)
                            remove.Add(chs[i].GetIfcId());
                    }
                }
            }
        }

        /// <summary>
        /// Logs an entity, then recursively everything it references, then its add-ons, each level
        /// indented further. A missing id is reported. IfcOwnerHistory and inline entities are
        /// skipped together with everything below them.
        /// </summary>
        static void FullPrint(int depth, IfcId ifcId, bool isAddOn, IfcDatabase db, Dictionary<IfcId, List<IfcId>> addOns)
        {
            IfcBase ifcbase = db.GetObject(ifcId);
            // The indent is 4 * (3 + depth) spaces: 12 at depth 0 and 16 at depth 1.
            string indent = new string(Enumerable.Repeat(' ', 4 * (3 + depth)).ToArray());
            if (ifcbase == null)
            {
                Messages.Handle(Messages.Type.Error, indent + (isAddOn ? "ADD-ON : " : "") + ImportIO.ToIfcString(ifcId) + " does not exist.");
                return;
            }
            if (ifcbase.ClassId() == IfcClassId.IfcOwnerHistory)
                return;
            if (ifcbase is IIfcInline)
                return;
            Messages.Handle(Messages.Type.Error, indent + (isAddOn ? "ADD-ON : " : "") + ifcbase.ToString());
            List<IfcId> ids;
            // An add-on is printed beneath the entity it extends. The ids it is an add-on to are
            // therefore left out, so that entity is not printed again under itself.
            if (isAddOn)
            {
                HashSet<IfcId> toSkip = new HashSet<IfcId>(ifcbase.AddOnTo());
                ids = ifcbase.ReferencedIfcIds().Where(x => !toSkip.Contains(x)).ToList();
            }
            else
                ids = ifcbase.ReferencedIfcIds().ToList();
            foreach (IfcId refId in ids)
                FullPrint(depth + 1, refId, false, db, addOns);
            // The entity's own add-ons are printed as children and flagged, so their
            // back-references are skipped.
            if (addOns.TryGetValue(ifcId, out List<IfcId> addons) && addons != null)
                foreach (IfcId addOnId in addons)
                    FullPrint(depth + 1, addOnId, true, db, addOns);
        }

        /// <summary>
        /// Changes original in place and logs every step. novel is only read; its add-on dictionary
        /// is used for copying. debugCheck adds two diagnostic passes that log results but modify
        /// neither database.
        /// </summary>
        public static void Compare(IfcDatabase original, IfcDatabase novel, bool debugCheck)
        {
            // we'll do two rounds:
            // 1) first do the objects and contexts to build the lookup map of new ifcId to original ifcId (used for relationships)
            // 2) then process all non-special relationships
            Dictionary<IfcId, List<IfcId>> origAddOns = original.GetAddOns();
            Dictionary<IfcId, List<IfcId>> novelAddOns = novel.GetAddOns();
            // Shared by every pass: it is filled by object and context matching, passed to
            // SpawnDeepCopyTo, and later extended with relationship matches.
            Dictionary<IfcId, IfcId> map = new Dictionary<IfcId, IfcId>(); // map new ifcId to existing ifcId
            HashSet<IfcId> add = new HashSet<IfcId>();
            HashSet<IfcId> remove = new HashSet<IfcId>();

            (ushort minRange, ushort maxRange) = ClassIdBounds.GetRange(IfcClassId.IfcObject);

            // The bounds from GetRange are used as a half-open interval, so maxRange itself is not
            // processed.
            for (ushort i = minRange; i < maxRange; ++i)
                FindChanges(i, true, original, origAddOns, novel, novelAddOns, map, remove, add);

            (minRange, maxRange) = ClassIdBounds.GetRange(IfcClassId.IfcContext);

            for (ushort i = minRange; i < maxRange; ++i)
                FindChanges(i, true, original, origAddOns, novel, novelAddOns, map, remove, add);

            // now we have changes for all objects and contexts (all things with guids)

            // REMOVE objects no longer occurring
            Messages.Handle(Messages.Type.Error, "======== 1: remove IfcObject and IfcContext which no longer occur ========");
            // Removal runs before addition. Each removed entity's add-on entry is dropped too,
            // keeping origAddOns in step with original for the copies made next.
            foreach (IfcId ifcId in remove)
            {
                IfcBase ifcbase = original.GetObject(ifcId);
                Messages.Handle(Messages.Type.Error, "REM : " + ifcbase.ToString());
                original.RemoveObject(ifcId);
                if (origAddOns.ContainsKey(ifcId))
                    origAddOns.Remove(ifcId);
            }

            // ADD objects that are new
            Messages.Handle(Messages.Type.Error, "======== 2: add IfcObject and IfcContext which are new ========");
            foreach (IfcId ifcId in add)
            {
                IfcBase ifcbase = novel.GetObject(ifcId);
                Messages.Handle(Messages.Type.Error, "ADD : " + ifcbase.ToString());
                // Ids created by the copy are found by comparing the original's id bounds before
                // and after it. Ids below the old minimum or above the old maximum were spawned by
                // this call.
                int origMaxIfcIdInt = original.MaxIfcId();                
                int origMinIfcIdInt = original.MinIfcId();                
                ifcbase.SpawnDeepCopyTo(map, novelAddOns, original, origAddOns);
                int newMaxIfcIdInt = original.MaxIfcId();
                int newMinIfcIdInt = original.MinIfcId();
                // Example: a minimum of 1 before and -2 after logs ids 0, -1 and -2. A maximum of
                // 100 before and 103 after logs ids 101, 102 and 103.
                if (newMinIfcIdInt < origMinIfcIdInt)
                    for (int i = origMinIfcIdInt - 1; i >= newMinIfcIdInt; --i)
                    {
                        IIfcBase newIa = original.GetObject(new IfcId(i));
                        Messages.Handle(Messages.Type.Error, "          => Spawn " + newIa.GetIfcId().ToString() + "= " + newIa.ToString());
                    }
                if (origMaxIfcIdInt < newMaxIfcIdInt)
                    for (int i = origMaxIfcIdInt + 1; i <= newMaxIfcIdInt; ++i)
                    {
                        IIfcBase newIa = original.GetObject(new IfcId(i));
                        Messages.Handle(Messages.Type.Error, "          => Spawn " + newIa.ToString());
                    }
            }

            // Remove IfcRelationships with IfcId that no longer occur while writing the replaced IfcId
            Messages.Handle(Messages.Type.Error, "======== 3: remove IfcId of removed objects from IfcRelationship objects ========");
            // All of original is scanned for entities that still reference a removed id. The scan
            // is skipped when nothing was removed.
            if (remove.Count != 0)
                foreach (IfcBase ifcbase in original.GetAllEntities())
                {
                    if (ifcbase.ReferencedIfcIds().Any(refId => remove.Contains(refId))) // stackoverflow.com/questions/5820692
                    {
                        // this entity contains a referenced IfcId for which we removed the base
                        if (ifcbase is IfcRelationship rel)
                        {
                            // A null result is only logged as a warning. Otherwise the old
                            // relationship is logged as removed, and a non-null id names the
                            // replacement, which is logged as added.
                            IfcId? newId = rel.RespawnRelationship(remove);
                            if (newId == null)
                                Messages.Handle(Messages.Type.Warning, "Contains removed IfcId (relationship) : " + ifcbase.ToString());
                            else
                            {
                                Messages.Handle(Messages.Type.Error, "REM : " + ifcbase.ToString());
                                if (!newId.Value.IsNull)
                                    Messages.Handle(Messages.Type.Error, "ADD : " + original.GetObject(newId.Value).ToString());
                            }
                        }
                        else
                            Messages.Handle(Messages.Type.Warning, "Contains removed IfcId (not a relationship) : " + ifcbase.ToString());
                    }
                }

            // Steps 1 to 3 changed original, so its add-on dictionary is rebuilt for the checks
            // and the relationship pass.
            origAddOns = original.GetAddOns(); // recompute using updated data

            if (debugCheck)
            {
                // sanity check (should by construction not add or remove)
                Messages.Handle(Messages.Type.Error, "======== Sanity check deep equality (with add-ons) of IfcContext and IfcObject objects ========");
                // These are separate collections, so the check leaves map untouched. After steps 1
                // to 3 every object and context is expected to match, so each entry in add2 or
                // remove2 is listed.
                Dictionary<IfcId, IfcId> map2 = new Dictionary<IfcId, IfcId>(); // map new ifcId to existing ifcId
                HashSet<IfcId> add2 = new HashSet<IfcId>();
                HashSet<IfcId> remove2 = new HashSet<IfcId>();
                (minRange, maxRange) = ClassIdBounds.GetRange(IfcClassId.IfcObject);

                for (ushort i = minRange; i < maxRange; ++i)
                    FindChanges(i, true, original, origAddOns, novel, novelAddOns, map2, remove2, add2);

                (minRange, maxRange) = ClassIdBounds.GetRange(IfcClassId.IfcContext);

                for (ushort i = minRange; i < maxRange; ++i)
                    FindChanges(i, true, original, origAddOns, novel, novelAddOns, map2, remove2, add2);

                Messages.Handle(Messages.Type.Error, "Sanity check:");
                Messages.Handle(Messages.Type.Error, "    map2.Count = " + map2.Count);
                Messages.Handle(Messages.Type.Error, "    add2.Count = " + add2.Count);
                foreach (IfcId ifcId in add2)
                    Messages.Handle(Messages.Type.Error, "        " + novel.GetObject(ifcId).ToString());
                Messages.Handle(Messages.Type.Error, "    remove2.Count = " + remove2.Count);
                foreach (IfcId ifcId in remove2)
                    Messages.Handle(Messages.Type.Error, "        " + original.GetObject(ifcId).ToString());
            }

            if (debugCheck)
            {
                Messages.Handle(Messages.Type.Error, "======== Sanity check map ========");
                // Counts IfcObject and IfcContext entities on each side, then warns for each novel
                // one with no key in map.
                int numNovel = novel.GetAllEntitiesOfType(IfcClassId.IfcObject).Union(novel.GetAllEntitiesOfType(IfcClassId.IfcContext)).Count();
                int numOrig = original.GetAllEntitiesOfType(IfcClassId.IfcObject).Union(original.GetAllEntitiesOfType(IfcClassId.IfcContext)).Count();
                Messages.Handle(Messages.Type.Error, "numNovel = " + numNovel);
                Messages.Handle(Messages.Type.Error, "numOrig = " + numOrig);

                foreach (IfcBase ifcBase in novel.GetAllEntitiesOfType(IfcClassId.IfcObject).Union(novel.GetAllEntitiesOfType(IfcClassId.IfcContext)))
                {
                    if (!map.ContainsKey(ifcBase.IfcId))
                        Messages.Handle(Messages.Type.Warning, "map doesn't contain key for " + ifcBase.ToString());
                }
            }

            // now we repeat the whole thing for the relationships (no guid matching, only deep comparison)

            add.Clear();
            remove.Clear();
            // Kept apart from map so that each relationship match can be compared with an existing
            // map entry before merging.
            Dictionary<IfcId, IfcId> relMap = new Dictionary<IfcId, IfcId>();
            (minRange, maxRange) = ClassIdBounds.GetRange(IfcClassId.IfcRelationship);
            // Relationships are matched without guids, by deep comparison only. Add-on
            // relationship classes are left out of this pass.
            foreach (IfcClassId i in Enumerable.Range(minRange, maxRange - minRange).Select(x => (IfcClassId)x).Where(x => !AddOnInfo.IsAddOn.Contains(x)))
                FindChanges((ushort)i, false, original, origAddOns, novel, novelAddOns, relMap, remove, add);

            foreach (KeyValuePair<IfcId, IfcId> varPoint in relMap)
            {
                // On a conflict a warning is logged, but the relationship match still overwrites
                // the entry through the indexer.
                if (map.TryGetValue(varPoint.Key, out IfcId understand) && understand != varPoint.Value)
                    Messages.Handle(Messages.Type.Warning, "relMap [" + varPoint.Key + "," + varPoint.Value + "] doesn't match map [" + varPoint.Key + "," + understand + "]");
                map[varPoint.Key] = varPoint.Value;
            }

            // REMOVE relationships no longer occurring
            Messages.Handle(Messages.Type.Error, "======== 4: remove IfcRelationship (non-add-on) which no longer occur ========");
            // Same removal as step 1. origAddOns loses the entries of removed relationships.
            foreach (IfcId ifcId in remove)
            {
                IfcBase ifcbase = original.GetObject(ifcId);
                Messages.Handle(Messages.Type.Error, "REM : " + ifcbase.ToString());
                original.RemoveObject(ifcId);
                if (origAddOns.ContainsKey(ifcId))
                    origAddOns.Remove(ifcId);
            }

            // ADD relationships that are new
            Messages.Handle(Messages.Type.Error, "======== 5: add IfcRelationship (non-add-on) which are new ========");
            // Copies use the merged map holding object, context and relationship matches. Spawned
            // ids are logged by the same before-and-after bound comparison as in step 2.
            foreach (IfcId ifcId in add)
            {
                IfcBase ifcbase = novel.GetObject(ifcId);
                Messages.Handle(Messages.Type.Error, "ADD : " + ifcbase.ToString());
                int origMaxIfcIdInt = original.MaxIfcId();
                int origMinIfcIdInt = original.MinIfcId();
                ifcbase.SpawnDeepCopyTo(map, novelAddOns, original, origAddOns);
                int newMaxIfcIdInt = original.MaxIfcId();
                int newMinIfcIdInt = original.MinIfcId();
                if (newMinIfcIdInt < origMinIfcIdInt)
                    for (int i = origMinIfcIdInt - 1; i >= newMinIfcIdInt; --i)
                    {
                        IIfcBase newIa = original.GetObject(new IfcId(i));
                        Messages.Handle(Messages.Type.Error, "          => Spawn " + newIa.GetIfcId().ToString() + "= " + newIa.ToString());
                    }
                if (origMaxIfcIdInt < newMaxIfcIdInt)
                    for (int i = origMaxIfcIdInt + 1; i <= newMaxIfcIdInt; ++i)
                    {
                        IIfcBase newIa = original.GetObject(new IfcId(i));
                        Messages.Handle(Messages.Type.Error, "          => Spawn " + newIa.ToString());
                    }
            }
        }
    }
}
