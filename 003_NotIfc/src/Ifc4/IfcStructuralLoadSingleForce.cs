/*
 * Holds a static structural load made of a Name reference plus force and moment components along
 * X, Y and Z, and keeps each instance registered in an IfcDatabase under an IfcId. Construction,
 * Spawn, parsing, shallow copying and deep copying follow the same content-hash lookup pattern as
 * the displacement-distortion load. Unlike that sealed type, this class can be derived from: its
 * hashing constructor is protected. SameContent and DeepEquals also test ClassId, so only objects
 * that report the single-force class id compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public class IfcStructuralLoadSingleForce : IfcStructuralLoadStatic
    {
        /// <summary>
        /// The six load components are stored as Entry values, and a component that fails to parse
        /// becomes a null entry holding 0. All are readonly, so the content hash computed at
        /// construction stays in step with them.
        /// </summary>
        public readonly Entry<double> ForceX;
        public readonly Entry<double> ForceY;
        public readonly Entry<double> ForceZ;
        public readonly Entry<double> MomentX;
        public readonly Entry<double> MomentY;
        public readonly Entry<double> MomentZ;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLoadSingleForce;
        }

        /// <summary>
        /// Computes the content hash from the arguments, chains to the protected constructor, then
        /// registers the finished object under the given id. It does not look for an equal object
        /// first.
        /// </summary>
        public IfcStructuralLoadSingleForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7)
            : this(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields and the hash without registering anything. Because it is protected,
        /// derived types can chain to it with a hash of their own. Spawn and SpawnDeepCopyTo use it
        /// both for probes with a null database and for objects they register themselves.
        /// </summary>
        protected IfcStructuralLoadSingleForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, UInt32 contentHash)
            : base(database, id, name_1, contentHash)
        {
            ForceX = forceX_2;
            ForceY = forceY_3;
            ForceZ = forceZ_4;
            MomentX = momentX_5;
            MomentY = momentY_6;
            MomentZ = momentZ_7;
        }

        /// <summary>
        /// Returns a stored force load with matching content if the database has one; otherwise it
        /// creates and registers a new one.
        /// </summary>
        public static IfcStructuralLoadSingleForce Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7)
        {
            UInt32 contentHash = ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7);
            // The probe is never registered; a null result means no stored object matched.
            var otherIds = db.ExistingIfcId(new IfcStructuralLoadSingleForce(null, IfcId.Null, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, contentHash));
            // Several matches resolve to the lowest id. Here the database lookup alone decides the
            // match, with no DeepEquals step as in SpawnDeepCopyTo.
            if(null != otherIds) return (IfcStructuralLoadSingleForce)db.GetObject(new IfcId(otherIds.Select(x => x.Id).Min()));
            // The new object takes the id after the current maximum, for example 58 when MaxIfcId
            // returns 57. It is registered on the next line because the protected constructor does
            // not register it.
            var structuralLoadSingleForce = new IfcStructuralLoadSingleForce(db, new IfcId(db.MaxIfcId()+1), name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, contentHash);
            structuralLoadSingleForce.AddToDatabase();
            return structuralLoadSingleForce;
        }

        /// <summary>
        /// Reads seven positional arguments: Name, then the three forces, then the three moments.
        /// Every field is attempted even after a failure. A failure logs an error, clears ok and
        /// falls back to a null entry, and the object is built either way.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadSingleForceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool ok = true;
            // Shorter argument lists are padded with "$"; four strings, for example, leave all
            // three moments to be read from "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> name_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$";
            if (!s.TryFromIfcString(out Entry<double> forceX_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); forceX_2 = new Entry<double>(DataEntry.Null, 0); }
            s = 2 < data.Count ? data[2] : "$";
            if (!s.TryFromIfcString(out Entry<double> forceY_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); forceY_3 = new Entry<double>(DataEntry.Null, 0); }
            s = 3 < data.Count ? data[3] : "$";
            if (!s.TryFromIfcString(out Entry<double> forceZ_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); forceZ_4 = new Entry<double>(DataEntry.Null, 0); }
            s = 4 < data.Count ? data[4] : "$";
            if (!s.TryFromIfcString(out Entry<double> momentX_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); momentX_5 = new Entry<double>(DataEntry.Null, 0); }
            s = 5 < data.Count ? data[5] : "$";
            if (!s.TryFromIfcString(out Entry<double> momentY_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); momentY_6 = new Entry<double>(DataEntry.Null, 0); }
            s = 6 < data.Count ? data[6] : "$";
            if (!s.TryFromIfcString(out Entry<double> momentZ_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); momentZ_7 = new Entry<double>(DataEntry.Null, 0); }
            // The public constructor registers the object even when ok is false, so the caller
            // receives both the object and the failure flag.
            return (ok, new IfcStructuralLoadSingleForce(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7));
        }

        public override String ToString()
        {
            // Writes the fields in the order the parser reads them, with Name resolved through the
            // owning database.
            return this.IfcId.ToIfcString() + "= IFCSTRUCTURALLOADSINGLEFORCE(" + Name.SelectToIfcString(Database) + "," + ForceX.ToIfcString() + "," + ForceY.ToIfcString() + "," + ForceZ.ToIfcString() + "," + MomentX.ToIfcString() + "," + MomentY.ToIfcString() + "," + MomentZ.ToIfcString() + ");";
        }

        /// <summary>
        /// The six components are numbers with no references, so the base id list is returned
        /// unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies into another database by translating this id and the Name reference through map.
        /// The components are passed on unchanged, and the public constructor registers the copy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            new IfcStructuralLoadSingleForce(other, id, name_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ);
        }

        /// <summary>
        /// Makes a deep copy, acting once per source id. Name is spawned into target first, so the
        /// recomputed hash uses the target's id for it. Candidates are checked with DeepEquals, and
        /// a new object is created only if none matches. That new object is then mapped and
        /// receives copies of this object's add-ons.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if(!map.ContainsKey(IfcId))
            {
                var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(name_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ);
                var otherIds = target.ExistingIfcId(new IfcStructuralLoadSingleForce(null, IfcId.Null, name_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ, contentHash));
                if(null != otherIds)
                {
                    // The lowest matching id wins; for example, if candidates 7 and 19 both match
                    // deeply, this object maps to 7.
                    foreach(var otherId in otherIds.OrderBy(x => x.Id))
                    {
                        var other = (IfcStructuralLoadSingleForce)target.GetObject(otherId);
                        if(DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            map.Add(IfcId, otherId);
                            return;
                        }
                    }
                }
                // Uses the protected constructor so the hash already computed for the target is
                // reused; the object is registered and mapped next.
                var item = new IfcStructuralLoadSingleForce(target, new IfcId(target.MaxIfcId()+1), name_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ, contentHash);
                item.AddToDatabase();
                map.Add(IfcId, item.IfcId);
                // A missing or null add-on list means nothing to copy, and add-on ids that resolve
                // to no object are skipped.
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
        /// Does nothing, since a force load attaches nothing to a hook object; this is consistent
        /// with AddOnTo being empty.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The ClassId test matters because the type pattern also accepts derived types. An
            // instance whose ClassId differs fails here even when all seven fields agree. Name is
            // compared as an id.
            if(item is object && item is IfcStructuralLoadSingleForce o && IfcClassId.IfcStructuralLoadSingleForce == o.ClassId() && Name == o.Name && ForceX == o.ForceX && ForceY == o.ForceY && ForceZ == o.ForceZ && MomentX == o.MomentX && MomentY == o.MomentY && MomentZ == o.MomentZ) return true;
            return false;
        }

        /// <summary>
        /// Computes a CRC-32 over the seven fields in order. Since Name enters by id, the hash
        /// depends on how the referenced name is numbered in its database.
        /// </summary>
        static private UInt32 ComputeContentHash(Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7)
        {
            var hash = new Crc32();
            hash.Add(name_1);
            hash.Add(forceX_2);
            hash.Add(forceY_3);
            hash.Add(forceZ_4);
            hash.Add(momentX_5);
            hash.Add(momentY_6);
            hash.Add(momentZ_7);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Produces a hash that ignores id numbers. Name adds the deep hash of the object it refers
        /// to, and the six components are hashed directly. This object's add-ons from addOns, if
        /// any, are added through DeepHashExpressSet, and a null dictionary counts as no add-ons.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.Add(ForceX);
            hash.Add(ForceY);
            hash.Add(ForceZ);
            hash.Add(MomentX);
            hash.Add(MomentY);
            hash.Add(MomentZ);
            var myAddOns = (null != addOns && addOns.TryGetValue(IfcId, out List<IfcId> found)) ? found : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return hash.Inverse;
        }

        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if(null == item) return false;
            if(!(item is IfcStructuralLoadSingleForce other)) return false;
            // Rejects instances reporting another class id, which the type pattern above would let
            // through.
            if(IfcClassId.IfcStructuralLoadSingleForce != other.ClassId()) return false;
            // Compares the referenced name objects through both databases, so differing ids on
            // each side can still match.
            if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if(ForceX != other.ForceX) return false;
            if(ForceY != other.ForceY) return false;
            if(ForceZ != other.ForceZ) return false;
            if(MomentX != other.MomentX) return false;
            if(MomentY != other.MomentY) return false;
            if(MomentZ != other.MomentZ) return false;
            // Each side's add-on list is found under its own id in its own dictionary, and it may
            // be null when the dictionary or the entry is missing.
            var myAddOns = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound)) ? thisFound : null;
            var otherAddOns = (null != itemAddOns && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherFound)) ? otherFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
