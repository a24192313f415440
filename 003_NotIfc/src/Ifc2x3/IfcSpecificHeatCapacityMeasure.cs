/*
 * Wraps one double as an inline specific heat capacity value, kept unique per IfcDatabase. Spawn
 * computes the content hash once and builds a throwaway probe to ask the database for equal
 * entries. It returns the first match if there is one; otherwise it creates an instance with a
 * fresh id and registers it. Copies into another database register themselves through the
 * three-argument constructor. With no outgoing references, the deep hash and deep equality come
 * down to the plain value.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSpecificHeatCapacityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSpecificHeatCapacityMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcSpecificHeatCapacityMeasure;

        public double GetData => Value;

        /// <summary>
        /// No range check: every double passes.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }
        /// <summary>
        /// Only this constructor registers the object, and it does so after the four-argument one
        /// has stored Value. The four-argument one alone leaves the object unregistered.
        /// </summary>
        private IfcSpecificHeatCapacityMeasure(IfcDatabase db, IfcId ifcId, double value) : 
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcSpecificHeatCapacityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        public static IfcSpecificHeatCapacityMeasure Spawn(IfcDatabase db, double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // The probe's database is null, so it never enters any database.
            var possibleMatches = db.ExistingIfcId(new IfcSpecificHeatCapacityMeasure(null, IfcId.Null, value, contentHash));
            // Any returned id is fetched and cast, so the first id must hold this type or the cast
            // throws.
            if (possibleMatches != null) return (IfcSpecificHeatCapacityMeasure)db.GetObject(possibleMatches.First());
            // Takes the id one below the current minimum: a minimum of 0 gives -1.
            var inst = new IfcSpecificHeatCapacityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy = new IfcSpecificHeatCapacityMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString() => "IFCSPECIFICHEATCAPACITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcSpecificHeatCapacityMeasure c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// Ignores the add-on map and callAsAddOn and returns the hash built from Value at
        /// construction.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
