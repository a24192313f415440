/*
 * Represents an IFC 2x3 direction: a geometric representation item made only of a list of
 * direction ratios, with no references to other records. Like its sibling record types, it is
 * parsed from a text field, reused or created through Spawn, and copied with its id remapped.
 * Because it has no references, its content hash, content comparison and deep comparison all work
 * on the ratio values themselves, and the deep forms also cover add-ons.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcDirection : IfcGeometricRepresentationItem, IIfcOrientationSelect, IIfcVectorOrDirection
    {
        /// <summary>
        /// The ratio list; when parsing fails it holds an empty collection with a null Data state.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> DirectionRatios;

        public override IfcClassId ClassId() { return IfcClassId.IfcDirection; }

        public IfcDirection(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> directionRatios_1)
            : this(database, id, directionRatios_1, ComputeContentHash(directionRatios_1))
        {
            AddToDatabase();
        }

        private IfcDirection(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> directionRatios_1, uint contentHash) : base(database, id, contentHash)
        {
            DirectionRatios = directionRatios_1;
        }

        public static IfcDirection Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> directionRatios_1)
        {
            var hash = ComputeContentHash(directionRatios_1);
            // An unregistered probe with a null database; it only keys the search for a stored
            // direction with equal ratios.
            var existing = db.ExistingIfcId(new IfcDirection(null, IfcId.Null, directionRatios_1, hash));
            // The lowest matching id wins; otherwise a new record takes the database maximum plus
            // one.
            if (existing != null) { return (IfcDirection)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }

            var obj = new IfcDirection(db, new IfcId(db.MaxIfcId() + 1), directionRatios_1, hash);
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Reads a single field; a missing position counts as "$". On failure it logs an error,
        /// stores a null entry and returns false together with the still-registered object. cid is
        /// not used.
        /// </summary>
        public static (bool, IfcBase) TryDirectionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid cid, List<string> data)
        {
            string s;
            var valid = true;
            s = 0 < data.Count ? data[0] : "$"; Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> directionRatios_1;
            if (!s.TryFromIfcString(out directionRatios_1))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDirection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s);
                directionRatios_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }
            return (valid, new IfcDirection(database, id, directionRatios_1));
        }

        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCDIRECTION(" + DirectionRatios.ToIfcString() + ");"; }

        /// <summary>
        /// Ratios are plain numbers, so there are no referenced ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var new_ifc_id = IfcId.IfcIdCopy(map);
            // Only the record's own id is remapped; the ratio list is reused for the copy
            // registered in other.
            new IfcDirection(other, new_ifc_id, DirectionRatios);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) { return false; }
            var o = item as IfcDirection;
            if (o is null) { return false; }
            // Ratios are compared by content, not by collection reference.
            if (!DirectionRatios.ContentEquals(o.DirectionRatios)) { return false; }
            return true;
        }

        static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<double>> directionRatios_1)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(directionRatios_1);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // A direction never attaches to a host as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            // No references to follow, so the deep hash uses the ratios directly plus this
            // record's add-on set.
            hash.Add(DirectionRatios);
            var _a = (addOns is null) || !addOns.TryGetValue(IfcId, out var foundA) ? null : foundA;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, _a, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            var o = item as IfcDirection;
            if (o is null) { return false; }
            if (!DirectionRatios.ContentEquals(o.DirectionRatios)) { return false; }
            var _a = (thisAddOns is null) || !thisAddOns.TryGetValue(IfcId, out var foundA) ? null : foundA;
            var _b = (itemAddOns is null) || !itemAddOns.TryGetValue(o.IfcId, out var foundB) ? null : foundB;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, _a, thisAddOns, o.Database, _b, itemAddOns, true);
        }
    }
}
