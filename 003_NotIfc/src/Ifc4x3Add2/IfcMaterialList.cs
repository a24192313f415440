/*
 * Represents a material given as a list of material ids, with parsing, writing, copying,
 * deduplication and comparison within an IfcDatabase. As with IfcMaterialLayerWithOffsets, a CRC32
 * content hash of the list is computed before the base constructor runs. The public constructor
 * registers the object, and the private one builds unregistered probes for Spawn's lookup. The
 * content hash, SameContent, DeepHash and DeepEquals all cover the single Materials attribute, so
 * records with equal lists are found as duplicates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMaterialList : IfcBase, IIfcMaterialSelect, IMaterialSelect
    {
        /// <summary>
        /// Ids of the listed materials; the Data tag tells whether the list is present at all.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Materials;
        public override IfcClassId ClassId() => IfcClassId.IfcMaterialList;
        public IfcMaterialList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materials_1)
            : this(database, id, materials_1, ComputeContentHash(materials_1))
        { AddToDatabase(); }
        private IfcMaterialList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materials_1, uint contentHash)
            : base(database, id, contentHash)
        { Materials = materials_1; }

        /// <summary>
        /// Reuses the lowest-id record with an equal list if one exists, otherwise registers a new
        /// record at one past the current maximum id.
        /// </summary>
        public static IfcMaterialList Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> materials_1)
        {
            var contentHash = ComputeContentHash(materials_1);
            var other = db.ExistingIfcId(new IfcMaterialList(null, IfcId.Null, materials_1, contentHash));
            if (other != null) return (IfcMaterialList)db.GetObject(new IfcId(other.Select(x => x.Id).Min()));
            var item = new IfcMaterialList(db, new IfcId(db.MaxIfcId() + 1), materials_1, contentHash);
            item.AddToDatabase(); return item;
        }

        public static (bool isValid, IfcBase value) TryMaterialListFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;
            var isValid = true;
            // A missing position defaults to "$"; on failure the error is reported, an empty list
            // tagged Null is used, and the record is still created and registered with isValid
            // false.
            s = 0 < data.Count ? data[0] : "$"; Entry<ReadOnlyCollection<IfcId>> materials_1; if (!ImportIO.TryFromIfcString(s, out materials_1)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialList " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); materials_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            return (isValid, new IfcMaterialList(database, id, materials_1));
        }
        public override string ToString() => ImportIO.ToIfcString(base.IfcId) + "= IFCMATERIALLIST(" + ImportIO.ToIfcString(Materials) + ");";
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields ids only when the list is present and non-null, skipping null ids, so an
            // absent list contributes no references.
            if (Materials.Data == DataEntry.Value && Materials.Value != null) foreach (var x in Materials.Value.Where(id => !id.IsNull)) yield return x;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = base.IfcId.IfcIdCopy(map);
            // Every id in the list is translated through map before the copy is registered in
            // other.
            var materials_1 = Materials.IfcIdCopy(map);
            new IfcMaterialList(other, id, materials_1);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        { if (!(item is IfcMaterialList i)) return false;
        // The lists are compared by their elements through ContentEquals.
        if(!Materials.ContentEquals(i.Materials)) return false;
        return true; }

        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> materials_1)
        {
            var crc = new Crc32();
            crc.Add(materials_1);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // Each listed material contributes its deep hash rather than its id.
            crc.AddDeepHash(Database, Materials, addOns);
            var add = addOns != null && addOns.TryGetValue(IfcId, out var f) ? f : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false; if (!(item is IfcMaterialList i)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Materials, thisAddOns, i.Database, i.Materials, itemAddOns)) return false;
            // Add-ons are looked up per side under each object's own id, then compared as sets.
            var add = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var f) ? f : null;
            var iAdd = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var d) ? d : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, add, thisAddOns, i.Database, iAdd, itemAddOns, true);
        }
    }
}
