/*
 * Represents a face that holds a list of bound ids and ties it to an IfcDatabase. The public
 * constructor registers the entity as soon as it is built. Spawn and SpawnDeepCopyTo first look up
 * entities with the same content hash and reuse a match before creating a new id.
 * TryFaceFromIfcString reads the first data field into Bounds, and ToString writes it back in the
 * same step-line form. Shallow comparison checks Bounds through the express-set helpers, while the
 * deep variants also follow the referenced ids and the add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using QGuid = Obtevia.QGuid;

namespace NotIfc.Ifc4
{
    public class IfcFace : IfcTopologicalRepresentationItem
    {
        /// <summary>
        /// List of IfcFaceBound, exactly one of which declared as FaceOuterBound. Concept: OrientedElementSet
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Bounds;

        public override IfcClassId ClassId() => IfcClassId.IfcFace;

        /// <summary>
        /// List of IfcFaceBound, exactly one of which declared as FaceOuterBound. Concept: OrientedElementSet
        /// </summary>
        public IfcFace(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1)
            : this(database, id, bounds_1, ComputeContentHash(bounds_1))
        {
            // Registration happens here, after the protected constructor has set Bounds, so the
            // database never receives a half-built face. The parser and AddCopyTo rely on this
            // automatic registration.
            AddToDatabase();
        }

        /// <summary>
        /// This constructor does not register the entity. Spawn uses it to build lookup probes with
        /// a null database and a Null id, and it also builds entities that are registered
        /// explicitly afterwards.
        /// </summary>
        protected IfcFace(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1, uint contentHash)
            : base(database, id, contentHash)
        {
            Bounds = bounds_1;
        }

        /// <summary>
        /// A non-null result from ExistingIfcId means at least one face with equal content already
        /// exists, and the one with the smallest id is returned. For example, matches #7 and #3
        /// give #3. Otherwise a new face gets the next free id.
        /// </summary>
        public static IfcFace Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> bounds_1)
        {
            uint hash = ComputeContentHash(bounds_1);
            var existingIds = db.ExistingIfcId(new IfcFace(null, IfcId.Null, bounds_1, hash));
            if (existingIds is object)
                return (IfcFace)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            // The new id is one past the largest id in use, so a database whose maximum is #120
            // gets #121.
            var res = new IfcFace(db, new IfcId(db.MaxIfcId() + 1), bounds_1: bounds_1, hash);
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Even when parsing fails, an entity is still built and registered with a Null, empty
        /// Bounds. The error is reported through the Success flag and Messages.Handle. The QGuid
        /// argument is not read here.
        /// </summary>
        public static (bool Success, IfcBase Entity) TryFaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string str;
            // List[OBJECT]; from string "(#123,#123,#123)"
            str = data.Count > 0 ? data[0] : "$";
            Entry<ReadOnlyCollection<IfcId>> bounds_1;
            if (!str.TryFromIfcString(out bounds_1)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcFace {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}"); bounds_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            return (success, new IfcFace(database, id, bounds_1));
        }

        public override string ToString()
        {
            string res = IfcId.ToIfcString() + "= IFCFACE(";
            res += Bounds.ToIfcString();
            res += ");";

            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // An entry that is not a value, or a null collection, yields nothing. Null ids inside
            // the list are skipped, so callers only receive real references.
            if (Bounds.Data == DataEntry.Value && Bounds.Value != null)
            {
                // Get all non null IfcIds
                foreach (var id in Bounds.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }

        /// <summary>
        /// The own id and every bound id are remapped through map. The public constructor registers
        /// the copy in the other database without any duplicate lookup.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var Id = IfcId.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> bounds_1 = Bounds.IfcIdCopy(map);
            new IfcFace(other, Id, bounds_1);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity that is already mapped was copied earlier, so shared or repeated
            // references produce a single target entity.
            if (map.ContainsKey(IfcId)) return;

            // Bounds are translated into target ids before hashing, so the hash and the lookup
            // describe the face as it would exist in the target.
            var bounds_1 = Bounds.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            uint hash = ComputeContentHash(bounds_1);
            var existingIds = target.ExistingIfcId(new IfcFace(null, IfcId.Null, bounds_1, hash));
            // Candidates are tried in ascending id order. A hash match alone does not confirm
            // equality, so each candidate must also pass DeepEquals, and the first one that passes
            // is reused.
            if (existingIds is object)
                foreach (var existingId in existingIds.OrderBy(x => x.Id))
                {
                    var existing = (IfcFace)target.GetObject(existingId);
                    if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                    {
                        map.Add(IfcId, existingId);
                        return;
                    }
                }

            var e = new IfcFace(target, new IfcId(target.MaxIfcId() + 1), bounds_1, hash);
            e.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so any later call that reaches
            // this face returns at the early ContainsKey check.
            map.Add(IfcId, e.IfcId);
            // Each add-on of the source face is spawned against the new target id. Add-on ids that
            // no longer resolve to an object are skipped.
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
            // The ClassId test rejects subclasses that report a different class id, even though
            // the type pattern accepts them.
            if (item is IfcFace ent && IfcClassId.IfcFace == ent.ClassId())
                return Bounds.ContentEqualsExpressSet(ent.Bounds);

            return false;
        }

        /// <summary>
        /// Only Bounds feeds the hash; the id and the database do not. Equal faces anywhere
        /// therefore hash alike, which the lookups in Spawn and SpawnDeepCopyTo depend on.
        /// </summary>
        static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> bounds_1)
        {
            var crc = new Crc32();
            crc.AddExpressSet(bounds_1);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Bounds, addOns);
            // When there is no add-on map or no entry for this id, null is passed on, so faces
            // with and without add-ons hash through the same call.
            List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundIds) ? foundIds : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks run from cheapest to costliest: null, type, class id, then the deep comparison of
        /// Bounds across both databases, and finally the add-on lists.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;

            if (!(item is IfcFace ent))
                return false;

            if (IfcClassId.IfcFace != ent.ClassId())
                return false;

            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Bounds, thisAddOns, ent.Database, ent.Bounds, itemAddOns))
                return false;

            List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
            List<IfcId> itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(ent.IfcId, out List<IfcId> itemFound) ? itemFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, ent.Database, itemAddOnIds, itemAddOns, true);
        }

        #region Inverse references
        /// <summary>
        /// Get all <c>IfcTextureMap</c> for which <c>IfcTextureMap.MappedTo</c> references this instance.
        /// </summary>
        /// Defining attribute: MAPPED TO
        /// Attribute at referenced instance: <c>IfcTextureMap.MappedTo</c>
        public IEnumerable<IfcTextureMap> HasTextureMaps => Database.GetAllEntitiesOfType(IfcClassId.IfcTextureMap).Select(x => (IfcTextureMap)x).Where(x => x.MappedTo.Data == DataEntry.Value && x.MappedTo.Value == IfcId);
        #endregion Inverse references
    }
}
