/*
 * Models a solid made by sweeping a profile along a directrix curve that lies on a reference
 * surface. It adds the directrix, start and end parameters and reference surface to the swept area
 * and position held by the base class. Spawn and SpawnDeepCopyTo deduplicate new entries. They
 * compute a CRC32 content hash, build an unregistered probe instance, and ask the database for
 * matches; they create and register a new entity only when none fits. The parser reads six
 * positional attributes and logs each one that fails. DeepHash and DeepEquals compare entities by
 * following their references, so entities with different ids in different databases can still
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcSurfaceCurveSweptAreaSolid : IfcSweptAreaSolid {

        public readonly Entry<IfcId> Directrix;
        public readonly Entry<double> StartParam;
        public readonly Entry<double> EndParam;
        public readonly Entry<IfcId> ReferenceSurface;
        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceCurveSweptAreaSolid;
        /// <summary>
        /// Registers the new entity in the database as soon as it is built, without checking for
        /// duplicates. The parser and AddCopyTo use it; Spawn is the deduplicating path.
        /// </summary>
        public IfcSurfaceCurveSweptAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<IfcId> referenceSurface_6)
        : this(database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6, ComputeContentHash(sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the entity. This lets callers build probe instances with a null
        /// database and IfcId.Null, and lets Spawn pick an id before adding.
        /// </summary>
        private IfcSurfaceCurveSweptAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<IfcId> referenceSurface_6, uint contentHash)
        : base(database, id, sweptArea_1, position_2, contentHash )
        {
            Directrix = directrix_3;
            StartParam = startParam_4;
            EndParam = endParam_5;
            ReferenceSurface = referenceSurface_6;
        }
        public static IfcSurfaceCurveSweptAreaSolid Spawn(IfcDatabase db, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<IfcId> referenceSurface_6)
        {
            uint contentHash = ComputeContentHash(sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6);

            // The probe carries the same content hash the database uses to narrow its search. It
            // is never added to the database.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcSurfaceCurveSweptAreaSolid(null, IfcId.Null, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6,contentHash));
            if (existing != null)
                return (IfcSurfaceCurveSweptAreaSolid)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));

            // The new id is one past the database's current maximum, so a maximum of 120 gives
            // 121.
            IfcSurfaceCurveSweptAreaSolid item = new IfcSurfaceCurveSweptAreaSolid(db, new IfcId(db.MaxIfcId() + 1), sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6, contentHash);
            item.AddToDatabase();
            return item;
        }
        public static (bool, IfcBase) TrySurfaceCurveSweptAreaSolidFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string str;

            // Missing trailing attributes default to the IFC null token "$". With only four items
            // in data, EndParam and ReferenceSurface are both read from "$".
            str = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> sweptArea_1;
            if (!ImportIO.TryFromIfcString(str,out sweptArea_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceCurveSweptAreaSolid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                // On failure, the attribute becomes a null entry so the entity can still be built.
                // The overall result is already marked unsuccessful.
                sweptArea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> position_2;
            if (!ImportIO.TryFromIfcString(str,out position_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceCurveSweptAreaSolid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> directrix_3;
            if (!ImportIO.TryFromIfcString(str,out directrix_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceCurveSweptAreaSolid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                directrix_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 3 ? data[3] : "$";
            Entry<double> startParam_4;
            if (!ImportIO.TryFromIfcString(str,out startParam_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceCurveSweptAreaSolid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                // Numeric fallbacks pair the Null marker with 0, so the zero is only a placeholder
                // value.
                startParam_4 = new Entry<double>(DataEntry.Null, 0d);
            }

            str = data.Count > 4 ? data[4] : "$";
            Entry<double> endParam_5;
            if (!ImportIO.TryFromIfcString(str,out endParam_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceCurveSweptAreaSolid " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                endParam_5 = new Entry<double>(DataEntry.Null, 0d);
            }

            str = data.Count > 5 ? data[5] : "$";
            Entry<IfcId> referenceSurface_6;
            if (!ImportIO.TryFromIfcString(str,out referenceSurface_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceCurveSweptAreaSolid " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                referenceSurface_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The entity is registered even if some attributes failed to parse. The caller decides
            // what to do from the returned flag.
            IfcBase i = new IfcSurfaceCurveSweptAreaSolid(database, id,sweptArea_1,position_2,directrix_3,startParam_4,endParam_5,referenceSurface_6);
            return (success, i);
        }
        public override string ToString()
        {
            // Writes the attributes in the same positional order the parser reads them, so output
            // can be parsed back.
            return IfcId.ToIfcString() + "= IFCSURFACECURVESWEPTAREASOLID(" + SweptArea.ToIfcString() + "," + Position.ToIfcString() + "," + Directrix.ToIfcString() + "," + StartParam.ToIfcString() + "," + EndParam.ToIfcString() + "," + ReferenceSurface.ToIfcString() + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // References the base class reports come first, followed by the directrix and the
            // reference surface.
            foreach (IfcId i in base.ReferencedIfcIds())
                yield return i;
            // Only entries that hold a value and a non-null id are reported. StartParam and
            // EndParam are numbers, not references.
            if (Directrix.Data == DataEntry.Value && !Directrix.Value.IsNull)
                yield return Directrix.Value;
            if (ReferenceSurface.Data == DataEntry.Value && !ReferenceSurface.Value.IsNull)
                yield return ReferenceSurface.Value;
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this entity's own, is translated through map. The two numeric
            // parameters are copied unchanged.
            IfcId id_ = IfcId.IfcIdCopy(map);
            Entry<IfcId> sweptArea_1 = SweptArea.IfcIdCopy( map );
            Entry<IfcId> position_2 = Position.IfcIdCopy( map );
            Entry<IfcId> directrix_3 = Directrix.IfcIdCopy( map );
            Entry<IfcId> referenceSurface_6 = ReferenceSurface.IfcIdCopy( map );
            // Registers the copy directly in the other database through the public constructor,
            // with no duplicate check.
            new IfcSurfaceCurveSweptAreaSolid(other, id_, sweptArea_1, position_2, directrix_3, StartParam, EndParam, referenceSurface_6);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // If this entity has already been mapped, it is not copied again. Shared or repeated
            // references therefore produce a single target entity.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced entities are copied first. Their target ids must be known before this
                // entity's hash and probe can be built.
                Entry<IfcId> sweptArea_1 = SweptArea.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> position_2 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> directrix_3 = Directrix.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> referenceSurface_6 = ReferenceSurface.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                uint contentHash = ComputeContentHash(sweptArea_1, position_2, directrix_3, StartParam, EndParam, referenceSurface_6);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcSurfaceCurveSweptAreaSolid(null, IfcId.Null, sweptArea_1, position_2, directrix_3, StartParam, EndParam, referenceSurface_6,contentHash));
                if (existing != null)
                {
                    // Candidates are checked in ascending id order, so the lowest matching id
                    // wins, as in Spawn.
                    foreach (IfcId id in existing.OrderBy(x => x.Id))
                    {
                        var item = (IfcSurfaceCurveSweptAreaSolid)target.GetObject(id);

                        // A matching content hash alone can collide. A deep comparison, including
                        // add-ons, confirms the match before the existing entity is reused.
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            map.Add(this.IfcId, id);
                            return;
                        }

                    }
                }

                IfcSurfaceCurveSweptAreaSolid added = new IfcSurfaceCurveSweptAreaSolid(target, new IfcId(target.MaxIfcId() + 1), sweptArea_1, position_2, directrix_3, StartParam, EndParam, referenceSurface_6,contentHash);
                added.AddToDatabase();
                // Recording the mapping before copying add-ons lets the add-ons resolve this
                // entity's target id.
                map.Add(this.IfcId, added.IfcId);

                // Add-ons attached to this entity in the source are copied onto the new target
                // entity. Ids that no longer resolve to an object are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addons) && addons != null)
                {
                    foreach (var childItem in addons.Select( id=> Database.GetObject(id) ).Where(x=>x!=null))
                        childItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, added.IfcId);
                }
            }
        }
        /// <summary>
        /// This type never hooks onto another entity, so there is nothing to copy here.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // no addons
        }
        public override bool SameData(IIfcBase item)
        {
            // Data equality means the same thing as content equality for this type.
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcSurfaceCurveSweptAreaSolid t)
            {
                // Compares entries directly, ids included. Two structurally equal entities that
                // reference different ids are therefore not the same content.
                if (SweptArea != t.SweptArea)
                    return false;
                if (Position != t.Position)
                    return false;
                if (Directrix != t.Directrix)
                    return false;
                if (StartParam != t.StartParam)
                    return false;
                if (EndParam != t.EndParam)
                    return false;
                if (ReferenceSurface != t.ReferenceSurface)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every attribute is hashed in declaration order. Reordering these calls changes the hash
        /// of every entity and breaks lookups against hashes that were already computed.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> directrix_3, Entry<double> startParam_4, Entry<double> endParam_5, Entry<IfcId> referenceSurface_6)
        {
            Crc32 hash = new Crc32();
            hash.Add(sweptArea_1);
            hash.Add(position_2);
            hash.Add(directrix_3);
            hash.Add(startParam_4);
            hash.Add(endParam_5);
            hash.Add(referenceSurface_6);
            // The finished CRC value is read from Inverse.
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, referenced entities are hashed by their own deep hash rather
        /// than by their id. Copies in another database can then hash equally.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 h = new Crc32();
            h.AddDeepHash(Database, SweptArea ,addOns);
            h.AddDeepHash(Database, Position ,addOns);
            h.AddDeepHash(Database, Directrix ,addOns);
            h.Add(StartParam);
            h.Add(EndParam);
            h.AddDeepHash(Database, ReferenceSurface ,addOns);

            // The add-on set is always folded in. When this entity has no add-ons, the hash of a
            // null set is used, so the result stays comparable.
            if (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ids))
                h.Add(Database.DeepHashExpressSet(ids, addOns, true));
            else
                h.Add(Database.DeepHashExpressSet(null, addOns, true));

            return h.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is IfcSurfaceCurveSweptAreaSolid t)
            {
                // Each reference is compared by resolving it in its own database, not by comparing
                // raw ids.
                if (!Database.DeepEquals(SweptArea, thisAddOns, t.Database, t.SweptArea, itemAddOns))
                    return false;
                if (!Database.DeepEquals(Position, thisAddOns, t.Database, t.Position, itemAddOns))
                    return false;
                if (!Database.DeepEquals(Directrix, thisAddOns, t.Database, t.Directrix, itemAddOns))
                    return false;
                if (StartParam != t.StartParam)
                    return false;
                if (EndParam != t.EndParam)
                    return false;
                if (!Database.DeepEquals(ReferenceSurface, thisAddOns, t.Database, t.ReferenceSurface, itemAddOns))
                    return false;

                // An add-on list that is missing on either side is passed as null. A missing list
                // and an existing one are then compared as sets by the database.
                List<IfcId> a = thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> refIds1 ) ? refIds1 : null;
                List<IfcId> b = itemAddOns!=null && itemAddOns.TryGetValue(t.IfcId, out List<IfcId> refIds2 ) ? refIds2 : null;
                return this.Database.DeepEqualsExpressSet(a, thisAddOns, t.Database,  b, itemAddOns, true);
            }
            return false;
        }

    }
}
