/*
 * Stores a surface-type connection between two elements as two optional references, and keeps the
 * object registered in an IfcDatabase. The public constructor registers each object it builds.
 * Spawn and SpawnDeepCopyTo instead build an unregistered probe through the private constructor
 * and ask the target database for stored objects with the same content. A match is reused, and
 * otherwise a new object is created under the next free id. Import and ToString handle the two
 * Part21 arguments in the same order, and the deep-compare methods combine the two references with
 * the add-on set listed for the object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia;

namespace NotIfc.Ifc4
{
    #region Class

    /// <summary>
    /// <para>
    /// This establishes the geometric description and defines the properties of certain topologic items as they occur at the locations of connections. For the case of connecting an element to a space boundary the assumption on the geometric connection realization on both sides is a SURFACE.
    /// </para>
    /// </summary>
    public sealed class IfcConnectionSurfaceGeometry : IfcConnectionGeometry
    {
        #region Attributes

        /// <summary>
        /// <para>
        /// Geometrical properties of the relating element.
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> SurfaceOnRelatingElement;
        /// <summary>
        /// <para>
        /// Geometrical properties of the related element
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> SurfaceOnRelatedElement;

        #endregion

        #region Class id

        /// <summary>
        /// Class identifier of IfcConnectionSurfaceGeometry
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcConnectionSurfaceGeometry;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Main constructor for IfcConnectionSurfaceGeometry
        /// </summary>
        public IfcConnectionSurfaceGeometry(IfcDatabase database, IfcId id, Entry<IfcId> surfaceOnRelatingElement_1, Entry<IfcId> surfaceOnRelatedElement_2)
            : this(database, id, surfaceOnRelatingElement_1, surfaceOnRelatedElement_2, ComputeContentHash(surfaceOnRelatingElement_1, surfaceOnRelatedElement_2))
        {
            // Registering in the public constructor means that imported objects and AddCopyTo
            // copies are in their database as soon as they are constructed.
            AddToDatabase();
        }

        /// <summary>
        /// Private constructor for IfcConnectionSurfaceGeometry
        /// </summary>
        private IfcConnectionSurfaceGeometry(IfcDatabase database, IfcId id, Entry<IfcId> surfaceOnRelatingElement_1, Entry<IfcId> surfaceOnRelatedElement_2, UInt32 contentHash)
            : base(database, id, contentHash)
        {
            // The private constructor leaves registration to its caller, so that a probe with a
            // null database and a null id is never added anywhere.
            this.SurfaceOnRelatingElement = surfaceOnRelatingElement_1;
            this.SurfaceOnRelatedElement = surfaceOnRelatedElement_2;
        }

        /// <summary>
        /// Spawning constructor for IfcConnectionSurfaceGeometry
        /// </summary>
        public static IfcConnectionSurfaceGeometry Spawn(IfcDatabase db, Entry<IfcId> surfaceOnRelatingElement_1, Entry<IfcId> surfaceOnRelatedElement_2)
        {
            UInt32 _contentHash = ComputeContentHash(surfaceOnRelatingElement_1, surfaceOnRelatedElement_2);
            // The probe carries the precomputed hash, which the lookup uses together with the two
            // references.
            var avail = db.ExistingIfcId(new IfcConnectionSurfaceGeometry(null, IfcId.Null, surfaceOnRelatingElement_1, surfaceOnRelatedElement_2, _contentHash));
            if (avail != null)
            {
                // Among several stored matches, the smallest id is chosen; for example, ids 9 and
                // 4 yield object 4. The same content therefore always resolves to the same stored
                // object while those matches remain.
                return (IfcConnectionSurfaceGeometry)db.GetObject(new IfcId(avail.Select(x => x.Id).Min()));
            }
            else
            {
                // A new id is the database maximum plus one, so a maximum of 15 gives 16.
                // AddToDatabase is called explicitly because the private constructor skips
                // registration.
                var spawned = new IfcConnectionSurfaceGeometry(db, new IfcId(db.MaxIfcId() + 1), surfaceOnRelatingElement_1, surfaceOnRelatedElement_2, _contentHash);
                spawned.AddToDatabase();
                return spawned;
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// Import from Part21, EXPRESS entity "IfcConnectionSurfaceGeometry"
        /// </summary>
        public static (bool, IfcBase) TryConnectionSurfaceGeometryFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool success = true;
            string s;

            // Positions beyond the end of the data list are read as "$". A parse failure reports
            // an error, sets success to false and puts a null entry in place, so construction
            // continues with the arguments that did parse.
            s = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> surfaceOnRelatingElement_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ("IfcConnectionSurfaceGeometry " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s)); surfaceOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> surfaceOnRelatedElement_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ("IfcConnectionSurfaceGeometry " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s)); surfaceOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            // The instance is built and registered even when parsing failed, and the returned flag
            // tells the caller whether both arguments were read.
            return (success, new IfcConnectionSurfaceGeometry(database, id, surfaceOnRelatingElement_1, surfaceOnRelatedElement_2));
        }


        #endregion

        #region Part21

        /// <summary>
        /// Return Part21 line for IfcConnectionSurfaceGeometry
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ImportIO.ToIfcString(IfcId));
            // Writing the relating surface first matches the order of the import, so a written
            // line parses back into the same fields.
            sb.Append("= IFCCONNECTIONSURFACEGEOMETRY(");
            sb.Append(ImportIO.SelectToIfcString(this.SurfaceOnRelatingElement, Database)); sb.Append(",");
            sb.Append(ImportIO.SelectToIfcString(this.SurfaceOnRelatedElement, Database));
            sb.Append(");");
            return sb.ToString();
        }


        #endregion

        #region Traversal

        /// <summary>
        /// Enumeration of referenced IfcId's from IfcConnectionSurfaceGeometry
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // A reference is yielded only when its entry holds a value and that id is not null.
            // The relating reference comes first, and the result holds at most two ids.
            if (this.SurfaceOnRelatingElement.Data == DataEntry.Value) { IfcId t0 = this.SurfaceOnRelatingElement.Value; if (!t0.IsNull) yield return this.SurfaceOnRelatingElement.Value; }
            if (this.SurfaceOnRelatedElement.Data == DataEntry.Value) { IfcId t0 = this.SurfaceOnRelatedElement.Value; if (!t0.IsNull) yield return this.SurfaceOnRelatedElement.Value; }
        }

        /// <summary>
        /// Add deep copy to target.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The object's own id and both references are mapped, so the copy keeps the same
            // structure in the other database under the translated ids.
            var self = this.IfcId.IfcIdCopy(map);

            var t1_2 = this.SurfaceOnRelatingElement.IfcIdCopy(map);
            var t2_3 = this.SurfaceOnRelatedElement.IfcIdCopy(map);

            // The main constructor adds the copy to the other database, so no reference to the
            // copy is needed here.
            new IfcConnectionSurfaceGeometry(other, self, t1_2, t2_3);
        }

        /// <summary>
        /// Spawn deep copy to target.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object that is already in map has been spawned or matched before, so reaching it
            // again through another path does nothing.
            if (!map.ContainsKey(this.IfcId))
            {
                // The referenced objects are spawned into target before the hash is computed, so
                // the hash and the lookup use target-side ids.
                var t1_2 = this.SurfaceOnRelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var t2_3 = this.SurfaceOnRelatedElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                UInt32 _contentHash = ComputeContentHash(t1_2, t2_3);
                var avail = target.ExistingIfcId(new IfcConnectionSurfaceGeometry(null, IfcId.Null, t1_2, t2_3, _contentHash));
                if (avail != null)
                {
                    // Ordering by id makes the choice among several deep-equal candidates
                    // repeatable: the lowest one is reused and the method returns without creating
                    // anything or spawning add-ons.
                    foreach (var a in avail.OrderBy(x => x.Id))
                    {
                        var candidate = (IfcConnectionSurfaceGeometry)target.GetObject(a);
                        // The deep comparison with false looks at both the references and the
                        // add-on sets, so a candidate with equal references but different add-ons
                        // is not reused.
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(this.IfcId, a);
                            return;
                        }
                    }
                }
                var spawned = new IfcConnectionSurfaceGeometry(target, new IfcId(target.MaxIfcId() + 1), t1_2, t2_3, _contentHash);
                spawned.AddToDatabase();
                // The map entry exists before the add-ons are spawned, so it is already in place
                // while they are processed.
                map.Add(this.IfcId, spawned.IfcId);

                // Spawn AddOns from this IfcDatabase to other

                if (thisAddOns.TryGetValue(this.IfcId, out var consistsofList) && consistsofList != null)
                {
                    // Add-on ids that do not resolve to an object in the source database are
                    // dropped. Each remaining add-on is attached to the newly spawned id.
                    var ifcAddOns = consistsofList.Select(id => Database.GetObject(id)).Where(x => x != null);
                    foreach (var addOn in ifcAddOns)
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Recreates the [IsConsistOf] connection and adds to map.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }


        #endregion

        #region Instance compare

        /// <summary>
        /// Check if is same data as another IfcBase
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // With only two reference fields, comparing the data and comparing the content mean
            // the same here.
            return SameContent(item);
        }

        /// <summary>
        /// Check if is same content as another IfcBase
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // The class is sealed, so passing the type test already means the other object is of
            // exactly this class and no class id check is needed.
            if (item is IfcConnectionSurfaceGeometry typed)
            {
                if (SurfaceOnRelatingElement != typed.SurfaceOnRelatingElement) return false;
                if (SurfaceOnRelatedElement != typed.SurfaceOnRelatedElement) return false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Hash of object data.
        /// </summary>
        static UInt32 ComputeContentHash(Entry<IfcId> surfaceOnRelatingElement_1, Entry<IfcId> surfaceOnRelatedElement_2)
        {
            // The relating reference enters the CRC before the related one, so the order of the
            // two references is part of the hash input.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, surfaceOnRelatingElement_1);
            ImportIO.Add(crc, surfaceOnRelatedElement_2);

            return crc.Inverse;
        }


        #endregion

        #region Deep compare

        /// <summary>
        /// Derived from [IsConsistOf] connections.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This class is never attached to another object as an add-on, so it has no hook ids
            // to report.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hash combining data and derived from [IsConsistOf] connections with naive ordering.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            // The deep hash combines both references, resolved through this object's database,
            // with the hash of the add-on set listed for this id.
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.SurfaceOnRelatingElement, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.SurfaceOnRelatedElement, addOns);

            // When the dictionary is null or has no entry for this id, a null list is passed on
            // and still contributes to the hash.
            List<IfcId> sortedreferences = addOns != null && addOns.TryGetValue(this.IfcId, out var found) ? found : null;

            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, sortedreferences, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Same class types and data derived from [IsConsistOf] connections.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            // A null item or an item of another type is never equal. Because the class is sealed,
            // this type test alone decides whether the class matches.
            if (!(item is IfcConnectionSurfaceGeometry typed)) return false;

            // Each reference is resolved in its own object's database, so the two objects being
            // compared can belong to different databases.
            if (!ImportDeepComparison.DeepEquals(this.Database, this.SurfaceOnRelatingElement, thisAddOns, typed.Database, typed.SurfaceOnRelatingElement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.SurfaceOnRelatedElement, thisAddOns, typed.Database, typed.SurfaceOnRelatedElement, itemAddOns)) return false;

            List<IfcId> thislisted = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisFound) ? thisFound : null;
            List<IfcId> itemlisted = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var itemFound) ? itemFound : null;

            // The add-on lists are compared as sets, and a missing entry on either side is passed
            // as a null list.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thislisted, thisAddOns, typed.Database, itemlisted, itemAddOns, true);
        }

        #endregion
    }

    #endregion
}
