/*
 * Represents a face bound: one loop reference plus an orientation flag, kept in an IfcDatabase.
 * Public construction registers the entity immediately. Spawn and SpawnDeepCopyTo reuse an
 * existing entity whose content hash and content match before allocating the next id. Parsing
 * reads the loop id and the flag from the first two data fields, and ToString writes them back in
 * that order. Only Bound is a reference, so only Bound is remapped on copy and followed in deep
 * hashing and comparison, while Orientation is compared and copied as a plain value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using QGuid = Obtevia.QGuid;

namespace NotIfc.Ifc4
{
    public class IfcFaceBound : IfcTopologicalRepresentationItem
    {
        /// <summary>
        /// Curve-based topological entity of one or more edge loop(s) and corresponding vertices
        /// </summary>
        public readonly Entry<IfcId> Bound;
        /// <summary>
        /// Orientation of use of bounding edge loop; if TRUE, the bound has the same sense as the oriented edge list; if FALSE it has the opposite sense
        /// </summary>
        public readonly Entry<bool> Orientation;

        public override IfcClassId ClassId() => IfcClassId.IfcFaceBound;

        /// <summary>
        /// Curve-based topological entity of one or more edge loop(s) and corresponding vertices
        /// </summary>
        public IfcFaceBound(IfcDatabase database, IfcId id, Entry<IfcId> bound_1, Entry<bool> orientation_2)
            : this(database, id, bound_1, orientation_2, ComputeContentHash(bound_1, orientation_2))
        {
            // Registration follows the protected constructor, so both Bound and Orientation are
            // set before the database sees the entity.
            AddToDatabase();
        }

        /// <summary>
        /// This constructor does not register the entity. It serves as the lookup probe in Spawn
        /// and SpawnDeepCopyTo and builds entities that are then registered explicitly.
        /// </summary>
        protected IfcFaceBound(IfcDatabase database, IfcId id, Entry<IfcId> bound_1, Entry<bool> orientation_2, uint contentHash)
            : base(database, id, contentHash)
        {
            Bound = bound_1;
            Orientation = orientation_2;
        }

        /// <summary>
        /// Returns the matching bound with the smallest id if one exists. For example, matches #12
        /// and #9 return #9. Otherwise it creates a new bound at MaxIfcId() + 1.
        /// </summary>
        public static IfcFaceBound Spawn(IfcDatabase db, Entry<IfcId> bound_1, Entry<bool> orientation_2)
        {
            uint hash = ComputeContentHash(bound_1, orientation_2);
            var existingIds = db.ExistingIfcId(new IfcFaceBound(null, IfcId.Null, bound_1, orientation_2, hash));
            if (existingIds is object)
                return (IfcFaceBound)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            var res = new IfcFaceBound(db, new IfcId(db.MaxIfcId() + 1), bound_1: bound_1, orientation_2: orientation_2, hash);
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Each field is parsed on its own, and a failure in either one sets Success to false
        /// without stopping the other. Failed fields fall back to Null entries: Null id for Bound,
        /// and Null with false for Orientation. The entity is always built and registered.
        /// </summary>
        public static (bool Success, IfcBase Entity) TryFaceBoundFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string str;
            // IfcLoop; from string "#123"
            str = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> bound_1;
            if (!str.TryFromIfcString(out bound_1)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcFaceBound {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str}"); bound_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // BOOLEAN; from string ".T."
            str = data.Count > 1 ? data[1] : "$";
            Entry<bool> orientation_2;
            if (!str.TryFromIfcString(out orientation_2)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcFaceBound {id.ToIfcString()} : Cannot parse Entry<bool> from {str}"); orientation_2 = new Entry<bool>(DataEntry.Null, false); }
            return (success, new IfcFaceBound(database, id, bound_1, orientation_2));
        }

        public override string ToString()
        {
            string res = IfcId.ToIfcString() + "= IFCFACEBOUND(";
            // A comma separates the two attributes, matching the field order the parser expects.
            res += Bound.ToIfcString() + ",";
            res += Orientation.ToIfcString();
            res += ");";

            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only a value entry with a non-null id is reported, so the sequence holds at most one
            // id.
            if (Bound.Data == DataEntry.Value)
            {
                var boundId = Bound.Value;
                if (!boundId.IsNull) yield return Bound.Value;
            }
        }
        /// <summary>
        /// Only Bound is remapped through map. Orientation holds no ids, so the same entry is
        /// passed to the copy unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var Id = IfcId.IfcIdCopy(map);
            Entry<IfcId> bound_1 = Bound.IfcIdCopy(map);
            new IfcFaceBound(other, Id, bound_1, Orientation);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An already mapped bound returns at once, so a loop shared by several faces is copied
            // only once.
            if (map.ContainsKey(IfcId)) return;

            // The loop reference is translated into a target id first, because the hash and the
            // duplicate lookup must use target-side ids.
            var bound_1 = Bound.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            uint hash = ComputeContentHash(bound_1, Orientation);
            var existingIds = target.ExistingIfcId(new IfcFaceBound(null, IfcId.Null, bound_1, Orientation, hash));
            // Candidates are tried in ascending id order, and only those that also pass DeepEquals
            // are reused, which guards against hash collisions.
            if (existingIds is object)
                foreach (var existingId in existingIds.OrderBy(x => x.Id))
                {
                    var existing = (IfcFaceBound)target.GetObject(existingId);
                    if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                    {
                        map.Add(IfcId, existingId);
                        return;
                    }
                }

            var e = new IfcFaceBound(target, new IfcId(target.MaxIfcId() + 1), bound_1, Orientation, hash);
            e.AddToDatabase();
            // Recording the mapping before spawning add-ons makes any repeated call for this bound
            // stop at the ContainsKey check.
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
            // Both entries are compared with ==, and the result is true only when Bound and
            // Orientation both match and the class id is IfcFaceBound.
            if (item is IfcFaceBound ent)
                if (IfcClassId.IfcFaceBound == ent.ClassId())
                    if (Bound == ent.Bound)
                        return Orientation == ent.Orientation;

            return false;
        }

        /// <summary>
        /// The hash covers Bound and Orientation but not the id. Two bounds on the same loop with
        /// opposite orientation therefore hash differently, while identical bounds hash alike.
        /// </summary>
        static uint ComputeContentHash(
            Entry<IfcId> bound_1,
            Entry<bool> orientation_2
            )
        {
            var crc = new Crc32();
            crc.Add(bound_1);
            crc.Add(orientation_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // The loop is hashed through the database, not by its id alone, so equal loops stored
            // under different ids in two databases can produce the same deep hash.
            ImportDeepComparison.AddDeepHash(crc, Database, Bound, addOns);
            crc.Add(Orientation);
            List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundIds) ? foundIds : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Orientation is a plain value and is compared directly after the deep loop comparison.
        /// The add-on lists, looked up by each side's own id, decide the final result.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;

            if (!(item is IfcFaceBound ent))
                return false;

            if (IfcClassId.IfcFaceBound != ent.ClassId())
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Bound, thisAddOns, ent.Database, ent.Bound, itemAddOns))
                return false;

            if (Orientation != ent.Orientation)
                return false;

            List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
            List<IfcId> itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(ent.IfcId, out List<IfcId> itemFound) ? itemFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, ent.Database, itemAddOnIds, itemAddOns, true);
        }
    }
}
