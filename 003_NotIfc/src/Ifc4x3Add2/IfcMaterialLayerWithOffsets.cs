/*
 * Represents a material layer that adds an offset direction and a list of offset values to the
 * attributes of IfcMaterialLayer, and supports parsing, writing, copying, deduplicating and
 * comparing such records in an IfcDatabase. Every construction path computes a CRC32 content hash
 * from all nine attributes before the base constructor runs. The public constructor then registers
 * the object, while the private one leaves it unregistered so it can serve as a lookup probe.
 * SameContent, the content hash, DeepHash and DeepEquals visit the same attributes in the same
 * order, so records judged equal also hash alike.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the attribute list covered by the hash and comparison methods below is fixed for
    /// every instance of this type.
    /// </summary>
    public sealed class IfcMaterialLayerWithOffsets : IfcMaterialLayer
    {
        /// <summary>
        /// Direction the offsets apply along; the Entry carries a DataEntry tag beside the value,
        /// so an absent attribute is distinct from a real enum value.
        /// </summary>
        public readonly Entry<IfcLayerSetDirectionEnum> OffsetDirection;
        /// <summary>
        /// Offset amounts as a read-only list, compared element by element through ContentEquals in
        /// SameContent and DeepEquals.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<double>> OffsetValues;
        public override IfcClassId ClassId() => IfcClassId.IfcMaterialLayerWithOffsets;
        /// <summary>
        /// Registers the object in the given database right after construction, so the id passed
        /// must be the one it is to occupy; the content hash is computed first so the base
        /// constructor receives it.
        /// </summary>
        public IfcMaterialLayerWithOffsets(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<int> priority_7, Entry<IfcLayerSetDirectionEnum> offsetDirection_8, Entry<ReadOnlyCollection<double>> offsetValues_9)
            : this(database, id, material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9, ComputeContentHash(material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9))
        { AddToDatabase(); }
        /// <summary>
        /// Does not register the object: Spawn uses it with a null database and IfcId.Null to build
        /// a throwaway probe for the duplicate lookup, and again with the real database before
        /// calling AddToDatabase itself.
        /// </summary>
        private IfcMaterialLayerWithOffsets(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<int> priority_7, Entry<IfcLayerSetDirectionEnum> offsetDirection_8, Entry<ReadOnlyCollection<double>> offsetValues_9, uint contentHash)
            : base(database, id, material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, contentHash)
        { OffsetDirection = offsetDirection_8; OffsetValues = offsetValues_9; }

        /// <summary>
        /// Returns an existing record with the same content if the database holds one, otherwise
        /// creates one. For example, if matching records sit at ids 12 and 7, the one at 7 is
        /// returned; if none match and the highest id is 40, the new record gets id 41.
        /// </summary>
        public static IfcMaterialLayerWithOffsets Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<int> priority_7, Entry<IfcLayerSetDirectionEnum> offsetDirection_8, Entry<ReadOnlyCollection<double>> offsetValues_9)
        {
            var contentHash = ComputeContentHash(material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9);
            // The probe goes through the private constructor, so the lookup itself adds nothing to
            // the database; a null result means no match.
            var other = db.ExistingIfcId(new IfcMaterialLayerWithOffsets(null, IfcId.Null, material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9, contentHash));
            // Several matching ids may exist, and taking the minimum makes the choice independent
            // of their order.
            if (other != null) return (IfcMaterialLayerWithOffsets)db.GetObject(new IfcId(other.Select(x => x.Id).Min()));
            // The precomputed hash is reused here, and registration follows only once the id is
            // fixed.
            var item = new IfcMaterialLayerWithOffsets(db, new IfcId(db.MaxIfcId() + 1), material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9, contentHash);
            item.AddToDatabase(); return item;
        }

        /// <summary>
        /// Reads the nine attributes by position, treating a missing position as "$", the STEP null
        /// marker. On a parse failure the error is reported, isValid becomes false and a
        /// Null-tagged entry with a default value is used, so an object is always built and
        /// registered by the public constructor; callers must check isValid.
        /// </summary>
        public static (bool isValid, IfcBase value) TryMaterialLayerWithOffsetsFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;
            var isValid = true;
            s = 0 < data.Count ? data[0] : "$"; Entry<IfcId> material_1; if (!ImportIO.TryFromIfcString(s, out material_1)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialLayerWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$"; Entry<double> layerThickness_2; if (!ImportIO.TryFromIfcString(s, out layerThickness_2)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialLayerWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); layerThickness_2 = new Entry<double>(DataEntry.Null, 0d); }
            s = 2 < data.Count ? data[2] : "$"; Entry<LOGICAL> isVentilated_3; if (!ImportIO.TryFromIfcString(s, out isVentilated_3)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialLayerWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s); isVentilated_3 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }
            s = 3 < data.Count ? data[3] : "$"; Entry<IfcId> name_4; if (!ImportIO.TryFromIfcString(s, out name_4)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialLayerWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$"; Entry<IfcId> description_5; if (!ImportIO.TryFromIfcString(s, out description_5)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialLayerWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$"; Entry<IfcId> category_6; if (!ImportIO.TryFromIfcString(s, out category_6)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialLayerWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); category_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 6 < data.Count ? data[6] : "$"; Entry<int> priority_7; if (!ImportIO.TryFromIfcString(s, out priority_7)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialLayerWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + s); priority_7 = new Entry<int>(DataEntry.Null, 0); }
            s = 7 < data.Count ? data[7] : "$"; Entry<IfcLayerSetDirectionEnum> offsetDirection_8; if (!ImportIO.TryFromIfcString(s, out offsetDirection_8)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialLayerWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcLayerSetDirectionEnum> from " + s); offsetDirection_8 = new Entry<IfcLayerSetDirectionEnum>(DataEntry.Null, IfcLayerSetDirectionEnum.NULL); }
            s = 8 < data.Count ? data[8] : "$"; Entry<ReadOnlyCollection<double>> offsetValues_9; if (!ImportIO.TryFromIfcString(s, out offsetValues_9)) { isValid = false; Messages.Handle(Messages.Type.Error, "IfcMaterialLayerWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s); offsetValues_9 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
            return (isValid, new IfcMaterialLayerWithOffsets(database, id, material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9));
        }
        /// <summary>
        /// Writes the attributes in the order the parser reads them; Name, Description and Category
        /// go through SelectToIfcString with the owning database, while Material is written from
        /// its id alone.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(base.IfcId) + "= IFCMATERIALLAYERWITHOFFSETS(" + ImportIO.ToIfcString(Material) + "," + ImportIO.ToIfcString(LayerThickness) + "," + ImportIO.ToIfcString(IsVentilated) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(Category, Database) + "," + ImportIO.ToIfcString(Priority) + "," + ImportIO.ToIfcString(OffsetDirection) + "," + ImportIO.ToIfcString(OffsetValues) + ");";
        /// <summary>
        /// The two added attributes hold no ids, so the references are exactly those of the base
        /// layer.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds()) yield return x;
        }
        /// <summary>
        /// Builds the copy in another database: the object's own id and each id-bearing attribute
        /// are translated through map, value attributes pass unchanged, and the public constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = base.IfcId.IfcIdCopy(map);
            var material_1 = Material.IfcIdCopy(map);
            var name_4 = Name.IfcIdCopy(map);
            var description_5 = Description.IfcIdCopy(map);
            var category_6 = Category.IfcIdCopy(map);
            new IfcMaterialLayerWithOffsets(other, id, material_1, LayerThickness, IsVentilated, name_4, description_5, category_6, Priority, OffsetDirection, OffsetValues);
        }

        /// <summary>
        /// For this type, data equality and content equality are the same check.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Compares all nine attributes and stops at the first difference; OffsetValues goes
        /// through ContentEquals so the two lists are compared by their elements.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        { if (!(item is IfcMaterialLayerWithOffsets i)) return false;
        if (Material != i.Material) return false;
        if (LayerThickness != i.LayerThickness) return false;
        if (IsVentilated != i.IsVentilated) return false;
        if (Name != i.Name) return false;
        if (Description != i.Description) return false;
        if (Category != i.Category) return false;
        if (Priority != i.Priority) return false;
        if (OffsetDirection != i.OffsetDirection) return false;
        if(!OffsetValues.ContentEquals(i.OffsetValues)) return false;
        return true; }

        /// <summary>
        /// Feeds every attribute into a CRC32 in declaration order and returns its Inverse. It must
        /// cover the same attributes as SameContent, so records judged equal get equal hashes;
        /// Spawn's probe carries this hash into the lookup.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<int> priority_7, Entry<IfcLayerSetDirectionEnum> offsetDirection_8, Entry<ReadOnlyCollection<double>> offsetValues_9)
        {
            var crc = new Crc32();
            crc.Add(material_1);
            crc.Add(layerThickness_2);
            crc.Add(isVentilated_3);
            crc.Add(name_4);
            crc.Add(description_5);
            crc.Add(category_6);
            crc.Add(priority_7);
            // The enum adds its presence tag, then its value only when present, so two absent
            // entries hash alike whatever value they store: an absent entry adds one byte, a set
            // direction adds two.
            crc.Add((byte)offsetDirection_8.Data); if (offsetDirection_8.Data == DataEntry.Value) crc.Add((byte)offsetDirection_8.Value);
            crc.Add(offsetValues_9);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this record attaches itself to no other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Unlike the content hash, referenced objects contribute their own deep hashes instead of
        /// their ids, so equal structures numbered differently in different databases can hash
        /// alike; value attributes are hashed as in ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Material, addOns);
            crc.Add(LayerThickness);
            crc.Add(IsVentilated);
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, Category, addOns);
            crc.Add(Priority);
            crc.Add((byte)OffsetDirection.Data); if (OffsetDirection.Data == DataEntry.Value) crc.Add((byte)OffsetDirection.Value);
            crc.Add(OffsetValues);
            // Add-ons recorded under this object's id are folded in last; with no map or no entry,
            // a null set is passed.
            var add = addOns != null && addOns.TryGetValue(IfcId, out var f) ? f : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash attribute by attribute: references are followed into each side's own
        /// database, values are compared directly, and the add-on sets of both objects are compared
        /// last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false; if (!(item is IfcMaterialLayerWithOffsets i)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Material, thisAddOns, i.Database, i.Material, itemAddOns)) return false;
            if (LayerThickness != i.LayerThickness) return false;
            if (IsVentilated != i.IsVentilated) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Category, thisAddOns, i.Database, i.Category, itemAddOns)) return false;
            if (Priority != i.Priority) return false;
            if (OffsetDirection != i.OffsetDirection) return false;
            if (!OffsetValues.ContentEquals(i.OffsetValues)) return false;
            // Each side looks up its add-ons under its own id in its own map, falling back to
            // null.
            var add = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var f) ? f : null;
            var iAdd = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var d) ? d : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, add, thisAddOns, i.Database, iAdd, itemAddOns, true);
        }
    }
}
