/*
 * Holds a surface swept from a curve along an extrusion direction by a depth, as an IFC record
 * with no GUID, so content alone identifies it. Spawn and SpawnDeepCopyTo both compute a CRC32
 * over the four fields. Each probes the database with an unregistered object and reuses a matching
 * record instead of adding one. Records also come from parsing field strings or from id-mapped
 * copies. DeepHash and DeepEquals follow referenced records and add-on sets.
 */
namespace NotIfc.Ifc4
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class IfcSurfaceOfLinearExtrusion : IfcSweptSurface
    {
        /// <summary>
        /// Id of the direction record. ReferencedIfcIds lists it, and copies remap it through the
        /// id map.
        /// </summary>
        public readonly Entry<IfcId> ExtrudedDirection;
        /// <summary>
        /// Plain numeric field. Copies take it unchanged, and it is hashed and compared directly
        /// rather than through the database.
        /// </summary>
        public readonly Entry<double> Depth;
        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceOfLinearExtrusion;

        /// <summary>
        /// Computes the content hash from all four fields, builds through the private constructor,
        /// then hands the object to AddToDatabase.
        /// </summary>
        public IfcSurfaceOfLinearExtrusion(IfcDatabase database, IfcId id, Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4)
            : this(database, id, sweptCurve_1, position_2, extrudedDirection_3, depth_4, ComputeContentHash(sweptCurve_1, position_2, extrudedDirection_3, depth_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds the object without registering it. It serves for null-database lookup probes and
        /// for records that are registered explicitly afterwards.
        /// </summary>
        private IfcSurfaceOfLinearExtrusion(IfcDatabase database, IfcId id, Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, uint contentHash)
            : base(database, id, sweptCurve_1, position_2, contentHash)
        {
            ExtrudedDirection = extrudedDirection_3;
            Depth = depth_4;
        }

        /// <summary>
        /// Returns the existing record with the smallest id when ExistingIfcId finds any matches.
        /// Otherwise it creates one with the next id, for example 101 when MaxIfcId is 100, and
        /// registers it.
        /// </summary>
        public static IfcSurfaceOfLinearExtrusion Spawn(IfcDatabase db, Entry<IfcId> sweptCurve_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4)
        {
            var contentHash = ComputeContentHash(sweptCurve_1, position_2, extrudedDirection_3, depth_4);
            var existing = db.ExistingIfcId(new IfcSurfaceOfLinearExtrusion(null, IfcId.Null, sweptCurve_1, position_2, extrudedDirection_3, depth_4, contentHash));
            if (existing != null)
                return (IfcSurfaceOfLinearExtrusion)db.GetObject(new IfcId(existing.Min(x => x.Id)));

            var id = new IfcId(db.MaxIfcId() + 1);
            var r = new IfcSurfaceOfLinearExtrusion(db, id, sweptCurve_1, position_2, extrudedDirection_3, depth_4, contentHash);
            r.AddToDatabase();
            return r;
        }

        /// <summary>
        /// Fields are read from position 0, since this record has no GUID, and missing positions
        /// read as "$". Each failed field is reported and nulled, and the object is still built and
        /// registered when success is false.
        /// </summary>
        public static (bool, IfcBase) TrySurfaceOfLinearExtrusionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            var success = true;
            string s;
            s = 0 < data.Count ? data[0] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> sweptCurve_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceOfLinearExtrusion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                sweptCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> position_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceOfLinearExtrusion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> extrudedDirection_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceOfLinearExtrusion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                extrudedDirection_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            // Depth parses as a number, and its fallback is a null entry holding 0.
            if (!s.TryFromIfcString(out Entry<double> depth_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceOfLinearExtrusion " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                depth_4 = new Entry<double>(DataEntry.Null, 0);
            }


            return (success, (IfcBase)new IfcSurfaceOfLinearExtrusion(database, id, sweptCurve_1, position_2, extrudedDirection_3, depth_4));
        }

        /// <summary>
        /// Writes the record as one STEP instance line, with every field in its own entry text.
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCSURFACEOFLINEAREXTRUSION("
                                                  + SweptCurve.ToIfcString() + ","
                                                  + Position.ToIfcString() + ","
                                                  + ExtrudedDirection.ToIfcString() + ","
                                                  + Depth.ToIfcString() + ");";

        /// <summary>
        /// Adds the direction id to the inherited references only when it is set and is not the
        /// null id. Depth refers to nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var g in base.ReferencedIfcIds())
                yield return g;
            if (ExtrudedDirection.Data == DataEntry.Value && !ExtrudedDirection.Value.IsNull)
                yield return ExtrudedDirection.Value;
        }

        /// <summary>
        /// Copies into other with the id and every id-valued field translated through map, keeping
        /// Depth as it is.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var sweptCurve_1 = SweptCurve.IfcIdCopy(map);
            var position_2 = Position.IfcIdCopy(map);
            var extrudedDirection_3 = ExtrudedDirection.IfcIdCopy(map);


            _ = new IfcSurfaceOfLinearExtrusion(other,
                                                      id,
                                                      sweptCurve_1, position_2, extrudedDirection_3, Depth);

        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
                                             IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // if already remapped, we are done
            if (map.ContainsKey(IfcId))
                return;

            // Referenced records are copied first, so the hash and the match search use their
            // target ids.
            var sweptCurve_1 = SweptCurve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var position_2 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var extrudedDirection_3 = ExtrudedDirection.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            var contentHash = ComputeContentHash(
                sweptCurve_1, position_2, extrudedDirection_3, Depth);

            // A probe with a null database and a null id, used only as the lookup key and never
            // registered.
            var existing = target.ExistingIfcId(new IfcSurfaceOfLinearExtrusion(null, IfcId.Null,
                                                                              sweptCurve_1, position_2, extrudedDirection_3, Depth, contentHash));

            // try to find an existing one
            if (existing != null)
                foreach (var id in existing.OrderBy(x => x.Id))
                {
                    // Candidates are tried in ascending id order, and the first deep-equal one is
                    // reused, so a matching hash alone is not enough for reuse.
                    var r = (IfcSurfaceOfLinearExtrusion)target.GetObject(id);
                    if (DeepEquals(thisAddOns, r, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }

            {
                // hadn't found one, create here
                var r = new IfcSurfaceOfLinearExtrusion(target,
                                                      new IfcId(target.MaxIfcId() + 1),
                                                      sweptCurve_1, position_2, extrudedDirection_3, Depth, contentHash);
                // Registration is explicit here because the private constructor skips it.
                r.AddToDatabase();

                map.Add(IfcId, r.IfcId);

                // This record's source add-ons are looked up in the source database, and ones not
                // found are skipped. Each remaining add-on is spawned into target, hooked to the
                // new record.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                    foreach (var gc in addOns
                        .Select(id => Database.GetObject(id))
                        .Where(x => x != null))
                            gc.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, r.IfcId);
            }
        }

        /// <summary>
        /// This type takes no action when it is spawned as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
                                          IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
                                          IfcId hookId)
        {
        }

        /// <summary>
        /// With no GUID or owner history, identity reduces to the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
            => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item != null
                && item is IfcSurfaceOfLinearExtrusion o
                && SweptCurve == o.SweptCurve
                && Position == o.Position
                && ExtrudedDirection == o.ExtrudedDirection
                && Depth == o.Depth)
                return true;
            return false;
        }

        /// <summary>
        /// The CRC covers all four fields, including the inherited curve and position, in a fixed
        /// order, and the inverted value is returned.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> sweptCurve_1,
            Entry<IfcId> position_2,
            Entry<IfcId> extrudedDirection_3,
            Entry<double> depth_4)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();

            crc32.Add(sweptCurve_1);
            crc32.Add(position_2);
            crc32.Add(extrudedDirection_3);
            crc32.Add(depth_4);


            return crc32.Inverse;
        }

        /// <summary>
        /// This record hooks onto no other record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Referenced fields are hashed through their records in Database with the add-on map, and
        /// Depth is added directly. The add-on set under this record's id comes last, as a null
        /// list when there is none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, SweptCurve, addOns);
            crc32.AddDeepHash(Database, Position, addOns);
            crc32.AddDeepHash(Database, ExtrudedDirection, addOns);
            crc32.Add(Depth);
            var list = addOns != null && addOns.TryGetValue(IfcId, out var hookGeometries) ? hookGeometries : null;
            crc32.Add(Database.DeepHashExpressSet(list, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash. References are compared across both databases and Depth by entry, then
        /// each side's add-on set under its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcSurfaceOfLinearExtrusion o = item as IfcSurfaceOfLinearExtrusion;
            if (o == null)
                return false;
            if (!Database.DeepEquals(SweptCurve, thisAddOns, o.Database, o.SweptCurve, itemAddOns))
                return false;
            if (!Database.DeepEquals(Position, thisAddOns, o.Database, o.Position, itemAddOns))
                return false;
            if (!Database.DeepEquals(ExtrudedDirection, thisAddOns, o.Database, o.ExtrudedDirection, itemAddOns))
                return false;
            if (Depth != o.Depth)
                return false;
            var EL = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var hookEL) ? hookEL : null;
            var FL = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var itemFL) ? itemFL : null;
            return Database.DeepEqualsExpressSet(EL, thisAddOns, o.Database, FL, itemAddOns, true);
        }
    }
}
