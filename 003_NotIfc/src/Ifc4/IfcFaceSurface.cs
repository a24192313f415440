/*
 * Defines a face that lies on a referenced surface, with a collection of bound ids, the surface id
 * and a same-sense flag. The code covers construction, STEP text import and export, copying
 * between databases, and shallow and deep comparison. Spawn and SpawnDeepCopyTo deduplicate
 * through a CRC32 content hash: a detached probe queries ExistingIfcId, and the lowest or first
 * deeply equal match is reused before a new id is allocated. Deep copying spawns the bounds and
 * then the surface into the target before hashing, maps the source id to the result, and replays
 * add-ons onto a new copy. Because the class is not sealed, both comparisons also require the
 * exact class id.
 */
namespace NotIfc.Ifc4
{
    using NotIfc;
    using Obtevia;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class IfcFaceSurface : IfcFace, IIfcSurfaceOrFaceSurface
    {
        #region Fields
        /// <summary>
        /// These hold the referenced surface and the orientation flag. The bounds collection is
        /// stored by the base face constructor.
        /// </summary>
        public readonly Entry<IfcId> FaceSurface;
        public readonly Entry<bool> SameSense;
        #endregion
        #region StaticMethods
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFaceSurface;
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The public constructor registers the object in the database. The protected one only
        /// stores fields and is used for unregistered probes and for derived types.
        /// </summary>
        public IfcFaceSurface(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3) : this(database, id, bounds_1, faceSurface_2, sameSense_3, ComputeContentHash(bounds_1, faceSurface_2, sameSense_3)) { AddToDatabase(); }
        protected IfcFaceSurface(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3, uint contentHash) : base(database, id, bounds_1, contentHash) { FaceSurface = faceSurface_2; SameSense = sameSense_3; }
        public static IfcFaceSurface Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
        {
            var contentHash = ComputeContentHash(bounds_1, faceSurface_2, sameSense_3);
            // The probe has a null database and id and is only used as a lookup key. When several
            // ids match, the smallest is returned, so ids 9 and 15 give 9.
            var existing = db.ExistingIfcId(new IfcFaceSurface(null, IfcId.Null, bounds_1, faceSurface_2, sameSense_3, contentHash));
            if (existing != null)
                return (IfcFaceSurface)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // When nothing matches, the new id is the current maximum plus one.
            var result = new IfcFaceSurface(db, new IfcId(db.MaxIfcId() + 1), bounds_1, faceSurface_2, sameSense_3, contentHash);
            result.AddToDatabase();
            return result;
        }
        [ImportIfcString("FACESURFACE")]
        public static (bool, IfcBase) TryFaceSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var parseSuccess = true;
            string dataStr;
            // Each missing trailing argument is treated like the STEP null token "$". A parse
            // failure logs a warning, substitutes a null entry, and clears parseSuccess.
            dataStr = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<ReadOnlyCollection<IfcId>> bounds_1))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Warning, $"IfcFaceSurface {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {dataStr}");
                // A failed bounds collection falls back to the shared empty id collection rather
                // than null, so later code that reads Bounds gets a usable collection.
                bounds_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            dataStr = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> faceSurface_2))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Warning, $"IfcFaceSurface {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                faceSurface_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<bool> sameSense_3))
            {
                parseSuccess = false;
                Messages.Handle(Messages.Type.Warning, $"IfcFaceSurface {id.ToIfcString()} : Cannot parse Entry<bool> from {dataStr}");
                sameSense_3 = new Entry<bool>(DataEntry.Null, false);
            }
            // The object is built and registered even when some attributes failed to parse. The
            // caller decides what to do from the first tuple item.
            return (parseSuccess, new IfcFaceSurface(database, id, bounds_1, faceSurface_2, sameSense_3));
        }
        #endregion
        #region Methods
        public override string ToString()
        {
            return $"{IfcId.ToIfcString()}= {"IFCFACESURFACE"}({Bounds.ToIfcString()},{FaceSurface.ToIfcString()},{SameSense.ToIfcString()});";
        }
        /// <summary>
        /// This yields the base face's references first, then the surface id, but only when the
        /// entry holds a value and that id is not null. An unset or null surface adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (FaceSurface.Data == DataEntry.Value)
            {
                var id = FaceSurface.Value;
                if (!id.IsNull) yield return FaceSurface.Value;
            }
        }
        /// <summary>
        /// Bounds and surface ids are both translated through map, and the public constructor
        /// registers the copy in other without any duplicate check. SameSense holds no reference
        /// and is copied unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var bounds_1 = Bounds.IfcIdCopy(map);
            var faceSurface_2 = FaceSurface.IfcIdCopy(map);
            new IfcFaceSurface(other, newIfcId, bounds_1, faceSurface_2, SameSense);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map was copied earlier in this pass, so the existing mapping is
            // kept.
            if (map.ContainsKey(IfcId))
                return;
            // The bounds and the surface are spawned into the target first, so the hash and probe
            // below are built from target ids.
            var bounds_1 = Bounds.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var faceSurface_2 = FaceSurface.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(bounds_1, faceSurface_2, SameSense);
            var existing = target.ExistingIfcId(new IfcFaceSurface(null, IfcId.Null, bounds_1, faceSurface_2, SameSense, contentHash));
            if (existing != null)
            {
                // Candidates are tested in ascending id order against the source object with
                // DeepEquals. The first match is mapped and reused, because a hash match alone
                // does not prove equal content.
                foreach (var id in existing.OrderBy(x => x.Id))
                {
                    var obj = (IfcFaceSurface)target.GetObject(id);
                    if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            // This branch runs only when no candidate matched. The copy is registered, and it is
            // recorded in map before add-ons are spawned, so each add-on can resolve its hook id.
            var i = new IfcFaceSurface(target, new IfcId(target.MaxIfcId() + 1), bounds_1, faceSurface_2, SameSense, contentHash);
            i.AddToDatabase();
            map.Add(IfcId, i.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out var addOns))
            {
                if (addOns != null)
                {
                    // Add-on ids are resolved in the source database. Ids with no object are
                    // skipped, and each remaining add-on attaches itself to the new copy.
                    foreach (var ifcId in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        ifcId.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, i.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// The body is empty, so this entity contributes nothing when copied as an add-on. AddOnTo
        /// likewise names no targets.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null || !(item is IfcFaceSurface entity))
                return false;
            // The exact class id is required, so an instance of a derived type never compares
            // equal to a plain face surface.
            if (!(IfcClassId.IfcFaceSurface == entity.ClassId()))
                return false;
            // Bounds are compared through ContentEqualsExpressSet rather than ==. The surface and
            // flag are compared as plain entries, so the surface is matched by id, not by the
            // object it points to.
            if (!Bounds.ContentEqualsExpressSet(entity.Bounds))
                return false;
            return
                FaceSurface == entity.FaceSurface &&
                SameSense == entity.SameSense;
        }
        /// <summary>
        /// This hashes bounds, surface and flag in constructor order. Bounds go through
        /// AddExpressSet, paired with the ContentEqualsExpressSet comparison in SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
        {
            var crc = new Crc32();
            ImportExtensions.AddExpressSet(crc, bounds_1);
            ImportIO.Add(crc, faceSurface_2);
            ImportIO.Add(crc, sameSense_3);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Bounds and the surface are hashed through the objects they reference rather than by id.
        /// The flag is hashed directly, and then the add-on list found under this object's id is
        /// mixed in, with a null list when the dictionary or entry is absent.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Bounds, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, FaceSurface, addOns);
            ImportIO.Add(crc, SameSense);
            List<IfcId> myAddOns;
            myAddOns = addOns != null && addOns.TryGetValue(IfcId, out var o2) ? o2 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Comparison follows the DeepHash order and returns false at the first difference. Each
        /// side's add-on list is looked up by its own id in its own dictionary before the lists are
        /// compared deeply.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcFaceSurface value))
                return false;
            if (IfcClassId.IfcFaceSurface != value.ClassId())
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Bounds, thisAddOns, value.Database, value.Bounds, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, FaceSurface, thisAddOns, (IfcDataStorage)value.Database, value.FaceSurface, itemAddOns))
                return false;
            if (SameSense != value.SameSense)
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
