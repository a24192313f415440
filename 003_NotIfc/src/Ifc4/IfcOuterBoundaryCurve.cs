/*
 * Models an outer boundary curve as a database entity holding a list of segment ids and a LOGICAL
 * self-intersection flag, and supplies its parsing, text output, copying and comparison. Each
 * constructor path computes a CRC content hash over the two attributes and hands it to the base.
 * The public constructor then registers the object in its database; the private one leaves that to
 * the caller, so a probe with a null database can be built for ExistingIfcId lookups. Spawn and
 * SpawnDeepCopyTo reuse a matching entity found through that lookup before allocating the next
 * free id, and DeepHash and DeepEquals follow the segment references and any add-ons across
 * databases.
 */
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcOuterBoundaryCurve : IfcBoundaryCurve
    {
        #region Class

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcOuterBoundaryCurve;
        }

        #endregion Class

        #region Constructor

        /// <summary>
        /// Builds and registers the curve under the given id, with the stored hash computed by
        /// ComputeContentHash from the same two arguments.
        /// </summary>
        public IfcOuterBoundaryCurve(IfcDatabase database, IfcId id,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> segments_1,
            Entry<LOGICAL> selfIntersect_2)

            : this(database, id, segments_1, selfIntersect_2,
                ComputeContentHash(segments_1, selfIntersect_2))
        {
            // Runs after the base has stored the attributes and hash, so the object is complete
            // when it is registered.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object; serves for lookup probes with a null database and
        /// IfcId.Null, and for new objects whose AddToDatabase call the caller makes once the id is
        /// chosen.
        /// </summary>
        private IfcOuterBoundaryCurve(IfcDatabase database, IfcId id,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> segments_1,
            Entry<LOGICAL> selfIntersect_2, uint contentHash)

            : base(database, id, segments_1, selfIntersect_2, contentHash)
        {

        }

        #endregion Constructor

        #region Spawn

        /// <summary>
        /// Returns an existing curve with the same content when the database already holds one,
        /// otherwise creates one; unlike SpawnDeepCopyTo it runs no DeepEquals check on the
        /// candidates.
        /// </summary>
        public static IfcOuterBoundaryCurve Spawn(IfcDatabase db,
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> segments_1,
            Entry<LOGICAL> selfIntersect_2)
        {
            var contentHash = ComputeContentHash(segments_1, selfIntersect_2);

            // The probe is never registered: it has no database and a null id, and carries only
            // the attributes and hash used for the lookup.
            var ids = db.ExistingIfcId(new IfcOuterBoundaryCurve(null,
                NotIfc.IfcId.Null, segments_1, selfIntersect_2, contentHash));

            if (ids != null)
            {
                // When several ids match, the lowest is taken, e.g. matches 40 and 12 return
                // entity 12.
                return (IfcOuterBoundaryCurve)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }

            // New ids are one past the current maximum, e.g. 57 when the largest id is 56.
            var result = new IfcOuterBoundaryCurve(db, new IfcId(db.MaxIfcId() + 1),
                segments_1, selfIntersect_2, contentHash);
            result.AddToDatabase();
            return result;
        }

        #endregion Spawn

        #region Ifc

        /// <summary>
        /// Parses the two attribute strings in data order, reading a missing entry as "$". A parse
        /// failure is reported through Messages, replaced by a Null entry and reflected in the
        /// returned flag, but the object is still built and, through the public constructor,
        /// registered under id.
        /// </summary>
        public static (bool, IfcBase) TryOuterBoundaryCurveFromIfcString(IfcDatabase database, IfcId id,
            Obtevia.QGuid c, System.Collections.Generic.List<string> data)
        {
            var result = true;
            var str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> segments_1))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOuterBoundaryCurve " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                segments_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(
                    DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<LOGICAL> selfIntersect_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOuterBoundaryCurve " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + str);
                selfIntersect_2 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }

            return (result, new IfcOuterBoundaryCurve(database, id,
                segments_1, selfIntersect_2));
        }

        /// <summary>
        /// Writes the id, the entity keyword and the segments and self-intersection values in
        /// attribute order, the same positions TryOuterBoundaryCurveFromIfcString reads.
        /// </summary>
        public override string ToString()
            {
                return ImportIO.ToIfcString(this.IfcId) + "= IFCOUTERBOUNDARYCURVE(" +
                ImportIO.ToIfcString(Segments) + "," +
                ImportIO.ToIfcString(SelfIntersect) + ");";
            }

            #endregion Ifc

            #region Copy

            public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
            {
                return base.ReferencedIfcIds();
            }

            /// <summary>
            /// Ids are remapped through map while the LOGICAL flag passes unchanged; the public
            /// constructor registers the copy in other.
            /// </summary>
            public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
            {
                var id = this.IfcId.IfcIdCopy(map);
                var segments_1 = Segments.IfcIdCopy(map);

                new IfcOuterBoundaryCurve(other, id,
                    segments_1, SelfIntersect);
            }

            #endregion Copy

            #region Spawn
        /// <summary>
        /// Copies this curve into target, reusing an equivalent entity there when one exists, and
        /// records the source-to-target id pair in map.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // An id already in map was handled earlier, so repeated or recursive visits stop here.
            if (map.ContainsKey(this.IfcId)) return;

            // Segments are spawned first so the hash and probe below use their target-side ids.
            var segments_1 = Segments.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            var contentHash = ComputeContentHash(segments_1, SelfIntersect);

            var ids = target.ExistingIfcId(new IfcOuterBoundaryCurve(null, NotIfc.IfcId.Null, segments_1,
                SelfIntersect, contentHash));

            if (ids != null)
            {
                // Candidates are tested in ascending id order and the first deep match wins, so
                // the choice does not depend on the order ExistingIfcId returns them.
                foreach (var x in ids.OrderBy(x => x.Id))
                {
                    var y = (IfcOuterBoundaryCurve)target.GetObject(x);
                    if (DeepEquals(thisAddOns, y, targetAddOns, false))
                    {
                        map.Add(this.IfcId, x);
                        return;
                    }
                }
            }

            var spawn = new IfcOuterBoundaryCurve(target, new IfcId(target.MaxIfcId() + 1),
                segments_1, SelfIntersect, contentHash);
            spawn.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so an add-on that leads back to
            // this curve hits the early return above instead of creating a second copy.
            map.Add(this.IfcId, spawn.IfcId);

            if (thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> ids1) && ids1 != null)
            {
                // Add-on ids that no longer resolve in the source database are skipped.
                foreach (IfcBase x in ids1.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                }
            }
        }

        /// <summary>
        /// Nothing happens when this curve is reached as another object's add-on.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        #endregion Spawn

        #region Comparison

        /// <summary>
        /// There are no attributes beyond the content ones, so data equality reduces to content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
            {
                if (item is IfcOuterBoundaryCurve x && Segments.ContentEquals(x.Segments) &&
                    this.SelfIntersect == x.SelfIntersect) return true;
                return false;
            }

        /// <summary>
        /// Segments go in before the flag, so swapping the Add calls yields a different hash for
        /// the same curve.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> segments_1,
            Entry<LOGICAL> selfIntersect_2)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(segments_1);
            crc.Add(selfIntersect_2);
            return crc.Inverse;
        }

        #endregion Comparison

        #region Deep Copy

        /// <summary>
        /// Returns no ids: this curve is not attached to any other object as an add-on.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, segments are hashed through the objects they reference in
        /// Database, and the hash of this curve's add-on list is appended; when addOns is null or
        /// has no entry for this id, a null list goes to DeepHashExpressSet.
        /// </summary>
        public override uint DeepHash(
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var result = new Obtevia.Crc32();
            result.AddDeepHash(Database, Segments, addOns);
            result.Add(SelfIntersect);
            System.Collections.Generic.List<IfcId> thisAddOns =
                addOns != null && addOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> x1) ?
                x1 : null;
            result.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return result.Inverse;
        }

        /// <summary>
        /// Returns false for a null or differently typed item; otherwise compares the segments
        /// through the objects they reference in each side's database, then the flag, then the
        /// add-on lists registered for each id.
        /// </summary>
        public override bool DeepEquals(
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcOuterBoundaryCurve x)) return false;

            if (!Database.DeepEquals(Segments, thisAddOns, x.Database, x.Segments, itemAddOns)) return false;
            if (SelfIntersect != x.SelfIntersect) return false;

            System.Collections.Generic.List<IfcId> ids1 = thisAddOns != null &&
                thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> x1) ? x1 : null;
            System.Collections.Generic.List<IfcId> ids2 = itemAddOns != null &&
                itemAddOns.TryGetValue(x.IfcId, out System.Collections.Generic.List<IfcId> x2) ? x2 : null;
            return Database.DeepEqualsExpressSet(ids1, thisAddOns, x.Database, ids2, itemAddOns, true);
        }

        #endregion Deep Copy
    }

}
