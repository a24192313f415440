/*
 * Holds three area-based linear stiffness values plus an inherited name reference, and moves them
 * between IFC text, an IfcDatabase and other databases. Objects enter a database through the
 * public constructor, which the text parser and AddCopyTo use, or through Spawn, which first looks
 * for a stored object with equal content before allocating a new id. A CRC32 content hash over the
 * same four attributes keys that lookup. SameContent compares the Name entry directly, while
 * DeepHash and DeepEquals resolve it through the database and also fold in add-on lists.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Sealed, so the type test in the comparisons below is enough to rule out other classes
    /// without a ClassId check.
    /// </summary>
    public sealed class IfcBoundaryFaceCondition : IfcBoundaryCondition
    {
        /// <summary>
        /// The parser stores an entry of DataEntry.Null with 0 for any value it cannot read.
        /// </summary>
        public readonly Entry<Double> LinearStiffnessByAreaX;
        public readonly Entry<Double> LinearStiffnessByAreaY;
        public readonly Entry<Double> LinearStiffnessByAreaZ;

        public override IfcClassId ClassId() { return IfcClassId.IfcBoundaryFaceCondition; }

        /// <summary>
        /// Registers the object in database as soon as its fields are stored.
        /// </summary>
        public IfcBoundaryFaceCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<Double> linearStiffnessByAreaX_2, Entry<Double> linearStiffnessByAreaY_3, Entry<Double> linearStiffnessByAreaZ_4) 
            : this(database, id, name_1, linearStiffnessByAreaX_2, linearStiffnessByAreaY_3, linearStiffnessByAreaZ_4, 
                  ComputeContentHash(name_1, linearStiffnessByAreaX_2, linearStiffnessByAreaY_3, linearStiffnessByAreaZ_4)) { AddToDatabase(); }

        /// <summary>
        /// Stores values without registering, which lets Spawn build a detached probe with a null
        /// database.
        /// </summary>
        IfcBoundaryFaceCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<Double> linearStiffnessByAreaX_2, Entry<Double> linearStiffnessByAreaY_3, Entry<Double> linearStiffnessByAreaZ_4, UInt32 contentHash) : base(database, id, name_1, contentHash)
        {
            LinearStiffnessByAreaX = linearStiffnessByAreaX_2;
            LinearStiffnessByAreaY = linearStiffnessByAreaY_3;
            LinearStiffnessByAreaZ = linearStiffnessByAreaZ_4;
        }

        public static IfcBoundaryFaceCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<Double> linearStiffnessByAreaX_2, Entry<Double> linearStiffnessByAreaY_3, Entry<Double> linearStiffnessByAreaZ_4)
        {
            // Computed once and handed to both the probe and any new object, so neither recomputes
            // it.
            var hash = ComputeContentHash(name_1, linearStiffnessByAreaX_2, linearStiffnessByAreaY_3, linearStiffnessByAreaZ_4);
            // The probe has no database and IfcId.Null; it only serves as the search key for
            // objects with equal content.
            var old = db.ExistingIfcId(new IfcBoundaryFaceCondition(null, IfcId.Null, name_1, linearStiffnessByAreaX_2, linearStiffnessByAreaY_3, linearStiffnessByAreaZ_4, hash ));
            if (old != null)
            {
                // Several stored objects may match, and the lowest id wins, so lookups are
                // deterministic: matches #14 and #9 return #9.
                return (IfcBoundaryFaceCondition)db.GetObject(new IfcId(old.Select(x => x.Id).Min()));
            }

            // New ids follow the current maximum, so a maximum of 120 gives 121; registration
            // happens only after construction.
            var obj = new IfcBoundaryFaceCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, linearStiffnessByAreaX_2, linearStiffnessByAreaY_3, linearStiffnessByAreaZ_4, hash);
            obj.AddToDatabase();
            return obj; 
        }

        public static (bool, IfcBase) TryBoundaryFaceConditionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string s;
            // Missing trailing arguments are read as "$": with two items in data, Y and Z are
            // parsed from "$".
            s = data.Count > 0 ? data[0] : "$";
            // On failure the problem is reported as Info, the attribute becomes a null entry and
            // success turns false, but parsing goes on so every attribute is tried.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryFaceCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> linearStiffnessByAreaX_2)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryFaceCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); linearStiffnessByAreaX_2 = new Entry<Double>(DataEntry.Null, 0); }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> linearStiffnessByAreaY_3)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryFaceCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); linearStiffnessByAreaY_3 = new Entry<Double>(DataEntry.Null, 0); }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> linearStiffnessByAreaZ_4)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryFaceCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); linearStiffnessByAreaZ_4 = new Entry<Double>(DataEntry.Null, 0); }
            // The object is built and registered even when success is false, so the caller gets
            // both the partial object and the flag.
            return (success, new IfcBoundaryFaceCondition(database, id, name_1, linearStiffnessByAreaX_2, linearStiffnessByAreaY_3, linearStiffnessByAreaZ_4));
        }

        public override string ToString()
        {
            // Attributes are written in the order the parser reads them; Name goes through
            // SelectToIfcString with the database.
            return ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYFACECONDITION("
                             + ImportIO.SelectToIfcString(Name, Database) + ","
                             + ImportIO.ToIfcString(LinearStiffnessByAreaX) + ","
                             + ImportIO.ToIfcString(LinearStiffnessByAreaY) + ","
                             + ImportIO.ToIfcString(LinearStiffnessByAreaZ) + ");"
                            ;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only the inherited Name can point at another entity; the stiffness values add no
            // ids.
            var ids = base.ReferencedIfcIds();
            return ids;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The object's own id and the Name reference are translated through map, the numeric
            // entries are passed unchanged, and the public constructor registers the copy in
            // other.
            var id_0 = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            new IfcBoundaryFaceCondition(other, id_0, name_1, LinearStiffnessByAreaX, LinearStiffnessByAreaY, LinearStiffnessByAreaZ);
        }

        /// <summary>
        /// Equality leaves out the object's own id and database and compares the four attribute
        /// entries with their != operator.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); } 
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (item is IfcBoundaryFaceCondition i_BoundaryFaceCondition)
            {
                if (this.Name != i_BoundaryFaceCondition.Name) return false;
                if (this.LinearStiffnessByAreaX != i_BoundaryFaceCondition.LinearStiffnessByAreaX) return false;
                if (this.LinearStiffnessByAreaY != i_BoundaryFaceCondition.LinearStiffnessByAreaY) return false;
                if (this.LinearStiffnessByAreaZ != i_BoundaryFaceCondition.LinearStiffnessByAreaZ) return false;
                return true;
            }
            return false;
        }

        private static UInt32 ComputeContentHash(Entry<IfcId> name_1, Entry<Double> linearStiffnessByAreaX_2, Entry<Double> linearStiffnessByAreaY_3, Entry<Double> linearStiffnessByAreaZ_4)
        {
            // Attributes are fed in declaration order; the hash must cover exactly the attributes
            // SameContent compares so that equal objects hash alike.
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_1);
            ImportIO.Add(hash, linearStiffnessByAreaX_2);
            ImportIO.Add(hash, linearStiffnessByAreaY_3);
            ImportIO.Add(hash, linearStiffnessByAreaZ_4);
            return hash.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this object names no other object as its add-on target.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); } 
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            Crc32 hash = new Crc32();
            // Name is resolved through the database and add-on map instead of being added as a
            // plain entry as in ComputeContentHash.
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportIO.Add(hash, LinearStiffnessByAreaX);
            ImportIO.Add(hash, LinearStiffnessByAreaY);
            ImportIO.Add(hash, LinearStiffnessByAreaZ);

            // The add-on list is looked up by this object's id; with no map or no entry, null is
            // passed on.
            var thisAddO = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOn) ? addOn : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddO, addOns, true));

            return hash.Inverse;
        }

        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcBoundaryFaceCondition i_BoundaryFaceCondition)) return false;
            // Mirrors DeepHash attribute for attribute, so objects that compare deep-equal also
            // produce the same deep hash.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i_BoundaryFaceCondition.Database, i_BoundaryFaceCondition.Name, itemAddOns)) return false;
            if (this.LinearStiffnessByAreaX != i_BoundaryFaceCondition.LinearStiffnessByAreaX) return false;
            if (this.LinearStiffnessByAreaY != i_BoundaryFaceCondition.LinearStiffnessByAreaY) return false;
            if (this.LinearStiffnessByAreaZ != i_BoundaryFaceCondition.LinearStiffnessByAreaZ) return false;

            var thisAddO = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOn) ? addOn : null;
            // Each side's add-ons come from its own map under its own id, because the two objects
            // may sit in different databases.
            var itemAddO = itemAddOns != null && itemAddOns.TryGetValue(i_BoundaryFaceCondition.IfcId, out List<IfcId> itemAddOn) ? itemAddOn : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddO, thisAddOns, i_BoundaryFaceCondition.Database, itemAddO, itemAddOns, true);
        }
    }
}
