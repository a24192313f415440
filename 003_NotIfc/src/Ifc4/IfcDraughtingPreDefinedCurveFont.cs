/*
 * Models an IFC4 draughting pre-defined curve font that holds a single Name entry, and handles its
 * life in an IfcDatabase: parsing from an IFC string, writing back as an IFC line, and copying
 * into another database. A CRC32 hash of Name summarizes its content. Spawn and SpawnDeepCopyTo
 * pass that hash to ExistingIfcId to find candidate duplicates before creating a new instance with
 * id MaxIfcId + 1. The public constructor adds the instance to the database at once, but the
 * private one does not, so null-database probes can be built just for lookups.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcDraughtingPreDefinedCurveFont : IfcPreDefinedCurveFont
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcDraughtingPreDefinedCurveFont; }

        /// <summary>
        /// Constructor that will add the instance to the database.
        /// </summary>
        public IfcDraughtingPreDefinedCurveFont(IfcDatabase database, IfcId id, Entry<IfcId> name_1) : this(database, id, name_1, ComputeContentHash(name_1)) { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash so callers that already hashed Name skip recomputing it, and
        /// does not call AddToDatabase.
        /// </summary>
        private IfcDraughtingPreDefinedCurveFont(IfcDatabase database, IfcId id, Entry<IfcId> name_1, UInt32 contentHash) : base(database, id, name_1, contentHash)
        { }

        /// <summary>
        /// Spawns an instance with the correct data into the database.
        /// This makes sure duplicate data is not placed.
        /// The new instance is placed in the database.
        /// </summary>
        public new static IfcDraughtingPreDefinedCurveFont Spawn(IfcDatabase db, Entry<IfcId> name_1)
        {
            UInt32 hash_1 = ComputeContentHash(name_1);
            // The probe has a null database and IfcId.Null and is never added; it only carries
            // Name and the hash for the lookup.
            var exist = db.ExistingIfcId(new IfcDraughtingPreDefinedCurveFont(null, IfcId.Null, name_1, hash_1));
            // When several ids match, the smallest wins; for returned ids 7 and 3, instance 3 is
            // returned.
            if (exist != null) { return db.GetObject(new IfcId(exist.Select(x => x.Id).Min())) as IfcDraughtingPreDefinedCurveFont; }

            // The new id is one above the current maximum, so a database whose highest id is 41
            // gets 42. AddToDatabase is needed because the private constructor does not add.
            var toRet = new IfcDraughtingPreDefinedCurveFont(db, new IfcId(db.MaxIfcId() + 1), name_1, hash_1);
            toRet.AddToDatabase();
            return toRet;
        }

        public static (bool, NotIfc.Ifc4.IfcBase) TryDraughtingPreDefinedCurveFontFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            var error = false;
            // A missing first field is treated as "$", the IFC marker for an unset attribute.
            var data0 = 0 < data.Count ? data[0] : "$";
            // On a parse failure a warning is logged and Name becomes a null entry, so an instance
            // is still created; the failure is reported through the returned bool.
            if (!ImportIO.TryFromIfcString(data0, out Entry<IfcId> name_1)) { error = true; Messages.Handle(Messages.Type.Warning, ("IfcDraughtingPreDefinedCurveFont " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data0)); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            return (!error, new IfcDraughtingPreDefinedCurveFont(database, id,  name_1));
        }


        public override String ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCDRAUGHTINGPREDEFINEDCURVEFONT(" +
                ImportIO.SelectToIfcString(Name, Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> name = ImportExtensions.IfcIdCopy(this.Name, map);
            new IfcDraughtingPreDefinedCurveFont(other, ifcId, name);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already mapped instances are skipped, so an object reached several times through
            // shared references is copied only once.
            if (!map.ContainsKey(this.IfcId)) {
            // Name's referenced object is spawned into the target first, so the hash and the
            // comparisons below use target-side ids.
            Entry<IfcId> name = ImportExtensions.IfcIdSpawn(this.Name, Database, thisAddOns, target, targetAddOns, map);
                    uint hash_1 = ComputeContentHash(name);
                var ex = target.ExistingIfcId(new IfcDraughtingPreDefinedCurveFont(null, IfcId.Null, name, hash_1));
                if (ex != null) 
                {
                    // Candidates are tried in ascending id order, and the first one that is
                    // deep-equal is reused by mapping to it instead of creating a new object.
                    foreach (IfcId existingId in ex.OrderBy(x => x.Id))
                    {
                        var x = target.GetObject(existingId) as IfcDraughtingPreDefinedCurveFont;
                        if (DeepEquals(thisAddOns, x, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingId);
                            return;
                        }
                    }
                }
                var newObj = new IfcDraughtingPreDefinedCurveFont(target, new IfcId(target.MaxIfcId() + 1), name, hash_1);
                newObj.AddToDatabase();
                map.Add(this.IfcId, newObj.IfcId);
                            // After creation, this object's add-ons are spawned into the target
                            // and hooked to the new id; ids that resolve to null objects are
                            // skipped.
                            if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null) { foreach (var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) { x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId); } }
                    }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // When called as AddOn, we don't have to support AddOns (That's ensured in the schema analysis
        }


        /// <summary>
        /// Compares the Content excluding the ifcId.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares the Content excluding the ifcId.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) { return false; }
            if (!(item is IfcDraughtingPreDefinedCurveFont x)) { return false; }
            // This is a shallow comparison on Name alone; the ids and databases of the two objects
            // are not compared.
            return Name == x.Name;
        }

        private static UInt32 ComputeContentHash(Entry<IfcId> name_1)
        {
            Crc32 hash = new Crc32();
            // Only Name feeds the content hash, so two fonts with equal Name always collide, and
            // SameContent or DeepEquals decides between them.
            hash.Add(name_1); // Attribute: Name_1			
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }


        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
                                // The hash of the add-on set is appended, so equal names with
                                // different add-ons usually hash differently; an id with no add-on
                                // entry is passed as a null list.
                                List<IfcId> addOnIds2 = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addonIds)) ? addonIds : null; hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds2, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcDraughtingPreDefinedCurveFont y)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, y.Database, y.Name, itemAddOns)) { return false; }
            // Missing add-on entries on either side are passed as null lists, and the set
            // comparison below handles that case.
            List<IfcId> thisAddOnIds3 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addonIds2)) ? addonIds2 : null;
            List<IfcId> itemAddOnIds3 = (itemAddOns != null && itemAddOns.TryGetValue(y.IfcId, out List<IfcId> addonIds3)) ? addonIds3 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds3, thisAddOns, y.Database, itemAddOnIds3, itemAddOns, true)) { return false; }
			return true;
        }
    }
}
