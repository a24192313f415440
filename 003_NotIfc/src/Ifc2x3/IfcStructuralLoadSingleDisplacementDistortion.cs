/*
 * Represents a single structural displacement load that adds a Distortion value to the three
 * translations and three rotations held by its base class, and registers each instance in an
 * IfcDatabase. An object can enter a database in three ways. The public constructor registers it
 * at once. Spawn reuses an equal stored object or registers a new one under the next free id. The
 * import parser builds one from eight positional text attributes. A CRC32 content hash over all
 * eight attributes is computed before construction and handed to the base constructor. ToString,
 * AddCopyTo, DeepHash and DeepEquals read the attributes back in the same fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Sealed, so the type test in SameContent and DeepEquals is enough to ensure the other object
    /// is exactly this class.
    /// </summary>
    public sealed class IfcStructuralLoadSingleDisplacementDistortion : IfcStructuralLoadSingleDisplacement
    {
        /// <summary>
        /// Eighth attribute in import, output, hashing and comparison. It is readonly, so the
        /// content hash taken at construction keeps matching the stored values.
        /// </summary>
        public readonly Entry<double> Distortion;
        public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadSingleDisplacementDistortion;

        /// <summary>
        /// Computes the content hash from the eight attributes, sets the fields through the private
        /// constructor, then registers the object with the given database. The import parser and
        /// AddCopyTo both create objects this way.
        /// </summary>
        public IfcStructuralLoadSingleDisplacementDistortion(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8)
            : this(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8, ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets fields without registering, so Spawn can build a throwaway probe with a null
        /// database and IfcId.Null just for the duplicate lookup.
        /// </summary>
        IfcStructuralLoadSingleDisplacementDistortion(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8, uint contentHash)
            : base(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, contentHash)
        {
            Distortion = distortion_8;
        }
        /// <summary>
        /// Creates the load only if no equal one is stored, so repeated calls with the same
        /// attributes yield the same object.
        /// </summary>
        public static IfcStructuralLoadSingleDisplacementDistortion Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8)
        {
            // The hash is computed once and passed to both the probe and any new object, so the
            // two cannot disagree.
            var hash = ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8);
            var sameIds = db.ExistingIfcId(new IfcStructuralLoadSingleDisplacementDistortion(null, IfcId.Null, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8, hash));
            // When several stored objects match, the lowest id wins. For example, matches with ids
            // 12 and 7 return object 7.
            if (sameIds != null) return (IfcStructuralLoadSingleDisplacementDistortion)db.GetObject(new IfcId(sameIds.Select(x => x.Id).Min()));
            // A new id follows the highest id in use. If MaxIfcId returns 41, the new object gets
            // 42.
            var item = new IfcStructuralLoadSingleDisplacementDistortion(db, new IfcId(db.MaxIfcId() + 1), name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8, hash);
            // Registration is explicit here because the private constructor does not register.
            item.AddToDatabase();
            return item;
        }
        /// <summary>
        /// Reads attribute i+1 from data[i] in order. A failing field logs an error, sets the
        /// returned flag to false and takes a null entry (IfcId.Null or 0), and parsing continues.
        /// One bad field therefore still reports every other problem, and an object is still
        /// created and registered.
        /// </summary>
        public new static (bool, IfcBase) TryStructuralLoadSingleDisplacementDistortionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            var ret = true;
            // A missing trailing position is read as "$" rather than indexing past the end. A
            // three-item list leaves attributes four to eight to parse from "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> displacementX_2))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                displacementX_2 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> displacementY_3))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                displacementY_3 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> displacementZ_4))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                displacementZ_4 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> rotationalDisplacementRX_5))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                rotationalDisplacementRX_5 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> rotationalDisplacementRY_6))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                rotationalDisplacementRY_6 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> rotationalDisplacementRZ_7))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                rotationalDisplacementRZ_7 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> distortion_8))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                distortion_8 = new Entry<double>(DataEntry.Null, 0);
            }
            return (ret, new IfcStructuralLoadSingleDisplacementDistortion(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8));
        }
        /// <summary>
        /// Emits one record: the id, "=", the upper-case entity name, then the eight attributes
        /// comma-separated in import order. Name is written through the database with
        /// SelectToIfcString; the numbers use their own ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCSTRUCTURALLOADSINGLEDISPLACEMENTDISTORTION(" + Name.SelectToIfcString(Database) + ","
                    + DisplacementX.ToIfcString() + ","
                    + DisplacementY.ToIfcString() + ","
                    + DisplacementZ.ToIfcString() + ","
                    + RotationalDisplacementRX.ToIfcString() + ","
                    + RotationalDisplacementRY.ToIfcString() + ","
                    + RotationalDisplacementRZ.ToIfcString() + ","
                    + Distortion.ToIfcString() + ");";
        }

        /// <summary>
        /// Returns the IDs referenced by this object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Distortion is a number and references nothing, so the inherited list is complete.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Adds a copy of the current object in the given ifc file
        /// </summary>
        /// <param name="map"> The way all IDs should be mapped.</param> 
        /// <param name="other"> Where to copy to.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the own id and Name are translated through map; the doubles are copied as
            // values. The public constructor registers the copy in other.
            var id = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var copy = new IfcStructuralLoadSingleDisplacementDistortion(other, id, name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ, Distortion);
        }
        /// <summary>
        /// This class distinguishes no data beyond its content, so both checks are the same
        /// comparison.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralLoadSingleDisplacementDistortion o)) return false;
            // Compares every attribute with ==, including Name as a raw id, so equal loads in
            // different databases can differ here. DeepEquals covers that case.
            return Name == o.Name
                && DisplacementX == o.DisplacementX
                && DisplacementY == o.DisplacementY
                && DisplacementZ == o.DisplacementZ
                && RotationalDisplacementRX == o.RotationalDisplacementRX
                && RotationalDisplacementRY == o.RotationalDisplacementRY
                && RotationalDisplacementRZ == o.RotationalDisplacementRZ
                && Distortion == o.Distortion;
        }
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8)
        {
            // Attributes are added in constructor order. Changing the order changes every hash,
            // and Spawn's probe and the stored objects must be hashed alike.
            var crc32 = new Crc32();
            crc32.Add(name_1);
            crc32.Add(displacementX_2);
            crc32.Add(displacementY_3);
            crc32.Add(displacementZ_4);
            crc32.Add(rotationalDisplacementRX_5);
            crc32.Add(rotationalDisplacementRY_6);
            crc32.Add(rotationalDisplacementRZ_7);
            crc32.Add(distortion_8);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // This load attaches itself to no other object as an add-on.
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Name is hashed through the database with AddDeepHash, while the numbers are hashed by
        /// value. The add-ons listed for this object's id are then folded in, so attached objects
        /// affect the result.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.Add(DisplacementX);
            crc32.Add(DisplacementY);
            crc32.Add(DisplacementZ);
            crc32.Add(RotationalDisplacementRX);
            crc32.Add(RotationalDisplacementRY);
            crc32.Add(RotationalDisplacementRZ);
            crc32.Add(Distortion);
            // An object with no entry in addOns, or a null map, passes null to DeepHashExpressSet.
            var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp) ? tmp : null;
            crc32.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Checks the type, then Name across both databases, then each number, returning false at
        /// the first mismatch. Finally it compares the add-on sets looked up by each object's own
        /// id in its own map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralLoadSingleDisplacementDistortion o)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (DisplacementX != o.DisplacementX) return false;
            if (DisplacementY != o.DisplacementY) return false;
            if (DisplacementZ != o.DisplacementZ) return false;
            if (RotationalDisplacementRX != o.RotationalDisplacementRX) return false;
            if (RotationalDisplacementRY != o.RotationalDisplacementRY) return false;
            if (RotationalDisplacementRZ != o.RotationalDisplacementRZ) return false;
            if (Distortion != o.Distortion) return false;
            var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmp) ? tmp : null;
            var itAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> tmp2) ? tmp2 : null;
            if (!Database.DeepEqualsExpressSet(myAddOns, thisAddOns, o.Database, itAddOns, itemAddOns, true)) return false;
            return true;
        }
    }
}
