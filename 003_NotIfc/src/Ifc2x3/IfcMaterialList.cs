#pragma warning disable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;


#nullable enable

namespace NotIfc.Ifc2x3
{
    /// <summary>ENTITY IfcMaterialList</summary>
    /// <code>
    /// ENTITY IfcMaterialList
    ///  SUBTYPE OF (IfcMaterialSelect);
    ///  Materials : LIST [1: ?] OF IfcMaterial;
    /// END_ENTITY;
    /// </code>
    public sealed class IfcMaterialList : IfcBase, IIfcMaterialSelect, IMaterialSelect, IIfcObjectReferenceSelect
    {
        #region Attributes
        /// <summary>IfcMaterialList.Materials</summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Materials;
        #endregion

        #region Table Value
        public override IfcClassId ClassId() => IfcClassId.IfcMaterialList;
        #endregion

        #region Constructor
        /// <summary>New IfcMaterialList in IfcDatabase</summary>
        public IfcMaterialList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materials_1) : this(database, id, materials_1, ComputeContentHash(materials_1)) => AddToDatabase();
        /// <summary>New IfcMaterialList in IfcDatabase with contentHash</summary>
        private IfcMaterialList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materials_1, uint contentHash) : base(database, id, contentHash)
        {
            Materials = materials_1;
        }
        #endregion

        #region Existing
        /// <summary>Rent IfcMaterialList, returned entity may be new or already existing</summary>
        public static IfcMaterialList Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> materials_1)
        {
            var hash = ComputeContentHash(materials_1);
            // The probe is built with a null database and is never registered; it serves only to
            // find an entity with identical content.
            var existing = db.ExistingIfcId(new IfcMaterialList(null!, IfcId.Null, materials_1, hash));
            // The lowest matching id is returned, so the same existing list is reused on every
            // call.
            if (existing != null) return (IfcMaterialList)db.GetObject(new IfcId(existing.Min(x => x.Id)));
            // The next id after the current maximum is used, and registration is done explicitly
            // because the private constructor leaves it out.
            var item = new IfcMaterialList(db, new IfcId(db.MaxIfcId() + 1), materials_1, hash);
            item.AddToDatabase();
            return item;
        }
        #endregion

        #region Try Import
        /// <summary>IfcMaterialList import</summary>
        public static (bool, IfcBase) TryMaterialListFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;
            // A missing attribute reads as "$", so an empty data list yields an unset list rather
            // than an index error.
            var s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> materials_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcMaterialList " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // A parse failure leaves the list unset and empty, but the entity is still added
                // to the database; the flag carries the error.
                materials_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (ok, new IfcMaterialList(database, id, materials_1));
        }
        #endregion

        #region ToString
        /// <summary>IFC String representation</summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCMATERIALLIST(" + Materials.ToIfcString() +
            ");";
        #endregion

        #region ReferencedEntities
        /// <summary>Enumerates entities referenced by this Ifc Entity</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Materials.Data == DataEntry.Value)
            {
                if (Materials.Value != null)
                {
                    // Null ids are filtered out, so only real material references are enumerated.
                    foreach (var item in Materials.Value.Where(id => !id.IsNull))
                        yield return item;
                }
            }
        }
        #endregion

        #region Copy
        /// <summary>Add copy to other IfcDatabase if not already exists</summary>
        /// <remarks>used to construct the map for IfcDatabase::CopyTo</remarks>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = IfcId.IfcIdCopy(map);
            // Material ids are translated through the map, so every material must be in the map
            // before the list is copied.
            Entry<ReadOnlyCollection<IfcId>> newMaterials_1 = Materials.IfcIdCopy(map);
            var _ = new IfcMaterialList(other, newId, newMaterials_1);
        }
        #endregion

        #region SameContent
        /// <summary>True if both entities have equal content (but not necessarily the same IfcId)</summary>
        public override bool SameData(IIfcBase? item) => SameContent(item);
        /// <summary>True if both entities have equal content (but not necessarily the same IfcId)</summary>
        public override bool SameContent(IIfcBase? item)
        {
            // Materials are compared in order and by content, not by collection identity.
            return item is IfcMaterialList o &&
                Materials.ContentEquals(o.Materials);
        }
        #endregion

        #region Hash
        /// <summary>Hash code from content excluding IfcId</summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> materials_1)
        {
            var c = new Crc32();
            c.Add(materials_1);
            return c.Inverse;
        }
        #endregion

        #region AddOn
        /// <summary>Enumerates add-on entities that this may be part of, here always <c>Enumerable.Empty</c></summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        #endregion

        #region Deep
        /// <summary>Hash code from data including referenced data</summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            ImportDeepComparison.AddDeepHash(c, Database, Materials, addOns);
            var add = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? a)) ? a : null;
            // Add-ons stored under this id join the hash; if none are recorded, null is passed.
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
            return c.Inverse;
        }

        /// <summary>True if both entities have equal content and use the same entity data</summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item is not IfcMaterialList o) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Materials, thisAddOns, o.Database, o.Materials, itemAddOns)) return false;
            var t = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? ta) ? ta : null;
            var i = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId>? ia) ? ia : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, t, thisAddOns, o.Database, i, itemAddOns, true);
        }
        #endregion
    }
}
