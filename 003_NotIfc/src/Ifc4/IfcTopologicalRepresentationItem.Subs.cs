/*
 * Represents a face-based surface model: a set of face-set ids held in an IfcDatabase. The public
 * constructor registers the entity, and Spawn and SpawnDeepCopyTo return an existing match when
 * content hash and content agree, otherwise creating the next id.
 * TryFaceBasedSurfaceModelFromIfcString reads the first data field into FbsmFaces, and ToString
 * writes it back. Shallow comparison and hashing use the express-set helpers on FbsmFaces, while
 * the deep forms follow the referenced face sets and the add-on lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using QGuid = Obtevia.QGuid;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// The class is sealed and its content constructor is private, so the type test alone
    /// identifies it in SameContent and DeepEquals, and probes can only be built here.
    /// </summary>
    public sealed class IfcFaceBasedSurfaceModel : IfcGeometricRepresentationItem, IIfcSurfaceOrFaceSurface
    {
        /// <summary>
        /// Set of one or more face sets, each of which consists of a list of faces.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> FbsmFaces;

        public override IfcClassId ClassId() => IfcClassId.IfcFaceBasedSurfaceModel;

        /// <summary>
        /// Set of one or more face sets, each of which consists of a list of faces.
        /// </summary>
        public IfcFaceBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1)
            : this(database, id, fbsmFaces_1, ComputeContentHash(fbsmFaces_1))
        {
            // Registration runs after the private constructor has assigned FbsmFaces, so the
            // database receives a complete entity.
            AddToDatabase();
        }

        IfcFaceBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1, uint contentHash)
            : base(database, id, contentHash)
        {
            FbsmFaces = fbsmFaces_1;
        }

        /// <summary>
        /// When several equal models exist, the one with the smallest id wins. With no match, a new
        /// model is created at MaxIfcId() + 1, for example #58 when the maximum is #57.
        /// </summary>
        public static IfcFaceBasedSurfaceModel Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1)
        {
            uint hash = ComputeContentHash(fbsmFaces_1);

            var existingIds = db.ExistingIfcId(new IfcFaceBasedSurfaceModel(null, IfcId.Null, fbsmFaces_1, hash));
            if (existingIds is object)
                return (IfcFaceBasedSurfaceModel)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));

            var res = new IfcFaceBasedSurfaceModel(db, new IfcId(db.MaxIfcId() + 1), fbsmFaces_1, hash);
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// A parse failure logs an error and substitutes a Null entry with an empty collection. A
        /// model is still built and registered, and the Success flag reports the failure to the
        /// caller.
        /// </summary>
        public static (bool Success, IfcBase Entity) TryFaceBasedSurfaceModelFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string str;

            // Set[1:?] of IfcFaceSet; from string "(#123,#123,#123)"
            str = data.Count > 0 ? data[0] : "$";
            Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1;
            if (!str.TryFromIfcString(out fbsmFaces_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcFaceBasedSurfaceModel {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}"); fbsmFaces_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            return (success, new IfcFaceBasedSurfaceModel(database, id, fbsmFaces_1));
        }

        public override string ToString()
        {
            string res = IfcId.ToIfcString() + "= IFCFACEBASEDSURFACEMODEL(";
            res += FbsmFaces.ToIfcString();
            res += ");";

            return res;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Non-value entries and null collections contribute no ids, and Null ids inside the
            // collection are filtered out.
            if (FbsmFaces.Data == DataEntry.Value && FbsmFaces.Value != null)
            {
                // Get all non null IfcIds
                foreach (var id in FbsmFaces.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }
        /// <summary>
        /// Both the own id and each face-set id are remapped through map. The copy is registered by
        /// the public constructor without any duplicate check.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var Id = this.IfcId.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1 = this.FbsmFaces.IfcIdCopy(map);
            new IfcFaceBasedSurfaceModel(other, Id, fbsmFaces_1);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An already mapped model returns immediately, so repeated references produce one
            // target model.
            if (map.ContainsKey(IfcId)) return;

            // Face-set ids are translated into target ids before hashing, so the lookup compares
            // against target content.
            var fbsmFaces_1 = FbsmFaces.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            uint hash = ComputeContentHash(fbsmFaces_1);
            var existingIds = target.ExistingIfcId(new IfcFaceBasedSurfaceModel(null, IfcId.Null, fbsmFaces_1, hash));
            // Candidates are visited by ascending id, and the first that passes DeepEquals is
            // mapped and reused, since an equal hash alone is not proof of equal content.
            if (existingIds is object)
                foreach (var existingId in existingIds.OrderBy(x => x.Id))
                {
                    var existing = (IfcFaceBasedSurfaceModel)target.GetObject(existingId);
                    if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                    {
                        map.Add(IfcId, existingId);
                        return;
                    }
                }

            var e = new IfcFaceBasedSurfaceModel(target, new IfcId(target.MaxIfcId() + 1), fbsmFaces_1, hash);
            e.AddToDatabase();
            // The mapping is stored before add-ons are spawned against the new id, so re-entrant
            // calls stop at the ContainsKey check.
            map.Add(IfcId, e.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds) && addOnIds is object)
                foreach (var item in addOnIds.Select(id => Database.GetObject(id)).Where(x => x is object))
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, e.IfcId);
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // AddOn hook is not implemented for this entity!
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcFaceBasedSurfaceModel ent)
                return (FbsmFaces.ContentEqualsExpressSet(ent.FbsmFaces));

            return false;
        }

        /// <summary>
        /// Only FbsmFaces enters the hash, so models with equal face sets hash alike regardless of
        /// id or database.
        /// </summary>
        static uint ComputeContentHash(
            Entry<ReadOnlyCollection<IfcId>> fbsmFaces_1
            )
        {
            var crc = new Crc32();
            crc.AddExpressSet(fbsmFaces_1);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, FbsmFaces, addOns);
            // A missing add-on map or entry becomes null, and that null goes into the same add-on
            // hash call.
            List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundIds) ? foundIds : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));

            return crc.Inverse;
        }
        /// <summary>
        /// FbsmFaces is compared deeply across both databases, and the add-on lists of each side,
        /// found by each side's own id, must then also match.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;

            if (!(item is IfcFaceBasedSurfaceModel ent))
                return false;

            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, FbsmFaces, thisAddOns, ent.Database, ent.FbsmFaces, itemAddOns))
                return false;

            List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
            List<IfcId> itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(ent.IfcId, out List<IfcId> itemFound) ? itemFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, ent.Database, itemAddOnIds, itemAddOns, true);
        }

    }
}
