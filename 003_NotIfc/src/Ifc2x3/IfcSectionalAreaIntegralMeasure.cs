/*
 * Holds a sectional area integral as one double stored in an IfcDatabase and reachable through
 * IReal.GetData. Spawn deduplicates by content: it hashes the value, probes the database, and
 * returns either the first matching object or a newly registered one. The object references
 * nothing and is an add-on to nothing, so deep hashing and deep equality reduce to ContentHash and
 * the value compare.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSectionalAreaIntegralMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSectionalAreaIntegralMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcSectionalAreaIntegralMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        /// <summary>
        /// Used by AddCopyTo. It computes the hash itself and adds the object to db at once, so the
        /// copy exists in the target database as soon as it is built.
        /// </summary>
        private IfcSectionalAreaIntegralMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcSectionalAreaIntegralMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcSectionalAreaIntegralMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            var match = db.ExistingIfcId(new IfcSectionalAreaIntegralMeasure(null, IfcId.Null, value, contentHash));
            if (match != null) return (IfcSectionalAreaIntegralMeasure)db.GetObject(match.First());
            var obj = new IfcSectionalAreaIntegralMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcSectionalAreaIntegralMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCSECTIONALAREAINTEGRALMEASURE({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcSectionalAreaIntegralMeasure o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// thisAddOns and itemAddOns go unused; two instances are deep-equal exactly when
        /// SameContent holds.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
