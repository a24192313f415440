/*
 * Wraps one double as an inline derived-measure value in an IfcDatabase that refers to no other
 * object. Spawn probes the database for an equal value and returns the match, or else registers a
 * new object under an id just below the current minimum. Copies reach another database in two
 * ways: AddCopyTo builds the copy under the id the map gives, while SpawnDeepCopyTo goes through
 * Spawn and records the id it gets in the map. Equality and hashing use only the double, so
 * DeepHash is the hash fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcAreaDensityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        #region Object
	    public readonly Double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcAreaDensityMeasure;
        #endregion

        #region Ifc
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcAreaDensityMeasure;
		public Double GetData => Value;
		public static bool ValidData(IfcDatabase database, Double value)
		{
			// Every double is accepted, zero and negative values included.
			return true;
		}
        #endregion

        #region Constructors

        /// <summary>
        /// Registers itself on construction; AddCopyTo relies on this, since it keeps no reference
        /// to the copy.
        /// </summary>
        private IfcAreaDensityMeasure(IfcDatabase db, IfcId ifcId, Double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        private IfcAreaDensityMeasure(IfcDatabase db, IfcId ifcId, Double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }

    public static IfcAreaDensityMeasure Spawn(IfcDatabase db, Double value)
    {

        uint contentHash = ImportIO.ContentHash(value);
        
        
        // This probe is never added to a database; it carries the value and hash only for the
        // lookup.
        IEnumerable<IfcId>? possibleExisting  = db.ExistingIfcId(new IfcAreaDensityMeasure(null!, IfcId.Null, value, contentHash));
        if (possibleExisting != null)
            return (IfcAreaDensityMeasure) db.GetObject(possibleExisting.First());


        // For example, MinIfcId() returning -3 gives the new object id -4.
        IfcAreaDensityMeasure item = new IfcAreaDensityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
        item.AddToDatabase();
        return item;
    }
        #endregion


        #region Interface

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {

            var _ = new IfcAreaDensityMeasure(other, base.IfcId.IfcIdCopy(map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
          // Spawn deduplicates in the target, so a value already present there is reused.
          if (map.ContainsKey(IfcId)) return;
          map.Add(IfcId, Spawn(target, Value).IfcId);
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
          // A value is never an add-on of another object, so there is nothing to hook.
        }

        public override string ToString()
        {
			return "IFCAREADENSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Double == is used, so 0.0 and -0.0 match, while NaN matches nothing, not even
            // itself.
            return item is IfcAreaDensityMeasure other  && (Value == other.Value);
        }


        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Both arguments are ignored, since a plain value has no add-ons to fold in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
        #endregion
    }
}
