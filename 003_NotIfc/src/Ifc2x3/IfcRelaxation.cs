/*
 * Represents a value-only entity holding a relaxation value and an initial stress, with no guid
 * and no references to other objects. Spawn is content-addressed: it hashes the two values, looks
 * for an existing object with equal content and returns the lowest matching id, adding a new
 * object only when none exists. Import and AddCopyTo instead use the public constructor, which
 * computes the hash and registers at once. ToString writes the two values back in import order.
 * Comparisons and hashes use the values directly, plus this object's add-on list in the deep
 * variants.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    // IFC 'volatile' substructuring code, compare the exact state of the referenced objects:
    // IFCRELAXATION

    public sealed class IfcRelaxation : IfcBase
    {
        /// <summary>
        /// Each Entry carries a Data flag beside its double. The parse fallback stores Data Null
        /// with 0.0, so check Data before trusting the number.
        /// </summary>
        public readonly Entry<double> RelaxationValue;
        public readonly Entry<double> InitialStress;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelaxation;
        }

        #region Constructor Methods
        // Construct and add to database
        public IfcRelaxation(IfcDatabase database, IfcId id,
            Entry<double> relaxationValue_1, Entry<double> initialStress_2) :
            this(database, id, relaxationValue_1, initialStress_2, ComputeContentHash(relaxationValue_1, initialStress_2))
        {
            // The chained private constructor has already set both values when AddToDatabase runs.
            AddToDatabase();
        }

        // Construct with precomputed content hash, do not add to database
        private IfcRelaxation(IfcDatabase database, IfcId id,
            Entry<double> relaxationValue_1, Entry<double> initialStress_2, uint contentHash) :
            base(database, id, contentHash)
        {
            RelaxationValue = relaxationValue_1;
            InitialStress = initialStress_2;
        }

        // Search for an existing IfcId with the same content, otherwise add, Constructed id should be null.
        public static IfcRelaxation Spawn(IfcDatabase db,
            Entry<double> relaxationValue_1, Entry<double> initialStress_2)
        {
            // The hash is computed once and shared by the probe and the spawned object. The probe
            // is built with a null database and IfcId.Null through the private constructor, so it
            // is never registered itself.
            var contentHash = ComputeContentHash(relaxationValue_1, initialStress_2);
            var candidates = db.ExistingIfcId(new IfcRelaxation(null, IfcId.Null, relaxationValue_1, initialStress_2, contentHash));
            if (candidates != null)
                return (IfcRelaxation)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
            // The private constructor with explicit AddToDatabase does the same as the public one,
            // without hashing the values a second time.
            var spawned = new IfcRelaxation(db, new IfcId(db.MaxIfcId() + 1), relaxationValue_1, initialStress_2, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        #endregion
        #region Import from Ifc String

        /// <summary>
        /// The globalId argument is not used because this entity has no guid, so the fields start
        /// at data[0] rather than data[1].
        /// </summary>
        public static (bool, IfcBase) TryRelaxationFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List< string> data)
        {
            var success = true;
            Entry<double> relaxationValue_1;
            var index = 0;
            // Missing fields become "$" instead of throwing, so a short record is parsed field by
            // field like a full one.
            var str = index < data.Count ? data[index] : "$";
            if (false == ImportIO.TryFromIfcString(str, out relaxationValue_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelaxation " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                relaxationValue_1 = new Entry<double>(DataEntry.Null, 0.0);
            }

            Entry<double> initialStress_2;
            index = 1;
            str = index < data.Count ? data[index] : "$";
            if (false == ImportIO.TryFromIfcString(str, out initialStress_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelaxation " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str);
                initialStress_2 = new Entry<double>(DataEntry.Null, 0.0);
            }

            // The object is constructed and registered even when a field failed; callers must
            // check the returned flag.
            return (success, new IfcRelaxation(database, id, relaxationValue_1, initialStress_2));
        }

        #endregion
        #region Export as Ifc String

        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCRELAXATION(" +
                RelaxationValue.ToIfcString() + "," +
                InitialStress.ToIfcString() + ");";
        }

        #endregion

        #region Handling of IfcIds

        /// <summary>
        /// Nothing is yielded, since both attributes are plain numbers.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the object's own id needs translating through map; the two values are copied as
            // they are.
            var idCopy = IfcId.IfcIdCopy(map);

            new IfcRelaxation(other, idCopy, RelaxationValue, InitialStress);
        }

        #endregion
        #region Comparison

        public override bool SameData(IIfcBase item)
        {
            // With no guid or owner history, full equality and content equality are the same
            // check.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item is IfcRelaxation other && RelaxationValue == other.RelaxationValue && InitialStress == other.InitialStress;
        }

        /// <summary>
        /// Hashes the same two fields SameContent compares, in the same order, so equal content
        /// gives an equal hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<double> relaxationValue_1, Entry<double> initialStress_2)
        {
            var crc32 = new Crc32();
            crc32.Add(relaxationValue_1);
            crc32.Add(initialStress_2);
            return crc32.Inverse;
        }

        #endregion
        #region deep comparison methods

        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity never acts as an add-on to anything.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The values are hashed directly because there are no references to follow. The add-on
        /// list stored under this id is folded in, or null when there is no dictionary or entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.Add(RelaxationValue);
            crc32.Add(InitialStress);
            var addOnsTo = addOns != null && addOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsTo, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compares the two values directly, then the two objects' own add-on lists, each looked up
        /// under its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is not IfcRelaxation other)
                return false;
            if (RelaxationValue != other.RelaxationValue)
                return false;
            if (InitialStress != other.InitialStress)
                return false;
            var thisAddOnsTo = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
            var otherAddOnsTo = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList) ? otherList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsTo, thisAddOns, other.Database, otherAddOnsTo, itemAddOns, true);
        }
        #endregion
    }
}
