/*
 * Holds an Ifc2x3 curve-bounded plane made of a basis surface, an outer boundary and a set of
 * inner boundaries, all stored as id entries. Spawn reuses an existing record with identical
 * content when db has one, whereas the public constructor, used by parsing and AddCopyTo, always
 * registers a new object. With no GlobalId, SameData is the same test as SameContent. The content
 * hash, ReferencedIfcIds, DeepHash and DeepEquals all cover the same three attributes.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>ENTITY IfcCurveBoundedPlane
    /// SUBTYPE OF (IfcBoundedSurface);</summary>
    public sealed class IfcCurveBoundedPlane : IfcBoundedSurface
    {
        public readonly Entry<IfcId> BasisSurface;
        public readonly Entry<IfcId> OuterBoundary;
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> InnerBoundaries;
        public override IfcClassId ClassId() => IfcClassId.IfcCurveBoundedPlane;

        /// <summary>
        /// Computes the content hash from the three attributes, chains to the private constructor
        /// and then registers the object in database.
        /// </summary>
        public IfcCurveBoundedPlane(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<IfcId> outerBoundary_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> innerBoundaries_3)
            : this(database, id, basisSurface_1, outerBoundary_2, innerBoundaries_3, ComputeContentHash(basisSurface_1, outerBoundary_2, innerBoundaries_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields without registering, which lets Spawn build a throwaway probe with a
        /// null database.
        /// </summary>
        private IfcCurveBoundedPlane(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<IfcId> outerBoundary_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> innerBoundaries_3, uint contentHash)
            : base(database, id, contentHash)
        {
            BasisSurface = basisSurface_1;
            OuterBoundary = outerBoundary_2;
            InnerBoundaries = innerBoundaries_3;
        }

        /// <summary>
        /// Returns an existing plane with the same content if db has one; otherwise creates and
        /// registers a new one under the next free id.
        /// </summary>
        public static IfcCurveBoundedPlane Spawn(IfcDatabase db, Entry<IfcId> basisSurface_1, Entry<IfcId> outerBoundary_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> innerBoundaries_3)
        {
            var contentHash = ComputeContentHash(basisSurface_1, outerBoundary_2, innerBoundaries_3);
            // The probe has a null database and IfcId.Null and serves only as the lookup key for
            // db.ExistingIfcId; a null result means no match.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCurveBoundedPlane(null, IfcId.Null, basisSurface_1, outerBoundary_2, innerBoundaries_3, contentHash));
            // When several records match, the lowest id wins: ids 12 and 9 return the object with
            // id 9.
            if (existing is not null) { return (IfcCurveBoundedPlane)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
            // Built through the private constructor so the hash computed above is reused; that
            // constructor does not register the object, hence the explicit AddToDatabase that
            // follows.
            var ifcCurveBoundedPlane = new IfcCurveBoundedPlane(db, new IfcId(db.MaxIfcId() + 1), basisSurface_1, outerBoundary_2, innerBoundaries_3, contentHash);
            ifcCurveBoundedPlane.AddToDatabase();
            return ifcCurveBoundedPlane;
        }

        /// <summary>
        /// Parses the three attributes from data[0] onward and ignores the QGuid parameter, since
        /// this entity has no GlobalId. Missing positions read as "$", and a failure is logged,
        /// replaced by a Null-tagged entry and clears success; the object is still built and
        /// registered.
        /// </summary>
        public static (bool success, IfcBase item) TryCurveBoundedPlaneFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
        {
            bool success = true;
            var s0 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> basisSurface_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurveBoundedPlane " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0); basisSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s0 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> outerBoundary_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurveBoundedPlane " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0); outerBoundary_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s0 = 2 < data.Count ? data[2] : "$";
            // A failed InnerBoundaries parse falls back to ImportIO.EmptyIfcIdCollection rather
            // than a null collection.
            if (!ImportIO.TryFromIfcString(s0, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> innerBoundaries_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurveBoundedPlane " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s0); innerBoundaries_3 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            return (success, new IfcCurveBoundedPlane(database, id, basisSurface_1, outerBoundary_2, innerBoundaries_3));
        }

        /// <summary>
        /// Writes the STEP instance line with the three attributes in schema order.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCCURVEBOUNDEDPLANE(" + ImportIO.ToIfcString(BasisSurface) + "," + ImportIO.ToIfcString(OuterBoundary) + "," + ImportIO.ToIfcString(InnerBoundaries) + ");";

        /// <summary>
        /// Yields only ids that are set: the entry has to be tagged DataEntry.Value and the id must
        /// not be null. For BasisSurface #5, OuterBoundary tagged Null and InnerBoundaries [#7, a
        /// null id], it yields #5 then #7.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (BasisSurface.Data == DataEntry.Value && !BasisSurface.Value.IsNull) { yield return BasisSurface.Value; }
            if (OuterBoundary.Data == DataEntry.Value && !OuterBoundary.Value.IsNull) { yield return OuterBoundary.Value; }
            // The collection reference itself is checked for null before it is enumerated.
            if (InnerBoundaries.Data == DataEntry.Value && InnerBoundaries.Value is not null) { foreach (var id in InnerBoundaries.Value.Where(id => !id.IsNull)) { yield return id; } }
        }

        /// <summary>
        /// Copies this plane into other, with its own id and all three references passed through
        /// map; the public constructor registers the copy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var basisSurface_1 = BasisSurface.IfcIdCopy(map);
            var outerBoundary_2 = OuterBoundary.IfcIdCopy(map);
            var innerBoundaries_3 = InnerBoundaries.IfcIdCopy(map);
            var ifcCurveBoundedPlane = new IfcCurveBoundedPlane(other, id, basisSurface_1, outerBoundary_2, innerBoundaries_3);
        }

        /// <summary>
        /// With no identity attributes, full equality reduces to content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcCurveBoundedPlane other)) return false;
            if (BasisSurface != other.BasisSurface) return false;
            if (OuterBoundary != other.OuterBoundary) return false;
            // Inner boundaries are compared as a set, matching AddExpressSet in
            // ComputeContentHash.
            if (!InnerBoundaries.ContentEqualsExpressSet(other.InnerBoundaries)) return false;
            return true;
        }

        /// <summary>
        /// Hashes the three attributes in declaration order; Spawn puts this hash into the probe it
        /// hands to ExistingIfcId.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> basisSurface_1, Entry<IfcId> outerBoundary_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> innerBoundaries_3)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, basisSurface_1);
            ImportIO.Add(crc32, outerBoundary_2);
            ImportExtensions.AddExpressSet(crc32, innerBoundaries_3);
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns no ids.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes the referenced records through Database and addOns rather than raw id numbers. It
        /// then folds in the set hash of this plane's add-on list, which is null when addOns is
        /// null or has no entry for IfcId.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            NotIfc.ImportDeepComparison.AddDeepHash(crc32, Database, BasisSurface, addOns);
            NotIfc.ImportDeepComparison.AddDeepHash(crc32, Database, OuterBoundary, addOns);
            NotIfc.ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, InnerBoundaries, addOns);
            var aoi = addOns is not null ? addOns.TryGetValue(this.IfcId, out var aoil) ? aoil : null : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, aoi, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compares the two planes attribute by attribute, resolving each side in its own database
        /// and add-on map, then compares their add-on lists as sets; the first difference returns
        /// false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcCurveBoundedPlane other)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEquals(Database, BasisSurface, thisAddOns, other.Database, other.BasisSurface, itemAddOns)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEquals(Database, OuterBoundary, thisAddOns, other.Database, other.OuterBoundary, itemAddOns)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEqualsExpressSet(Database, InnerBoundaries, thisAddOns, other.Database, other.InnerBoundaries, itemAddOns)) return false;
            var thisAddOni = thisAddOns is not null ? thisAddOns.TryGetValue(this.IfcId, out var thisAddOnl) ? thisAddOnl : null : null;
            var itemAddOni = itemAddOns is not null ? itemAddOns.TryGetValue(other.IfcId, out var itemAddOnl) ? itemAddOnl : null : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOni, thisAddOns, other.Database, itemAddOni, itemAddOns, true);
        }
    }

}
