/*
 * Holds one double as a sound pressure level measure, stored inline in an IfcDatabase and
 * referring to no other object. An object comes from the internal constructor, which registers
 * itself, or from Spawn, which first asks the database for an equal object and reuses it. Equality
 * and hashing rest on Value alone: SameContent compares it exactly and DeepHash returns the hash
 * computed from it. As a result, Spawn and deep copies fold equal values onto one object.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcSoundPressureLevelMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSoundPressureLevelMeasure;

        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcSoundPressureLevelMeasure;
        public double GetData => Value;

        /// <summary>
        /// Accepts every double, including NaN and infinities; neither constructor nor Spawn calls
        /// it.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => true;

        /// <summary>
        /// Derives the content hash from value, then registers the finished object in db; AddCopyTo
        /// relies on this to place its copy.
        /// </summary>
        internal IfcSoundPressureLevelMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, which is what lets Spawn build a throwaway probe with a
        /// null database.
        /// </summary>
        private IfcSoundPressureLevelMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcSoundPressureLevelMeasure Spawn(IfcDatabase db, double value)
        {
            var h = ImportIO.ContentHash(value);
            var toFind = new IfcSoundPressureLevelMeasure(null, IfcId.Null, value, h);
            var found = db.ExistingIfcId(toFind);
            if (found != null) return (IfcSoundPressureLevelMeasure)db.GetObject(found.First());
            // With no match, the new id is one less than db.MinIfcId() returns, so 4 when it
            // returns 5; the object joins the database only after it is fully built.
            var obj = new IfcSoundPressureLevelMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcSoundPressureLevelMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skips objects already in map, so map.Add never meets a duplicate key. Because Spawn
            // may return an existing equal object, two source objects with the same value can map
            // to one target id.
            if (!map.ContainsKey(IfcId))
            {
                var newObj = IfcSoundPressureLevelMeasure.Spawn(target, Value);
                map.Add(IfcId, newObj.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        public override string ToString() => $"IFCSOUNDPRESSURELEVELMEASURE(" + ImportIO.ToIfcString(Value) + ")";

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Exact == on doubles: NaN matches nothing, not even itself, while 0.0 and -0.0 match.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
            item is IfcSoundPressureLevelMeasure obj && Value == obj.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
