/*
 * Defines a faceted boundary-representation solid that refers to a single outer shell through the
 * Outer entry inherited from its base. The code covers construction, STEP text import and export,
 * copying between databases, and shallow and deep comparison. Spawn and SpawnDeepCopyTo avoid
 * duplicates with a CRC32 hash of that one reference: a detached probe queries ExistingIfcId, and
 * the lowest or first deeply equal id is reused. Deep copying spawns the shell before this object,
 * records the mapping, and then replays this object's add-ons onto the new copy.
 */
namespace NotIfc.Ifc4
{
    using NotIfc;
    using Obtevia;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class IfcFacetedBrep : IfcManifoldSolidBrep
    {
        #region StaticMethods
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFacetedBrep;
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The public constructor registers the object through AddToDatabase. The protected one
        /// only passes the shell and hash to the base, which supports probes with a null database
        /// and derived types.
        /// </summary>
        public IfcFacetedBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1) : this(database, id, outer_1, ComputeContentHash(outer_1)) { AddToDatabase(); }
        protected IfcFacetedBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, uint contentHash) : base(database, id, outer_1, contentHash) { }
        public static IfcFacetedBrep Spawn(IfcDatabase db, Entry<IfcId> outer_1)
        {
            var contentHash = ComputeContentHash(outer_1);
            // The probe only serves as a lookup key. If, for example, ids 4 and 11 match, 4 is
            // returned, and otherwise the object is created with the next free id.
            var existing = db.ExistingIfcId(new IfcFacetedBrep(null, IfcId.Null, outer_1, contentHash));
            if (existing != null)
                return (IfcFacetedBrep)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            var result = new IfcFacetedBrep(db, new IfcId(db.MaxIfcId() + 1), outer_1, contentHash);
            result.AddToDatabase();
            return result;
        }
        [ImportIfcString("FACETEDBREP")]
        public static (bool, IfcBase) TryFacetedBrepFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var parseSuccess = true;
            string dataStr;
            // A missing first argument is treated like the STEP null token "$". A parse failure
            // logs a warning, uses a null shell entry, and still builds and registers the object.
            dataStr = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> outer_1))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Warning, $"IfcFacetedBrep {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (parseSuccess, new IfcFacetedBrep(database, id, outer_1));
        }
        #endregion
        #region Methods
        public override string ToString()
        {
            return $"{IfcId.ToIfcString()}= {"IFCFACETEDBREP"}({Outer.ToIfcString()});";
        }
        /// <summary>
        /// This type has no references of its own, so the shell id reported by the base covers all
        /// of them.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Both ids are translated through map, and the copy is registered in other by the public
        /// constructor with no duplicate check.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var outer_1 = Outer.IfcIdCopy(map);
            new IfcFacetedBrep(other, newIfcId, outer_1);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // This stops when the object was already copied in this pass.
            if (map.ContainsKey(IfcId))
                return;
            // The shell is spawned first, so the hash and probe use its target id.
            var outer_1 = Outer.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(outer_1);
            var existing = target.ExistingIfcId(new IfcFacetedBrep(null, IfcId.Null, outer_1, contentHash));
            if (existing != null)
            {
                // Candidates sharing the hash are checked in ascending id order. The first deeply
                // equal one is mapped and reused, and nothing new is created.
                foreach (var id in existing.OrderBy(x => x.Id))
                {
                    var obj = (IfcFacetedBrep)target.GetObject(id);
                    if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            // This runs only when no candidate matched. The new copy is mapped before add-ons are
            // spawned, because add-ons hook onto its id.
            var i = new IfcFacetedBrep(target, new IfcId(target.MaxIfcId() + 1), outer_1, contentHash);
            i.AddToDatabase();
            map.Add(IfcId, i.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out var addOns))
            {
                if (addOns != null)
                {
                    foreach (var ifcId in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        ifcId.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, i.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// The body is empty, which matches AddOnTo returning no targets for this entity.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null || !(item is IfcFacetedBrep entity))
                return false;
            // The exact class id is required, so derived types never compare equal here. The shell
            // is compared by its id entry only.
            if (!(IfcClassId.IfcFacetedBrep == entity.ClassId()))
                return false;
            return
                Outer == entity.Outer;
        }
        /// <summary>
        /// The hash covers only the shell entry, so two solids that reference the same shell id
        /// share a hash and are told apart, if at all, by the later checks.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> outer_1)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, outer_1);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// The shell is hashed through its referenced content rather than by id. The hash of the
        /// add-on list stored under this object's id is then added, with a null list when none is
        /// found.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Outer, addOns);
            List<IfcId> myAddOns;
            myAddOns = addOns != null && addOns.TryGetValue(IfcId, out var o2) ? o2 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// The class id and the shell are checked deeply, each in its own database. Then the two
        /// sides' add-on lists are compared, each looked up by its own id in its own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcFacetedBrep value))
                return false;
            if (IfcClassId.IfcFacetedBrep != value.ClassId())
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Outer, thisAddOns, (IfcDataStorage)value.Database, value.Outer, itemAddOns))
                return false;
            List<IfcId> thisMyAddOns;
            thisMyAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var to1) ? to1 : null;
            List<IfcId> itemMyAddOns;
            itemMyAddOns = itemAddOns != null && itemAddOns.TryGetValue(value.IfcId, out var ao1) ? ao1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisMyAddOns, thisAddOns, value.Database, itemMyAddOns, itemAddOns, true);
        }
        #endregion
    }
}
