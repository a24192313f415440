/*
 * Holds a face set built from a coordinate reference kept by the base class, plus Normals, Closed,
 * CoordIndex and PnIndex, where the list attributes are nested read-only collections of doubles or
 * ints. Objects are parsed from attribute strings, spawned into a database (reusing the
 * lowest-numbered identical object), or copied into another database with only identifiers
 * remapped. The flat comparison and the CRC32 content hash treat the coordinate reference as a
 * bare identifier, while DeepHash and DeepEquals follow it into its database and include add-ons
 * keyed by identifier. The class is not sealed, and both equality checks require ClassId() to be
 * exactly IfcTriangulatedFaceSet.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Entity IfcTriangulatedFaceSet definition.
    /// </summary>
    /// <param name="Coordinates"></param>
    /// <param name="Normals"></param>
    /// <param name="Closed"></param>
    /// <param name="CoordIndex"></param>
    /// <param name="PnIndex"></param>
    /// <param name="database"></param>
    /// <param name="id"></param>
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    public class IfcTriangulatedFaceSet : IfcTessellatedFaceSet
    {
        /// <summary>
        /// The collection attributes are compared through ContentEquals everywhere, whereas Closed
        /// is compared with ==.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> Normals;
        public readonly Entry<bool> Closed;
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> CoordIndex;
        public readonly Entry<ReadOnlyCollection<int>> PnIndex;
        public override IfcClassId ClassId() => IfcClassId.IfcTriangulatedFaceSet;

        [SuppressMessage("Performance", "CA1806:Do not ignore method results", Justification = "<Pending>")]
        public IfcTriangulatedFaceSet(IfcDatabase database, IfcId id, Entry<IfcId> coordinates_1, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> normals_2, Entry<bool> closed_3, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> coordIndex_4, Entry<ReadOnlyCollection<int>> pnIndex_5) : this(database, id, coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, ComputeContentHash(coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5))
        { 
            // Only this public path calls AddToDatabase. The hash-taking constructor leaves the
            // object outside any database.
            AddToDatabase();
        }
        /// <summary>
        /// Protected, so a derived class can chain to it with a hash of its own. It does not call
        /// AddToDatabase.
        /// </summary>
        protected IfcTriangulatedFaceSet(IfcDatabase database, IfcId id, Entry<IfcId> coordinates_1, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> normals_2, Entry<bool> closed_3, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> coordIndex_4, Entry<ReadOnlyCollection<int>> pnIndex_5, uint contentHash) : base(database, id, coordinates_1, contentHash)
        { 
            Normals = normals_2;
            Closed = closed_3;
            CoordIndex = coordIndex_4;
            PnIndex = pnIndex_5;
        }
        public static IfcTriangulatedFaceSet Spawn(IfcDatabase db, Entry<IfcId> coordinates_1, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> normals_2, Entry<bool> closed_3, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> coordIndex_4, Entry<ReadOnlyCollection<int>> pnIndex_5)
        {
            uint hash=ComputeContentHash(coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5);
            // The probe has a null database and IfcId.Null and serves only the ExistingIfcId
            // lookup. It is never added to db.
            IEnumerable<IfcId>? s = db.ExistingIfcId(new IfcTriangulatedFaceSet(null!, IfcId.Null, coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, hash));
            if ( s != null)
            {
               // Among several matches, the smallest Id is returned. For example, #30 and #18
               // return #18.
               return (IfcTriangulatedFaceSet)db.GetObject(new IfcId(s.Min(x=> x.Id)));
            }
            // A fresh object takes one past the current maximum: a MaxIfcId() of 99 gives #100.
            IfcTriangulatedFaceSet result=new IfcTriangulatedFaceSet(db , new IfcId(db.MaxIfcId()+1), coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, hash);
            result.AddToDatabase();
            return result;
        }
        /// <summary>
        /// Parses the five attributes in order, logging a warning and clearing the flag for each
        /// failure while still building the object.
        /// </summary>
        public static (bool, IfcBase) TryTriangulatedFaceSetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool r= true;
            // Missing items read as "$", the STEP unset marker. With three items, CoordIndex and
            // PnIndex parse from "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entry_coordinates_1))
            { r = false; Messages.Handle(Type.Warning, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); entry_coordinates_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$";
            // A failed list attribute falls back to a Null entry holding a shared empty collection
            // from ImportIO, not a null reference.
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> entry_normals_2))
            { r = false; Messages.Handle(Type.Warning, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from {s}"); entry_normals_2 = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> entry_closed_3))
            { r = false; Messages.Handle(Type.Warning, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<bool> from {s}"); entry_closed_3 = new Entry<bool>(DataEntry.Null, false); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> entry_coordIndex_4))
            { r = false; Messages.Handle(Type.Warning, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> from {s}"); entry_coordIndex_4 = new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, ImportIO.EmptyInt32CollectionCollection); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> entry_pnIndex_5))
            { r = false; Messages.Handle(Type.Warning, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<int>> from {s}"); entry_pnIndex_5 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
            // Built through the public constructor, so the object joins database even when some
            // attribute failed to parse.
            return (r,new IfcTriangulatedFaceSet(database, id, entry_coordinates_1, entry_normals_2, entry_closed_3, entry_coordIndex_4, entry_pnIndex_5));
        }
        /// <summary>
        /// Emits one STEP instance line, with Coordinates first because it comes from the base
        /// class.
        /// </summary>
        public override string ToString() => $"{this.IfcId.ToIfcString()}= IFCTRIANGULATEDFACESET({Coordinates.ToIfcString()},{Normals.ToIfcString()},{Closed.ToIfcString()},{CoordIndex.ToIfcString()},{PnIndex.ToIfcString()});";
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Only the object's own id and Coordinates are translated through map. The three
        /// collection entries and Closed are passed as they are.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var coordinates_1=Coordinates.IfcIdCopy(map);
            // Building through the public constructor is what adds the copy to other.
            IfcTriangulatedFaceSet result=new IfcTriangulatedFaceSet(other, id, coordinates_1, this.Normals, this.Closed, this.CoordIndex, this.PnIndex);
        }

        public override bool SameData(IIfcBase item) => this.SameContent(item);
        
        public override bool SameContent(IIfcBase? item)
        {
            // The is-test accepts derived types, but the ClassId() check then rejects any other
            // whose ClassId() returns a different id.
            if ((item != null)&&(item is IfcTriangulatedFaceSet other)&&(IfcClassId.IfcTriangulatedFaceSet==other.ClassId())&&(this.Coordinates==other.Coordinates)&&(Normals.ContentEquals(other.Normals))&&(this.Closed==other.Closed)&&(CoordIndex.ContentEquals(other.CoordIndex))&&(PnIndex.ContentEquals(other.PnIndex)))
                return true;

            return false;
        }
        /// <summary>
        /// Scalar and reference entries go through ImportIO.Add, and the collection entries through
        /// Crc32's own Add overloads. The order follows the attributes, so reordering changes every
        /// hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> coordinates_1, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> normals_2, Entry<bool> closed_3, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> coordIndex_4, Entry<ReadOnlyCollection<int>> pnIndex_5)
        {
            Crc32 result=new Crc32();
            ImportIO.Add(result, coordinates_1);
            result.Add(normals_2);
            ImportIO.Add(result, closed_3);
            result.Add(coordIndex_4);
            result.Add(pnIndex_5);
            return result.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Coordinates is hashed through AddDeepHash with the database and add-on map rather than
        /// as an identifier, so equivalent coordinate objects under different ids can give the same
        /// hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var result = new Crc32();
            result.AddDeepHash(Database, Coordinates, addOns);
            result.Add(Normals);
            ImportIO.Add(result, Closed);
            result.Add(CoordIndex);
            result.Add(PnIndex);
            // A null map or an id with no entry gives a null add-on list, which is then hashed as
            // the add-on set.
            var setAddOns = addOns!=null&&addOns.TryGetValue(this.IfcId, out var tmp)?tmp:null;
            result.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, setAddOns, addOns, true));
            return result.Inverse;
        }

        /// <summary>
        /// Returns false at the first difference: class id, then the deep coordinate comparison
        /// across both databases, then the collections and Closed. The add-on sets found under each
        /// object's own id are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item==null) return false;
            if (!(item is IfcTriangulatedFaceSet other)) return false;

            if (IfcClassId.IfcTriangulatedFaceSet!=other.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Coordinates, thisAddOns, other.Database, other.Coordinates, itemAddOns)) return false;
            if (!Normals.ContentEquals(other.Normals)) return false;
            if (this.Closed!=other.Closed) return false;
            if (!CoordIndex.ContentEquals(other.CoordIndex)) return false;
            if (!PnIndex.ContentEquals(other.PnIndex)) return false;
            var thisSetAddOns = thisAddOns!=null&&thisAddOns.TryGetValue(this.IfcId, out var tmpThis)?tmpThis:null;
            var otherSetAddOns = itemAddOns!=null&&itemAddOns.TryGetValue(other.IfcId, out var tmpOther)?tmpOther:null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisSetAddOns, thisAddOns, other.Database, otherSetAddOns, itemAddOns, true);
        }       
    }
}
