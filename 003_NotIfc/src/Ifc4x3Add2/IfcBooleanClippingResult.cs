/*
 * Represents a clipping boolean result: an operator and two operand references, stored as one
 * entity in an IfcDatabase. It reuses the fields, validation and reference walking of
 * IfcBooleanResult and adds its own class id, text form, copying, hashing and comparison. Spawn
 * returns an equal entity already in the database, or else registers a new one under the next free
 * id. TryBooleanClippingResultFromIfcString builds one from parsed text fields and reports whether
 * every field parsed. The content hash is computed once, before the base constructor runs, and the
 * database lookups use it together with SameContent.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcBooleanClippingResult : IfcBooleanResult
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBooleanClippingResult;
        }

        /// <summary>
        /// The hash is computed in the constructor chain so the base receives it, and only then is
        /// the object registered with AddToDatabase. Using this constructor therefore always adds
        /// the entity to the given database.
        /// </summary>
        public IfcBooleanClippingResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
            : this(database, id, operator_1, firstOperand_2, secondOperand_3, ComputeContentHash(operator_1, firstOperand_2, secondOperand_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Chains to the protected base constructor, which does not register, so no entity is added
        /// twice. Spawn relies on this to build an unregistered probe with a null database and the
        /// null id.
        /// </summary>
        private IfcBooleanClippingResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3, uint contentHash)
            : base(database, id, operator_1, firstOperand_2, secondOperand_3, contentHash)
        {
        }

        /// <summary>
        /// The static new hides IfcBooleanResult.Spawn so the lookup and the result keep the
        /// clipping type.
        /// </summary>
        public static new IfcBooleanClippingResult Spawn(IfcDatabase db, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
        {
            var contentHash = ComputeContentHash(operator_1, firstOperand_2, secondOperand_3);
            // The probe only carries content and hash for the lookup. For example, if the lookup
            // finds ids 7 and 12, the object with id 7 is returned and nothing new is created.
            var existing = db.ExistingIfcId(new IfcBooleanClippingResult(null, NotIfc.IfcId.Null, operator_1, firstOperand_2, secondOperand_3, contentHash));
            if (existing != null)
                return (IfcBooleanClippingResult)db.GetObject(new IfcId(existing.Min(x => x.Id)));

            // With no match, the new id is one past the highest in use: if MaxIfcId returns 41,
            // the entity gets id 42.
            var spawned = new IfcBooleanClippingResult(db, new IfcId(db.MaxIfcId() + 1), operator_1, firstOperand_2, secondOperand_3, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        public static (bool, IfcBase) TryBooleanClippingResultFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            var ok = true;

            // Fields missing from a short list are read as "$". For example, with only one item,
            // both operands are parsed from "$".
            var text = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcBooleanOperator> booleanOperator))
            {
                // A failed field is logged and set to a null entry so construction still proceeds,
                // but ok reports false to the caller.
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBooleanClippingResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBooleanOperator> from " + text);
                booleanOperator = new Entry<IfcBooleanOperator>(DataEntry.Null, IfcBooleanOperator.NULL);
            }

            // Captures ok and data so each operand failure clears the shared flag and logs which
            // entity failed.
            Entry<IfcId> ReadSelect(int index)
            {
                var value = index < data.Count ? data[index] : "$";
                if (ImportIO.TrySelectFromIfcString(value, database, out Entry<IfcId> entry))
                    return entry;
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBooleanClippingResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + value);
                return new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var firstOperand = ReadSelect(1);
            var secondOperand = ReadSelect(2);

            return (ok, new IfcBooleanClippingResult(database, id, booleanOperator, firstOperand, secondOperand));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCBOOLEANCLIPPINGRESULT("
                + ImportIO.ToIfcString(Operator) + ","
                + ImportIO.SelectToIfcString(FirstOperand, Database) + ","
                + ImportIO.SelectToIfcString(SecondOperand, Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var firstOperand = ImportExtensions.IfcIdCopy(FirstOperand, map);
            var secondOperand = ImportExtensions.IfcIdCopy(SecondOperand, map);
            // Only the references are remapped; the operator is a plain value and is copied as it
            // is. The public constructor registers the copy in the other database, so the result
            // need not be kept.
            new IfcBooleanClippingResult(other, id, Operator, firstOperand, secondOperand);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The class is sealed, so the type test alone fixes the exact class and no ClassId
            // check is needed here.
            return item is IfcBooleanClippingResult other
                && Operator == other.Operator
                && FirstOperand == other.FirstOperand
                && SecondOperand == other.SecondOperand;
        }

        private static uint ComputeContentHash(Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
        {
            var crc = new Obtevia.Crc32();
            // The Data tag is always hashed, but the Value only when Data is Value. So two entries
            // whose Data is Null hash alike whatever their Value holds.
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
            // Operands are hashed through what they reference, so copies with different ids but
            // equal content give equal deep hashes.
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, FirstOperand, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, SecondOperand, addOns);

            List<IfcId> ownAddOns = null;
            // The add-on list is looked up by this entity's id. When there is none, a null list is
            // passed to the set hash.
            if (addOns != null && addOns.TryGetValue(this.IfcId, out var found))
                ownAddOns = found;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcBooleanClippingResult other))
                return false;
            // The cheap operator test runs before the deep operand walks, and each check returns
            // as soon as it fails.
            if (Operator != other.Operator)
                return false;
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
            // Add-on lists are found by each side's own id, because the two databases may number
            // the same content differently.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
