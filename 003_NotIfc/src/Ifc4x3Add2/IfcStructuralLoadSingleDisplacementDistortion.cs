/*
 * Represents a single displacement load that adds one value, Distortion, to the six displacement
 * and rotation values and the name reference of its base. It covers creating, parsing, printing,
 * copying, hashing and comparing these objects. Objects get their database entry in one of two
 * ways. The public constructor, used by the parser and by AddCopyTo, calls AddToDatabase itself.
 * Spawn reuses a matching stored object, or else builds one through the private constructor and
 * registers it under one above MaxIfcId. The content hash from ComputeContentHash is fixed at
 * construction, while DeepHash and DeepEquals follow the Name reference and the add-on lists
 * supplied by the caller.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the type tests in SameContent and DeepEquals accept only this exact class and
    /// need no ClassId check, unlike the force class.
    /// </summary>
    public sealed class IfcStructuralLoadSingleDisplacementDistortion : IfcStructuralLoadSingleDisplacement
    {
        /// <summary>
        /// Last of the eight attributes: read from data[7] by the parser, written last by ToString
        /// and hashed last by both hash methods.
        /// </summary>
        public readonly Entry<double> Distortion;

        public override IfcClassId ClassId() { return IfcClassId.IfcStructuralLoadSingleDisplacementDistortion; }

        /// <summary>
        /// Computes the content hash from the same eight values before chaining, then registers the
        /// finished object; the parser and AddCopyTo rely on this, since neither calls
        /// AddToDatabase itself.
        /// </summary>
        public IfcStructuralLoadSingleDisplacementDistortion(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8)
            : this(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8, ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8))
        {
            AddToDatabase();
        }

        /// <summary>
        /// This constructor stores values and hands the precomputed hash to the base, but contains
        /// no AddToDatabase call, so Spawn can use it both for its lookup probe and for a new
        /// object it registers afterwards.
        /// </summary>
        private IfcStructuralLoadSingleDisplacementDistortion(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8, uint contentHash) : base(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, contentHash)
        {
            Distortion = distortion_8;
        }

        public static IfcStructuralLoadSingleDisplacementDistortion Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8)
        {
            uint contentHash = ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8);
            // The probe has a null database and IfcId.Null and is discarded after the lookup; it
            // only carries the values and hash that ExistingIfcId is given.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcStructuralLoadSingleDisplacementDistortion(null, IfcId.Null, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8, contentHash));
            if (existing != null)
            {
                // When several stored objects match, the smallest numeric id wins: matches 12 and
                // 40 give 12, so repeated Spawn calls with equal values return the same object.
                return (IfcStructuralLoadSingleDisplacementDistortion)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The new id is one above MaxIfcId, so a maximum of 40 gives 41; the private
            // constructor does not register, so the explicit AddToDatabase call below does.
            var newObject = new IfcStructuralLoadSingleDisplacementDistortion(db, new IfcId(db.MaxIfcId() + 1), name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8, contentHash);
            newObject.AddToDatabase();
            return newObject;
        }

        /// <summary>
        /// Builds one object from the positional attribute strings of a parsed entity: data[0] is
        /// the name reference and data[1] to data[7] the seven numbers, in the order ToString
        /// writes them. The object is always created and registered; the returned flag is false if
        /// any attribute failed to parse.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadSingleDisplacementDistortionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool rc = true;
            string item;
            // A short list, say of five items, makes every later position read as "$" instead of
            // throwing an index error.
            item = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_1))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
                // The substitute keeps construction possible; only rc and the logged error record
                // that this attribute was bad.
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            item = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> displacementX_2))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                displacementX_2 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> displacementY_3))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                displacementY_3 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> displacementZ_4))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                displacementZ_4 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> rotationalDisplacementRX_5))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                rotationalDisplacementRX_5 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> rotationalDisplacementRY_6))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                rotationalDisplacementRY_6 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> rotationalDisplacementRZ_7))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                rotationalDisplacementRZ_7 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> distortion_8))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                distortion_8 = new Entry<double>(DataEntry.Null, 0);
            }

            // Goes through the public constructor, so the object is added to database even when rc
            // is false.
            return (rc, new IfcStructuralLoadSingleDisplacementDistortion(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8));
        }

        public override string ToString()
        {
            // Writes one entity line in the same attribute order the parser reads, so output can
            // be parsed back; Name goes through SelectToIfcString with the database instead of its
            // own ToIfcString.
            return IfcId.ToIfcString() + "= IFCSTRUCTURALLOADSINGLEDISPLACEMENTDISTORTION(" +
            ImportIO.SelectToIfcString(Name, Database) + "," +
                DisplacementX.ToIfcString() + "," +
                DisplacementY.ToIfcString() + "," +
                DisplacementZ.ToIfcString() + "," +
                RotationalDisplacementRX.ToIfcString() + "," +
                RotationalDisplacementRY.ToIfcString() + "," +
                RotationalDisplacementRZ.ToIfcString() + "," +
                Distortion.ToIfcString() + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Distortion is a plain number, so the references are exactly those of the base.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both this object's id and the Name reference are translated through map into ids for
            // other; the numeric values are reused as they are.
            var newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            // The result is not kept because the public constructor has already registered the
            // copy in other.
            var newObject = new IfcStructuralLoadSingleDisplacementDistortion(other, newId, name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ, Distortion);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStructuralLoadSingleDisplacementDistortion other)
            {
                // Compares the Name entries themselves, not the objects they point to; DeepEquals
                // is the variant that follows the reference.
                return
                    Name == other.Name &&
                    DisplacementX == other.DisplacementX &&
                    DisplacementY == other.DisplacementY &&
                    DisplacementZ == other.DisplacementZ &&
                    RotationalDisplacementRX == other.RotationalDisplacementRX &&
                    RotationalDisplacementRY == other.RotationalDisplacementRY &&
                    RotationalDisplacementRZ == other.RotationalDisplacementRZ &&
                    Distortion == other.Distortion;
            }
            return false;
        }

        /// <summary>
        /// Feeds all eight attributes into a CRC-32 in attribute order and returns its Inverse;
        /// reordering the Add calls changes every hash, and both the public constructor and Spawn
        /// use this method, so the two paths store the same hash for the same values.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8)
        {
            var c = new Obtevia.Crc32();
            c.Add(name_1);
            c.Add(displacementX_2);
            c.Add(displacementY_3);
            c.Add(displacementZ_4);
            c.Add(rotationalDisplacementRX_5);
            c.Add(rotationalDisplacementRY_6);
            c.Add(rotationalDisplacementRZ_7);
            c.Add(distortion_8);
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity attaches itself to no other object as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, Name contributes the deep hash of what it refers to, and the
        /// add-on list stored under this object's IfcId is folded in; when addOns is null or has no
        /// entry, DeepHashExpressSet receives null.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Obtevia.Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.Add(DisplacementX);
            c.Add(DisplacementY);
            c.Add(DisplacementZ);
            c.Add(RotationalDisplacementRX);
            c.Add(RotationalDisplacementRY);
            c.Add(RotationalDisplacementRZ);
            c.Add(Distortion);
            var localAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> v1) ? v1 : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, localAddOns, addOns, true));
            return c.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null || !(item is IfcStructuralLoadSingleDisplacementDistortion other))
            {
                return false;
            }
            // Name is compared through the two databases and both add-on maps rather than by raw
            // id, so the two objects may live in different databases.
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            // The numeric attributes are compared directly, and the first difference ends the test
            // early.
            if (DisplacementX != other.DisplacementX)
            {
                return false;
            }
            if (DisplacementY != other.DisplacementY)
            {
                return false;
            }
            if (DisplacementZ != other.DisplacementZ)
            {
                return false;
            }
            if (RotationalDisplacementRX != other.RotationalDisplacementRX)
            {
                return false;
            }
            if (RotationalDisplacementRY != other.RotationalDisplacementRY)
            {
                return false;
            }
            if (RotationalDisplacementRZ != other.RotationalDisplacementRZ)
            {
                return false;
            }
            if (Distortion != other.Distortion)
            {
                return false;
            }
            // Each side looks up its own id in its own map, since the two objects can have
            // different ids in different databases.
            var localAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> v1) ? v1 : null;
            var itemLocalAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> v2) ? v2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, localAddOns, thisAddOns, other.Database, itemLocalAddOns, itemAddOns, true);
        }

    }
}
