/*
 * Holds an IFC2x3 material layer set usage in an IfcDatabase: one reference to a layer set, two
 * enumerations and a length, each in an Entry whose Data flag marks whether a value is present.
 * Only the layer set reference is an id. It alone is remapped on copy, yielded by ReferencedIfcIds
 * and compared through referenced data in DeepEquals, while the enums and the offset are copied
 * and compared as plain values. The interface getters turn absent entries into defaults: null for
 * the layer set, the NULL enum members and 0 for the offset, and GetReferenceExtent always yields
 * null. Entities are created by import, by AddCopyTo, or by Spawn, which reuses an existing match
 * found from a content hash and a probe entity.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;


using NotIfc.IfcCommon;

#nullable enable

namespace NotIfc.Ifc2x3
{
    /// <summary>ENTITY IfcMaterialLayerSetUsage</summary>
    /// <code>
    /// ENTITY IfcMaterialLayerSetUsage
    ///  SUBTYPE OF (IfcMaterialDefinition);
    ///  ForLayerSet : IfcMaterialLayerSet;
    ///  LayerSetDirection : IfcLayerSetDirectionEnum;
    ///  DirectionSense : IfcDirectionSenseEnum;
    ///  OffsetFromReferenceLine : IfcLengthMeasure;
    /// END_ENTITY;
    /// </code>
    public sealed class IfcMaterialLayerSetUsage : IfcBase, IIfcMaterialSelect, IMaterialSelect, IMaterialLayerSetUsage, IMaterialDefinition
    {
        #region Attributes
        /// <summary>IfcMaterialLayerSetUsage.ForLayerSet</summary>
        public readonly Entry<IfcId> ForLayerSet;
        /// <summary>IfcMaterialLayerSetUsage.LayerSetDirection</summary>
        public readonly Entry<IfcLayerSetDirectionEnum> LayerSetDirection;
        /// <summary>IfcMaterialLayerSetUsage.DirectionSense</summary>
        public readonly Entry<IfcDirectionSenseEnum> DirectionSense;
        /// <summary>IfcMaterialLayerSetUsage.OffsetFromReferenceLine</summary>
        public readonly Entry<double> OffsetFromReferenceLine;
        #endregion

        #region Table Value
        public override IfcClassId ClassId() => IfcClassId.IfcMaterialLayerSetUsage;
        #endregion

        #region IMaterialLayerSetUsage LayerSet
        /// <summary>IMaterialLayerSetUsage.LayerSet</summary>
        public IMaterialLayerSet? LayerSet => ForLayerSet.Data != DataEntry.Value ? null : Database.GetObject(ForLayerSet.Value) as IMaterialLayerSet;
        #endregion

        #region IMaterialLayerSetUsage LayerSetDirection
        /// <summary>IMaterialLayerSetUsage.LayerSetDirection</summary>
        public IfcCommon.IfcLayerSetDirectionEnum GetLayerSetDirection => LayerSetDirection.Data == DataEntry.Value ? (IfcCommon.IfcLayerSetDirectionEnum)LayerSetDirection.Value : IfcCommon.IfcLayerSetDirectionEnum.NULL;
        #endregion

        #region IMaterialLayerSetUsage DirectionSense
        /// <summary>IMaterialLayerSetUsage.DirectionSense</summary>
        public IfcCommon.IfcDirectionSenseEnum GetDirectionSense => DirectionSense.Data == DataEntry.Value ? (IfcCommon.IfcDirectionSenseEnum)DirectionSense.Value : IfcCommon.IfcDirectionSenseEnum.NULL;
        #endregion

        #region IMaterialLayerSetUsage OffsetFromReferenceLine
        /// <summary>IMaterialLayerSetUsage.OffsetFromReferenceLine</summary>
        public double GetOffsetFromReferenceLine => OffsetFromReferenceLine.Data == DataEntry.Value ? OffsetFromReferenceLine.Value : 0;
        #endregion

        #region IMaterialLayerSetUsage ReferenceExtent
        /// <summary>IMaterialLayerSetUsage.ReferenceExtent</summary>
        public double? GetReferenceExtent => null;
        #endregion

        #region Constructor
        /// <summary>New IfcMaterialLayerSetUsage in IfcDatabase</summary>
        public IfcMaterialLayerSetUsage(IfcDatabase database, IfcId id, Entry<IfcId> forLayerSet_1, Entry<IfcLayerSetDirectionEnum> layerSetDirection_2, Entry<IfcDirectionSenseEnum> directionSense_3, Entry<double> offsetFromReferenceLine_4) : this(database, id, forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4, ComputeContentHash(forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4)) => AddToDatabase();
        /// <summary>New IfcMaterialLayerSetUsage in IfcDatabase with contentHash</summary>
        private IfcMaterialLayerSetUsage(IfcDatabase database, IfcId id, Entry<IfcId> forLayerSet_1, Entry<IfcLayerSetDirectionEnum> layerSetDirection_2, Entry<IfcDirectionSenseEnum> directionSense_3, Entry<double> offsetFromReferenceLine_4, uint contentHash) : base(database, id, contentHash)
        {
            // The fields are assigned only here. The contentHash passed to base must come from
            // these same four values, and both the public constructor and Spawn ensure this by
            // hashing exactly the arguments they pass on.
            ForLayerSet = forLayerSet_1;
            LayerSetDirection = layerSetDirection_2;
            DirectionSense = directionSense_3;
            OffsetFromReferenceLine = offsetFromReferenceLine_4;
        }
        #endregion

        #region Existing
        /// <summary>Rent IfcMaterialLayerSetUsage, returned entity may be new or already existing</summary>
        public static IfcMaterialLayerSetUsage Spawn(IfcDatabase db, Entry<IfcId> forLayerSet_1, Entry<IfcLayerSetDirectionEnum> layerSetDirection_2, Entry<IfcDirectionSenseEnum> directionSense_3, Entry<double> offsetFromReferenceLine_4)
        {
            var hash = ComputeContentHash(forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4);
            // A throwaway probe is built with no database and no registration, and is used only to
            // ask whether an equal usage already exists.
            var existing = db.ExistingIfcId(new IfcMaterialLayerSetUsage(null!, IfcId.Null, forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4, hash));
            // The lowest matching id wins, which keeps the result stable when duplicates exist.
            // For example, matches #7 and #3 give #3.
            if (existing != null) return (IfcMaterialLayerSetUsage)db.GetObject(new IfcId(existing.Min(x => x.Id)));
            // A fresh id is MaxIfcId() + 1, so with a maximum of 120 the new usage becomes #121.
            var item = new IfcMaterialLayerSetUsage(db, new IfcId(db.MaxIfcId() + 1), forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4, hash);
            // Registration is explicit here because the private constructor used above never calls
            // AddToDatabase.
            item.AddToDatabase();
            return item;
        }
        #endregion

        #region Try Import
        /// <summary>IfcMaterialLayerSetUsage import</summary>
        public static (bool, IfcBase) TryMaterialLayerSetUsageFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;
            // An absent position defaults to "$", the STEP unset marker, so a record with fewer
            // than four arguments is parsed rather than indexed out of range.
            var s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> forLayerSet_1))
            {
                // On a parse error, the message names the entity id and the offending text, the
                // result is flagged not ok, and the attribute falls back to a Null entry. One bad
                // attribute therefore does not stop the other three from being read.
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcMaterialLayerSetUsage " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                forLayerSet_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcLayerSetDirectionEnum> layerSetDirection_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcMaterialLayerSetUsage " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcLayerSetDirectionEnum> from " + s);
                // The fallback stores the NULL enum member, which is the same value
                // GetLayerSetDirection returns for any entry not in the Value state.
                layerSetDirection_2 = new Entry<IfcLayerSetDirectionEnum>(DataEntry.Null, IfcLayerSetDirectionEnum.NULL);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcDirectionSenseEnum> directionSense_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcMaterialLayerSetUsage " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcDirectionSenseEnum> from " + s);
                directionSense_3 = new Entry<IfcDirectionSenseEnum>(DataEntry.Null, IfcDirectionSenseEnum.NULL);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> offsetFromReferenceLine_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcMaterialLayerSetUsage " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                // A Null offset stores 0, the same number GetOffsetFromReferenceLine reports for
                // any unset offset. Callers of that getter therefore see an unset offset and a
                // zero offset alike.
                offsetFromReferenceLine_4 = new Entry<double>(DataEntry.Null, 0);
            }
            // The entity is registered under the file's id even when ok is false, so a repaired
            // record still occupies that id.
            return (ok, new IfcMaterialLayerSetUsage(database, id, forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4));
        }
        #endregion

        #region ToString
        /// <summary>IFC String representation</summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCMATERIALLAYERSETUSAGE(" + ForLayerSet.ToIfcString() + "," +
            LayerSetDirection.ToIfcString() + "," +
            DirectionSense.ToIfcString() + "," +
            OffsetFromReferenceLine.ToIfcString() +
            ");";
        #endregion

        #region ReferencedEntities
        /// <summary>Enumerates entities referenced by this Ifc Entity</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only ForLayerSet can refer to another entity. The enum and length attributes are
            // inline values and are never yielded.
            if (ForLayerSet.Data == DataEntry.Value)
            {
                var v = ForLayerSet.Value;
                if (!v.IsNull)
                    yield return ForLayerSet.Value;
            }
        }
        #endregion

        #region Copy
        /// <summary>Add copy to other IfcDatabase if not already exists</summary>
        /// <remarks>used to construct the map for IfcDatabase::CopyTo</remarks>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the entity's own id and ForLayerSet go through map. The enum and offset entries
            // are passed on unchanged, since they hold no ids.
            var newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> newForLayerSet_1 = ForLayerSet.IfcIdCopy(map);
            // The public constructor recomputes the hash from the remapped reference and registers
            // the copy in other.
            var _ = new IfcMaterialLayerSetUsage(other, newId, newForLayerSet_1, LayerSetDirection, DirectionSense, OffsetFromReferenceLine);
        }
        #endregion

        #region SameContent
        /// <summary>True if both entities have equal content (but not necessarily the same IfcId)</summary>
        public override bool SameData(IIfcBase? item) => SameContent(item);
        /// <summary>True if both entities have equal content (but not necessarily the same IfcId)</summary>
        public override bool SameContent(IIfcBase? item)
        {
            // Compares the same four attributes that feed ComputeContentHash, using == on each
            // Entry, so Spawn's probe matches only when every attribute agrees.
            return item is IfcMaterialLayerSetUsage o &&
                ForLayerSet == o.ForLayerSet && LayerSetDirection == o.LayerSetDirection && DirectionSense == o.DirectionSense && OffsetFromReferenceLine == o.OffsetFromReferenceLine;
        }
        #endregion

        #region Hash
        /// <summary>Hash code from content excluding IfcId</summary>
        private static uint ComputeContentHash(Entry<IfcId> forLayerSet_1, Entry<IfcLayerSetDirectionEnum> layerSetDirection_2, Entry<IfcDirectionSenseEnum> directionSense_3, Entry<double> offsetFromReferenceLine_4)
        {
            // Each enum entry contributes its Data state as a byte and, only in the Value state,
            // its value cast to a byte. A non-Value entry therefore hashes the same whatever value
            // it stores. For example, a Value entry adds two bytes, while a Null entry adds one.
            var c = new Crc32();
            c.Add(forLayerSet_1);
            c.Add((byte)layerSetDirection_2.Data);
            if (layerSetDirection_2.Data == DataEntry.Value) c.Add((byte)layerSetDirection_2.Value);
            c.Add((byte)directionSense_3.Data);
            if (directionSense_3.Data == DataEntry.Value) c.Add((byte)directionSense_3.Value);
            // The offset entry is added last, keeping the attribute order used by SameContent and
            // ToString.
            c.Add(offsetFromReferenceLine_4);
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
            // Uses the same ordering as ComputeContentHash, except that ForLayerSet is hashed
            // through the referenced layer set in Database instead of by its id. Equal usages
            // under different ids or databases can therefore hash alike.
            var c = new Crc32();
            ImportDeepComparison.AddDeepHash(c, Database, ForLayerSet, addOns);
            c.Add((byte)LayerSetDirection.Data);
            if (LayerSetDirection.Data == DataEntry.Value) c.Add((byte)LayerSetDirection.Value);
            c.Add((byte)DirectionSense.Data);
            if (DirectionSense.Data == DataEntry.Value) c.Add((byte)DirectionSense.Value);
            c.Add(OffsetFromReferenceLine);
            // The add-on set for this id is hashed last, or null when there is none. Keep this in
            // step with DeepEquals so that entities judged deep-equal also hash alike.
            var add = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId>? a)) ? a : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
            return c.Inverse;
        }

        /// <summary>True if both entities have equal content and use the same entity data</summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            // The checks run in the same order as DeepHash and stop at the first difference.
            if (item is not IfcMaterialLayerSetUsage o) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ForLayerSet, thisAddOns, o.Database, o.ForLayerSet, itemAddOns)) return false;
            // The enums and the offset hold no references, so plain Entry inequality is enough for
            // them, with no database lookup.
            if (LayerSetDirection != o.LayerSetDirection) return false;
            if (DirectionSense != o.DirectionSense) return false;
            if (OffsetFromReferenceLine != o.OffsetFromReferenceLine) return false;
            // Each entity's add-ons are looked up by its own IfcId in its own map, because the two
            // entities may come from different databases with unrelated ids.
            var t = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId>? ta) ? ta : null;
            var i = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId>? ia) ? ia : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, t, thisAddOns, o.Database, i, itemAddOns, true);
        }
        #endregion
    }
}
