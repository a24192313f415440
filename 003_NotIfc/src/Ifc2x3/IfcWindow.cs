/*
 * Represents an IFC2x3 window record held in an IfcDatabase, with its inherited attributes plus
 * two numeric overall dimensions. Records reach the database by three paths: Spawn for a new
 * record with a fresh id, TryWindowFromIfcString for parsed STEP arguments, and AddCopyTo for a
 * copy with remapped ids in another database. All three go through the public constructor, which
 * computes a CRC content hash and then registers the object. ToString writes the record back as a
 * STEP line. SameData and SameContent compare stored values, while DeepHash and DeepEquals follow
 * references through the database so a window can be compared with one in another database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcWindow : IfcBuildingElement
    {

        /// <summary>
        /// Overall height, passed through unchanged from the caller or parser; as a plain
        /// Entry&lt;double&gt; it is stored, hashed and compared by value and is never remapped
        /// when copying.
        /// </summary>
        public readonly Entry<double> OverallHeight;

        /// <summary>
        /// Overall width, handled like OverallHeight and always placed right after it in parsing,
        /// output, hashing and comparison, so the two keep the same relative order everywhere.
        /// </summary>
        public readonly Entry<double> OverallWidth;

        public override IfcClassId ClassId() { return IfcClassId.IfcWindow; }

        /// <summary>
        /// The content hash is computed from the arguments before any constructor body runs,
        /// because it is itself an argument to the chained private constructor. AddToDatabase runs
        /// only after the private constructor has assigned both dimensions, so the object is fully
        /// initialized when it is registered. GlobalId and owner history are left out of the hash,
        /// the same set SameContent leaves out.
        /// </summary>
        public IfcWindow(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10)) { AddToDatabase(); }

        /// <summary>
        /// Hands the shared attributes and the precomputed hash to the base class, then stores the
        /// two dimensions; it does not register the object itself, so registration happens only
        /// through the public constructor.
        /// </summary>
        private IfcWindow(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {

            /*Set all properties or fields */

            OverallHeight = overallHeight_9;

            OverallWidth = overallWidth_10;
        }

        /// <summary>
        /// Creates and registers a new window in db under the next free id; for example, if
        /// MaxIfcId() returns 41 the window gets id 42.
        /// </summary>
        public static IfcWindow Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10)
        {
            // Rejects a globalId that db already maps to an id, so two records never share a guid;
            // the check runs before any id is chosen or any object is built.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcWindow.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcWindow(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10);
        }

        /// <summary>
        /// Builds a window from the split argument list of a STEP line. data[0], the guid position,
        /// is not read here because the guid arrives already parsed as globalId_1. Each later
        /// position is parsed on its own, so one bad value does not stop the rest, and the window
        /// is constructed and registered even when success ends up false.
        /// </summary>
        public static (bool, IfcBase) TryWindowFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;
            // Positions past the end of data are read as "$", the STEP unset marker; for example,
            // with data.Count == 5 every attribute from index 5 onward falls back to it.
            s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            // On a parse failure the error is reported with the entity id and the raw text,
            // success is cleared, and an entry marked DataEntry.Null holding a null id is used so
            // construction can still go ahead.
            if (!s.TryFromIfcString(out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindow " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!s.TryFromIfcString(out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindow " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!s.TryFromIfcString(out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindow " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!s.TryFromIfcString(out objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindow " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!s.TryFromIfcString(out objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindow " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!s.TryFromIfcString(out representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindow " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!s.TryFromIfcString(out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindow " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

            s = 8 < data.Count ? data[8] : "$";
            Entry<double> overallHeight_9;
            // The numeric fallback is an entry marked DataEntry.Null carrying 0, so the failed
            // dimension is flagged as null rather than given as a plain value.
            if (!s.TryFromIfcString(out overallHeight_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindow " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); overallHeight_9 = new Entry<double>(DataEntry.Null, 0d); }

            s = 9 < data.Count ? data[9] : "$";
            Entry<double> overallWidth_10;
            if (!s.TryFromIfcString(out overallWidth_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWindow " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); overallWidth_10 = new Entry<double>(DataEntry.Null, 0d); }

            // The window is built, and so added to the database, whatever the flag says; callers
            // must check the flag to learn whether any attribute fell back to a Null entry.
            return (success, new IfcWindow(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10));
        }

        /// <summary>
        /// Writes the record as a STEP line with attributes in constructor order, comma separated.
        /// Name, Description, ObjectType and Tag go through SelectToIfcString with the database,
        /// while the other references and both dimensions use ToIfcString directly.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString()
                + "= IFCWINDOW("
                + GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + ObjectType.SelectToIfcString(Database) + ","
                + ObjectPlacement.ToIfcString() + ","
                + Representation.ToIfcString() + ","
                + Tag.SelectToIfcString(Database) + ","
                + OverallHeight.ToIfcString() + ","
                + OverallWidth.ToIfcString()
                + ");";
        }
        /// <summary>
        /// Returns just the base references, since the two attributes declared here are numbers,
        /// not ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Recreates this window in other with every id run through IfcIdCopy with map, while
        /// GlobalId and both dimensions are reused as they are. The result is not kept because the
        /// public constructor registers the new object in other by itself.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idc = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            new IfcWindow(other, idc, GlobalId, ownerHistory, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, OverallHeight,
                OverallWidth);
        }
        /// <summary>
        /// Full equality: GlobalId and OwnerHistory must match before the content is checked, and a
        /// null or non-window item is never equal.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var that = item as IfcWindow;
            if (that == null) return false;
            if (GlobalId != that.GlobalId) return false;
            if (OwnerHistory != that.OwnerHistory) return false;
            return SameContent(item);
        }
        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, the same set
        /// ComputeContentHash covers; the first mismatch returns false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var that = item as IfcWindow;
            if (that == null) return false;
            if (Name != that.Name) return false;
            if (Description != that.Description) return false;
            if (ObjectType != that.ObjectType) return false;
            if (ObjectPlacement != that.ObjectPlacement) return false;
            if (Representation != that.Representation) return false;
            if (Tag != that.Tag) return false;
            if (OverallHeight != that.OverallHeight) return false;

            return OverallWidth == that.OverallWidth;
        }

        /// <summary>
        /// Folds the content attributes into a CRC32 in constructor order and returns crc.Inverse.
        /// Reordering the Add calls would change every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
            Entry<double> overallHeight_9, Entry<double> overallWidth_10)
        {
            var crc = new Crc32();
            
            crc.Add(name_3);
            
            crc.Add(description_4);
            
            crc.Add(objectType_5);
            
            crc.Add(objectPlacement_6);
            
            crc.Add(representation_7);
            
            crc.Add(tag_8);
            
            crc.Add(overallHeight_9);
            
            crc.Add(overallWidth_10);

            
            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so a window names no other record through this method.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Each id-valued attribute goes through AddDeepHash with the database, so the hash
        /// reflects the referenced records rather than raw id numbers, while the dimensions are
        /// added directly. Last, the add-ons listed in addOns under this window's id are hashed as
        /// a set and folded in. GlobalId and OwnerHistory take no part in the hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            
            crc.AddDeepHash(Database, Name, addOns);
            
            crc.AddDeepHash(Database, Description, addOns);
            
            crc.AddDeepHash(Database, ObjectType, addOns);
            
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            
            crc.AddDeepHash(Database, Representation, addOns);
            
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add(OverallHeight);
            crc.Add(OverallWidth);
            // A null addOns dictionary and a missing key both give null here, which is then passed
            // on to DeepHashExpressSet.
            var addOnCopies = addOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            crc.Add(Database.DeepHashExpressSet(addOnCopies, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash attribute for attribute: references are compared through the two
        /// databases, the dimensions by value, and finally the add-on sets found under each side's
        /// own IfcId. GlobalId and OwnerHistory are not compared, and the first mismatch returns
        /// false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var that = item as IfcWindow;
            if (that == null) return false;
            
            if (false == Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
            
            if (false == Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
            
            if (false == Database.DeepEquals(ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns)) return false;
            
            if (false == Database.DeepEquals(ObjectPlacement, thisAddOns, that.Database, that.ObjectPlacement, itemAddOns)) return false;
            
            if (false == Database.DeepEquals(Representation, thisAddOns, that.Database, that.Representation, itemAddOns)) return false;
            
            if (false == Database.DeepEquals(Tag, thisAddOns, that.Database, that.Tag, itemAddOns)) return false;
            if (OverallHeight != that.OverallHeight) return false;
            if (OverallWidth != that.OverallWidth) return false;
            var addOnCopies = thisAddOns?.TryGetValue(IfcId, out var l) == true ? l : null;
            var thatAddOnCopies = itemAddOns?.TryGetValue(that.IfcId, out var thatL) == true ? thatL : null; return Database.DeepEqualsExpressSet(addOnCopies, thisAddOns, that.Database, thatAddOnCopies, itemAddOns, true);
        }

    }
}
