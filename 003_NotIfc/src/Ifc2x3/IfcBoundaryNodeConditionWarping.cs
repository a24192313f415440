/*
 * Models a boundary node condition made of a name reference, six stiffness values and a warping
 * stiffness, and moves it between text, the database and copies. Spawn hashes the eight values
 * with CRC32 and asks the database for an object with matching content. If there are matches it
 * returns the one with the lowest id; if not, it builds a new object under the next free id and
 * adds it. The parser reads up to eight text fields into entries and builds the object through the
 * public constructor, which adds it to the database, and ToString writes the fields back in the
 * same order. SameContent, DeepHash and DeepEquals all walk these eight values, and the deep pair
 * also covers the name target and add-ons.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Sealed, so a successful type test in SameContent and DeepEquals is an exact class match. The
    /// name and the six other stiffness entries are passed to the base class and read back through
    /// its members; only the warping value is stored here.
    /// </summary>
    public sealed class IfcBoundaryNodeConditionWarping : IfcBoundaryNodeCondition {
        /// <summary>
        /// Immutable after construction, and always the eighth field in parsing, output, hashing
        /// and comparison.
        /// </summary>
        public readonly Entry<double> WarpingStiffness;

        public override IfcClassId ClassId() => IfcClassId.IfcBoundaryNodeConditionWarping;

        /// <summary>
        /// Path for new objects: hashes the same eight arguments, chains to the private constructor
        /// once, then adds the finished object to the database. The parser and AddCopyTo both
        /// create objects through here, so each object they build is added at once.
        /// </summary>
        public IfcBoundaryNodeConditionWarping( // Constructor for new objects, adds them to the database
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1,
            Entry<double> linearStiffnessX_2,
            Entry<double> linearStiffnessY_3,
            Entry<double> linearStiffnessZ_4,
            Entry<double> rotationalStiffnessX_5,
            Entry<double> rotationalStiffnessY_6,
            Entry<double> rotationalStiffnessZ_7,
            Entry<double> warpingStiffness_8
        )
        : this(database, id, name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6,
              rotationalStiffnessZ_7, warpingStiffness_8, ComputeContentHash(name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4,
              rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8))
        {
            AddToDatabase();
        }


        /// <summary>
        /// Sets fields without adding the object anywhere. Spawn uses it twice: for a lookup probe
        /// with a null database and IfcId.Null, and for the new object, which it then adds itself.
        /// The hash it is given is stored without being recomputed, so it must match the eight
        /// values.
        /// </summary>
        private IfcBoundaryNodeConditionWarping(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> name_1,
            Entry<double> linearStiffnessX_2,
            Entry<double> linearStiffnessY_3,
            Entry<double> linearStiffnessZ_4,
            Entry<double> rotationalStiffnessX_5,
            Entry<double> rotationalStiffnessY_6,
            Entry<double> rotationalStiffnessZ_7,
            Entry<double> warpingStiffness_8,
            uint contentHash
        ) : base(database, id, name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4,
        rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, contentHash) {
            WarpingStiffness = warpingStiffness_8;
        }

        /// <summary>
        /// Example: if the database reports ids 12 and 7 for equal content, the object with id 7 is
        /// returned. If it reports none and its highest id is 40, a new object with id 41 is added
        /// and returned.
        /// </summary>
        public static IfcBoundaryNodeConditionWarping Spawn
        (
            IfcDatabase db,
            Entry<IfcId> name_1,
            Entry<double> linearStiffnessX_2,
            Entry<double> linearStiffnessY_3,
            Entry<double> linearStiffnessZ_4,
            Entry<double> rotationalStiffnessX_5,
            Entry<double> rotationalStiffnessY_6,
            Entry<double> rotationalStiffnessZ_7,
            Entry<double> warpingStiffness_8
        ) {
            // Hashed once and shared by the probe and the new object, so both carry the same key.
            uint contentHash = ComputeContentHash(name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6,
              rotationalStiffnessZ_7, warpingStiffness_8);
            // The probe never reaches the database; it only carries the values and the hash into
            // the query.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcBoundaryNodeConditionWarping(
                null,
                IfcId.Null,
                name_1,
                linearStiffnessX_2,
                linearStiffnessY_3,
                linearStiffnessZ_4,
                rotationalStiffnessX_5,
                rotationalStiffnessY_6,
                rotationalStiffnessZ_7,
              warpingStiffness_8,
              contentHash
        ));
            // A null result means no match. A non-null sequence is reduced to its smallest id, and
            // the object stored under that id is cast to this type.
            if (existing != null)
                return (IfcBoundaryNodeConditionWarping)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // The new id is one above the current maximum, so the database maximum must be current
            // when Spawn is called.
            var spawned = new IfcBoundaryNodeConditionWarping(
                db,
                new IfcId(db.MaxIfcId() + 1),
                name_1,
                linearStiffnessX_2,
                linearStiffnessY_3,
                linearStiffnessZ_4,
                rotationalStiffnessX_5,
                rotationalStiffnessY_6,
                rotationalStiffnessZ_7,
                warpingStiffness_8,
                contentHash
            );
            // This step is separate because the private constructor does not add; returning before
            // it would leave the object outside the database.
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// Fields past the end of data are read as "$". A field that fails to parse sets the flag
        /// to false, reports an error naming this id and the text, and falls back to a Null entry
        /// holding IfcId.Null or 0. Parsing continues after a failure, so every bad field is
        /// reported in one pass.
        /// </summary>
        public static (bool, IfcBase) TryBoundaryNodeConditionWarpingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
            bool success = true;
            string s = (data.Count > 0) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (data.Count > 1) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> linearStiffnessX_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                linearStiffnessX_2 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = (data.Count > 2) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> linearStiffnessY_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                linearStiffnessY_3 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = (data.Count > 3) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> linearStiffnessZ_4)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                linearStiffnessZ_4 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = (data.Count > 4) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> rotationalStiffnessX_5)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                rotationalStiffnessX_5 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = (data.Count > 5) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> rotationalStiffnessY_6)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                rotationalStiffnessY_6 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = (data.Count > 6) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> rotationalStiffnessZ_7)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                rotationalStiffnessZ_7 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = (data.Count > 7) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> warpingStiffness_8)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                warpingStiffness_8 = new Entry<double>(DataEntry.Null, 0d);
            }
            // The public constructor adds this object to the database even when success is false,
            // so a partly defaulted object is stored alongside a false flag.
            return (success, new IfcBoundaryNodeConditionWarping(database, id, name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8));
        }

        /// <summary>
        /// Writes the id, the type keyword and the eight fields in parse order, separated by commas
        /// and closed with ");". Name goes through the select-aware writer together with the
        /// database; the doubles use the plain entry writer.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCBOUNDARYNODECONDITIONWARPING(" +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.ToIfcString(LinearStiffnessX) + "," +
            ImportIO.ToIfcString(LinearStiffnessY) + "," +
            ImportIO.ToIfcString(LinearStiffnessZ) + "," +
            ImportIO.ToIfcString(RotationalStiffnessX) + "," +
            ImportIO.ToIfcString(RotationalStiffnessY) + "," +
            ImportIO.ToIfcString(RotationalStiffnessZ) + "," +
            ImportIO.ToIfcString(WarpingStiffness) +
        ");";
        }

        // Flattened aggregation - base overrides (if any)
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Translates this object's id and the Name reference through map and reuses the stiffness
        /// doubles as they are. The public constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> n = Name.IfcIdCopy(map);
            new IfcBoundaryNodeConditionWarping(
                other,
                id,
                n,
                LinearStiffnessX,
                LinearStiffnessY,
                LinearStiffnessZ,
                RotationalStiffnessX,
                RotationalStiffnessY,
                RotationalStiffnessZ,
                WarpingStiffness
            );
        }

        /// <summary>
        /// Data equality and content equality are the same test for this type.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// A null item or an object of another class gives false. Name is compared as a stored
        /// entry here, whereas DeepEquals passes it to the deep comparison helper together with
        /// each side's database.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item == null) return false;
            if (!(item is IfcBoundaryNodeConditionWarping other)) return false;
            return
            Name == other.Name &&
            LinearStiffnessX == other.LinearStiffnessX &&
            LinearStiffnessY == other.LinearStiffnessY &&
            LinearStiffnessZ == other.LinearStiffnessZ &&
            RotationalStiffnessX == other.RotationalStiffnessX &&
            RotationalStiffnessY == other.RotationalStiffnessY &&
            RotationalStiffnessZ == other.RotationalStiffnessZ &&
            WarpingStiffness == other.WarpingStiffness
        ;
        }

        /// <summary>
        /// Folds the eight entries into one CRC32 in declaration order and returns the inverted
        /// value. Equal argument lists always give equal hashes, and reordering these calls changes
        /// every hash this method produces.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> linearStiffnessX_2, Entry<double> linearStiffnessY_3, Entry<double> linearStiffnessZ_4, Entry<double> rotationalStiffnessX_5, Entry<double> rotationalStiffnessY_6, Entry<double> rotationalStiffnessZ_7, Entry<double> warpingStiffness_8) {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_1);
            ImportIO.Add(crc, linearStiffnessX_2);
            ImportIO.Add(crc, linearStiffnessY_3);
            ImportIO.Add(crc, linearStiffnessZ_4);
            ImportIO.Add(crc, rotationalStiffnessX_5);
            ImportIO.Add(crc, rotationalStiffnessY_6);
            ImportIO.Add(crc, rotationalStiffnessZ_7);
            ImportIO.Add(crc, warpingStiffness_8);
            return crc.Inverse;
        }

        /// <summary>
        /// This type attaches itself to no other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, this passes Name to the deep helper together with the
        /// database and the add-on map. The doubles are added as plain entries, and the hash of
        /// this object's own add-on set is added last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportIO.Add(crc, LinearStiffnessX);
            ImportIO.Add(crc, LinearStiffnessY);
            ImportIO.Add(crc, LinearStiffnessZ);
            ImportIO.Add(crc, RotationalStiffnessX);
            ImportIO.Add(crc, RotationalStiffnessY);
            ImportIO.Add(crc, RotationalStiffnessZ);
            ImportIO.Add(crc, WarpingStiffness);
            // Add-ons
            var addOnIds = (addOns != null && addOns.TryGetValue(this.IfcId, out var tmp)) ? tmp : null;
            // A missing map and a map with no entry for this id both give null, which is passed on
            // to the set hash.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Follows the same order as DeepHash and returns false at the first difference. Each
        /// side's add-on list is looked up by its own id in its own map, so the two objects can
        /// have different ids and still compare equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcBoundaryNodeConditionWarping other)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (LinearStiffnessX != other.LinearStiffnessX) return false;
            if (LinearStiffnessY != other.LinearStiffnessY) return false;
            if (LinearStiffnessZ != other.LinearStiffnessZ) return false;
            if (RotationalStiffnessX != other.RotationalStiffnessX) return false;
            if (RotationalStiffnessY != other.RotationalStiffnessY) return false;
            if (RotationalStiffnessZ != other.RotationalStiffnessZ) return false;
            if (WarpingStiffness != other.WarpingStiffness) return false;
            // Add-ons
            var thisAddOnIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisSet)) ? thisSet : null;
            var itemAddOnIds = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemSet)) ? itemSet : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnIds, thisAddOns, other.Database, itemAddOnIds, itemAddOns, true)) return false;
            return true;
        }
    }
}
