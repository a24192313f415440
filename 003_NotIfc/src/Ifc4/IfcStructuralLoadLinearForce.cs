/*
 * Defines two concrete structural load records and an abstract layer between them and the generic
 * load: a linear load with six force and moment components, and a planar load with three force
 * components. Each concrete class can be built from parsed attribute strings, from Spawn (which
 * reuses an equal object already in the database), or by copying into another database. Its public
 * constructor registers the new object with its database, while the private one takes a
 * precomputed hash and does not register. Content hashes and shallow comparisons treat the Name
 * reference by id alone. DeepHash and DeepEquals resolve Name through the databases and also fold
 * in the object's add-ons, and deep copies record every source-to-target id pairing in a shared
 * map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Linear load record whose attribute order is Name followed by the three force and three
    /// moment components; parsing, hashing, printing and comparison all walk the fields in that
    /// same order.
    /// </summary>
    public sealed class IfcStructuralLoadLinearForce : IfcStructuralLoadStatic
    {
        /// <summary>
        /// Each component is an Entry rather than a bare double, so a value and its null or unset
        /// state are carried, compared and hashed together.
        /// </summary>
        public readonly Entry<double> LinearForceX;
        public readonly Entry<double> LinearForceY;
        public readonly Entry<double> LinearForceZ;
        public readonly Entry<double> LinearMomentX;
        public readonly Entry<double> LinearMomentY;
        public readonly Entry<double> LinearMomentZ;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLoadLinearForce;
        }
        /// <summary>
        /// Public entry point for callers that already hold an id: computes the content hash from
        /// the attributes, delegates to the private constructor, then registers the finished object
        /// through AddToDatabase.
        /// </summary>
        public IfcStructuralLoadLinearForce(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<double> linearForceX, Entry<double> linearForceY, Entry<double> linearForceZ, Entry<double> linearMomentX, Entry<double> linearMomentY, Entry<double> linearMomentZ)
        : this(database, id, name, linearForceX, linearForceY, linearForceZ, linearMomentX, linearMomentY, linearMomentZ, ComputeContentHash(name, linearForceX, linearForceY, linearForceZ, linearMomentX, linearMomentY, linearMomentZ)) {AddToDatabase();}
        /// <summary>
        /// Assigns fields without registering, so it can also build throwaway probe objects with a
        /// null database, as Spawn and SpawnDeepCopyTo do.
        /// </summary>
        private IfcStructuralLoadLinearForce(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<double> linearForceX, Entry<double> linearForceY, Entry<double> linearForceZ, Entry<double> linearMomentX, Entry<double> linearMomentY, Entry<double> linearMomentZ, UInt32 contentHash)
        : base(database, id, name, contentHash)
        {
            LinearForceX = linearForceX;
            LinearForceY = linearForceY;
            LinearForceZ = linearForceZ;
            LinearMomentX = linearMomentX;
            LinearMomentY = linearMomentY;
            LinearMomentZ = linearMomentZ;
        }
      
        /// <summary>
        /// Returns an existing equal object when one exists, otherwise creates and registers a new
        /// one; repeated calls with the same attributes therefore yield one database object.
        /// </summary>
        public static IfcStructuralLoadLinearForce Spawn(IfcDatabase db, Entry<IfcId> name, Entry<double> linearForceX, Entry<double> linearForceY, Entry<double> linearForceZ, Entry<double> linearMomentX, Entry<double> linearMomentY, Entry<double> linearMomentZ)
        {
            // Computed once here and passed to both the probe and the new object, so the hash is
            // not recomputed.
            UInt32 hash = ComputeContentHash(name, linearForceX, linearForceY, linearForceZ, linearMomentX, linearMomentY, linearMomentZ);
            // The probe has a null database and IfcId.Null, so it is never registered; it only
            // carries the attributes and hash for ExistingIfcId to match against.
            var iExist = db.ExistingIfcId(new IfcStructuralLoadLinearForce(null, IfcId.Null, name, linearForceX, linearForceY, linearForceZ, linearMomentX, linearMomentY, linearMomentZ, hash));
            if (iExist != null)
                return (IfcStructuralLoadLinearForce)db.GetObject(new IfcId(iExist.Select(x => x.Id).Min()));
            // A new object takes the id after the current maximum, for example 42 when MaxIfcId
            // returns 41.
            var s = new IfcStructuralLoadLinearForce(db, new IfcId(db.MaxIfcId() + 1), name, linearForceX, linearForceY, linearForceZ, linearMomentX, linearMomentY, linearMomentZ, hash);
            // Registration is explicit because the private constructor used here does not call
            // AddToDatabase.
            s.AddToDatabase();
            return s;
        }
        /// <summary>
        /// Parses the positional attribute strings of one entity into a new registered object; the
        /// bool in the result is false if any attribute failed to parse, but an object is returned
        /// and registered in every case.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadLinearForceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool ok = true;
            string s;
            // A missing position falls back to "$", the unset marker of the STEP exchange format,
            // so a short list is parsed as trailing unset attributes rather than throwing.
            s = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> name;
            // On failure the error is reported with the entity id and the raw text, then a null
            // entry is substituted so parsing continues and every later attribute is still
            // checked.
            if (!ImportIO.TryFromIfcString(s, out name))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            Entry<double> linearForceX;
            // Same pattern for each numeric component: a failed parse clears ok, logs the
            // offending string and falls back to a null entry holding 0.0.
            if (!ImportIO.TryFromIfcString(s, out linearForceX))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                linearForceX = new Entry<double>(DataEntry.Null, 0.0);
            }
            s = 2 < data.Count ? data[2] : "$";
            Entry<double> linearForceY;
            if (!ImportIO.TryFromIfcString(s, out linearForceY))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                linearForceY = new Entry<double>(DataEntry.Null, 0.0);
            }
            s = 3 < data.Count ? data[3] : "$";
            Entry<double> linearForceZ;
            if (!ImportIO.TryFromIfcString(s, out linearForceZ))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                linearForceZ = new Entry<double>(DataEntry.Null, 0.0);
            }
            s = 4 < data.Count ? data[4] : "$";
            Entry<double> linearMomentX;
            if (!ImportIO.TryFromIfcString(s, out linearMomentX))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                linearMomentX = new Entry<double>(DataEntry.Null, 0.0);
            }
            s = 5 < data.Count ? data[5] : "$";
            Entry<double> linearMomentY;
            if (!ImportIO.TryFromIfcString(s, out linearMomentY))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                linearMomentY = new Entry<double>(DataEntry.Null, 0.0);
            }
            s = 6 < data.Count ? data[6] : "$";
            Entry<double> linearMomentZ;
            if (!ImportIO.TryFromIfcString(s, out linearMomentZ))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                linearMomentZ = new Entry<double>(DataEntry.Null, 0.0);
            }
            // Uses the public constructor, so the parsed object joins the database under the id it
            // was read with, even when ok is false.
            return (ok, new IfcStructuralLoadLinearForce(database, id, name, linearForceX, linearForceY, linearForceZ, linearMomentX, linearMomentY, linearMomentZ));
        }
        /// <summary>
        /// Writes the entity as one exchange-format line with attributes in the same order the
        /// parser reads them, so output can be parsed back by
        /// TryStructuralLoadLinearForceFromIfcString.
        /// </summary>
        public override string ToString()
        {
            // Name is written with the database at hand so SelectToIfcString can render the
            // referenced value; the numeric entries need no database.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCSTRUCTURALLOADLINEARFORCE(" + 
                ImportIO.SelectToIfcString(Name, Database) + "," + 
                ImportIO.ToIfcString(LinearForceX) + "," + 
                ImportIO.ToIfcString(LinearForceY) + "," + 
                ImportIO.ToIfcString(LinearForceZ) + "," + 
                ImportIO.ToIfcString(LinearMomentX) + "," + 
                ImportIO.ToIfcString(LinearMomentY) + "," + 
                ImportIO.ToIfcString(LinearMomentZ) + ");";
        }
        /// <summary>
        /// The numeric components reference nothing, so only references collected by the base
        /// classes, such as Name's, are reported.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Copies this object into another database under ids translated through map; the public
        /// constructor registers the copy there. Numeric entries are passed through as they are.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var name = ImportExtensions.IfcIdCopy(Name, map);
            new IfcStructuralLoadLinearForce(other, id, name, LinearForceX, LinearForceY, LinearForceZ, LinearMomentX, LinearMomentY, LinearMomentZ);
        }
        /// <summary>
        /// Deep copy into target that reuses a structurally equal object when one exists; map
        /// doubles as a visited set, so an object already mapped is skipped and shared objects are
        /// copied only once.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (! map.ContainsKey(this.IfcId))
            {
                // Name is spawned into target first so the hash and probe below describe the
                // target-side reference; hashing the source-side id would not match objects
                // already in target.
                var name = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var hasha = ComputeContentHash(name, LinearForceX, LinearForceY, LinearForceZ, LinearMomentX, LinearMomentY, LinearMomentZ);
                var iExist = target.ExistingIfcId(new IfcStructuralLoadLinearForce(null, IfcId.Null, name, LinearForceX, LinearForceY, LinearForceZ, LinearMomentX, LinearMomentY, LinearMomentZ, hasha));
                if (iExist != null)
                {
                    // Candidates are tried in ascending id order and the first deep match is
                    // reused, so the result does not depend on the order in which ExistingIfcId
                    // returns them.
                    foreach (var ex in iExist.OrderBy(x=>x.Id))
                    {
                        IfcStructuralLoadLinearForce o = (IfcStructuralLoadLinearForce)target.GetObject(ex);
                        // The content hash only narrows candidates; DeepEquals confirms the match,
                        // including Name's content and the add-on sets on both sides.
                        if (DeepEquals(thisAddOns, o, targetAddOns, false))
                        {
                            map.Add(this.IfcId, ex);
                            return;
                        }
                    }
                }
                IfcStructuralLoadLinearForce t = new IfcStructuralLoadLinearForce(target, new IfcId(target.MaxIfcId()+1), name, LinearForceX, LinearForceY, LinearForceZ, LinearMomentX, LinearMomentY, LinearMomentZ, hasha);
                t.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so add-ons that look up
                // their hook object through map find the new id.
                map.Add(this.IfcId, t.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out var addons))
                {
                    if (addons != null)
                    {
                        // Add-on ids that GetObject cannot resolve are dropped by the null filter
                        // instead of being passed on.
                        foreach (var a in from id in addons select Database.GetObject(id) into x where x != null select x)
                        {
                            // Each add-on attaches itself to the newly created copy, whose id is
                            // passed as the hook.
                            a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, t.IfcId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Left empty because this type never attaches itself to another object as an add-on,
        /// matching the empty AddOnTo list.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// No data beyond the content is compared, so SameData is the same test as SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Shallow test: Name is compared as an entry holding an id, so two loads whose names are
        /// equal text under different ids are not the same here; DeepEquals covers that case.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if ((item is IfcStructuralLoadLinearForce x) && 
                Name == x.Name &&
                LinearForceX == x.LinearForceX &&
                LinearForceY == x.LinearForceY &&
                LinearForceZ == x.LinearForceZ &&
                LinearMomentX == x.LinearMomentX &&
                LinearMomentY == x.LinearMomentY &&
                LinearMomentZ == x.LinearMomentZ)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// CRC over the attributes in declaration order; the order must match the field order used
        /// everywhere else, or equal objects built by different paths would hash differently and
        /// Spawn would miss existing matches.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name, Entry<double> linearForceX, Entry<double> linearForceY, Entry<double> linearForceZ, Entry<double> linearMomentX, Entry<double> linearMomentY, Entry<double> linearMomentZ)
        {
            var h = new Obtevia.Crc32();
            ImportIO.Add(h, name);
            ImportIO.Add(h, linearForceX);
            ImportIO.Add(h, linearForceY);
            ImportIO.Add(h, linearForceZ);
            ImportIO.Add(h, linearMomentX);
            ImportIO.Add(h, linearMomentY);
            ImportIO.Add(h, linearMomentZ);
            return h.Inverse;
        }
        /// <summary>
        /// Returns no ids, so this load never hangs off another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, Name contributes through its resolved content, so equal loads
        /// in different databases, with different ids, can hash the same.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
            ImportIO.Add(h, LinearForceX);
            ImportIO.Add(h, LinearForceY);
            ImportIO.Add(h, LinearForceZ);
            ImportIO.Add(h, LinearMomentX);
            ImportIO.Add(h, LinearMomentY);
            ImportIO.Add(h, LinearMomentZ);
            // With no add-on dictionary, or no entry for this id, a null list is passed and the
            // add-on set is still folded into the hash.
            List<IfcId> addOnsLst = addOns != null && addOns.TryGetValue(this.IfcId, out var a) ? a : null;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsLst, addOns, true));
            return h.Inverse;
        }
        /// <summary>
        /// Structural equality across two databases: the type must match, Name must be deeply
        /// equal, every numeric entry must be equal, and finally the add-on sets of both objects
        /// must match.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if ((item is IfcStructuralLoadLinearForce x))
            {
                // The cheap numeric checks come after Name, but any failing step returns false at
                // once, so later checks never run.
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
                    return false;
                if (LinearForceX != x.LinearForceX)
                    return false;
                if (LinearForceY != x.LinearForceY)
                    return false;
                if (LinearForceZ != x.LinearForceZ)
                    return false;
                if (LinearMomentX != x.LinearMomentX)
                    return false;
                if (LinearMomentY != x.LinearMomentY)
                    return false;
                if (LinearMomentZ != x.LinearMomentZ)
                    return false;
                // Each side's add-on list is looked up in its own dictionary under its own id,
                // since the two objects may live in different databases with different ids.
                List<IfcId> addOnsA = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var aa) ? aa : null;
                List<IfcId> addOnsX = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var ax) ? ax : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsA, thisAddOns, x.Database, addOnsX, itemAddOns, true);
            }
            return false;
        }
    }
    /// <summary>
    /// Abstract layer between the generic load and concrete loads; it adds no fields and passes
    /// name and hash straight to the base.
    /// </summary>
    public abstract class IfcStructuralLoadOrResult : IfcStructuralLoad
    {
        protected IfcStructuralLoadOrResult(IfcDatabase database, IfcId id, Entry<IfcId> name, UInt32 contentHash)
        : base(database, id, name, contentHash)
        {
        }
        /// <summary>
        /// No references of its own, so the base's list is returned unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
    }
    /// <summary>
    /// Planar load record with Name followed by three force components; its construction, parsing,
    /// copying, hashing and comparison follow the same steps as the linear load, with three fields
    /// instead of six.
    /// </summary>
    public sealed class IfcStructuralLoadPlanarForce : IfcStructuralLoadStatic
    {
        public readonly Entry<double> PlanarForceX;
        public readonly Entry<double> PlanarForceY;
        public readonly Entry<double> PlanarForceZ;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLoadPlanarForce;
        }
        /// <summary>
        /// Computes the content hash, delegates to the private constructor and then registers the
        /// object, so every object built this way joins its database.
        /// </summary>
        public IfcStructuralLoadPlanarForce(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<double> planarForceX, Entry<double> planarForceY, Entry<double> planarForceZ)
        : this(database, id, name, planarForceX, planarForceY, planarForceZ, ComputeContentHash(name, planarForceX, planarForceY, planarForceZ)) {AddToDatabase();}
        /// <summary>
        /// Does not register, which lets Spawn and SpawnDeepCopyTo build probe objects with a null
        /// database.
        /// </summary>
        private IfcStructuralLoadPlanarForce(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<double> planarForceX, Entry<double> planarForceY, Entry<double> planarForceZ, UInt32 contentHash)
        : base(database, id, name, contentHash)
        {
            PlanarForceX = planarForceX;
            PlanarForceY = planarForceY;
            PlanarForceZ = planarForceZ;
        }
      
        /// <summary>
        /// Deduplicating factory: with an equal object in db the lowest matching id is returned;
        /// otherwise a new object takes MaxIfcId plus one and is registered.
        /// </summary>
        public static IfcStructuralLoadPlanarForce Spawn(IfcDatabase db, Entry<IfcId> name, Entry<double> planarForceX, Entry<double> planarForceY, Entry<double> planarForceZ)
        {
            UInt32 hash = ComputeContentHash(name, planarForceX, planarForceY, planarForceZ);
            var iExist = db.ExistingIfcId(new IfcStructuralLoadPlanarForce(null, IfcId.Null, name, planarForceX, planarForceY, planarForceZ, hash));
            if (iExist != null)
                return (IfcStructuralLoadPlanarForce)db.GetObject(new IfcId(iExist.Select(x => x.Id).Min()));
            var s = new IfcStructuralLoadPlanarForce(db, new IfcId(db.MaxIfcId() + 1), name, planarForceX, planarForceY, planarForceZ, hash);
            s.AddToDatabase();
            return s;
        }
        /// <summary>
        /// Reads up to four attribute strings, treating absent ones as "$". Each failure is logged
        /// with the id and text and replaced by a null entry; the object is always returned and
        /// registered, with ok false after any failure.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadPlanarForceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool ok = true;
            string s;
            s = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> name;
            // Name keeps IfcId.Null when its text cannot be parsed, so the object still gets
            // built.
            if (!ImportIO.TryFromIfcString(s, out name))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadPlanarForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            Entry<double> planarForceX;
            if (!ImportIO.TryFromIfcString(s, out planarForceX))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadPlanarForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                planarForceX = new Entry<double>(DataEntry.Null, 0.0);
            }
            s = 2 < data.Count ? data[2] : "$";
            Entry<double> planarForceY;
            if (!ImportIO.TryFromIfcString(s, out planarForceY))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadPlanarForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                planarForceY = new Entry<double>(DataEntry.Null, 0.0);
            }
            s = 3 < data.Count ? data[3] : "$";
            Entry<double> planarForceZ;
            if (!ImportIO.TryFromIfcString(s, out planarForceZ))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadPlanarForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                planarForceZ = new Entry<double>(DataEntry.Null, 0.0);
            }
            // Built through the public constructor, so even a partly failed parse leaves a
            // registered object under the given id.
            return (ok, new IfcStructuralLoadPlanarForce(database, id, name, planarForceX, planarForceY, planarForceZ));
        }
        /// <summary>
        /// Emits attributes in parse order, so the line can be read back by
        /// TryStructuralLoadPlanarForceFromIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCSTRUCTURALLOADPLANARFORCE(" + 
                ImportIO.SelectToIfcString(Name, Database) + "," + 
                ImportIO.ToIfcString(PlanarForceX) + "," + 
                ImportIO.ToIfcString(PlanarForceY) + "," + 
                ImportIO.ToIfcString(PlanarForceZ) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// The id and Name are translated through map, the force entries are reused, and the public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var name = ImportExtensions.IfcIdCopy(Name, map);
            new IfcStructuralLoadPlanarForce(other, id, name, PlanarForceX, PlanarForceY, PlanarForceZ);
        }
        /// <summary>
        /// Already mapped objects are skipped. Otherwise Name is spawned first, candidates sharing
        /// the content hash are checked in ascending id order with DeepEquals, and the first match
        /// is reused. Without a match, a new object is created and mapped before its add-ons are
        /// spawned onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (! map.ContainsKey(this.IfcId))
            {
                var name = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var hasha = ComputeContentHash(name, PlanarForceX, PlanarForceY, PlanarForceZ);
                var iExist = target.ExistingIfcId(new IfcStructuralLoadPlanarForce(null, IfcId.Null, name, PlanarForceX, PlanarForceY, PlanarForceZ, hasha));
                if (iExist != null)
                {
                    foreach (var ex in iExist.OrderBy(x=>x.Id))
                    {
                        IfcStructuralLoadPlanarForce o = (IfcStructuralLoadPlanarForce)target.GetObject(ex);
                        // The shallow hash can collide, so a candidate is accepted only after the
                        // deep comparison.
                        if (DeepEquals(thisAddOns, o, targetAddOns, false))
                        {
                            map.Add(this.IfcId, ex);
                            return;
                        }
                    }
                }
                IfcStructuralLoadPlanarForce t = new IfcStructuralLoadPlanarForce(target, new IfcId(target.MaxIfcId()+1), name, PlanarForceX, PlanarForceY, PlanarForceZ, hasha);
                t.AddToDatabase();
                // Recording the pair before spawning add-ons lets them resolve the new hook id
                // through map.
                map.Add(this.IfcId, t.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out var addons))
                {
                    if (addons != null)
                    {
                        foreach (var a in from id in addons select Database.GetObject(id) into x where x != null select x)
                        {
                            a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, t.IfcId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Empty because a planar load is never an add-on of another object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Compares Name by id and each force entry by value; any other type, or null, gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if ((item is IfcStructuralLoadPlanarForce x) && 
                Name == x.Name &&
                PlanarForceX == x.PlanarForceX &&
                PlanarForceY == x.PlanarForceY &&
                PlanarForceZ == x.PlanarForceZ)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Attributes are fed in declaration order; changing the order would change every stored
        /// hash and break matching in Spawn.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name, Entry<double> planarForceX, Entry<double> planarForceY, Entry<double> planarForceZ)
        {
            var h = new Obtevia.Crc32();
            ImportIO.Add(h, name);
            ImportIO.Add(h, planarForceX);
            ImportIO.Add(h, planarForceY);
            ImportIO.Add(h, planarForceZ);
            return h.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Name is hashed by its resolved content, and the object's add-on set, possibly a null
        /// list, is folded in last.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
            ImportIO.Add(h, PlanarForceX);
            ImportIO.Add(h, PlanarForceY);
            ImportIO.Add(h, PlanarForceZ);
            List<IfcId> addOnsLst = addOns != null && addOns.TryGetValue(this.IfcId, out var a) ? a : null;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsLst, addOns, true));
            return h.Inverse;
        }
        /// <summary>
        /// The type must match, Name must be deeply equal across both databases, and the three
        /// force entries must be equal. The add-on sets, each looked up in its own dictionary,
        /// decide the result.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if ((item is IfcStructuralLoadPlanarForce x))
            {
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
                    return false;
                if (PlanarForceX != x.PlanarForceX)
                    return false;
                if (PlanarForceY != x.PlanarForceY)
                    return false;
                if (PlanarForceZ != x.PlanarForceZ)
                    return false;
                List<IfcId> addOnsA = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var aa) ? aa : null;
                List<IfcId> addOnsX = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var ax) ? ax : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsA, thisAddOns, x.Database, addOnsX, itemAddOns, true);
            }
            return false;
        }
    }
}
