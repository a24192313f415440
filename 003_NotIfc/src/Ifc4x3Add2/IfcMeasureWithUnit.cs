using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// A measure value together with the unit in which it is expressed.
    /// </summary>
    /// <remarks>
    ///  TypeName : IfcMeasureWithUnit
    ///
    ///  Attributes :
    /// - value_component : the value of the measure.
    /// - unit_component : the unit of measurement.
    /// </remarks>
    public sealed class IfcMeasureWithUnit : IfcBase, IIfcAppliedValueSelect, IIfcMetricValueSelect
    {
        #region Attributes
        /// <summary>
        /// Read and written through the select encoding, so the stored id may stand for an inline
        /// typed value rather than a separate entity.
        /// </summary>
        public readonly Entry<IfcId> ValueComponent;
        public readonly Entry<IfcId> UnitComponent;
        #endregion
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMeasureWithUnit;
        }
        #region Constructor
        /// <summary>
        /// Constructor given id and all attributes
        /// The only reason this is public is that it is used in calls to Activator.CreateInstance in the import process
        /// </summary>
        public IfcMeasureWithUnit(IfcDatabase database, IfcId id, Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2) :
            this(database, id, valueComponent_1, unitComponent_2, ComputeContentHash(valueComponent_1, unitComponent_2))
        {
            // Registration is only done here after both fields are set; Spawn relies on the
            // private constructor not registering its probe.
            AddToDatabase();
        }
        private IfcMeasureWithUnit(IfcDatabase database, IfcId id, Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2, uint contentHash) :
            base(database, id, contentHash)
        {
            ValueComponent = valueComponent_1;
            UnitComponent = unitComponent_2;
        }
        public static IfcMeasureWithUnit Spawn(IfcDatabase db, Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2)
        {
            uint hash = ComputeContentHash(valueComponent_1, unitComponent_2);
            // Content-only probe with no database and a null id, used only to find an equal
            // existing entity.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcMeasureWithUnit(null, IfcId.Null, valueComponent_1, unitComponent_2, hash));
            // Reuses the lowest-id match so equal measures collapse to one instance.
            if (existing != null) return (IfcMeasureWithUnit)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            IfcMeasureWithUnit entity = new IfcMeasureWithUnit(db, new IfcId(db.MaxIfcId() + 1), valueComponent_1, unitComponent_2, hash);
            entity.AddToDatabase();
            return entity;
        }
        public static (bool, IfcBase) TryMeasureWithUnitFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            string str;
            bool success = true;
            // Absent trailing arguments default to "$", the exchange-file null.
            str = (0 < data.Count) ? data[0] : "$";
            // Select parsing needs the database because the value may be an inline typed value
            // that has to be resolved or stored there.
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> ValueComponent_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, nameof(IfcMeasureWithUnit) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                // Failure yields a null entry and the error is logged; the entity is still built
                // and the returned flag reports the failure.
                ValueComponent_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> UnitComponent_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, nameof(IfcMeasureWithUnit) + " " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                UnitComponent_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcMeasureWithUnit(database, id, ValueComponent_1, UnitComponent_2));
        }
        #endregion
        #region Operators
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= " + "IFCMEASUREWITHUNIT(" + ImportIO.SelectToIfcString(this.ValueComponent, this.Database) + "," + ImportIO.SelectToIfcString(this.UnitComponent, this.Database) + ");";
        }
        /// <summary>
        /// Returns all IfcId that are referenced by this entity.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only set, non-null ids are reported, so an unset value or unit adds no dangling
            // reference.
            if (ValueComponent.Data == DataEntry.Value && !ValueComponent.Value.IsNull)
                yield return ValueComponent.Value;
            if (UnitComponent.Data == DataEntry.Value && !UnitComponent.Value.IsNull)
                yield return UnitComponent.Value;
        }
        /// <summary>
        /// This function performs a deep copy of this entity into another database
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids come from the shared map so the copy references its counterparts in the target
            // database.
            IfcId newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> newValueComponent_1 = this.ValueComponent.IfcIdCopy(map);
            Entry<IfcId> newUnitComponent_2 = this.UnitComponent.IfcIdCopy(map);
            new IfcMeasureWithUnit(other, newId, newValueComponent_1, newUnitComponent_2);
        }
        /// <summary>
        /// Compares this instance with another instance excluding IfcId
        /// (e.g. equal values for all attributes, not the entity name)
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Compares this instance with another instance excluding IfcId
        /// (e.g. equal values for all attributes, not the entity name)
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcMeasureWithUnit other)) return false;
            if (ValueComponent != other.ValueComponent) return false;
            return (UnitComponent == other.UnitComponent);
        }
        private static uint ComputeContentHash(Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2)
        {
            // Value before unit; reordering changes every stored hash and breaks Spawn lookups.
            Crc32 crc32 = new Crc32();
            crc32.Add(valueComponent_1);
            crc32.Add(unitComponent_2);
            return crc32.Inverse;
        }
        /// <summary>
        /// Returns all IfcId that references this entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity attaches to nothing, so it is never registered as an add-on of another
            // entity.
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Compute a Hash that represent the content of the this entity, including any contained sub entities
        /// </summary>
        /// <returns></returns>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, ValueComponent, addOns);
            crc32.AddDeepHash(Database, UnitComponent, addOns);
            List<IfcId> addOnsOfThis = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> aoThis) ? aoThis : null;
            // Add-ons attached to this measure are included, so deep hashes differ when what hangs
            // off it differs.
            crc32.Add(Database.DeepHashExpressSet(addOnsOfThis, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Compares if two entities have the same content, including any contained sub entities
        /// Data in the databases should be deep loaded before calling this function
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcMeasureWithUnit other)) return false;
            if (!Database.DeepEquals(ValueComponent, thisAddOns, other.Database, other.ValueComponent, itemAddOns)) return false;
            if (!Database.DeepEquals(UnitComponent, thisAddOns, other.Database, other.UnitComponent, itemAddOns)) return false;
            List<IfcId> addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> aoThis) ? aoThis : null;
            List<IfcId> addOnsOfOther = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> aoItem) ? aoItem : null;
            // Absent add-on lists on either side are passed as null and compared as sets.
            return Database.DeepEqualsExpressSet(addOnsOfThis, thisAddOns, other.Database, addOnsOfOther, itemAddOns, true);
        }
        #endregion
    }
}
