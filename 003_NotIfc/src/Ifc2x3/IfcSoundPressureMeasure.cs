/*
 * Holds one double as an inline sound pressure value in an IfcDatabase and avoids storing the same
 * value twice. Spawn hashes the value and probes the database with an unregistered instance. If a
 * match exists it is reused; otherwise a new instance is created and registered. AddCopyTo goes
 * through the three-argument constructor, which registers the copy in the target database. The
 * type references no other entity, so hashing and equality look only at the double.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSoundPressureMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSoundPressureMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcSoundPressureMeasure;

        public double GetData => Value;

        /// <summary>
        /// Returns true for every double, including NaN and the infinities.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }
        /// <summary>
        /// The chained constructor sets Value before this body runs, so AddToDatabase always sees
        /// the value. AddCopyTo uses this path.
        /// </summary>
        private IfcSoundPressureMeasure(IfcDatabase db, IfcId ifcId, double value) : 
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcSoundPressureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        public static IfcSoundPressureMeasure Spawn(IfcDatabase db, double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // With a null database and IfcId.Null, the probe serves only as a search key and is
            // never registered.
            var possibleMatches = db.ExistingIfcId(new IfcSoundPressureMeasure(null, IfcId.Null, value, contentHash));
            if (possibleMatches != null) return (IfcSoundPressureMeasure)db.GetObject(possibleMatches.First());
            // The new id is one below db.MinIfcId(). For example, a minimum of -7 gives -8.
            var inst = new IfcSoundPressureMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy = new IfcSoundPressureMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString() => "IFCSOUNDPRESSUREMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Compares with double ==, so 0.0 matches -0.0, while NaN never matches anything, not even
        /// NaN.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcSoundPressureMeasure c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
