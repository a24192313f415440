namespace NotIfc.Ifc4
{
    // Auto-generated
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Obtevia;

    /// <summary>
    /// Location and orientation of a two-dimensional coordinate system, given by a location and an optional direction of the local x axis.
    /// </summary>
    [IfcEntity]
    public sealed class IfcAxis2Placement2D : IfcPlacement, IIfcAxis2Placement
    {
        /// <inheritdoc />
        public override IfcClassId ClassId()
        {
            // Identifies this entity's class; only the value shown here is returned.
            return IfcClassId.IfcAxis2Placement2D;
        }

        /// <summary>
        /// Direction in which the local x axis is pointing.
        /// </summary>
        public readonly Entry<IfcId> RefDirection;

        /// <summary>
        /// Create a new instance of <see cref="IfcAxis2Placement2D" /> and add it to the database.
        /// </summary>
        /// <param name="database">Associated database.</param>
        /// <param name="id">Unique id.</param>
        /// <param name="location_1">Location in the coordinate space.</param>
        /// <param name="refDirection_2">Direction in which the local x axis is pointing.</param>
        public IfcAxis2Placement2D(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> refDirection_2) : this(database, id, location_1, refDirection_2, ComputeContentHash(location_1, refDirection_2))
        {
            // The public constructor always registers the new instance, so every caller of it,
            // including parsing and AddCopyTo, adds to the database.
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields without registering the instance. Spawn and SpawnDeepCopyTo use it
        /// with a null database to build a lookup probe, and pass in a hash they have already
        /// computed.
        /// </summary>
        private IfcAxis2Placement2D(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> refDirection_2, uint contentHash) : base(database, id, location_1, contentHash)
        {
            RefDirection = refDirection_2;
        }

        /// <summary>
        /// Return an equal instance of <see cref="IfcAxis2Placement2D" /> already in the database, or create a new one and add it to the database.
        /// </summary>
        /// <param name="db">Associated database.</param>
        /// <param name="location_1">Location in the coordinate space.</param>
        /// <param name="refDirection_2">Direction in which the local x axis is pointing.</param>
        /// <returns>A <see cref="IfcAxis2Placement2D" /> already present or newly created.</returns>
        public static IfcAxis2Placement2D Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> refDirection_2)
        {
            var contentHash = ComputeContentHash(location_1, refDirection_2);
            // The probe is built through the private constructor, so it is never added; only its
            // content is used to find matches.
            var existing = db.ExistingIfcId(new IfcAxis2Placement2D(null, IfcId.Null, location_1, refDirection_2, contentHash));
            if (existing != null)
            {
                // When several equal entities exist, the lowest id is returned, so repeated calls
                // yield the same instance.
                return (IfcAxis2Placement2D)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // New ids continue after the current highest id; for example, a highest id of 41 gives
            // 42.
            var result = new IfcAxis2Placement2D(db, new IfcId(db.MaxIfcId() + 1), location_1, refDirection_2, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Parse an entity from a string and add it to an <see cref="IfcDatabase" />.
        /// </summary>
        /// <param name="database">Associated database.</param>
        /// <param name="id">Unique id.</param>
        /// <param name="guid">Global unique id.</param>
        /// <param name="data">List of input strings.</param>
        /// <returns>Wether the operation succeeded, the parsed entry.</returns>
        public static (bool OK, IfcBase result) TryAxis2Placement2DFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var result = true;
            // A missing position reads as "$", the unset marker of the exchange format, so a short
            // argument list parses as unset attributes rather than failing.
            var str0 = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str0, out Entry<IfcId> location_1))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAxis2Placement2D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str0);
                // On failure the attribute becomes unset and parsing goes on; the caller learns of
                // it only through the warning and the returned flag.
                location_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var str1 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str1, out Entry<IfcId> refDirection_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAxis2Placement2D " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str1);
                refDirection_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The entity is created through the public constructor, so it is added to the database
            // even when the flag is false.
            return (result, new IfcAxis2Placement2D(database, id, location_1, refDirection_2));
        }

        /// <see cref="System.Object.ToString" />
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(ImportIO.ToIfcString(IfcId));
            sb.Append("= IFCAXIS2PLACEMENT2D(");
            // Attribute order must match the positions read by the parser: location first, then
            // the direction.
            sb.Append(ImportIO.ToIfcString(Location)); sb.Append(",");
            sb.Append(ImportIO.ToIfcString(RefDirection));
            sb.Append(");");
            return sb.ToString();
        }

        /// <see cref="NotIfc.IfcDataObject.ReferencedIfcIds" />
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Ids from the base class come first, then the direction.
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            {
                // An unset or null direction references nothing and is skipped.
                if (RefDirection.Data == DataEntry.Value)
                {
                    var value = RefDirection.Value;
                    if (!value.IsNull)
                    {
                        yield return RefDirection.Value;
                    }
                }
            }
        }

        /// <see cref="IfcDataObject.AddCopyTo" />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids are translated through map, and the copy is added to other by the public
            // constructor with no check for an existing equal entity.
            var c1 = SharedExtensions.IfcIdCopy(IfcId, map);
            var c2 = ImportExtensions.IfcIdCopy(Location, map);
            var c3 = ImportExtensions.IfcIdCopy(RefDirection, map);
            new IfcAxis2Placement2D(other, c1, c2, c3);
        }

        /// <see cref="NotIfc.IfcDataObject.SpawnDeepCopyTo" />
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity already in map was copied earlier, for example through a shared reference,
            // and is not copied again.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are copied first so their target ids are known before the
                // content hash is computed.
                var r1 = ImportExtensions.IfcIdSpawn(Location, Database, thisAddOns, target, targetAddOns, map);
                var r2 = ImportExtensions.IfcIdSpawn(RefDirection, Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(r1, r2);
                if (target.ExistingIfcId(new IfcAxis2Placement2D(null, NotIfc.IfcId.Null, r1, r2, contentHash)) is IEnumerable<IfcId> existing)
                {
                    // Candidates sharing the content hash are checked in ascending id order, so
                    // the lowest deep-equal entity is reused.
                    foreach (var existingId in existing.OrderBy(x => x.Id))
                    {
                        var obj = (IfcAxis2Placement2D)target.GetObject(existingId);
                        // Equal hashes do not prove equal content, so each candidate is confirmed
                        // by a deep comparison that includes add-ons.
                        if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                }
                var result = new IfcAxis2Placement2D(target, new IfcId(target.MaxIfcId() + 1), r1, r2, contentHash);
                result.AddToDatabase();
                // The map entry is recorded before add-ons are copied so they can resolve this
                // entity's new id.
                map.Add(IfcId, result.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> ids) && ids != null)
                {
                    foreach (var addOn in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                    }
                }
            }
        }

        /// <see cref="NotIfc.IfcDataObject.SpawnAddOnTo" />
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <inheritdoc/> 
        /// <summary>
        /// Partial implementation like SameData, but for IfcAxis2Placement2D return the result of <see cref="SameContent(IIfcBase)"/>.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // Ids are not compared, so two entities differing only in id count as the same data.
            return SameContent(item);
        }
        /// <summary>
        /// Partial implementation that for IfcAxis2Placement2D verifies that all data entries are the same (not checking file id).
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Entries are compared with == without following references, so referenced entities
            // are not inspected.
            if (item is IfcAxis2Placement2D itemAs &&
                Location == itemAs.Location &&
                RefDirection == itemAs.RefDirection)
            {
                return true;
            }
            return false;
        }

        static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> refDirection_2)
        {
            var crc = new Obtevia.Crc32();
            // The attribute order must stay fixed, and the set must match what SameContent
            // compares, so equal content always hashes equal.
            ImportIO.Add(crc, location_1);
            ImportIO.Add(crc, refDirection_2);
            return crc.Inverse;
        }

        /// <inheritdoc />
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity attaches to no other entity, matching the empty SpawnAddOnTo.
            return Enumerable.Empty<IfcId>();
        }

        /// <inheritdoc />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            // Each reference is hashed through the referenced entity in Database rather than by
            // its id, so equal structures in different databases hash alike.
            ImportDeepComparison.AddDeepHash (crc, Database, Location, addOns);
            ImportDeepComparison.AddDeepHash (crc, Database, RefDirection, addOns);
            List<IfcId> addOnsThis = null;
            // A null add-on dictionary and a missing entry both hash as having no add-ons.
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnsThisFound))
            {
                addOnsThis = addOnsThisFound;
            }
            // Add-ons are folded in last; this must stay in step with DeepEquals so that
            // deep-equal entities always hash equal.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsThis, addOns, true));
            return crc.Inverse;
        }

        /// <inheritdoc />
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcAxis2Placement2D itemAs))
            {
                return false;
            }
            // References are compared by content across the two databases, so their ids may
            // differ.
            if (!ImportDeepComparison.DeepEquals (Database, Location, thisAddOns, itemAs.Database, itemAs.Location, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals (Database, RefDirection, thisAddOns, itemAs.Database, itemAs.RefDirection, itemAddOns))
            {
                return false;
            }
            List<IfcId> addOnsThis = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnsThisFound))
            {
                addOnsThis = addOnsThisFound;
            }
            List<IfcId> addOnsOther = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(itemAs.IfcId, out List<IfcId> addOnsOtherFound))
            {
                addOnsOther = addOnsOtherFound;
            }
            // Add-on sets are compared only after all attributes match; a missing entry on either
            // side is passed as null.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsThis, thisAddOns, itemAs.Database, addOnsOther, itemAddOns, true);
        }
    }
}
