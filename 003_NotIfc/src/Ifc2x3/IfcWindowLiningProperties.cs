/*
 * Represents an IFC2x3 window lining property set in an IfcDatabase: the inherited owner history,
 * name and description, eight numeric lining dimensions and offsets, and one reference to a shape
 * aspect style. Every creation path goes through the public constructor, which hashes the content
 * and registers the object. Spawn makes a new record, TryWindowLiningPropertiesFromIfcString
 * builds one from parsed STEP arguments, and AddCopyTo copies one into another database. ToString
 * writes the STEP line back and ReferencedIfcIds adds the style reference to the base references.
 * SameData and SameContent give shallow comparisons, while DeepHash and DeepEquals follow
 * references in the same attribute order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcWindowLiningProperties : IfcPropertySetDefinition
    {
        /// <summary>
        /// Lining depth. Like the other seven numeric fields below, it is stored, hashed, compared
        /// and copied by value and is never remapped.
        /// </summary>
        public readonly Entry<double> LiningDepth;
        public readonly Entry<double> LiningThickness;
        public readonly Entry<double> TransomThickness;
        public readonly Entry<double> MullionThickness;
        /// <summary>
        /// The four offsets sit at data indices 8 to 11 and keep that order in output, hashing and
        /// comparison as well; swapping two in one place only would make that place disagree with
        /// the others.
        /// </summary>
        public readonly Entry<double> FirstTransomOffset;
        public readonly Entry<double> SecondTransomOffset;
        public readonly Entry<double> FirstMullionOffset;
        public readonly Entry<double> SecondMullionOffset;
        /// <summary>
        /// The only id-valued field declared in this class, so it is the one this class adds to
        /// ReferencedIfcIds and remaps in AddCopyTo besides the inherited ids.
        /// </summary>
        public readonly Entry<IfcId> ShapeAspectStyle;

        public override IfcClassId ClassId() { return IfcClassId.IfcWindowLiningProperties; }

        /// <summary>
        /// The content hash is computed from the arguments before any constructor body runs,
        /// because it is an argument to the chained private constructor. AddToDatabase runs only
        /// after every field has been assigned, so the object is complete when registered. GlobalId
        /// and owner history are left out of the hash, as SameContent leaves them out of its
        /// comparison.
        /// </summary>
        public IfcWindowLiningProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> transomThickness_7, Entry<double> mullionThickness_8, Entry<double> firstTransomOffset_9, Entry<double> secondTransomOffset_10, Entry<double> firstMullionOffset_11, Entry<double> secondMullionOffset_12, Entry<IfcId> shapeAspectStyle_13) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10, firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13, ComputeContentHash(name_3, description_4, liningDepth_5, liningThickness_6, transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10, firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13)) { AddToDatabase(); }

        /// <summary>
        /// Passes the shared attributes and the precomputed hash to the base class and stores the
        /// nine fields declared here; it does not register the object, so it is reached only
        /// through the public constructor.
        /// </summary>
        private IfcWindowLiningProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> transomThickness_7, Entry<double> mullionThickness_8, Entry<double> firstTransomOffset_9, Entry<double> secondTransomOffset_10, Entry<double> firstMullionOffset_11, Entry<double> secondMullionOffset_12, Entry<IfcId> shapeAspectStyle_13, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {

            /*Set all properties or fields */

            LiningDepth = liningDepth_5;

            LiningThickness = liningThickness_6;

            TransomThickness = transomThickness_7;

            MullionThickness = mullionThickness_8;

            FirstTransomOffset = firstTransomOffset_9;

            SecondTransomOffset = secondTransomOffset_10;

            FirstMullionOffset = firstMullionOffset_11;

            SecondMullionOffset = secondMullionOffset_12;

            ShapeAspectStyle = shapeAspectStyle_13;
        }

        /// <summary>
        /// Creates and registers a new property set in db under the next free id; for example, if
        /// MaxIfcId() returns 99 the new record gets id 100.
        /// </summary>
        public static IfcWindowLiningProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> transomThickness_7, Entry<double> mullionThickness_8, Entry<double> firstTransomOffset_9, Entry<double> secondTransomOffset_10, Entry<double> firstMullionOffset_11, Entry<double> secondMullionOffset_12, Entry<IfcId> shapeAspectStyle_13)
        {
            // Rejects a globalId that db already maps to an id, before any id is chosen or object
            // built, so two records never share a guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcWindowLiningProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcWindowLiningProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10, firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13);
        }

        /// <summary>
        /// Builds the property set from the split argument list of a STEP line. data[0] is not read
        /// because the guid is passed in already parsed as globalId_1. Indices 1 to 12 are parsed
        /// independently, and the object is constructed and registered even when success ends up
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryWindowLiningPropertiesFromIfcString(IfcDatabase database,
            IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            string s;
            // A position past the end of data is read as "$", the STEP unset marker; with
            // data.Count == 7, for example, every attribute from index 7 to 12 falls back to it.
            s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            // On failure the error is reported with the entity id and the raw text, success is
            // cleared, and an entry marked DataEntry.Null with a null id is used so parsing
            // continues.
            if (!s.TryFromIfcString(out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!s.TryFromIfcString(out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!s.TryFromIfcString(out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$";
            Entry<double> liningDepth_5;
            // A failed dimension becomes an entry marked DataEntry.Null carrying 0, so it is
            // flagged as null rather than given as a plain value.
            if (!s.TryFromIfcString(out liningDepth_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); liningDepth_5 = new Entry<double>(DataEntry.Null, 0d); }
            s = 5 < data.Count ? data[5] : "$";
            Entry<double> liningThickness_6;
            if (!s.TryFromIfcString(out liningThickness_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); liningThickness_6 = new Entry<double>(DataEntry.Null, 0d); }
            s = 6 < data.Count ? data[6] : "$";
            Entry<double> transomThickness_7;
            if (!s.TryFromIfcString(out transomThickness_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); transomThickness_7 = new Entry<double>(DataEntry.Null, 0d); }
            s = 7 < data.Count ? data[7] : "$";
            Entry<double> mullionThickness_8;
            if (!s.TryFromIfcString(out mullionThickness_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); mullionThickness_8 = new Entry<double>(DataEntry.Null, 0d); }
            s = 8 < data.Count ? data[8] : "$";
            Entry<double> firstTransomOffset_9;
            if (!s.TryFromIfcString(out firstTransomOffset_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); firstTransomOffset_9 = new Entry<double>(DataEntry.Null, 0d); }
            s = 9 < data.Count ? data[9] : "$";
            Entry<double> secondTransomOffset_10;
            if (!s.TryFromIfcString(out secondTransomOffset_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); secondTransomOffset_10 = new Entry<double>(DataEntry.Null, 0d); }
            s = 10 < data.Count ? data[10] : "$";
            Entry<double> firstMullionOffset_11;
            if (!s.TryFromIfcString(out firstMullionOffset_11)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); firstMullionOffset_11 = new Entry<double>(DataEntry.Null, 0d); }
            s = 11 < data.Count ? data[11] : "$";
            Entry<double> secondMullionOffset_12;
            if (!s.TryFromIfcString(out secondMullionOffset_12)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); secondMullionOffset_12 = new Entry<double>(DataEntry.Null, 0d); }
            s = 12 < data.Count ? data[12] : "$";
            Entry<IfcId> shapeAspectStyle_13;
            // A failed style reference falls back to a Null entry, which ReferencedIfcIds then
            // skips because its Data is not DataEntry.Value.
            if (!s.TryFromIfcString(out shapeAspectStyle_13)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindowLiningProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); shapeAspectStyle_13 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The object is built and added to the database whatever the flag says; the flag alone
            // tells the caller whether any attribute fell back to a Null entry.
            return (success, new IfcWindowLiningProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, transomThickness_7, mullionThickness_8, firstTransomOffset_9, secondTransomOffset_10, firstMullionOffset_11, secondMullionOffset_12, shapeAspectStyle_13));
        }

        /// <summary>
        /// Writes the record as a STEP line in constructor order. Name and Description go through
        /// SelectToIfcString with the database, while owner history, the eight dimensions and
        /// ShapeAspectStyle use ToIfcString directly.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString()
                + "= IFCWINDOWLININGPROPERTIES("
                + GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + LiningDepth.ToIfcString() + ","
                + LiningThickness.ToIfcString() + ","
                + TransomThickness.ToIfcString() + ","
                + MullionThickness.ToIfcString() + ","
                + FirstTransomOffset.ToIfcString() + ","
                + SecondTransomOffset.ToIfcString() + ","
                + FirstMullionOffset.ToIfcString() + ","
                + SecondMullionOffset.ToIfcString() + ","
                + ShapeAspectStyle.ToIfcString()
                + ");";
        }
        /// <summary>
        /// Yields the base ids first, then ShapeAspectStyle only when it holds a value whose id is
        /// not null; an unset or null style adds nothing. As an iterator it runs nothing until the
        /// sequence is enumerated.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var IfcId in base.ReferencedIfcIds())
                yield return IfcId;
            if (ShapeAspectStyle.Data == DataEntry.Value)
            {
                var entry = ShapeAspectStyle.Value;
                if (!entry.IsNull) yield return ShapeAspectStyle.Value;
            }
        }
        /// <summary>
        /// Recreates this property set in other, running each id through IfcIdCopy with map while
        /// GlobalId and the eight dimensions are reused unchanged. The result is not kept because
        /// the public constructor registers the new object in other by itself.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idc = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            // ShapeAspectStyle is the only field declared here that needs remapping, because it is
            // the only one that holds an id.
            var shapeAspectStyle_13 = ShapeAspectStyle.IfcIdCopy(map);
            new IfcWindowLiningProperties(other, idc, GlobalId, ownerHistory, name_3, description_4, LiningDepth, LiningThickness, TransomThickness, MullionThickness,
                FirstTransomOffset, SecondTransomOffset, FirstMullionOffset, SecondMullionOffset, shapeAspectStyle_13);
        }
        /// <summary>
        /// Full equality: GlobalId and OwnerHistory must match before the content is checked, and a
        /// null or differently typed item is never equal.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var that = item as IfcWindowLiningProperties;
            if (that == null) return false;
            if (GlobalId != that.GlobalId) return false;
            if (OwnerHistory != that.OwnerHistory) return false;
            return SameContent(item);
        }
        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, the same set
        /// ComputeContentHash covers, in the same order; the first mismatch returns false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var that = item as IfcWindowLiningProperties;
            if (that == null) return false;
            if (Name != that.Name) return false;
            if (Description != that.Description) return false;
            if (LiningDepth != that.LiningDepth) return false;
            if (LiningThickness != that.LiningThickness) return false;
            if (TransomThickness != that.TransomThickness) return false;
            if (MullionThickness != that.MullionThickness) return false;
            if (FirstTransomOffset != that.FirstTransomOffset) return false;
            if (SecondTransomOffset != that.SecondTransomOffset) return false;
            if (FirstMullionOffset != that.FirstMullionOffset) return false;
            if (SecondMullionOffset != that.SecondMullionOffset) return false;

            return ShapeAspectStyle == that.ShapeAspectStyle;
        }

        /// <summary>
        /// Folds the content attributes into a CRC32 in constructor order and returns crc.Inverse.
        /// Changing the order of the Add calls would change every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> transomThickness_7,
            Entry<double> mullionThickness_8, Entry<double> firstTransomOffset_9, Entry<double> secondTransomOffset_10,
            Entry<double> firstMullionOffset_11, Entry<double> secondMullionOffset_12,
            Entry<IfcId> shapeAspectStyle_13)
        {
            var crc = new Crc32();
            
            crc.Add(name_3);
            
            crc.Add(description_4);
            
            crc.Add(liningDepth_5);
            
            crc.Add(liningThickness_6);
            
            crc.Add(transomThickness_7);
            
            crc.Add(mullionThickness_8);
            
            crc.Add(firstTransomOffset_9);
            
            crc.Add(secondTransomOffset_10);
            
            crc.Add(firstMullionOffset_11);
            
            crc.Add(secondMullionOffset_12);
            
            crc.Add(shapeAspectStyle_13);

            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this property set names no other record through this
        /// method.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Name, Description and ShapeAspectStyle go through AddDeepHash with the database, so the
        /// hash reflects the records they point to rather than raw ids, while the eight dimensions
        /// are added directly in between. GlobalId and OwnerHistory are left out.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            
            crc.AddDeepHash(Database, Name, addOns);
            
            crc.AddDeepHash(Database, Description, addOns);
            crc.Add(LiningDepth);
            crc.Add(LiningThickness);
            crc.Add(TransomThickness);
            crc.Add(MullionThickness);
            crc.Add(FirstTransomOffset);
            crc.Add(SecondTransomOffset);
            crc.Add(FirstMullionOffset);
            crc.Add(SecondMullionOffset);
            
            crc.AddDeepHash(Database, ShapeAspectStyle, addOns);
            // A null addOns dictionary or a missing entry for this record's IfcId both give null,
            // and that value is hashed as the add-on set.
            var addOnCopies = addOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            crc.Add(Database.DeepHashExpressSet(addOnCopies, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash: Name and Description are compared through both databases, then the
        /// eight dimensions by value, then ShapeAspectStyle through both databases, and finally the
        /// add-on sets found under each side's own IfcId. GlobalId and OwnerHistory are not
        /// compared, and the first mismatch returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var that = item as IfcWindowLiningProperties;
            if (that == null) return false;
            
            if (false == Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
            
            if (false == Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
            if (LiningDepth != that.LiningDepth) return false;
            if (LiningThickness != that.LiningThickness) return false;
            if (TransomThickness != that.TransomThickness) return false;
            if (MullionThickness != that.MullionThickness) return false;
            if (FirstTransomOffset != that.FirstTransomOffset) return false;
            if (SecondTransomOffset != that.SecondTransomOffset) return false;
            if (FirstMullionOffset != that.FirstMullionOffset) return false;
            if (SecondMullionOffset != that.SecondMullionOffset) return false;
            
            // The style reference is compared through the two databases instead of by raw id, so
            // records in different databases can still match when their referenced styles are
            // deeply equal.
            if (false == Database.DeepEquals(ShapeAspectStyle, thisAddOns, that.Database, that.ShapeAspectStyle, itemAddOns)) return false;
            var addOnCopies = thisAddOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            var thatAddOnCopies = itemAddOns?.TryGetValue(that.IfcId, out var thatL) == true ? thatL : null; return Database.DeepEqualsExpressSet(addOnCopies, thisAddOns, that.Database, thatAddOnCopies, itemAddOns, true);
        }
    }
}
