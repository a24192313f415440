/*
 * Represents a boolean result: an operator entry and two operand references held as one entity in
 * an IfcDatabase. It is the base for IfcBooleanClippingResult, which reuses its fields and its
 * protected constructor. Construction computes a CRC content hash before the base constructor
 * runs. Spawn reuses an equal entity found through that hash, or else registers a new one under
 * the next free id. The text parser, the text form, copying, reference listing and the shallow and
 * deep comparisons all act on the same three fields. The comparisons reject subclass instances by
 * checking the class id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcBooleanResult : IfcGeometricRepresentationItem, IIfcBooleanOperand, IIfcBase, IEquatable<IIfcBase>, IIfcCsgSelect
    {
        /// <summary>
        /// The three fields are readonly and set once in the protected constructor. The content
        /// hash is computed from these same values, so the hash stays valid for the life of the
        /// object.
        /// </summary>
        public readonly Entry<IfcBooleanOperator> Operator;
        public readonly Entry<IfcId> FirstOperand;
        public readonly Entry<IfcId> SecondOperand;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBooleanResult;
        }

        /// <summary>
        /// Builds, hashes and registers in one call. A subclass must chain to the protected
        /// constructor instead, or it would be registered once by this constructor and again by its
        /// own.
        /// </summary>
        public IfcBooleanResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
            : this(database, id, operator_1, firstOperand_2, secondOperand_3, ComputeContentHash(operator_1, firstOperand_2, secondOperand_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// This constructor does not register the object. Spawn and subclasses use it to build
        /// unregistered probes and to control when AddToDatabase runs.
        /// </summary>
        protected IfcBooleanResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3, uint contentHash)
            : base(database, id, contentHash)
        {
            Operator = operator_1;
            FirstOperand = firstOperand_2;
            SecondOperand = secondOperand_3;
        }

        public static IfcBooleanResult Spawn(IfcDatabase db, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
        {
            var contentHash = ComputeContentHash(operator_1, firstOperand_2, secondOperand_3);
            // The probe has a null database and the null id, so it only carries content for the
            // lookup. When the lookup finds several matches, the lowest id wins: for ids 3 and 9,
            // object 3 is returned.
            var existing = db.ExistingIfcId(new IfcBooleanResult(null, NotIfc.IfcId.Null, operator_1, firstOperand_2, secondOperand_3, contentHash));
            if (existing != null)
                return (IfcBooleanResult)db.GetObject(new IfcId(existing.Min(x => x.Id)));

            // With no match, the new id is MaxIfcId plus one, for example 42 after 41, and it is
            // registered explicitly because the protected constructor does not do so.
            var spawned = new IfcBooleanResult(db, new IfcId(db.MaxIfcId() + 1), operator_1, firstOperand_2, secondOperand_3, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        public static (bool, IfcBase) TryBooleanResultFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            var ok = true;

            // Fields missing from a short list are read as "$". For example, with two items the
            // second operand is parsed from "$".
            var text = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcBooleanOperator> booleanOperator))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBooleanResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBooleanOperator> from " + text);
                // On failure the operator becomes a null entry so the entity can still be built;
                // ok is false so the caller knows the data is incomplete.
                booleanOperator = new Entry<IfcBooleanOperator>(DataEntry.Null, IfcBooleanOperator.NULL);
            }

            // The local function shares ok with the outer method. A failure in either operand
            // therefore clears the same flag.
            Entry<IfcId> ReadSelect(int index)
            {
                var value = index < data.Count ? data[index] : "$";
                if (ImportIO.TrySelectFromIfcString(value, database, out Entry<IfcId> entry))
                    return entry;
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBooleanResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + value);
                return new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var firstOperand = ReadSelect(1);
            var secondOperand = ReadSelect(2);

            // The public constructor registers the entity in the database even when ok is false.
            return (ok, new IfcBooleanResult(database, id, booleanOperator, firstOperand, secondOperand));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCBOOLEANRESULT("
                + ImportIO.ToIfcString(Operator) + ","
                + ImportIO.SelectToIfcString(FirstOperand, Database) + ","
                + ImportIO.SelectToIfcString(SecondOperand, Database) + ");";
        }

        /// <summary>
        /// Yields only the operands that hold a real id. A null entry, or a Value holding the null
        /// id, is skipped, so zero, one or two ids come back.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (FirstOperand.Data == DataEntry.Value && !FirstOperand.Value.IsNull)
                yield return FirstOperand.Value;
            if (SecondOperand.Data == DataEntry.Value && !SecondOperand.Value.IsNull)
                yield return SecondOperand.Value;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var firstOperand = ImportExtensions.IfcIdCopy(FirstOperand, map);
            var secondOperand = ImportExtensions.IfcIdCopy(SecondOperand, map);
            // The operator is not a reference and is copied unchanged, while the ids are remapped
            // through map. The new object registers itself in the other database.
            new IfcBooleanResult(other, id, Operator, firstOperand, secondOperand);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item is IfcBooleanResult other
                && other.ClassId() == IfcClassId.IfcBooleanResult
                && Operator == other.Operator
                && FirstOperand == other.FirstOperand
                && SecondOperand == other.SecondOperand;
        }

        private static uint ComputeContentHash(Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
        {
            var crc = new Obtevia.Crc32();
            // The Data tag is always added, but the Value only for Data equal to Value. So a null
            // operator adds one byte and a set operator adds two.
            crc.Add((byte)operator_1.Data);
            if (operator_1.Data == DataEntry.Value)
                crc.Add((byte)operator_1.Value);
            ImportIO.Add(crc, firstOperand_2);
            ImportIO.Add(crc, secondOperand_3);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.Add((byte)Operator.Data);
            if (Operator.Data == DataEntry.Value)
                crc.Add((byte)Operator.Value);
            // Operands are hashed by the content they reach, not by raw ids, so equal structures
            // in different databases give equal hashes.
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, FirstOperand, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, SecondOperand, addOns);

            List<IfcId> ownAddOns = null;
            // If addOns is null or holds no list for this id, a null list goes to the set hash.
            if (addOns != null && addOns.TryGetValue(this.IfcId, out var found))
                ownAddOns = found;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcBooleanResult other))
                return false;
            // The exact class id check here matches the one in SameContent, so subclass instances
            // fail the deep comparison too.
            if (other.ClassId() != IfcClassId.IfcBooleanResult)
                return false;
            if (Operator != other.Operator)
                return false;
            // The operand walks use each side's own database and add-on map, because ids are not
            // comparable across databases.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, FirstOperand, thisAddOns, (IfcDataStorage)other.Database, other.FirstOperand, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, SecondOperand, thisAddOns, (IfcDataStorage)other.Database, other.SecondOperand, itemAddOns))
                return false;

            List<IfcId> ownAddOns = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ownFound))
                ownAddOns = ownFound;
            List<IfcId> otherAddOns = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound))
                otherAddOns = otherFound;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
