/*
 * Represents an edge between two referenced ids inside an IfcDatabase. It has no GlobalId, so its
 * identity is its content: Spawn reuses an existing edge with the same start and end before
 * creating one, SameData falls back to SameContent, and the content hash covers both references.
 * The public constructor computes the hash and registers the object, while the protected one takes
 * a given hash and does not register.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    public class IfcEdge : IfcTopologicalRepresentationItem
    {
        public readonly Entry<IfcId> EdgeStart;
        public readonly Entry<IfcId> EdgeEnd;
        public override IfcClassId ClassId() => IfcClassId.IfcEdge;

        public IfcEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2)
            : this(database, id, edgeStart_1, edgeEnd_2, ComputeContentHash(edgeStart_1, edgeEnd_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not call AddToDatabase; Spawn uses it directly both for its unregistered probe and
        /// for the edge it then registers explicitly.
        /// </summary>
        protected IfcEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, uint contentHash)
            : base(database, id, contentHash)
        {
            this.EdgeStart = edgeStart_1;
            this.EdgeEnd = edgeEnd_2;
        }

        public static IfcEdge Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2)
        {
            uint contentHash = ComputeContentHash(edgeStart_1, edgeEnd_2);
            // The probe has no database and a null id and is never registered; it only carries the
            // content and hash for ExistingIfcId to match against.
            var matches = db.ExistingIfcId(new IfcEdge(null, IfcId.Null, edgeStart_1, edgeEnd_2, contentHash));
            // When several edges match, the one with the smallest id is returned, e.g. matches
            // with ids 12 and 7 give edge 7.
            if (matches != null) return (IfcEdge)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
            var result = new IfcEdge(db, new IfcId(db.MaxIfcId() + 1), edgeStart_1, edgeEnd_2, contentHash);
            // Registration is explicit because the protected constructor skips it.
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Attributes start at index 0 because the edge has no GlobalId, and globalId_1 is not
        /// used; failures are reported and replaced by Null entries, and the edge is still built
        /// and registered.
        /// </summary>
        public static (bool, IfcBase) TryEdgeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            var da_0 = 0 < data.Count ? data[0] : "$";
            if (!(ImportIO.TryFromIfcString(da_0, out Entry<IfcId> edgeStart_1))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + da_0); edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var da_1 = 1 < data.Count ? data[1] : "$";
            if (!(ImportIO.TryFromIfcString(da_1, out Entry<IfcId> edgeEnd_2))) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + da_1); edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            return (ok, new IfcEdge(database, id, edgeStart_1, edgeEnd_2));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId)
            + "= IFCEDGE("
            + ImportIO.ToIfcString(EdgeStart) + ","
            + ImportIO.ToIfcString(EdgeEnd) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields only entries that hold a value with a non-null id; an entry in any other
            // state, or a null id, contributes nothing.
            if (EdgeStart.Data == DataEntry.Value) { var id = EdgeStart.Value; if (!id.IsNull) yield return EdgeStart.Value; }
            if (EdgeEnd.Data == DataEntry.Value) { var id = EdgeEnd.Value; if (!id.IsNull) yield return EdgeEnd.Value; }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(IfcId, map);
            var edgeStart_1 = ImportExtensions.IfcIdCopy(EdgeStart, map);
            var edgeEnd_2 = ImportExtensions.IfcIdCopy(EdgeEnd, map);
            new IfcEdge(other, id, edgeStart_1, edgeEnd_2);
        }

        /// <summary>
        /// With no GlobalId or owner history, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcEdge tItem)) return false;
            // The exact class check rejects any object whose ClassId is not IfcEdge, such as one
            // of a derived class that overrides it, even though it passes the is test.
            if (IfcClassId.IfcEdge != tItem.ClassId()) return false;
            if (EdgeStart != tItem.EdgeStart) return false;
            if (EdgeEnd != tItem.EdgeEnd) return false;
            return true;
        }

        private static uint ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, edgeStart_1);
            ImportIO.Add(crc, edgeEnd_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // References are hashed through the database rather than by raw id, and this edge's
            // add-on list, or null when there is none, is folded in as a set.
            crc.AddDeepHash(Database, EdgeStart, addOns);
            crc.AddDeepHash(Database, EdgeEnd, addOns);
            var nadd = addOns != null && addOns.TryGetValue(IfcId, out var n) ? n : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, nadd, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcEdge o)) return false;
            // Same exact class check as in SameContent, so a derived edge never deep-equals a
            // plain edge.
            if (IfcClassId.IfcEdge != o.ClassId()) return false;
            if (!Database.DeepEquals(EdgeStart, thisAddOns, o.Database, o.EdgeStart, itemAddOns)) return false;
            if (!Database.DeepEquals(EdgeEnd, thisAddOns, o.Database, o.EdgeEnd, itemAddOns)) return false;
            // Each side looks up its own id in its own add-on map before the two lists are
            // compared as sets.
            var nadd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var n) ? n : null;
            var oadd = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var o_) ? o_ : null;
            if (!Database.DeepEqualsExpressSet(nadd, thisAddOns, o.Database, oadd, itemAddOns, true)) return false;
            return true;
        }
    }
}
