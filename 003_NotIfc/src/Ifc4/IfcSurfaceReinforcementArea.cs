/*
 * Represents an IFC surface reinforcement area as a database record holding a name reference
 * inherited from the base, two lists of doubles and a single shear value. Creation and
 * deduplication work as for the other swept and load types: a CRC32 content hash over all four
 * attributes is computed before construction, Spawn reuses the smallest-id match, and
 * SpawnDeepCopyTo reuses the first deep-equal match in the target. Only the name holds an IfcId,
 * so only the name is remapped, spawned or compared structurally, while the numeric attributes
 * pass through copy and spawn unchanged and are compared and hashed by value. Parsing and ToString
 * use the same positional attribute order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcSurfaceReinforcementArea : IfcStructuralLoadOrResult
    {
        /// <summary>
        /// Numeric list with no ids; it is hashed with ImportExtensions.Add and compared with
        /// ImportExtensions.ContentEquals instead of the id-aware helpers.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<double>> SurfaceReinforcement1;
        public readonly Entry<ReadOnlyCollection<double>> SurfaceReinforcement2;
        /// <summary>
        /// Single value compared with != in both SameContent and DeepEquals, so equality is exact
        /// with no tolerance.
        /// </summary>
        public readonly Entry<double> ShearReinforcement;

        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceReinforcementArea;

        /// <summary>
        /// Adds itself to the database after construction; the private overload below does not, so
        /// probe objects for lookups stay out of the database.
        /// </summary>
        public IfcSurfaceReinforcementArea(IfcDatabase database, IfcId id, Entry<IfcId> name_1, 
            Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2, 
            Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3, 
            Entry<double> shearReinforcement_4)
            : this(database, id, name_1, surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4,
                       ComputeContentHash(name_1, surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4))
            => AddToDatabase();

        private IfcSurfaceReinforcementArea(IfcDatabase database, IfcId id, Entry<IfcId> name_1, 
            Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2, Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3, 
            Entry<double> shearReinforcement_4, uint contentHash) 
            : base(database, id, name_1, contentHash) 
        {
            SurfaceReinforcement1 = surfaceReinforcement1_2;
            SurfaceReinforcement2 = surfaceReinforcement2_3;
            ShearReinforcement = shearReinforcement_4;
        }

        /// <summary>
        /// Reuses the lowest-id existing record with the same content; for example, matches with
        /// ids 30 and 18 return 18, and no new record is created.
        /// </summary>
        public static IfcSurfaceReinforcementArea Spawn(IfcDatabase db, Entry<IfcId> name_1, 
            Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2, 
            Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3, 
            Entry<double> shearReinforcement_4)
        {
            uint contentHash = ComputeContentHash(name_1, surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4);

            var existing = db.ExistingIfcId(new IfcSurfaceReinforcementArea(null, IfcId.Null, name_1, 
                surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4, contentHash));
            if (existing != null)
                return (IfcSurfaceReinforcementArea)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            // A fresh id is MaxIfcId() + 1, taken only when no match exists.
            var ret = new IfcSurfaceReinforcementArea(db, new IfcId(db.MaxIfcId() + 1), name_1, 
                surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4, contentHash);

            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Reads four positional attributes, and any missing position is read as "$"; on a parse
        /// failure it logs an error, marks the result not ok and substitutes a null entry, using an
        /// empty double collection for the lists and 0 for the shear value, so construction and
        /// registration still happen.
        /// </summary>
        public static (bool, IfcBase) TrySurfaceReinforcementAreaFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string item;
            var ok = true;

            item = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceReinforcementArea " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            item = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceReinforcementArea " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + item);
                surfaceReinforcement1_2 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }

            item = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceReinforcementArea " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + item);
                surfaceReinforcement2_3 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }

            item = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> shearReinforcement_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSurfaceReinforcementArea " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                shearReinforcement_4 = new Entry<double>(DataEntry.Null, 0);
            }

            var result = new IfcSurfaceReinforcementArea(database, id, name_1, 
                surfaceReinforcement1_2, surfaceReinforcement2_3, shearReinforcement_4);

            return (ok, result);
        }

        public override string ToString()
        {
            // The name is written through SelectToIfcString with Database, not plain ToIfcString
            // as the numeric attributes are; the field order must stay in step with the parser.
            var result = IfcId.ToIfcString() +
                "= IFCSURFACEREINFORCEMENTAREA(" +
                Name.SelectToIfcString(Database) + "," +
                SurfaceReinforcement1.ToIfcString() + "," +
                SurfaceReinforcement2.ToIfcString() + "," +
                ShearReinforcement.ToIfcString() + ");";

            return result;
        }

        /// <summary>
        /// The numeric attributes contain no ids, so only the base type's references are reported.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            // Only the object's own id and the name need translating through map; map must already
            // contain the name's target id.
            var idMap = IfcId.IfcIdCopy(map);
            
            var name = ImportExtensions.IfcIdCopy(Name, map);
            // Numeric entries are passed to the new object as they are, with no remapping.
            var surfaceReinforcement1 = SurfaceReinforcement1;
            var surfaceReinforcement2 = SurfaceReinforcement2;
            var shearReinforcement = ShearReinforcement;

            var _ = new IfcSurfaceReinforcementArea(other, idMap, name, surfaceReinforcement1, surfaceReinforcement2, shearReinforcement);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Objects already in map are skipped, which stops repeated work when several objects
            // share this one.
            if (!map.ContainsKey(IfcId))
            {
                // Only the name is spawned into target, before hashing, so the hash and the lookup
                // probe use the target's id for it.
                var name = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(name, SurfaceReinforcement1, SurfaceReinforcement2, ShearReinforcement);

                var existing = target.ExistingIfcId(new IfcSurfaceReinforcementArea(null, IfcId.Null, name, 
                    SurfaceReinforcement1, SurfaceReinforcement2, ShearReinforcement, contentHash));
                if (existing != null)
                {
                    // Matching content hash only narrows the choice; a candidate is reused only if
                    // DeepEquals also holds, trying lower ids first.
                    foreach (var alter in existing.OrderBy(x => x.Id))
                    {
                        var cand = (IfcSurfaceReinforcementArea)target.GetObject(alter);
                        if (DeepEquals(thisAddOns, cand, targetAddOns, false))
                        {
                            map.Add(IfcId, alter);
                            return;
                        }
                    }
                }
                // No deep-equal match was found, so a new record is created with the next free id
                // and then mapped.
                var result = new IfcSurfaceReinforcementArea(target, new IfcId(target.MaxIfcId() + 1), name, 
                    SurfaceReinforcement1, SurfaceReinforcement2, ShearReinforcement, contentHash);

                result.AddToDatabase();
                map.Add(IfcId, result.IfcId);

                // Add-ons hooked to this object in the source are spawned onto the new target
                // copy; when an existing match was reused this step is skipped.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> ids) && ids != null)
                    foreach (var o in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                        o.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
            }
        }

        /// <summary>
        /// Empty because this type is never an add-on, which agrees with AddOnTo yielding nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) 
        { }

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcSurfaceReinforcementArea other)
            {
                // The name is compared as an entry with !=, which checks the stored reference, not
                // the referenced object's content.
                if (Name != other.Name) return false;
                if (!ImportExtensions.ContentEquals(SurfaceReinforcement1, other.SurfaceReinforcement1)) return false;
                if (!ImportExtensions.ContentEquals(SurfaceReinforcement2, other.SurfaceReinforcement2)) return false;
                if (ShearReinforcement != other.ShearReinforcement) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Attribute order in the hash is name, first list, second list, shear; constructor, Spawn
        /// and SpawnDeepCopyTo all use this one function, so changing it changes which records
        /// count as equal.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_1, Entry<ReadOnlyCollection<double>> surfaceReinforcement1_2, 
            Entry<ReadOnlyCollection<double>> surfaceReinforcement2_3, Entry<double> shearReinforcement_4)
        {
            var c = new Crc32();
            
            ImportIO.Add(c, name_1);
            ImportExtensions.Add(c, surfaceReinforcement1_2);
            ImportExtensions.Add(c, surfaceReinforcement2_3);
            ImportIO.Add(c, shearReinforcement_4);

            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();

            // Only the name is hashed deeply through Database; the numeric attributes are added
            // exactly as in ComputeContentHash.
            ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
            ImportExtensions.Add(c, SurfaceReinforcement1);
            ImportExtensions.Add(c, SurfaceReinforcement2);
            ImportIO.Add(c, ShearReinforcement);

            var addOnsToThis = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> aot) ? aot : null;
            // The add-on list for this id, or null when there is none, is hashed as a set and
            // mixed in last.
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, true));

            return c.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcSurfaceReinforcementArea o)) return false;

            // The name is compared structurally across the two databases; the numeric attributes
            // follow with plain value checks, and any mismatch returns false at once.
            if (!ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, o.Database, o.Name, itemAddOns))
                return false;
            if (!ImportExtensions.ContentEquals(this.SurfaceReinforcement1, o.SurfaceReinforcement1))
                return false;
            if (!ImportExtensions.ContentEquals(this.SurfaceReinforcement2, o.SurfaceReinforcement2))
                return false;
            if (this.ShearReinforcement != o.ShearReinforcement)
                return false;

            // Add-ons of each side are looked up by that side's own id in its own dictionary
            // before the set comparison.
            var addOnsToThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> aot) ? aot : null;
            var addOnsToItem = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> aoi) ? aoi : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database,
                addOnsToThis, thisAddOns, o.Database, addOnsToItem, itemAddOns, true);
        }
    }
}
