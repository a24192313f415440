/*
 * Models an IFC 2x3 boolean clipping result, which holds an operator and two operand references
 * and has no GlobalId. Spawn deduplicates by content: it builds an unregistered probe, asks the
 * database for matching objects, and reuses the one with the lowest id, creating and registering a
 * new object only when none exists. Because there is no identity attribute, SameData is the same
 * as SameContent. Import, copy, deep hashing and deep equality follow the same pattern as the
 * other entity classes, with the operator hashed as a state byte plus a value byte.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using static ImportIO;
using static NotIfc.SharedDeepComparison;

namespace NotIfc.Ifc2x3
{
    /// <summary>A boolean clipping result is the result of boolean clipping operation, which subtracts, using the DIFFERENCE operator, a half space solid (not containing any surface, curve or point geometry) from another solid's operand.</summary>
    /// <remarks><para>HISTORY: New entity in IFC Release 2x.</para></remarks>
    public sealed class IfcBooleanClippingResult : IfcBooleanResult
    {
        /// <summary>
        /// Returns the class tag for this entity so callers can tell its concrete type without a
        /// type test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBooleanClippingResult;
        }

        // constructor used in code

        /// <summary>Constructor.</summary>
        public IfcBooleanClippingResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1,
            Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3) :
         this(database, id, operator_1, firstOperand_2, secondOperand_3,
             ComputeContentHash(operator_1, firstOperand_2, secondOperand_3))
        {
            // Only the public constructor registers; the private one is used for probes and by
            // Spawn, which registers on its own.
            AddToDatabase();
        }

        /// <summary>Private constructor used in copy constructor and database construction when contentHash is known.</summary>
        private IfcBooleanClippingResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1,
            Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3, uint contentHash) :
         base(database, id, operator_1, firstOperand_2, secondOperand_3, contentHash)
        {
        }

        //  construct and check version

        #region Spawn

        public static IfcBooleanClippingResult Spawn(IfcDatabase db,
            Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
        {
            // The hash is computed once and reused for both the probe and any new object.
            uint contentHash = ComputeContentHash(operator_1, firstOperand_2, secondOperand_3);
            // The probe has a null database and a null id, and is created through the private
            // constructor, so it is never registered.
            var dups = db.ExistingIfcId(new IfcBooleanClippingResult(null, NotIfc.IfcId.Null,
                operator_1, firstOperand_2, secondOperand_3, contentHash));
            // When several stored objects match, the smallest id wins; for example, matches 40 and
            // 17 return 17.
            if (dups != null) return (IfcBooleanClippingResult)db.GetObject(new IfcId(dups.Select(x => x.Id).Min()));
            var result = new IfcBooleanClippingResult(db, new IfcId(db.MaxIfcId() + 1),
                operator_1, firstOperand_2, secondOperand_3, contentHash);
            // The private constructor does not register, so Spawn must call AddToDatabase
            // explicitly before returning.
            result.AddToDatabase();
            return result;
        }

        #endregion

        // import helper

        public static (bool, IfcBase) TryBooleanClippingResultFromIfcString(IfcDatabase database,
            IfcId id, QGuid _, List<string> data)
        {
            // With no GlobalId, attributes start at index 0, and the QGuid parameter is ignored.
            bool success = true;
            string attr;
            // A missing attribute is read as "$", and each failure logs an error, clears success
            // and falls back to a null entry.
            attr = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<IfcBooleanOperator> operator_1))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBooleanClippingResult " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcBooleanOperator> from " + attr);
                operator_1 = new Entry<IfcBooleanOperator>(DataEntry.Null, IfcBooleanOperator.NULL);
            }
            attr = 1 < data.Count ? data[1] : "$";
            // Operands are parsed as SELECT references, which needs the database.
            if (!ImportIO.TrySelectFromIfcString(attr, database, out Entry<IfcId> firstOperand_2))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBooleanClippingResult " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + attr);
                firstOperand_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            attr = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TrySelectFromIfcString(attr, database, out Entry<IfcId> secondOperand_3))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBooleanClippingResult " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + attr);
                secondOperand_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The object is constructed and registered even when success is false.
            return (success, new IfcBooleanClippingResult(database, id, operator_1, firstOperand_2, secondOperand_3));
        }

        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCBOOLEANCLIPPINGRESULT(" +
                Operator.ToIfcString() + "," +
                FirstOperand.SelectToIfcString(Database) + "," +
                SecondOperand.SelectToIfcString(Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both operands and the id are remapped through the map, while Operator is copied
            // unchanged.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> firstOperand_2 = FirstOperand.IfcIdCopy(map);
            Entry<IfcId> secondOperand_3 = SecondOperand.IfcIdCopy(map);
            new IfcBooleanClippingResult(other, id, Operator, firstOperand_2, secondOperand_3);
        }

        public override bool SameData(IIfcBase item)
        {
            // With no GlobalId or owner history, data equality reduces to content equality.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
                if (item is IfcBooleanClippingResult o)
                    if (Operator == o.Operator)
                        if (FirstOperand == o.FirstOperand)
                            if (SecondOperand == o.SecondOperand)
                                return true;
            return false;
        }

        // --- DatabaseConstruction

        private static uint ComputeContentHash(Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3)
        {
            Crc32 hashCode = new Crc32();
            // The operator's state byte is always hashed, and its value byte only when the state
            // is Value.
            hashCode.Add((byte)operator_1.Data);
            if (operator_1.Data == DataEntry.Value) hashCode.Add((byte)operator_1.Value);
            hashCode.Add(firstOperand_2);
            hashCode.Add(secondOperand_3);
            return hashCode.Inverse;
        }

        // --- AddOn

        public override IEnumerable<IfcId> AddOnTo() { 
            // A clipping result is never an add-on to another object, so this returns an empty
            // sequence.
            return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Hashes the same fields in the same order as DeepEquals compares them, then folds in
            // the add-on list stored under this id as a set, or null when there is none.
            Crc32 hashCode = new Crc32();
            hashCode.Add((byte)Operator.Data);
            if (Operator.Data == DataEntry.Value) hashCode.Add((byte)Operator.Value);
            hashCode.AddDeepHash((IfcDataStorage)Database, FirstOperand, addOns);
            hashCode.AddDeepHash((IfcDataStorage)Database, SecondOperand, addOns);

            List<IfcId>? thisaddon = null;
            if ((addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId>? ta)) thisaddon = ta;
            hashCode.Add(Database.DeepHashExpressSet(thisaddon, addOns, true));

            return hashCode.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcBooleanClippingResult)) return false;
            var o = item as IfcBooleanClippingResult;
            // The operator is compared directly, before the operands, which are compared deeply
            // through each side's database.
            if (Operator != o.Operator) return false;
            if (!((IfcDataStorage)Database).DeepEquals(FirstOperand, thisAddOns, (IfcDataStorage)o.Database, o.FirstOperand, itemAddOns)) return false;
            if (!((IfcDataStorage)Database).DeepEquals(SecondOperand, thisAddOns, (IfcDataStorage)o.Database, o.SecondOperand, itemAddOns)) return false;

            // Each side looks up its add-on list by its own id in its own map, and the two lists
            // are compared as a set.
            List<IfcId>? thisaddon = null;
            if ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId>? ta)) thisaddon = ta;
            List<IfcId>? itemaddon = null;
            if ((itemAddOns != null) && itemAddOns.TryGetValue(o.IfcId, out List<IfcId>? oa)) itemaddon = oa;
            if (!Database.DeepEqualsExpressSet(thisaddon, thisAddOns, o.Database, itemaddon, itemAddOns, true)) return false;

            return true;
        }
    }
}
