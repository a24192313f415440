using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// 8.7.3.11 IfcOneDirectionRepeatFactor
    /// Corresponding HTML definition
    /// </summary>
    public class IfcOneDirectionRepeatFactor : IfcGeometricRepresentationItem, IIfcHatchLineDistanceSelect, IIfcBase, IEquatable<IIfcBase>
    {
        /// <summary>
        /// Counts as a reference only when Data is DataEntry.Value and the id is not null.
        /// ReferencedIfcIds applies this rule.
        /// </summary>
        public readonly Entry<IfcId> RepeatFactor;
        #region Constructor
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcOneDirectionRepeatFactor;
        }

        /// <summary>
        /// The hash is computed once and passed to the protected constructor. This public path is
        /// the one that registers the item in the database.
        /// </summary>
        public IfcOneDirectionRepeatFactor(IfcDatabase database, IfcId id,
            Entry<IfcId> repeatFactor_1)
            : this(database, id,
                  repeatFactor_1,
                  ComputeContentHash(repeatFactor_1))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not call AddToDatabase, so Spawn can build a probe with a null database and
        /// IfcId.Null purely for the lookup.
        /// </summary>
        protected IfcOneDirectionRepeatFactor(IfcDatabase database, IfcId id,
            Entry<IfcId> repeatFactor_1,
            uint contentHash) : base(database, id,
                contentHash)
        {
            RepeatFactor = repeatFactor_1;
        }

        /// <summary>
        /// Reuses an item with equal content instead of adding a duplicate. When several match, the
        /// lowest id is returned, so repeated calls give the same object.
        /// </summary>
        public static IfcOneDirectionRepeatFactor Spawn(IfcDatabase db,
            Entry<IfcId> repeatFactor_1)
        {
            uint contentHash = ComputeContentHash(repeatFactor_1);
            IEnumerable<IfcId>? previousIds = db.ExistingIfcId(
                new IfcOneDirectionRepeatFactor(null, IfcId.Null,
                    repeatFactor_1,
                    contentHash));
            if (previousIds != null)
                return (IfcOneDirectionRepeatFactor)db.GetObject(new IfcId(previousIds.Select(x => x.Id).Min()));
            // New ids follow the current maximum. With a maximum of 41 the new item gets 42.
            var returnObject = new IfcOneDirectionRepeatFactor(db, new IfcId(db.MaxIfcId() + 1),
                repeatFactor_1,
                contentHash);
            returnObject.AddToDatabase();
            return returnObject;
        }

        public static (bool Success, IfcBase item) TryOneDirectionRepeatFactorFromIfcString(IfcDatabase database, IfcId id,
            QGuid globalId, List<string> data)
        {
            bool allOk = true;
            // A missing attribute is read as "$", the unset marker.
            var dataStr = 0 < data.Count ? data[0] : "$";
            // On a parse failure the error is logged and the attribute becomes a null entry. The
            // item is still created, so the import goes on, but Success reports false.
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> repeatFactor_1))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"IfcOneDirectionRepeatFactor {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}");
                repeatFactor_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (allOk, new IfcOneDirectionRepeatFactor(database, id,
                repeatFactor_1));
        }

        #endregion
        #region ToString
        public override string ToString()
        {
            return $"{IfcId.ToIfcString()}= IFCONEDIRECTIONREPEATFACTOR({RepeatFactor.ToIfcString()});";
        }
        #endregion

        #region Quality
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (RepeatFactor.Data == DataEntry.Value)
            {
                var v = RepeatFactor.Value;
                if (!v.IsNull)
                    yield return RepeatFactor.Value;
            }
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var thisId = IfcId.IfcIdCopy(map);
            var repeatFactor_1 = RepeatFactor.IfcIdCopy(map);
            var _ = new IfcOneDirectionRepeatFactor(other, thisId,
                repeatFactor_1);
        }
        public override bool SameData(IIfcBase? item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase? item)
        {
            if (item is IfcOneDirectionRepeatFactor x)
                if (IfcClassId.IfcOneDirectionRepeatFactor == x.ClassId())
                    return RepeatFactor == x.RepeatFactor;
            return false;
        }

        /// <summary>
        /// Covers exactly what SameContent compares, so items with equal content always get the
        /// same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> repeatFactor_1)
        {
            var crcToHash = new Crc32();
            crcToHash.Add(repeatFactor_1);
            return crcToHash.Inverse;
        }

        #endregion

        #region Deep comparison
        /// <summary>
        /// This item is never attached to another entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Array.Empty<IfcId>();
        }

        /// <summary>
        /// Combines the deep hash of the referenced item with the add-ons registered against this
        /// id. DeepEquals checks the same pieces in the same order.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var crcToHash = new Crc32();
            crcToHash.AddDeepHash(Database, RepeatFactor, addOns);
            var addOnsHere = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnHere) ? addOnHere : null;
            crcToHash.Add(Database.DeepHashExpressSet(addOnsHere, addOns, true));
            return crcToHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item,
            Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcOneDirectionRepeatFactor x))
                return false;
            if (IfcClassId.IfcOneDirectionRepeatFactor != x.ClassId())
                return false;
            if (!Database.DeepEquals(RepeatFactor, thisAddOns, x.Database, x.RepeatFactor, itemAddOns))
                return false;
            var thisAdds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tAdd) ? tAdd : null;
            var otherAdds = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var oAdd) ? oAdd : null;
            return Database.DeepEqualsExpressSet(thisAdds, thisAddOns, x.Database, otherAdds, itemAddOns, true);
        }
        #endregion
    }
}
