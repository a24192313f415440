/*
 * Represents an IFC2x3 material layer set as an immutable record held in an IfcDatabase. It stores
 * an optional list of layer ids and an optional name id, and each is wrapped in an Entry whose
 * Data flag says whether a value is present. Entities enter the database through the public
 * constructor, which the importer and AddCopyTo use, or through Spawn, which reuses an existing
 * match. ComputeContentHash, SameContent and the constructors all work on the same two attributes,
 * because Spawn hands the database a probe that carries both the hash and the content. DeepHash
 * and DeepEquals extend the comparison through referenced entities and through any add-on sets
 * recorded for each id.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using Obtevia;


#nullable enable

namespace NotIfc.Ifc2x3
{
    /// <summary>ENTITY IfcMaterialLayerSet</summary>
    /// <code>
    /// ENTITY IfcMaterialLayerSet
    ///  SUBTYPE OF (IfcMaterialDefinition);
    ///  MaterialLayers : LIST [1: ?] OF IfcMaterialLayer;
    ///  LayerSetName : OPTIONAL IfcLabel;
    /// END_ENTITY;
    /// </code>
    public sealed class IfcMaterialLayerSet : IfcBase, IIfcMaterialSelect, IMaterialSelect, IMaterialLayerSet, IMaterialDefinition
    {
        #region Attributes
        /// <summary>IfcMaterialLayerSet.MaterialLayers</summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> MaterialLayers;
        /// <summary>IfcMaterialLayerSet.LayerSetName</summary>
        public readonly Entry<IfcId> LayerSetName;
        #endregion

        #region Table Value
        public override IfcClassId ClassId() => IfcClassId.IfcMaterialLayerSet;
        #endregion

        #region IfcMaterialLayerSet LayerSetName
        /// <summary>String value of attribute IfcMaterialLayerSet.LayerSetName</summary>
        public string? GetLayerSetName
        {
            get
            {
                // Only an entry flagged Value carries a usable id. Any other state, such as the
                // Null fallback set by a failed import, gives null instead of a lookup.
                if (LayerSetName.Data != DataEntry.Value)
                    return null;
                // The name is kept as an IfcId, so the text is resolved through
                // Database.GetString. ToString also writes it through SelectToIfcString with the
                // database, not as a bare id.
                return Database.GetString(LayerSetName.Value);
            }
        }
        #endregion

        #region IfcMaterialLayerSet Description
        /// <summary>String value of attribute IfcMaterialLayerSet.Description</summary>
        public string? GetDescription => string.Empty;
        #endregion

        #region IMaterialLayerSet MaterialLayers
        /// <summary>IMaterialLayerSet.MaterialLayers</summary>
        public IEnumerable<IMaterialLayer>? GetMaterialLayers => MaterialLayers.Data != DataEntry.Value ? null : (from id in MaterialLayers.Value select Database.GetObject(id)).OfType<IMaterialLayer>();
        #endregion

        #region Constructor
        /// <summary>New IfcMaterialLayerSet in IfcDatabase</summary>
        public IfcMaterialLayerSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materialLayers_1, Entry<IfcId> layerSetName_2) : this(database, id, materialLayers_1, layerSetName_2, ComputeContentHash(materialLayers_1, layerSetName_2)) => AddToDatabase();
        /// <summary>New IfcMaterialLayerSet in IfcDatabase with contentHash</summary>
        private IfcMaterialLayerSet(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materialLayers_1, Entry<IfcId> layerSetName_2, uint contentHash) : base(database, id, contentHash)
        {
            // The fields are readonly and set only here, so the content cannot drift from the
            // contentHash that the caller computed from these same arguments.
            MaterialLayers = materialLayers_1;
            LayerSetName = layerSetName_2;
        }
        #endregion

        #region Existing
        /// <summary>Rent IfcMaterialLayerSet, returned entity may be new or already existing</summary>
        public static IfcMaterialLayerSet Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> materialLayers_1, Entry<IfcId> layerSetName_2)
        {
            // The hash is computed once and reused for both the probe and the stored entity.
            var hash = ComputeContentHash(materialLayers_1, layerSetName_2);
            // The probe uses the private constructor, which skips AddToDatabase, with a null
            // database and IfcId.Null. It exists only for the duplicate lookup and is never
            // stored.
            var existing = db.ExistingIfcId(new IfcMaterialLayerSet(null!, IfcId.Null, materialLayers_1, layerSetName_2, hash));
            // When several ids match, the lowest one is returned, so repeated calls with the same
            // content yield the same entity. For example, matches #12 and #40 return #12.
            if (existing != null) return (IfcMaterialLayerSet)db.GetObject(new IfcId(existing.Min(x => x.Id)));
            // A new id is one above the current maximum: if MaxIfcId() returns 57, the set becomes
            // #58.
            var item = new IfcMaterialLayerSet(db, new IfcId(db.MaxIfcId() + 1), materialLayers_1, layerSetName_2, hash);
            // Registration is needed here because the private constructor does not call
            // AddToDatabase.
            item.AddToDatabase();
            return item;
        }
        #endregion

        #region Try Import
        /// <summary>IfcMaterialLayerSet import</summary>
        public static (bool, IfcBase) TryMaterialLayerSetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;
            // A missing position is read as "$", the STEP unset marker, so a short argument list
            // goes through the same parse path as an unset value instead of indexing past the end.
            var s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> materialLayers_1))
            {
                // A failure does not stop the import. The error is reported, ok becomes false, and
                // the attribute falls back to a Null entry with an empty collection, so the entity
                // is still created.
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcMaterialLayerSet " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                materialLayers_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // The second attribute is parsed independently of the first, so both errors can be
            // reported for one record.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> layerSetName_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcMaterialLayerSet " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                layerSetName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The public constructor registers the entity under the id from the file, without the
            // duplicate lookup that Spawn does. The caller gets ok to tell a clean parse from a
            // repaired one.
            return (ok, new IfcMaterialLayerSet(database, id, materialLayers_1, layerSetName_2));
        }
        #endregion

        #region ToString
        /// <summary>IFC String representation</summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCMATERIALLAYERSET(" + MaterialLayers.ToIfcString() + "," +
            LayerSetName.SelectToIfcString(Database) +
            ");";
        #endregion

        #region ReferencedEntities
        /// <summary>Enumerates entities referenced by this Ifc Entity</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only entries holding a value contribute. The null check and the IsNull filter skip
            // an absent collection and any unset ids inside it.
            if (MaterialLayers.Data == DataEntry.Value)
            {
                if (MaterialLayers.Value != null)
                {
                    foreach (var item in MaterialLayers.Value.Where(id => !id.IsNull))
                        yield return item;
                }
            }
            // The name id is yielded too, so anything walking references from this entity also
            // reaches its label.
            if (LayerSetName.Data == DataEntry.Value)
            {
                var v = LayerSetName.Value;
                if (!v.IsNull)
                    yield return LayerSetName.Value;
            }
        }
        #endregion

        #region Copy
        /// <summary>Add copy to other IfcDatabase if not already exists</summary>
        /// <remarks>used to construct the map for IfcDatabase::CopyTo</remarks>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and every referenced id are translated through map. The public
            // constructor then registers the copy in other.
            var newId = IfcId.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newMaterialLayers_1 = MaterialLayers.IfcIdCopy(map);
            Entry<IfcId> newLayerSetName_2 = LayerSetName.IfcIdCopy(map);
            var _ = new IfcMaterialLayerSet(other, newId, newMaterialLayers_1, newLayerSetName_2);
        }
        #endregion

        #region SameContent
        /// <summary>True if both entities have equal content (but not necessarily the same IfcId)</summary>
        public override bool SameData(IIfcBase? item) => SameContent(item);
        /// <summary>True if both entities have equal content (but not necessarily the same IfcId)</summary>
        public override bool SameContent(IIfcBase? item)
        {
            // Compares the same two attributes that ComputeContentHash uses. The layer list goes
            // through ContentEquals, while the name entry uses ==.
            return item is IfcMaterialLayerSet o &&
                MaterialLayers.ContentEquals(o.MaterialLayers) && LayerSetName == o.LayerSetName;
        }
        #endregion

        #region Hash
        /// <summary>Hash code from content excluding IfcId</summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> materialLayers_1, Entry<IfcId> layerSetName_2)
        {
            // Both entries feed one checksum in declaration order. The IfcId is left out, so equal
            // content in different entities hashes the same, which Spawn's duplicate lookup
            // depends on.
            var c = new Crc32();
            c.Add(materialLayers_1);
            c.Add(layerSetName_2);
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
            // Unlike the content hash, the references here are hashed through the entities they
            // point to in Database, so two sets that point at equal layers under different ids can
            // hash alike.
            var c = new Crc32();
            ImportDeepComparison.AddDeepHash(c, Database, MaterialLayers, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, LayerSetName, addOns);
            // The add-on list recorded for this id is folded in last. It is null when addOns is
            // null or has no entry for this id.
            var add = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? a)) ? a : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
            return c.Inverse;
        }

        /// <summary>True if both entities have equal content and use the same entity data</summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            // The checks follow DeepHash's order (type, layers, name, then add-on sets), and the
            // first mismatch returns false.
            if (item is not IfcMaterialLayerSet o) return false;
            if (!ImportDeepComparison.DeepEquals(Database, MaterialLayers, thisAddOns, o.Database, o.MaterialLayers, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LayerSetName, thisAddOns, o.Database, o.LayerSetName, itemAddOns)) return false;
            var t = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? ta) ? ta : null;
            // Each side looks up add-ons by its own id in its own map, since the two entities may
            // live in different databases.
            var i = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId>? ia) ? ia : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, t, thisAddOns, o.Database, i, itemAddOns, true);
        }
        #endregion
    }
}
