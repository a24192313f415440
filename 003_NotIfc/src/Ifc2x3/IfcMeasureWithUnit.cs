/*
 * Holds one record that pairs a value component with a unit component, both read and written
 * through the select helpers of ImportIO. Records come from text parsing, from Spawn, which reuses
 * an equal record when the database reports one, or from AddCopyTo, which rebuilds the record in
 * another database with remapped ids. Every path computes a content hash from both components
 * before the record exists, and each public path registers the record through AddToDatabase.
 * SameContent compares ids shallowly, while DeepHash and DeepEquals follow the references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcMeasureWithUnit : IfcBase, IIfcAppliedValueSelect, IIfcConditionCriterionSelect, IIfcMetricValueSelect
    {
        public readonly Entry<IfcId> ValueComponent;
        public readonly Entry<IfcId> UnitComponent;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMeasureWithUnit;
        }

        /// <summary>
        /// Hashes both components, delegates to the private constructor, then registers the record,
        /// so it is in the database as soon as it is built.
        /// </summary>
        public IfcMeasureWithUnit(IfcDatabase database, IfcId id, Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2)
            : this(database, id, valueComponent_1, unitComponent_2, ComputeContentHash(valueComponent_1, unitComponent_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets the fields without registering, which lets Spawn build an unregistered probe with a
        /// null database.
        /// </summary>
        private IfcMeasureWithUnit(IfcDatabase database, IfcId id, Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2, uint contentHash) : base(database, id, contentHash)
        {
            ValueComponent = valueComponent_1;
            UnitComponent = unitComponent_2;
        }

        /// <summary>
        /// When ExistingIfcId returns a collection for the probe, the match with the smallest Id is
        /// returned; otherwise the new record takes MaxIfcId() + 1, for example 42 when the highest
        /// id is 41, and is registered explicitly.
        /// </summary>
        public static IfcMeasureWithUnit Spawn(IfcDatabase db, Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2)
        {
            uint newHash = ComputeContentHash(valueComponent_1, unitComponent_2);
            var iterExisting = db.ExistingIfcId(new IfcMeasureWithUnit(null, IfcId.Null, valueComponent_1, unitComponent_2, newHash));
            if(iterExisting != null)
            {
                return (IfcMeasureWithUnit)db.GetObject(new IfcId(iterExisting.Select(x => x.Id).Min()));
            }
            var res = new IfcMeasureWithUnit(db, new IfcId(db.MaxIfcId() + 1), valueComponent_1, unitComponent_2, newHash);
            res.AddToDatabase();
            return res;
        }
        public static (bool, IfcBase) TryMeasureWithUnitFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {

            bool allParsed = true;

            // A missing position reads as "$", so a one-item data list parses UnitComponent from
            // "$" instead of indexing past the end.
            string sData = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(sData, database, out Entry<IfcId> pValueComponent_1))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMeasureWithUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + sData);
                pValueComponent_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sData = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TrySelectFromIfcString(sData, database, out Entry<IfcId> pUnitComponent_2))
            {
                allParsed = false;
                Messages.Handle(Messages.Type.Warning, "IfcMeasureWithUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + sData);
                pUnitComponent_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (allParsed, new IfcMeasureWithUnit(database, id, pValueComponent_1, pUnitComponent_2));
        }

        public override string ToString()
        {
            string valueString = ImportIO.ToIfcString(IfcId) + "= IFCMEASUREWITHUNIT(";
            valueString += ImportIO.SelectToIfcString(ValueComponent, Database) + ",";
            valueString += ImportIO.SelectToIfcString(UnitComponent, Database) + ");";
            return valueString;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields an id only when the entry's Data is DataEntry.Value and the id is not null.
            if(ValueComponent.Data == DataEntry.Value)
            {
                IfcId referencedId = ValueComponent.Value;
                if (!referencedId.IsNull)
                    yield return ValueComponent.Value;
            }
            if(UnitComponent.Data == DataEntry.Value)
            {
                IfcId referencedId = UnitComponent.Value;
                if (!referencedId.IsNull)
                    yield return UnitComponent.Value;
            }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This record's own id and both components are translated through map, and the public
            // constructor registers the copy in other.
            IfcId newIfcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> newValueComponent_1 = ValueComponent.IfcIdCopy(map);
            Entry<IfcId> newUnitComponent_2 = UnitComponent.IfcIdCopy(map);
            var copy = new IfcMeasureWithUnit(other, newIfcId, newValueComponent_1, newUnitComponent_2);
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Matches only another IfcMeasureWithUnit whose entries are equal under ==, so references
        /// count as equal only when the ids are the same.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (item is IfcMeasureWithUnit obj &&
                ValueComponent == obj.ValueComponent &&
                UnitComponent == obj.UnitComponent)
                return true;
            return false;
        }

        /// <summary>
        /// Both entries go into the Crc32 in attribute order, so swapping them would change every
        /// content hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2)
        {
            var hash = new Crc32();
            hash.Add(valueComponent_1);
            hash.Add(unitComponent_2);
            return hash.Inverse;
        }

        /// <summary>
        /// Because no id is returned, callAsAddOn plays no part in DeepHash or DeepEquals here.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Both components are followed through Database, then the add-on list for IfcId is mixed
        /// in, or null when addOns is null or has no entry for it.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, ValueComponent, addOns);
            crc.AddDeepHash(Database, UnitComponent, addOns);
            List<IfcId> addOn = (addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks run in the same order as DeepHash, and each side's add-on list is looked up by
        /// its own IfcId in its own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcMeasureWithUnit obj)) return false;
            if (!Database.DeepEquals(ValueComponent, thisAddOns, obj.Database, obj.ValueComponent, itemAddOns)) return false;
            if (!Database.DeepEquals(UnitComponent, thisAddOns, obj.Database, obj.UnitComponent, itemAddOns)) return false;
            List<IfcId> thisAddOn = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
            List<IfcId> itemAddOn = (itemAddOns != null) && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> itemList) ? itemList : null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, obj.Database, itemAddOn, itemAddOns, true);
        }
    }
}
