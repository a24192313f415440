/*
 * Holds a reference to a corner object plus three dimension doubles, and moves them between text,
 * the database and copies. Spawn hashes the four values and returns the lowest-id stored match; if
 * there is none, it adds a new object under the next free id. The parser reads four fields, using
 * "$" for missing ones and Null defaults on failure, and ToString writes them back in the same
 * order. Corner is the only reference. It is the only id ReferencedIfcIds can report, the only
 * field AddCopyTo translates, and the only one compared through the deep helper; the doubles are
 * compared directly.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Sealed, so a successful type test in the comparisons is an exact class match.
    /// </summary>
    public sealed class IfcBoundingBox : IfcGeometricRepresentationItem {
        /// <summary>
        /// Reference entry to the corner object; always the first field in parsing, output, hashing
        /// and comparison.
        /// </summary>
        public readonly Entry<IfcId> Corner;
        public readonly Entry<double> XDim;
        public readonly Entry<double> YDim;
        public readonly Entry<double> ZDim;

        public override IfcClassId ClassId() => IfcClassId.IfcBoundingBox;

        /// <summary>
        /// Hashes the four values, chains to the private constructor and adds the finished object
        /// to the database; parsing and copying both create objects through here.
        /// </summary>
        public IfcBoundingBox( // Constructor for new objects, adds them to the database
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> corner_1,
            Entry<double> xDim_2,
            Entry<double> yDim_3,
            Entry<double> zDim_4
        )
        : this(database, id, corner_1, xDim_2, yDim_3, zDim_4, ComputeContentHash(corner_1, xDim_2, yDim_3, zDim_4))
        {
            AddToDatabase();
        }


        /// <summary>
        /// Sets the fields without adding the object to any database. Spawn uses it for the lookup
        /// probe and for the new object, which Spawn adds itself. The hash is stored without being
        /// recomputed, so it must match the four values.
        /// </summary>
        private IfcBoundingBox(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> corner_1,
            Entry<double> xDim_2,
            Entry<double> yDim_3,
            Entry<double> zDim_4,
            uint contentHash
        ) : base(database, id, contentHash) {
            Corner = corner_1;
            XDim = xDim_2;
            YDim = yDim_3;
            ZDim = zDim_4;
        }

        /// <summary>
        /// Example: if the database holds matches with ids 9 and 15, the object with id 9 is
        /// returned. With no match and a highest id of 20, a new box with id 21 is added.
        /// </summary>
        public static IfcBoundingBox Spawn
        (
            IfcDatabase db,
            Entry<IfcId> corner_1,
            Entry<double> xDim_2,
            Entry<double> yDim_3,
            Entry<double> zDim_4
        ) {
            uint contentHash = ComputeContentHash(corner_1, xDim_2, yDim_3, zDim_4);
            // The probe has a null database and IfcId.Null and never reaches the database; it only
            // carries the values and the hash into the query.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcBoundingBox(
                null,
                IfcId.Null,
                corner_1,
                xDim_2,
                yDim_3,
                zDim_4,
              contentHash
        ));
            if (existing != null)
                return (IfcBoundingBox)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            var spawned = new IfcBoundingBox(
                db,
                new IfcId(db.MaxIfcId() + 1),
                corner_1,
                xDim_2,
                yDim_3,
                zDim_4,
                contentHash
            );
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// Fields are parsed in order, with "$" used past the end of data. A failed field reports
        /// an error with this id and the text, sets the flag to false and becomes a Null entry. The
        /// object is still built, and the public constructor adds it to the database.
        /// </summary>
        public static (bool, IfcBase) TryBoundingBoxFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
            bool success = true;
            string s = (data.Count > 0) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> corner_1)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                corner_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (data.Count > 1) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> xDim_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                xDim_2 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = (data.Count > 2) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> yDim_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                yDim_3 = new Entry<double>(DataEntry.Null, 0d);
            }
            s = (data.Count > 3) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> zDim_4)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundingBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                zDim_4 = new Entry<double>(DataEntry.Null, 0d);
            }
            return (success, new IfcBoundingBox(database, id, corner_1, xDim_2, yDim_3, zDim_4));
        }

        public override string ToString() {
            // Writes the id, the keyword and the four fields in parse order, closed with ");".
            return ImportIO.ToIfcString(this.IfcId) + "= IFCBOUNDINGBOX(" +
            ImportIO.ToIfcString(Corner) + "," +
            ImportIO.ToIfcString(XDim) + "," +
            ImportIO.ToIfcString(YDim) + "," +
            ImportIO.ToIfcString(ZDim) +
        ");";
        }

        // Flattened aggregation - base overrides (if any)
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // Only a Corner that holds a value with a non-null id is reported, so an unset or Null
            // entry gives an empty sequence.
            if (Corner.Data == DataEntry.Value) {
                IfcId cur = Corner.Value;
                if (!cur.IsNull)
                    yield return Corner.Value;
            }
        }

        /// <summary>
        /// This object's id and Corner are translated through map, and the three doubles are
        /// reused. The public constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> n = Corner.IfcIdCopy(map);
            new IfcBoundingBox(
                other,
                id,
                n,
                XDim,
                YDim,
                ZDim
            );
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Compares the stored Corner entry and the three doubles with ==; a null item or another
        /// class gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item == null) return false;
            if (!(item is IfcBoundingBox other)) return false;
            return
            Corner == other.Corner &&
            XDim == other.XDim &&
            YDim == other.YDim &&
            ZDim == other.ZDim
        ;
        }

        /// <summary>
        /// Computes a CRC32 over Corner and then the three dimensions and returns it inverted;
        /// changing this order changes every hash it produces.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> corner_1, Entry<double> xDim_2, Entry<double> yDim_3, Entry<double> zDim_4) {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, corner_1);
            ImportIO.Add(crc, xDim_2);
            ImportIO.Add(crc, yDim_3);
            ImportIO.Add(crc, zDim_4);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Corner goes through the deep helper with the database and the add-on map. The doubles
        /// are added as plain entries, and the add-on set hash comes last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Corner, addOns);
            ImportIO.Add(crc, XDim);
            ImportIO.Add(crc, YDim);
            ImportIO.Add(crc, ZDim);
            // Add-ons
            var addOnIds = (addOns != null && addOns.TryGetValue(this.IfcId, out var tmp)) ? tmp : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Follows the same order as DeepHash and returns false at the first difference. Each
        /// side's add-ons are looked up by its own id in its own map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcBoundingBox other)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Corner, thisAddOns, other.Database, other.Corner, itemAddOns)) return false;
            if (XDim != other.XDim) return false;
            if (YDim != other.YDim) return false;
            if (ZDim != other.ZDim) return false;
            // Add-ons
            var thisAddOnIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisSet)) ? thisSet : null;
            var itemAddOnIds = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemSet)) ? itemSet : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnIds, thisAddOns, other.Database, itemAddOnIds, itemAddOns, true)) return false;
            return true;
        }
    }
}
