/*
 * Holds six stiffness values, linear and rotational along X, Y and Z, plus an inherited name
 * reference, and moves them between IFC text, an IfcDatabase and other databases. The public
 * constructor registers objects at once; the text parser and AddCopyTo go through it. Spawn first
 * probes for a stored object with equal content and reuses the lowest matching id before
 * allocating a new one. A CRC32 over the seven attributes keys that probe. SameContent, DeepHash
 * and DeepEquals cover the same attributes, the deep pair resolving Name through each database and
 * adding add-on lists. The class can be derived from, so its comparisons also check ClassId.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Not sealed and with a protected storing constructor, so derived types can reuse these
    /// fields; this is why the comparisons below also check ClassId.
    /// </summary>
    public class IfcBoundaryNodeCondition : IfcBoundaryCondition
    {
        /// <summary>
        /// The first three entries are linear stiffness, the last three rotational; the parser
        /// stores DataEntry.Null with 0 wherever a value cannot be read.
        /// </summary>
        public readonly Entry<Double> LinearStiffnessX;
        public readonly Entry<Double> LinearStiffnessY;
        public readonly Entry<Double> LinearStiffnessZ;
        public readonly Entry<Double> RotationalStiffnessX;
        public readonly Entry<Double> RotationalStiffnessY;
        public readonly Entry<Double> RotationalStiffnessZ;

        /// <summary>
        /// Derived classes can override this, and the ClassId checks in SameContent and DeepEquals
        /// depend on it.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcBoundaryNodeCondition; }

        /// <summary>
        /// Stores the values through the protected overload and then registers in database
        /// immediately; parsing and copying both depend on that.
        /// </summary>
        public IfcBoundaryNodeCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<Double> linearStiffnessX_2, Entry<Double> linearStiffnessY_3, Entry<Double> linearStiffnessZ_4, Entry<Double> rotationalStiffnessX_5, Entry<Double> rotationalStiffnessY_6, Entry<Double> rotationalStiffnessZ_7) 
            : this(database, id, name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, 
                  ComputeContentHash(name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7)) { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash and never registers, which lets Spawn build a detached probe
        /// and lets subclasses pass their own hash.
        /// </summary>
        protected IfcBoundaryNodeCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<Double> linearStiffnessX_2, Entry<Double> linearStiffnessY_3, Entry<Double> linearStiffnessZ_4, Entry<Double> rotationalStiffnessX_5, Entry<Double> rotationalStiffnessY_6, Entry<Double> rotationalStiffnessZ_7, UInt32 contentHash) : base(database, id, name_1, contentHash)
        {
            LinearStiffnessX = linearStiffnessX_2;
            LinearStiffnessY = linearStiffnessY_3;
            LinearStiffnessZ = linearStiffnessZ_4;
            RotationalStiffnessX = rotationalStiffnessX_5;
            RotationalStiffnessY = rotationalStiffnessY_6;
            RotationalStiffnessZ = rotationalStiffnessZ_7;
        }

        public static IfcBoundaryNodeCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<Double> linearStiffnessX_2, Entry<Double> linearStiffnessY_3, Entry<Double> linearStiffnessZ_4, Entry<Double> rotationalStiffnessX_5, Entry<Double> rotationalStiffnessY_6, Entry<Double> rotationalStiffnessZ_7)
        {
            // One hash value serves both the probe and any newly created object.
            var hash = ComputeContentHash(name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7);
            // The probe carries no database and IfcId.Null and serves only as the key for finding
            // stored objects with the same content.
            var old = db.ExistingIfcId(new IfcBoundaryNodeCondition(null, IfcId.Null, name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, hash ));
            if (old != null)
            {
                // When several objects match, the smallest id is returned, for example #9 out of
                // #9 and #14; the cast assumes the stored object is of this class.
                return (IfcBoundaryNodeCondition)db.GetObject(new IfcId(old.Select(x => x.Id).Min()));
            }

            // The new id is one past the current maximum, e.g. 120 gives 121, and the object is
            // added to the database only once fully built.
            var obj = new IfcBoundaryNodeCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, hash);
            obj.AddToDatabase();
            return obj; 
        }

        public static (bool, IfcBase) TryBoundaryNodeConditionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
            string s;
            // Arguments are positional and an absent one counts as "$": with four items, all three
            // rotational values are parsed from "$".
            s = data.Count > 0 ? data[0] : "$";
            // A failed parse is reported as Info, clears success and substitutes a null entry; the
            // remaining attributes are still parsed.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryNodeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> linearStiffnessX_2)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryNodeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); linearStiffnessX_2 = new Entry<Double>(DataEntry.Null, 0); }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> linearStiffnessY_3)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryNodeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); linearStiffnessY_3 = new Entry<Double>(DataEntry.Null, 0); }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> linearStiffnessZ_4)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryNodeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); linearStiffnessZ_4 = new Entry<Double>(DataEntry.Null, 0); }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> rotationalStiffnessX_5)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryNodeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); rotationalStiffnessX_5 = new Entry<Double>(DataEntry.Null, 0); }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> rotationalStiffnessY_6)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryNodeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); rotationalStiffnessY_6 = new Entry<Double>(DataEntry.Null, 0); }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Double> rotationalStiffnessZ_7)) { success = false; Messages.Handle(Messages.Type.Info, "IfcBoundaryNodeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); rotationalStiffnessZ_7 = new Entry<Double>(DataEntry.Null, 0); }
            // Construction and registration happen even after a failed parse, so the caller
            // receives the partial object along with the flag.
            return (success, new IfcBoundaryNodeCondition(database, id, name_1, linearStiffnessX_2, linearStiffnessY_3, linearStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7));
        }

        public override string ToString()
        {
            // Writes the seven attributes in the same order the parser reads them; Name is written
            // through SelectToIfcString with the database.
            return ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYNODECONDITION("
                             + ImportIO.SelectToIfcString(Name, Database) + ","
                             + ImportIO.ToIfcString(LinearStiffnessX) + ","
                             + ImportIO.ToIfcString(LinearStiffnessY) + ","
                             + ImportIO.ToIfcString(LinearStiffnessZ) + ","
                             + ImportIO.ToIfcString(RotationalStiffnessX) + ","
                             + ImportIO.ToIfcString(RotationalStiffnessY) + ","
                             + ImportIO.ToIfcString(RotationalStiffnessZ) + ");"
                            ;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The six stiffness values reference no other entity, so only the inherited Name
            // contributes ids.
            var ids = base.ReferencedIfcIds();
            return ids;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Remaps this object's id and its Name reference through map; the stiffness entries
            // are copied as they are, and the public constructor registers the copy in other.
            var id_0 = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            new IfcBoundaryNodeCondition(other, id_0, name_1, LinearStiffnessX, LinearStiffnessY, LinearStiffnessZ, RotationalStiffnessX, RotationalStiffnessY, RotationalStiffnessZ);
        }

        /// <summary>
        /// SameData and SameContent share one definition here: the seven attributes are compared,
        /// not the id or the database.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); } 
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (item is IfcBoundaryNodeCondition i_BoundaryNodeCondition)
            {
                // A derived object reporting a different ClassId is unequal even when every shared
                // attribute matches.
                if (this.ClassId() != i_BoundaryNodeCondition.ClassId()) return false;
                if (this.Name != i_BoundaryNodeCondition.Name) return false;
                if (this.LinearStiffnessX != i_BoundaryNodeCondition.LinearStiffnessX) return false;
                if (this.LinearStiffnessY != i_BoundaryNodeCondition.LinearStiffnessY) return false;
                if (this.LinearStiffnessZ != i_BoundaryNodeCondition.LinearStiffnessZ) return false;
                if (this.RotationalStiffnessX != i_BoundaryNodeCondition.RotationalStiffnessX) return false;
                if (this.RotationalStiffnessY != i_BoundaryNodeCondition.RotationalStiffnessY) return false;
                if (this.RotationalStiffnessZ != i_BoundaryNodeCondition.RotationalStiffnessZ) return false;
                return true;
            }
            return false;
        }

        private static UInt32 ComputeContentHash(Entry<IfcId> name_1, Entry<Double> linearStiffnessX_2, Entry<Double> linearStiffnessY_3, Entry<Double> linearStiffnessZ_4, Entry<Double> rotationalStiffnessX_5, Entry<Double> rotationalStiffnessY_6, Entry<Double> rotationalStiffnessZ_7)
        {
            // The seven attributes are added in declaration order; this set must match what
            // SameContent compares so that equal objects hash alike.
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_1);
            ImportIO.Add(hash, linearStiffnessX_2);
            ImportIO.Add(hash, linearStiffnessY_3);
            ImportIO.Add(hash, linearStiffnessZ_4);
            ImportIO.Add(hash, rotationalStiffnessX_5);
            ImportIO.Add(hash, rotationalStiffnessY_6);
            ImportIO.Add(hash, rotationalStiffnessZ_7);
            return hash.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this object names no other object as its add-on target.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); } 
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            Crc32 hash = new Crc32();
            // Unlike ComputeContentHash, Name is hashed through the database and add-on map
            // instead of as a plain entry.
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportIO.Add(hash, LinearStiffnessX);
            ImportIO.Add(hash, LinearStiffnessY);
            ImportIO.Add(hash, LinearStiffnessZ);
            ImportIO.Add(hash, RotationalStiffnessX);
            ImportIO.Add(hash, RotationalStiffnessY);
            ImportIO.Add(hash, RotationalStiffnessZ);

            // Looks up the add-ons by this object's own id; a null map or missing key passes null
            // on to the set hash.
            var thisAddO = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOn) ? addOn : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddO, addOns, true));

            return hash.Inverse;
        }

        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcBoundaryNodeCondition i_BoundaryNodeCondition)) return false;
            // The ClassId check comes before any deep work, so a derived type never reaches the
            // Name comparison.
            if (this.ClassId() != i_BoundaryNodeCondition.ClassId()) return false; 
            // Resolves both Name references within their own databases, and the remaining lines
            // match DeepHash attribute for attribute so that deep-equal objects share a deep hash.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i_BoundaryNodeCondition.Database, i_BoundaryNodeCondition.Name, itemAddOns)) return false;
            if (this.LinearStiffnessX != i_BoundaryNodeCondition.LinearStiffnessX) return false;
            if (this.LinearStiffnessY != i_BoundaryNodeCondition.LinearStiffnessY) return false;
            if (this.LinearStiffnessZ != i_BoundaryNodeCondition.LinearStiffnessZ) return false;
            if (this.RotationalStiffnessX != i_BoundaryNodeCondition.RotationalStiffnessX) return false;
            if (this.RotationalStiffnessY != i_BoundaryNodeCondition.RotationalStiffnessY) return false;
            if (this.RotationalStiffnessZ != i_BoundaryNodeCondition.RotationalStiffnessZ) return false;

            var thisAddO = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOn) ? addOn : null;
            // Each object's add-ons are taken from its own map under its own id, because the two
            // objects may come from different databases.
            var itemAddO = itemAddOns != null && itemAddOns.TryGetValue(i_BoundaryNodeCondition.IfcId, out List<IfcId> itemAddOn) ? itemAddOn : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddO, thisAddOns, i_BoundaryNodeCondition.Database, itemAddO, itemAddOns, true);
        }
    }
}
