/*
 * Holds one block record in an IfcDatabase: a position reference passed to the CSG-primitive base
 * and three length values. Records come from parsed text fields, from Spawn, which reuses a
 * matching record, or from copy methods that remap ids into another database. A CRC32 content hash
 * over the four fields is computed before construction and handed to the base, and the database's
 * ExistingIfcId lookup is called with probe objects carrying that hash. Deep hashing and deep
 * equality follow the position reference and attached add-on lists, and SpawnDeepCopyTo uses deep
 * equality to reuse an equal target record.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
    public sealed class IfcBlock : IfcCsgPrimitive3D
    {
        public readonly Entry<double> XLength;
        public readonly Entry<double> YLength;
        public readonly Entry<double> ZLength;
        public override IfcClassId ClassId() => IfcClassId.IfcBlock;
        /// <summary>
        /// Registers the record through AddToDatabase under the id the caller gives; the parser and
        /// AddCopyTo both use it.
        /// </summary>
        public IfcBlock(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4) : this(database, id, position_1, xLength_2, yLength_3, zLength_4, ComputeContentHash(position_1, xLength_2, yLength_3, zLength_4)) => AddToDatabase();
        /// <summary>
        /// Does not register, so probe objects with a null database and IfcId.Null can be built for
        /// ExistingIfcId lookups.
        /// </summary>
        IfcBlock(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4, uint contentHash) : base(database, id, position_1, contentHash)
        {
            XLength = xLength_2;
            YLength = yLength_3;
            ZLength = zLength_4;
        }
        public static IfcBlock Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4)
        {
            var contentHash = ComputeContentHash(position_1, xLength_2, yLength_3, zLength_4);
            var existing = db.ExistingIfcId(new IfcBlock(null, IfcId.Null, position_1, xLength_2, yLength_3, zLength_4, contentHash));
            // Among matching records the smallest id is returned, with no deep comparison.
            if (!(existing is null)) return (IfcBlock)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // A new id is one past the current maximum, so a maximum of 40 gives 41.
            var created = new IfcBlock(db, new IfcId(db.MaxIfcId() + 1), position_1, xLength_2, yLength_3, zLength_4, contentHash);
            created.AddToDatabase();
            return created;
        }
        /// <summary>
        /// A failed field logs an error, becomes a null entry (0 for lengths) and clears the
        /// returned flag; the record is still built and registered.
        /// </summary>
        public static (bool toBeKept, IfcBase item) TryBlockFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;
            string str;
            // A missing trailing field is parsed as "$", so a two-string list leaves YLength and
            // ZLength to be parsed from "$".
            str = 0 < data.Count ? data[0] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> position)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlock {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str}"); position = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            str = 1 < data.Count ? data[1] : "$";
            if (!str.TryFromIfcString(out Entry<double> xLength)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlock {id.ToIfcString()} : Cannot parse Entry<double> from {str}"); xLength = new Entry<double>(DataEntry.Null, 0d); }
            str = 2 < data.Count ? data[2] : "$";
            if (!str.TryFromIfcString(out Entry<double> yLength)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlock {id.ToIfcString()} : Cannot parse Entry<double> from {str}"); yLength = new Entry<double>(DataEntry.Null, 0d); }
            str = 3 < data.Count ? data[3] : "$";
            if (!str.TryFromIfcString(out Entry<double> zLength)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcBlock {id.ToIfcString()} : Cannot parse Entry<double> from {str}"); zLength = new Entry<double>(DataEntry.Null, 0d); }
            return (ok, new IfcBlock(database, id, position, xLength, yLength, zLength));
        }
        /// <summary>
        /// Fields are written in the order TryBlockFromIfcString reads them.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCBLOCK({Position.ToIfcString()},{XLength.ToIfcString()},{YLength.ToIfcString()},{ZLength.ToIfcString()});";
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var position = Position.IfcIdCopy(map);
            // Only Position is remapped; the three lengths are plain values and are copied as they
            // are.
            new IfcBlock(other, id, position, XLength, YLength, ZLength);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already-mapped records return at once, so shared references are copied once.
            if (map.ContainsKey(IfcId)) return;
            // The position is spawned first, so the hash and probe use its target-database id.
            var position = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(position, XLength, YLength, ZLength);
            var existing = target.ExistingIfcId(new IfcBlock(null, IfcId.Null, position, XLength, YLength, ZLength, contentHash));
            if (!(existing is null))
            {
                // Candidates are tried in ascending id order; the first deep match is mapped and
                // reused.
                foreach (var existingId in existing.OrderBy(x => x.Id))
                {
                    var candidate = (IfcBlock)target.GetObject(existingId);
                    if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                    {
                        map.Add(IfcId, existingId);
                        return;
                    }
                }
            }
            var created = new IfcBlock(target, new IfcId(target.MaxIfcId() + 1), position, XLength, YLength, ZLength, contentHash);
            created.AddToDatabase();
            // Mapped before add-ons are spawned, so add-ons pointing back at this record resolve
            // to the new id.
            map.Add(IfcId, created.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> ids) && !(ids is null))
                foreach (var addOn in ids.Select(id => Database.GetObject(id)).Where(x => !(x is null)))
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Position is compared by id, not followed; the lengths are compared with == on their
        /// entries.
        /// </summary>
        public override bool SameContent(IIfcBase item) => !(item is null) && item is IfcBlock other && Position == other.Position && XLength == other.XLength && YLength == other.YLength && ZLength == other.ZLength;
        /// <summary>
        /// Hashes the fields in constructor order; Spawn and SpawnDeepCopyTo recompute it for their
        /// probes.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> xLength_2, Entry<double> yLength_3, Entry<double> zLength_4)
        {
            var crc = new Crc32();
            crc.Add(position_1); crc.Add(xLength_2); crc.Add(yLength_3); crc.Add(zLength_4);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Position is hashed through AddDeepHash, the lengths directly, then the record's add-ons,
        /// mirroring DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Position, addOns);
            crc.Add(XLength);
            crc.Add(YLength);
            crc.Add(ZLength);
            var ids = !(addOns is null) && addOns.TryGetValue(IfcId, out List<IfcId> tmp) ? tmp : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Position is compared deeply across the two databases first, then each length, then the
        /// add-on lists found for each record in its own map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcBlock other)) return false;
            if (!Database.DeepEquals(Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
            if (!(XLength == other.XLength)) return false;
            if (!(YLength == other.YLength)) return false;
            if (!(ZLength == other.ZLength)) return false;
            var ids = !(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmp) ? tmp : null;
            var ids_1 = !(itemAddOns is null) && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> tmp_1) ? tmp_1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ids, thisAddOns, other.Database, ids_1, itemAddOns, true);
        }
    }
}
