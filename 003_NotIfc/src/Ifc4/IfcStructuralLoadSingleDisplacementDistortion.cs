/*
 * Holds a static structural displacement load that adds a distortion value to the three
 * translations and three rotations it inherits, and keeps each instance registered in an
 * IfcDatabase under an IfcId. Each instance carries a CRC-32 content hash over its fields,
 * computed before the base constructor runs. Spawn and SpawnDeepCopyTo use this hash to ask a
 * database for objects with the same content, so an equal load is reused rather than added again.
 * Parsing, ToString, shallow copying and deep copying all build through the two constructors.
 * DeepHash and DeepEquals compare referenced content and add-ons rather than id numbers, so
 * objects in different databases can be matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// The class is sealed, so the type patterns in SameContent and DeepEquals need no ClassId test
    /// to exclude derived types.
    /// </summary>
    public sealed class IfcStructuralLoadSingleDisplacementDistortion : IfcStructuralLoadSingleDisplacement
    {
        /// <summary>
        /// The distortion value uses the same Entry wrapper as the inherited fields; when parsing
        /// fails it becomes a null entry holding 0. It is readonly, so the content hash computed at
        /// construction stays in step with it.
        /// </summary>
        public readonly Entry<double> Distortion;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLoadSingleDisplacementDistortion;
        }

        /// <summary>
        /// Computes the content hash from the arguments before chaining, then registers the object
        /// under the given id. Unlike Spawn, it does not look for an equal object already in the
        /// database.
        /// </summary>
        public IfcStructuralLoadSingleDisplacementDistortion(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8)
            : this(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8, ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8))
        {
            // This runs after the chained constructors have set every field, so the database
            // receives a complete object with its hash.
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields and the precomputed hash without registering anything. Spawn and
        /// SpawnDeepCopyTo use it for probe objects that have a null database and IfcId.Null, and
        /// also for new objects that they register themselves.
        /// </summary>
        private IfcStructuralLoadSingleDisplacementDistortion(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8, UInt32 contentHash)
            : base(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, contentHash)
        {
            Distortion = distortion_8;
        }

        public static IfcStructuralLoadSingleDisplacementDistortion Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8)
        {
            UInt32 contentHash = ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8);
            // The probe is never added to the database; it only lets the database look for stored
            // objects with matching content. A null result means nothing matched.
            var otherIds = db.ExistingIfcId(new IfcStructuralLoadSingleDisplacementDistortion(null, IfcId.Null, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8, contentHash));
            // If there are matches, the one with the smallest id is returned; for example,
            // candidates 12 and 40 yield object 12.
            if(null != otherIds) return (IfcStructuralLoadSingleDisplacementDistortion)db.GetObject(new IfcId(otherIds.Select(x => x.Id).Min()));
            // When nothing matches, the new object takes the id after the current maximum, for
            // example 58 when MaxIfcId returns 57.
            var structuralLoadSingleDisplacementDistortion = new IfcStructuralLoadSingleDisplacementDistortion(db, new IfcId(db.MaxIfcId()+1), name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8, contentHash);
            // This call is required because the private constructor does not register the object.
            structuralLoadSingleDisplacementDistortion.AddToDatabase();
            return structuralLoadSingleDisplacementDistortion;
        }

        /// <summary>
        /// Reads argument strings by position: 0 is the Name reference, 1 to 3 the displacements, 4
        /// to 6 the rotational displacements, and 7 the distortion. Parsing does not stop at the
        /// first error. Each failure logs an error, sets ok to false and substitutes a null entry,
        /// so an object is always built.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadSingleDisplacementDistortionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool ok = true;
            // Missing trailing arguments are read as "$"; with only three strings, indices 3 to 7
            // all take that value.
            s = 0 < data.Count ? data[0] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> name_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$";
            if (!s.TryFromIfcString(out Entry<double> displacementX_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); displacementX_2 = new Entry<double>(DataEntry.Null, 0); }
            s = 2 < data.Count ? data[2] : "$";
            if (!s.TryFromIfcString(out Entry<double> displacementY_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); displacementY_3 = new Entry<double>(DataEntry.Null, 0); }
            s = 3 < data.Count ? data[3] : "$";
            if (!s.TryFromIfcString(out Entry<double> displacementZ_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); displacementZ_4 = new Entry<double>(DataEntry.Null, 0); }
            s = 4 < data.Count ? data[4] : "$";
            if (!s.TryFromIfcString(out Entry<double> rotationalDisplacementRX_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); rotationalDisplacementRX_5 = new Entry<double>(DataEntry.Null, 0); }
            s = 5 < data.Count ? data[5] : "$";
            if (!s.TryFromIfcString(out Entry<double> rotationalDisplacementRY_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); rotationalDisplacementRY_6 = new Entry<double>(DataEntry.Null, 0); }
            s = 6 < data.Count ? data[6] : "$";
            if (!s.TryFromIfcString(out Entry<double> rotationalDisplacementRZ_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); rotationalDisplacementRZ_7 = new Entry<double>(DataEntry.Null, 0); }
            s = 7 < data.Count ? data[7] : "$";
            if (!s.TryFromIfcString(out Entry<double> distortion_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleDisplacementDistortion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); distortion_8 = new Entry<double>(DataEntry.Null, 0); }
            // The public constructor registers the object under the given id even when ok is
            // false, so the caller gets both the object and the flag.
            return (ok, new IfcStructuralLoadSingleDisplacementDistortion(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, distortion_8));
        }

        public override String ToString()
        {
            // Writes one STEP-style record with the fields in the order the parser reads them.
            // Name is resolved through SelectToIfcString with the owning database, while each
            // number formats itself.
            return this.IfcId.ToIfcString() + "= IFCSTRUCTURALLOADSINGLEDISPLACEMENTDISTORTION(" + Name.SelectToIfcString(Database) + "," + DisplacementX.ToIfcString() + "," + DisplacementY.ToIfcString() + "," + DisplacementZ.ToIfcString() + "," + RotationalDisplacementRX.ToIfcString() + "," + RotationalDisplacementRY.ToIfcString() + "," + RotationalDisplacementRZ.ToIfcString() + "," + Distortion.ToIfcString() + ");";
        }

        /// <summary>
        /// Distortion is a plain number that refers to no other object, so the base
        /// implementation's ids are returned unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Makes a shallow copy in another database. This object's id and its Name reference are
        /// translated through map, the numbers are passed on unchanged, and the public constructor
        /// registers the copy. The object that Name points to is not copied by this method.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            new IfcStructuralLoadSingleDisplacementDistortion(other, id, name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ, Distortion);
        }

        /// <summary>
        /// Makes a deep copy into target, reusing an equal object when one is found. It acts once
        /// per source id: map records the result, and a later call for the same object returns
        /// immediately.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if(!map.ContainsKey(IfcId))
            {
                // Name must be spawned first because the content hash includes the Name id. That
                // id has to be the target's id for the lookup to match objects stored there.
                var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ, Distortion);
                var otherIds = target.ExistingIfcId(new IfcStructuralLoadSingleDisplacementDistortion(null, IfcId.Null, name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ, Distortion, contentHash));
                if(null != otherIds)
                {
                    // Candidates are tried in ascending id order and the first deep match wins. A
                    // hash match alone is not accepted, because different content can share a
                    // CRC-32 value.
                    foreach(var otherId in otherIds.OrderBy(x => x.Id))
                    {
                        var other = (IfcStructuralLoadSingleDisplacementDistortion)target.GetObject(otherId);
                        // Compares this source-side object with a target-side candidate, each
                        // using its own add-on dictionary.
                        if(DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            map.Add(IfcId, otherId);
                            return;
                        }
                    }
                }
                // When no candidate matches deeply, a new object is created under the id after the
                // target's maximum and recorded in map before its add-ons are spawned.
                var item = new IfcStructuralLoadSingleDisplacementDistortion(target, new IfcId(target.MaxIfcId()+1), name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ, Distortion, contentHash);
                item.AddToDatabase();
                map.Add(IfcId, item.IfcId);
                // Add-ons attached to this object in the source are spawned onto the new item. A
                // missing or null list means there is nothing to copy, and ids that resolve to no
                // object are skipped.
                if(thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
                {
                    if(null != addOns)
                    {
                        foreach(var db in from id in addOns select Database.GetObject(id) into x where null != x select x)
                        {
                            db.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing, because this type hooks onto no other object as an add-on; this matches
        /// AddOnTo returning an empty sequence.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns true only for another instance of this type whose eight fields are all equal;
        /// null gives false. Name is compared as an id entry, not by the content of the referenced
        /// object. SameData returns the same answer.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item is object && item is IfcStructuralLoadSingleDisplacementDistortion o && Name == o.Name && DisplacementX == o.DisplacementX && DisplacementY == o.DisplacementY && DisplacementZ == o.DisplacementZ && RotationalDisplacementRX == o.RotationalDisplacementRX && RotationalDisplacementRY == o.RotationalDisplacementRY && RotationalDisplacementRZ == o.RotationalDisplacementRZ && Distortion == o.Distortion) return true;
            return false;
        }

        /// <summary>
        /// Hashes the eight fields in constructor order. Because Name enters by its id, an
        /// otherwise identical load whose name object has a different number hashes differently.
        /// </summary>
        static private UInt32 ComputeContentHash(Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, Entry<double> distortion_8)
        {
            var hash = new Crc32();
            hash.Add(name_1);
            hash.Add(displacementX_2);
            hash.Add(displacementY_3);
            hash.Add(displacementZ_4);
            hash.Add(rotationalDisplacementRX_5);
            hash.Add(rotationalDisplacementRY_6);
            hash.Add(rotationalDisplacementRZ_7);
            hash.Add(distortion_8);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Produces a hash that ignores id numbers. Name contributes the deep hash of the object it
        /// refers to, and the seven numbers are hashed directly. The add-ons listed for this id in
        /// addOns are folded in through DeepHashExpressSet, and a null dictionary or missing entry
        /// counts as no add-ons.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.Add(DisplacementX);
            hash.Add(DisplacementY);
            hash.Add(DisplacementZ);
            hash.Add(RotationalDisplacementRX);
            hash.Add(RotationalDisplacementRY);
            hash.Add(RotationalDisplacementRZ);
            hash.Add(Distortion);
            var myAddOns = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> found)) ? found : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares across databases using the same parts as DeepHash. Null or another type fails
        /// first, then Name is compared by referenced content, then each number, and finally the
        /// two add-on lists.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if(null == item) return false;
            if(!(item is IfcStructuralLoadSingleDisplacementDistortion other)) return false;
            // Name may carry different ids in the two databases, so the referenced objects are
            // compared through their databases instead of by id.
            if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if(DisplacementX != other.DisplacementX) return false;
            if(DisplacementY != other.DisplacementY) return false;
            if(DisplacementZ != other.DisplacementZ) return false;
            if(RotationalDisplacementRX != other.RotationalDisplacementRX) return false;
            if(RotationalDisplacementRY != other.RotationalDisplacementRY) return false;
            if(RotationalDisplacementRZ != other.RotationalDisplacementRZ) return false;
            if(Distortion != other.Distortion) return false;
            // Each side's add-ons are looked up under its own id in its own dictionary; either
            // list may be null when the dictionary or the entry is missing.
            var myAddOns = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound)) ? thisFound : null;
            var otherAddOns = (null != itemAddOns && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherFound)) ? otherFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
