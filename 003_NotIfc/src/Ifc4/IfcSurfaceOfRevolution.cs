/*
 * Represents an IFC surface of revolution as a record in an IfcDatabase, built from three
 * references: swept curve, position and axis position. Every way of creating one first computes a
 * CRC32 content hash over those references, either through the registering public constructor or
 * through the private constructor followed by AddToDatabase. Spawn and SpawnDeepCopyTo look for an
 * existing record with the same hash and reuse it, so equal content is not added twice. The parser
 * builds a record from STEP attribute strings, ToString writes the same attributes back in the
 * same order, and DeepHash and DeepEquals compare whole referenced structures and their add-ons
 * across databases.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcSurfaceOfRevolution : IfcSweptSurface
    {
        /// <summary>
        /// Third reference; it can be unset (Data other than DataEntry.Value) or hold a null id,
        /// and ReferencedIfcIds skips it in both cases.
        /// </summary>
        public readonly Entry<IfcId> AxisPosition;
        
        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceOfRevolution;

        /// <summary>
        /// Registers itself with AddToDatabase once the private constructor has run, so any caller
        /// using this overload, including the parser and AddCopyTo, puts the object into the
        /// database.
        /// </summary>
        public IfcSurfaceOfRevolution(IfcDatabase database, IfcId id, 
            Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> axisPosition_3)
            : this(database, id, sweptCurve_1, position_2, axisPosition_3,
                       ComputeContentHash(sweptCurve_1, position_2, axisPosition_3))
            => AddToDatabase();

        /// <summary>
        /// Does not call AddToDatabase, which lets Spawn and SpawnDeepCopyTo build throwaway probe
        /// objects with a null database and IfcId.Null just to look up matches.
        /// </summary>
        private IfcSurfaceOfRevolution(IfcDatabase database, IfcId id, 
            Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> axisPosition_3, uint contentHash) 
            : base(database, id, sweptCurve_1, position_2, contentHash) 
        {
            AxisPosition = axisPosition_3;
        }

        /// <summary>
        /// Returns an existing equal record when there is one and otherwise adds a new one, so
        /// calling it twice with the same arguments yields one record.
        /// </summary>
        public static IfcSurfaceOfRevolution Spawn(IfcDatabase db,
            Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> axisPosition_3)
        {
            uint contentHash = ComputeContentHash(sweptCurve_1, position_2, axisPosition_3);

            var existing = db.ExistingIfcId(new IfcSurfaceOfRevolution(null, IfcId.Null, 
                sweptCurve_1, position_2, axisPosition_3, contentHash));
            if (existing != null)
                return (IfcSurfaceOfRevolution)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            // A new id is one past the database's current maximum, so ids grow and do not reuse
            // gaps.
            var ret = new IfcSurfaceOfRevolution(db, new IfcId(db.MaxIfcId() + 1), 
                sweptCurve_1, position_2, axisPosition_3, contentHash);

            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Parses attributes positionally; an attribute missing from data is read as "$", and a
        /// failed parse logs an error and falls back to a null entry, so an object is still built
        /// and registered while the returned flag turns false.
        /// </summary>
        public static (bool, IfcBase) TrySurfaceOfRevolutionFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string item;
            var ok = true;

            item = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> sweptCurve_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceOfRevolution " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
                sweptCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            item = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> position_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceOfRevolution " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
                position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            item = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> axisPosition_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceOfRevolution " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
                axisPosition_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var result = new IfcSurfaceOfRevolution(database, id, 
                sweptCurve_1, position_2, axisPosition_3);

            return (ok, result);
        }

        public override string ToString()
        {
            // Attribute order must match the parse order in TrySurfaceOfRevolutionFromIfcString so
            // that written text reads back into the same fields.
            var result = IfcId.ToIfcString() +
                "= IFCSURFACEOFREVOLUTION(" +
                SweptCurve.ToIfcString() + "," +
                Position.ToIfcString() + "," +
                AxisPosition.ToIfcString() + ");";

            return result;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;

            if (AxisPosition.Data == DataEntry.Value)
                if (!AxisPosition.Value.IsNull)
                    yield return AxisPosition.Value;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            // The new object's id and each reference are translated through map, so map must
            // already hold entries for this object and every object it refers to.
            var idMap = IfcId.IfcIdCopy(map);
            
            var sweptCurve_1 = ImportExtensions.IfcIdCopy(SweptCurve, map);
            var position_2 = ImportExtensions.IfcIdCopy(Position, map);
            var axisPosition_3 = ImportExtensions.IfcIdCopy(AxisPosition, map);

            var _ = new IfcSurfaceOfRevolution(other, idMap, 
                sweptCurve_1, position_2, axisPosition_3);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in map has been copied or matched before, so the call does nothing
            // and recursion through shared references stops.
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned into target first so the content hash and probe below use
                // target ids rather than source ids.
                var sweptCurve_1 = ImportExtensions.IfcIdSpawn(SweptCurve, Database, thisAddOns, target, targetAddOns, map);
                var position_2 = ImportExtensions.IfcIdSpawn(Position, Database, thisAddOns, target, targetAddOns, map);
                var axisPosition_3 = ImportExtensions.IfcIdSpawn(AxisPosition, Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(sweptCurve_1, position_2, axisPosition_3);

                var existing = target.ExistingIfcId(new IfcSurfaceOfRevolution(null, IfcId.Null, 
                    sweptCurve_1, position_2, axisPosition_3, contentHash));
                if (existing != null)
                {
                    // Candidates with the same content hash are tried in ascending id order, and
                    // the first one that is also deep-equal is reused; a hash match alone is not
                    // enough.
                    foreach (var alter in existing.OrderBy(x => x.Id))
                    {
                        var cand = (IfcSurfaceOfRevolution)target.GetObject(alter);
                        if (DeepEquals(thisAddOns, cand, targetAddOns, false))
                        {
                            map.Add(IfcId, alter);
                            return;
                        }
                    }
                }
                var result = new IfcSurfaceOfRevolution(target, new IfcId(target.MaxIfcId() + 1), 
                    sweptCurve_1, position_2, axisPosition_3, contentHash);

                result.AddToDatabase();
                map.Add(IfcId, result.IfcId);

                // Add-ons attached to this object in the source are replayed onto the new target
                // object; this step is skipped when an existing match is reused.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> ids) && ids != null)
                    foreach (var o in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                        o.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
            }
        }

        /// <summary>
        /// Left empty: the type attaches to no host, matching AddOnTo returning nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) 
        { }

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcSurfaceOfRevolution other)
            {
                if (SweptCurve != other.SweptCurve) return false;
                if (Position != other.Position) return false;
                if (AxisPosition != other.AxisPosition) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes the three entries in a fixed order; both the constructor path and Spawn rely on
        /// this one function, so changing the order or content changes which records count as
        /// duplicates.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> axisPosition_3)
        {
            var c = new Crc32();
            
            ImportIO.Add(c, sweptCurve_1);
            ImportIO.Add(c, position_2);
            ImportIO.Add(c, axisPosition_3);

            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();

            // Unlike the content hash, this follows each reference into Database, so two objects
            // in different databases with different ids can still hash the same.
            ImportDeepComparison.AddDeepHash(c, Database, SweptCurve, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Position, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, AxisPosition, addOns);

            var addOnsToThis = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> aot) ? aot : null;
            // Add-ons attached to this object are folded in as one set hash, so their order in the
            // list does not change the result.
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, true));

            return c.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcSurfaceOfRevolution o)) return false;

            // Each reference is compared structurally across the two databases, and the first
            // mismatch ends the comparison early.
            if (!ImportDeepComparison.DeepEquals(Database, this.SweptCurve, thisAddOns, o.Database, o.SweptCurve, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.Position, thisAddOns, o.Database, o.Position, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, this.AxisPosition, thisAddOns, o.Database, o.AxisPosition, itemAddOns))
                return false;

            // A missing add-on dictionary or missing entry becomes null, and the set comparison
            // then handles an object without add-ons.
            var addOnsToThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> aot) ? aot : null;
            var addOnsToItem = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> aoi) ? aoi : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database,
                addOnsToThis, thisAddOns, o.Database, addOnsToItem, itemAddOns, true);
        }
    }
}
