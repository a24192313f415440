/*
 * Holds one double as an inline positive-length entity in an IfcDatabase, and it refers to no
 * other entity. Spawn reuses an existing entity with the same value in the target database or
 * creates and registers a new one, and the internal constructor registers directly. Deep copy goes
 * through Spawn so equal lengths are shared. Hashing and equality depend only on the stored
 * double.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
    ///<summary>IfcPositiveLengthMeasure · <a href='https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcPositiveLengthMeasure.htm' target='_blank'>View at IfcDoc.</a></summary>
    public sealed class IfcPositiveLengthMeasure : IfcBase, IIfcInline, IIfcHatchLineDistanceSelect, IIfcMeasureValue, IIfcSizeSelect, IReal {
        ///<summary>Select argument of IfcPositiveLengthMeasure.</summary>
        public readonly double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcPositiveLengthMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPositiveLengthMeasure;
        public double GetData => Value;

        ///<summary>Returns true if data is valid.</summary>
        public static bool ValidData(IfcDatabase database, double value) {
            // The test is strictly greater than zero. For example, 0.0 and -2.5 are rejected and
            // 0.001 is accepted. The constructors and Spawn never run this check themselves.
            return value > 0d;
        }

        ///<summary>Use this constructor for new entities.</summary>
        internal IfcPositiveLengthMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { // "New entity"
            // Registration happens here and not in the private constructor, so the private
            // constructor can also serve to build throwaway probes.
            AddToDatabase();
        }

        private IfcPositiveLengthMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
            this.Value = value;
        }

        ///<summary>Ignores set IfcId and spawns new. (Prefer this over the constructor for safety.) There may exist spawned ancestors that depend on item.</summary>
        public static IfcPositiveLengthMeasure Spawn(IfcDatabase db, double value) {
            var contentHash = ImportIO.ContentHash(value);
            // The probe with a null database is only a key for the content search and is never
            // added to db.
            var matches = db.ExistingIfcId(new IfcPositiveLengthMeasure(null!, IfcId.Null, value, contentHash));
            if (matches != null) return (IfcPositiveLengthMeasure)db.GetObject(matches.First()); // Prefers youngest match, good with spawned ancestors that depend on value.
            // The id is taken one below the database's smallest id. For example, if the smallest
            // is 3, the new entity gets 2, which keeps it clear of every id present.
            var result = new IfcPositiveLengthMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            result.AddToDatabase();
            return result;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Only the entity id goes through map. The length itself is copied unchanged.
            new IfcPositiveLengthMeasure(other, this.IfcId.IfcIdCopy(map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // The guard keeps one source entity from producing two spawns and prevents map.Add
            // from throwing on an existing key.
            if (!map.ContainsKey(this.IfcId)) {
                // The result may be an existing equal entity in target, so different source ids
                // can map to one target id.
                var t = Spawn(target, Value);
                map.Add(this.IfcId, t.IfcId);
            }
        }

        /// <summary>
        /// The body is empty because this type is never attached to another entity, as the empty
        /// AddOnTo also shows.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        public override string ToString() => "IFCPOSITIVELENGTHMEASURE(" + Value.ToIfcString() + ")";
        
        public override bool SameData(IIfcBase item) => SameContent(item);
        
        public override bool SameContent(IIfcBase item) {
            // The comparison is an exact double match, so 1.0 and 1.0000000001 are different
            // contents and different entities.
            if (item != null) if (item is IfcPositiveLengthMeasure t) return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// The deep hash equals the content hash because there are no referenced ids to fold in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
