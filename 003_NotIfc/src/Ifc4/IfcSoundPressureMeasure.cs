/*
 * Holds one double as a sound pressure measure inside an IfcDatabase, with no references and no
 * add-ons. New objects enter the database either by the internal constructor or by Spawn. Spawn
 * looks for an existing object with the same value and creates one only when none is found.
 * Copying, deep hashing and deep equality all reduce to the single Value and its content hash.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcSoundPressureMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSoundPressureMeasure;

        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcSoundPressureMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        /// <summary>
        /// Chains to the private constructor for the hash and field, then calls AddToDatabase, so
        /// the object is in db when construction returns.
        /// </summary>
        internal IfcSoundPressureMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcSoundPressureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        /// <summary>
        /// Builds an unregistered probe (null database, IfcId.Null) with the precomputed hash and
        /// lets db search for matching content. A non-null result is treated as a sequence of ids;
        /// the first one is fetched and cast back to this type.
        /// </summary>
        public static IfcSoundPressureMeasure Spawn(IfcDatabase db, double value)
        {
            var h = ImportIO.ContentHash(value);
            var toFind = new IfcSoundPressureMeasure(null, IfcId.Null, value, h);
            var found = db.ExistingIfcId(toFind);
            if (found != null) return (IfcSoundPressureMeasure)db.GetObject(found.First());
            // Ids for spawned objects count downward from db.MinIfcId(): when that returns -3 the
            // new id is -4.
            var obj = new IfcSoundPressureMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy registers itself in other through the internal constructor, under the id
            // that SharedExtensions.IfcIdCopy gives for this id and map.
            new IfcSoundPressureMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var newObj = IfcSoundPressureMeasure.Spawn(target, Value);
                map.Add(IfcId, newObj.IfcId);
            }
        }

        /// <summary>
        /// Empty because nothing hangs off this object; AddOnTo below likewise yields no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        public override string ToString() => $"IFCSOUNDPRESSUREMEASURE(" + ImportIO.ToIfcString(Value) + ")";

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item) =>
            item is IfcSoundPressureMeasure obj && Value == obj.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Ignores both arguments and returns the hash fixed at construction, matching DeepEquals,
        /// which only compares Value.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
