/*
 * Keeps one immutable weight quantity in an IfcDatabase, made of five positional fields: name,
 * description and unit through the base, then a numeric weight and a formula reference.
 * Construction through the public constructor registers the record immediately. Spawn first looks
 * for an equal stored record using the content hash and a detached probe, and only then allocates
 * the next free id. The importer and ToString share the same field order, and AddCopyTo, DeepHash
 * and DeepEquals treat the weight as a plain value and the rest as references to resolve.
 */
namespace NotIfc.Ifc4x3Add2
{
    using MessageType = Obtevia.Messages.Type;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static ImportExtensions;
    using static ImportIO;
    using static SharedExtensions;

    public sealed class IfcQuantityWeight : IfcPhysicalSimpleQuantity
    {
        /// <summary>
        /// After a parse failure this holds a Null state with 0d, so read Data before treating the
        /// number as a weight.
        /// </summary>
        public readonly Entry<double> WeightValue;
        /// <summary>
        /// Reference to another record, reported by ReferencedIfcIds and translated on copy, unlike
        /// the weight value.
        /// </summary>
        public readonly Entry<IfcId> Formula;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcQuantityWeight;
        }

        /// <summary>
        /// Derives the content hash from the five fields and builds through the private
        /// constructor, then registers the object, so it is in the database on return.
        /// </summary>
        public IfcQuantityWeight(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> weightValue_4, Entry<IfcId> formula_5) : this(database, id, name_1, description_2, unit_3, weightValue_4, formula_5, ComputeContentHash(name_1, description_2, unit_3, weightValue_4, formula_5)) { AddToDatabase(); }

        /// <summary>
        /// Registration is left out here so Spawn can create a probe with a null database and
        /// IfcId.Null without adding it anywhere.
        /// </summary>
        IfcQuantityWeight(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> weightValue_4, Entry<IfcId> formula_5, uint contentHash) : base(database, id, name_1, description_2, unit_3, contentHash)
        {
            this.WeightValue = weightValue_4;
            this.Formula = formula_5;
        }

        public static IfcQuantityWeight Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> weightValue_4, Entry<IfcId> formula_5)
        {
            uint contentHash = ComputeContentHash(name_1, description_2, unit_3, weightValue_4, formula_5);
            var existing = db.ExistingIfcId(new IfcQuantityWeight(null, IfcId.Null, name_1, description_2, unit_3, weightValue_4, formula_5, contentHash));
            // Several matches resolve to the smallest id, e.g. #21 and #3 give #3, keeping the
            // returned object stable.
            if (existing != null) return (IfcQuantityWeight)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // The next id follows the current maximum, e.g. 99 gives 100; the private constructor
            // avoids adding the object before the explicit call below.
            var s = new IfcQuantityWeight(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, weightValue_4, formula_5, contentHash);
            s.AddToDatabase();
            return s;
        }

        /// <summary>
        /// Reads one record's field strings in the order name, description, unit, weight, formula.
        /// Any field that fails to parse is logged and replaced by a Null entry, and the flag
        /// becomes false. The remaining fields are still read and the record is still built and
        /// registered.
        /// </summary>
        public static (bool, IfcBase) TryQuantityWeightFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool result = true;
            // Absent positions fall back to "$", e.g. four strings leave only the formula parsed
            // from "$".
            string v = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> name_1)) {
                result = false;
                Obtevia.Messages.Handle(MessageType.Error, $"IfcQuantityWeight {id.ToIfcString()} : Cannot parse Entry<IfcId> from {v}");
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            v = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> description_2)) {
                result = false;
                Obtevia.Messages.Handle(MessageType.Error, $"IfcQuantityWeight {id.ToIfcString()} : Cannot parse Entry<IfcId> from {v}");
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            v = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> unit_3)) {
                result = false;
                Obtevia.Messages.Handle(MessageType.Error, $"IfcQuantityWeight {id.ToIfcString()} : Cannot parse Entry<IfcId> from {v}");
                unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            v = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(v, out Entry<double> weightValue_4)) {
                result = false;
                Obtevia.Messages.Handle(MessageType.Error, $"IfcQuantityWeight {id.ToIfcString()} : Cannot parse Entry<double> from {v}");
                weightValue_4 = new Entry<double>(DataEntry.Null, 0d);
            }

            v = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> formula_5)) {
                result = false;
                Obtevia.Messages.Handle(MessageType.Error, $"IfcQuantityWeight {id.ToIfcString()} : Cannot parse Entry<IfcId> from {v}");
                formula_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (result, new IfcQuantityWeight(database, id, name_1, description_2, unit_3, weightValue_4, formula_5));
        }

        /// <summary>
        /// Uses the importer's field order. Name, description and formula are rendered through the
        /// database, while unit and weight are rendered from their entries.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCQUANTITYWEIGHT({Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{Unit.ToIfcString()},{WeightValue.ToIfcString()},{Formula.SelectToIfcString(Database)});";

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var e in base.ReferencedIfcIds()) yield return e;
            // Adds the formula only when its entry holds a non-null id, after the base's
            // references.
            if (Formula.Data == DataEntry.Value && !Formula.Value.IsNull) yield return Formula.Value;
        }

        /// <summary>
        /// Translates the own id and the four reference fields through the map, keeps the weight as
        /// is, and lets the public constructor register the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var newName_1 = Name.IfcIdCopy(map);
            var newDescription_2 = Description.IfcIdCopy(map);
            var newUnit_3 = Unit.IfcIdCopy(map);
            var newFormula_5 = Formula.IfcIdCopy(map);

            var x = new IfcQuantityWeight(other, newIfcId, newName_1, newDescription_2, newUnit_3, WeightValue, newFormula_5);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Shallow test: all five entries must be equal and the other object must be this exact
        /// type; referenced records are not visited.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcQuantityWeight other)
            {
                if (Name == other.Name &&
                    Description == other.Description &&
                    Unit == other.Unit &&
                    WeightValue == other.WeightValue &&
                    Formula == other.Formula) return true;
            }
            return false;
        }

        /// <summary>
        /// CRC32 over the five entries in a fixed order; altering the order or the fields changes
        /// the hash of every instance.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> weightValue_4, Entry<IfcId> formula_5)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_1);
            hash.Add(description_2);
            hash.Add(unit_3);
            hash.Add(weightValue_4);
            hash.Add(formula_5);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Reference fields contribute the deep hash of their targets, the weight contributes
        /// itself, and the add-ons found under this record's id come last. This keeps it aligned
        /// with DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, Unit, addOns);
            hash.Add(WeightValue);
            hash.AddDeepHash(Database, Formula, addOns);
            var thisAddOns = addOns?.TryGetValue(this.IfcId, out var aa) == true ? aa : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Returns false on null or another type, then on the first reference, weight or add-on
        /// list that differs, resolving each side's references in its own database.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is not IfcQuantityWeight other) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, other.Database, other.Unit, itemAddOns)) return false;
            if (WeightValue != other.WeightValue) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Formula, thisAddOns, other.Database, other.Formula, itemAddOns)) return false;
            var thisAddOnsList = thisAddOns?.TryGetValue(this.IfcId, out var t) == true ? t : null;
            var itemAddOnsList = itemAddOns?.TryGetValue(other.IfcId, out var i) == true ? i : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, other.Database, itemAddOnsList, itemAddOns, true)) return false;
            return true;
        }
    }
}
