/*
 * Stores a point-type connection between two elements as two optional references, and keeps the
 * object registered in an IfcDatabase. Objects come into a database in two ways: the public
 * constructor registers them directly, and Spawn first reuses a stored object that the database
 * reports as having the same content, creating one with the next free id only when there is none.
 * Part21 import parses the two arguments into Entry values, and ToString writes them back in the
 * same order. Deep copying first spawns the referenced objects into the target database, so that
 * the hash and the candidate matching use target-side ids. It then either reuses a deep-equal
 * candidate or creates a new object and spawns its add-ons.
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
    /// Describes the geometric constraints of a connection between two objects at a point.
    /// </para>
    /// </summary>
    public class IfcConnectionPointGeometry : IfcConnectionGeometry
    {
        #region Attributes

        /// <summary>
        /// <para>
        /// Geometrical properties of the relating element
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> PointOnRelatingElement;
        /// <summary>
        /// <para>
        /// Geometrical properties of the related element.
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> PointOnRelatedElement;

        #endregion

        #region Class id

        /// <summary>
        /// Class identifier of IfcConnectionPointGeometry
        /// </summary>
        public override IfcClassId ClassId()
        {
            // SameContent and DeepEquals both test against this value, so a subclass that reports
            // a different id never matches an instance of this class.
            return IfcClassId.IfcConnectionPointGeometry;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Main constructor for IfcConnectionPointGeometry
        /// </summary>
        public IfcConnectionPointGeometry(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2)
            : this(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2))
        {
            // The delegated constructor only sets the fields and the content hash. Registering
            // here means every object built through this public constructor, including imported
            // objects and AddCopyTo results, is already in its database when the call returns.
            AddToDatabase();
        }

        /// <summary>
        /// Protected constructor for IfcConnectionPointGeometry
        /// </summary>
        protected IfcConnectionPointGeometry(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, UInt32 contentHash)
            : base(database, id, contentHash)
        {
            // This constructor does not register the object in any database. That lets Spawn and
            // SpawnDeepCopyTo build a detached probe with a null database and a null id.
            this.PointOnRelatingElement = pointOnRelatingElement_1;
            this.PointOnRelatedElement = pointOnRelatedElement_2;
        }

        /// <summary>
        /// Spawning constructor for IfcConnectionPointGeometry
        /// </summary>
        public static IfcConnectionPointGeometry Spawn(IfcDatabase db, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2)
        {
            // The hash is computed once and used both for the probe and, if one is needed, for the
            // new object.
            UInt32 _contentHash = ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2);
            // The probe only carries the content and the hash for the lookup and is never added to
            // any database.
            var avail = db.ExistingIfcId(new IfcConnectionPointGeometry(null, IfcId.Null, pointOnRelatingElement_1, pointOnRelatedElement_2, _contentHash));
            if (avail != null)
            {
                // When several stored objects match, the lowest id is returned; for example,
                // matches 12 and 7 return object 7.
                return (IfcConnectionPointGeometry)db.GetObject(new IfcId(avail.Select(x => x.Id).Min()));
            }
            else
            {
                // A new id is the current maximum plus one, so a maximum of 40 gives 41.
                // AddToDatabase is called explicitly because the protected constructor does not
                // register the object.
                var spawned = new IfcConnectionPointGeometry(db, new IfcId(db.MaxIfcId() + 1), pointOnRelatingElement_1, pointOnRelatedElement_2, _contentHash);
                spawned.AddToDatabase();
                return spawned;
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// Import from Part21, EXPRESS entity "IfcConnectionPointGeometry"
        /// </summary>
        public static (bool, IfcBase) TryConnectionPointGeometryFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool success = true;
            string s;

            // A missing argument is read as "$", so a one-element data list parses the second
            // reference from "$". On a parse failure the error is reported, success becomes false
            // and a null entry is put in place, so the object can still be built.
            s = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> pointOnRelatingElement_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ("IfcConnectionPointGeometry " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s)); pointOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> pointOnRelatedElement_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, ("IfcConnectionPointGeometry " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s)); pointOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            // The object is created and registered even when success is false, so the caller
            // receives the partly filled instance together with the flag.
            return (success, new IfcConnectionPointGeometry(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2));
        }


        #endregion

        #region Part21

        /// <summary>
        /// Return Part21 line for IfcConnectionPointGeometry
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ImportIO.ToIfcString(IfcId));
            // The arguments are written in the order import reads them, relating element first, so
            // a written line parses back into the same fields.
            sb.Append("= IFCCONNECTIONPOINTGEOMETRY(");
            sb.Append(ImportIO.SelectToIfcString(this.PointOnRelatingElement, Database)); sb.Append(",");
            sb.Append(ImportIO.SelectToIfcString(this.PointOnRelatedElement, Database));
            sb.Append(");");
            return sb.ToString();
        }


        #endregion

        #region Traversal

        /// <summary>
        /// Enumeration of referenced IfcId's from IfcConnectionPointGeometry
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only entries that hold a value with a non-null id are yielded, relating element
            // first. Absent or null entries add nothing, so the sequence holds zero, one or two
            // ids.
            if (this.PointOnRelatingElement.Data == DataEntry.Value) { IfcId t0 = this.PointOnRelatingElement.Value; if (!t0.IsNull) yield return this.PointOnRelatingElement.Value; }
            if (this.PointOnRelatedElement.Data == DataEntry.Value) { IfcId t0 = this.PointOnRelatedElement.Value; if (!t0.IsNull) yield return this.PointOnRelatedElement.Value; }
        }

        /// <summary>
        /// Add deep copy to target.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the object's own id and its two references are translated through map, so the
            // copy in the other database keeps the same links under the mapped ids.
            var self = this.IfcId.IfcIdCopy(map);

            var t1_2 = this.PointOnRelatingElement.IfcIdCopy(map);
            var t2_3 = this.PointOnRelatedElement.IfcIdCopy(map);

            // The main constructor registers the copy in the other database, so the instance does
            // not need to be kept.
            new IfcConnectionPointGeometry(other, self, t1_2, t2_3);
        }

        /// <summary>
        /// Spawn deep copy to target.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id that is already in map was copied or matched earlier. This check also stops
            // repeated work when the same object is reached along several paths.
            if (!map.ContainsKey(this.IfcId))
            {
                // The references are spawned first so that t1_2 and t2_3 hold target-side ids; the
                // content hash and the candidate search below rely on that.
                var t1_2 = this.PointOnRelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var t2_3 = this.PointOnRelatedElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                UInt32 _contentHash = ComputeContentHash(t1_2, t2_3);
                var avail = target.ExistingIfcId(new IfcConnectionPointGeometry(null, IfcId.Null, t1_2, t2_3, _contentHash));
                if (avail != null)
                {
                    // Candidates are tried in ascending id order and the first deep-equal one is
                    // reused. In that case only a map entry is added and no add-ons are spawned.
                    foreach (var a in avail.OrderBy(x => x.Id))
                    {
                        var candidate = (IfcConnectionPointGeometry)target.GetObject(a);
                        // The comparison runs between this object in its own database and the
                        // candidate in target, each with its own add-on lists.
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(this.IfcId, a);
                            return;
                        }
                    }
                }
                var spawned = new IfcConnectionPointGeometry(target, new IfcId(target.MaxIfcId() + 1), t1_2, t2_3, _contentHash);
                spawned.AddToDatabase();
                // The map entry is added before the add-ons are spawned, so it is already present
                // while they run.
                map.Add(this.IfcId, spawned.IfcId);

                // Spawn AddOns from this IfcDatabase to other

                if (thisAddOns.TryGetValue(this.IfcId, out var consistsofList) && consistsofList != null)
                {
                    // Listed add-on ids that GetObject resolves to null are skipped. Each
                    // remaining add-on is hooked to the new object's id in target.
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
            // The object holds no data besides its two references, so data equality and content
            // equality are the same check here.
            return SameContent(item);
        }

        /// <summary>
        /// Check if is same content as another IfcBase
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcConnectionPointGeometry typed)
            {
                // A subclass instance passes the type test above, and this check stops it from
                // matching unless it reports this class id.
                if (IfcClassId.IfcConnectionPointGeometry == typed.ClassId())
                {
                    if (PointOnRelatingElement != typed.PointOnRelatingElement) return false;
                    if (PointOnRelatedElement != typed.PointOnRelatedElement) return false;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hash of object data.
        /// </summary>
        static UInt32 ComputeContentHash(Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2)
        {
            // The CRC takes the relating reference before the related one, so the order of the two
            // references is part of the hash input.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, pointOnRelatingElement_1);
            ImportIO.Add(crc, pointOnRelatedElement_2);

            return crc.Inverse;
        }


        #endregion

        #region Deep compare

        /// <summary>
        /// Derived from [IsConsistOf] connections.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This class reports no hook ids, meaning it is never attached to another object as an
            // add-on.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hash combining data and derived from [IsConsistOf] connections with naive ordering.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // Each reference adds its deep hash, resolved through this object's database and the
            // given add-on lists.
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.PointOnRelatingElement, addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.PointOnRelatedElement, addOns);

            // A null add-on dictionary, or a dictionary without an entry for this id, gives a null
            // list, and that null list is still passed on for hashing.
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
            if (!(item is IfcConnectionPointGeometry typed)) return false;

            if (IfcClassId.IfcConnectionPointGeometry != typed.ClassId()) return false;

            // Each side's references are resolved in that side's own database, because the two
            // objects may live in different databases, as they do in SpawnDeepCopyTo.
            if (!ImportDeepComparison.DeepEquals(this.Database, this.PointOnRelatingElement, thisAddOns, typed.Database, typed.PointOnRelatingElement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.PointOnRelatedElement, thisAddOns, typed.Database, typed.PointOnRelatedElement, itemAddOns)) return false;

            List<IfcId> thislisted = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisFound) ? thisFound : null;
            List<IfcId> itemlisted = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var itemFound) ? itemFound : null;

            // Both add-on lists are compared as sets, with the same null handling as in DeepHash.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thislisted, thisAddOns, typed.Database, itemlisted, itemAddOns, true);
        }

        #endregion
    }


    #endregion
}
