/*
 * Stores an L-shaped parameterized profile in an IfcDatabase: the inherited profile type, name and
 * position, plus six numeric entries. Objects are deduplicated by a CRC32 content hash. Spawn and
 * SpawnDeepCopyTo first ask the target database for objects with matching content and reuse one if
 * found; otherwise they allocate id MaxIfcId()+1 and register the new object.
 * TryLShapeProfileDefFromIfcString reads the nine attributes by position, and ToString writes them
 * back in the same order. DeepHash and DeepEquals follow the referenced name and position objects
 * and include this object's add-on set, so copies in different databases can be matched.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcLShapeProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// These six entries hold plain numbers, not references. They are hashed, compared and
        /// serialized in declaration order, after the three inherited attributes.
        /// </summary>
        public readonly Entry<double> Depth;
        public readonly Entry<double> Width;
        public readonly Entry<double> Thickness;
        public readonly Entry<double> FilletRadius;
        public readonly Entry<double> EdgeRadius;
        public readonly Entry<double> LegSlope;
        public override IfcClassId ClassId() => IfcClassId.IfcLShapeProfileDef;
        /// <summary>
        /// The public constructor computes the content hash and registers the object at once,
        /// without a duplicate lookup. The parser and AddCopyTo use it, so calling it twice with
        /// equal content yields two stored objects.
        /// </summary>
        public IfcLShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> thickness_6, Entry<double> filletRadius_7, Entry<double> edgeRadius_8, Entry<double> legSlope_9):this(database, id, profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9, ComputeContentHash(profileType_1,profileName_2,position_3,depth_4,width_5,thickness_6,filletRadius_7,edgeRadius_8,legSlope_9))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the object. Spawn and SpawnDeepCopyTo rely on this to build throwaway
        /// probes with a null database and IfcId.Null.
        /// </summary>
        private IfcLShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> thickness_6, Entry<double> filletRadius_7, Entry<double> edgeRadius_8, Entry<double> legSlope_9,uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash)
        {
            Depth = depth_4;
            Width = width_5;
            Thickness = thickness_6;
            FilletRadius = filletRadius_7;
            EdgeRadius = edgeRadius_8;
            LegSlope = legSlope_9;
        }
        public static IfcLShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> thickness_6, Entry<double> filletRadius_7, Entry<double> edgeRadius_8, Entry<double> legSlope_9)
        {
            var contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9);
            // The probe exists only so ExistingIfcId can compare it by hash and content; it is
            // never added to any database.
            var existing = db.ExistingIfcId(new IfcLShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9, contentHash));
            if (existing != null)
            {
                // Several stored objects can match, so the one with the lowest id is returned.
                // That makes the result independent of lookup order.
                return (IfcLShapeProfileDef)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The new id is one past the current maximum, so a database whose highest id is 120
            // gets 121. Registration happens on the next line, after all fields are set.
            var res = new IfcLShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9, contentHash);
            res.AddToDatabase();
            return res;
        }
        /// <summary>
        /// data holds the attribute strings in IFC order. The result's flag is false if any slot
        /// failed to parse, but the object is still built and registered through the public
        /// constructor.
        /// </summary>
        public static (bool, IfcBase) TryLShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;
            // A missing trailing attribute is read as "$". If data has 3 items, indices 3 to 8 all
            // parse as "$".
            var s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcProfileTypeEnum> profileType_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + s);
                // A failed slot becomes a null entry, so construction can still proceed after the
                // error is reported.
                profileType_6 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> profileName_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                profileName_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                position_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> depth_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                depth_9 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> width_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                width_10 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> thickness_11))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                thickness_11 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> filletRadius_12))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                filletRadius_12 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> edgeRadius_13))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                edgeRadius_13 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> legSlope_14))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                legSlope_14 = new Entry<double>(DataEntry.Null, default(double));
            }
            // Registration happens here even when ok is false, so callers that reject failed
            // parses must remove or ignore the object themselves.
            return (ok, new IfcLShapeProfileDef(database, id, profileType_6, profileName_7, position_8, depth_9, width_10, thickness_11, filletRadius_12, edgeRadius_13, legSlope_14));
        }
        public override string ToString()
        {
            // ProfileName is written through SelectToIfcString with the owning Database; every
            // other attribute uses ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCLSHAPEPROFILEDEF(" +
               ImportIO.ToIfcString(ProfileType) + "," +
             ImportIO.SelectToIfcString(ProfileName, Database) + "," +
             ImportIO.ToIfcString(Position) + "," +
             ImportIO.ToIfcString(Depth) + "," +
             ImportIO.ToIfcString(Width) + "," +
             ImportIO.ToIfcString(Thickness) + "," +
             ImportIO.ToIfcString(FilletRadius) + "," +
             ImportIO.ToIfcString(EdgeRadius) + "," +
             ImportIO.ToIfcString(LegSlope) +
            ");";
        }
        /// <summary>
        /// Adds no references beyond the base class's name and position, because the six numeric
        /// entries hold no ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both ids are translated through map, and the numeric entries are reused as they are.
            // No duplicate check is made, and the public constructor registers the copy in other.
            var newIfcId = IfcId.IfcIdCopy(map);
            var profileName = ProfileName.IfcIdCopy(map);
            var position = Position.IfcIdCopy(map);
            new IfcLShapeProfileDef(other, newIfcId, ProfileType, profileName, position, Depth, Width, Thickness, FilletRadius, EdgeRadius, LegSlope);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // map also serves as the visited set. An object already copied under this map is
            // skipped, so repeated calls create no duplicates.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned first because their target ids feed into the
                // content hash and the probe below.
                var profileName = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var position = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash(ProfileType, profileName, position, Depth, Width, Thickness, FilletRadius, EdgeRadius, LegSlope);
                var existing = target.ExistingIfcId(new IfcLShapeProfileDef(null, IfcId.Null, ProfileType, profileName, position, Depth, Width, Thickness, FilletRadius, EdgeRadius, LegSlope, contentHash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so the earliest deep-equal
                    // object in the target wins.
                    foreach (var eid in existing.OrderBy(x => x.Id))
                    {
                        var eo = (IfcLShapeProfileDef)target.GetObject(eid);
                        // A content-hash match alone is not accepted; a deep comparison, including
                        // add-ons, must confirm it.
                        if (DeepEquals(thisAddOns, eo, targetAddOns, false))
                        {
                            map.Add(IfcId, eid);
                            return;
                        }
                    }
                }
                var res = new IfcLShapeProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName, position, Depth, Width, Thickness, FilletRadius, EdgeRadius, LegSlope, contentHash);
                res.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so a later SpawnDeepCopyTo
                // for this object with the same map returns immediately.
                map.Add(IfcId, res.IfcId);
                // This object's add-ons in the source are spawned onto the new target id. Ids that
                // no longer resolve in the source are skipped.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> adds) && adds is not null)
                {
                    foreach (var add in adds.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, res.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing, since AddOnTo is empty for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Data equality is the same check as content equality here.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// This is a shallow comparison: the name and position ids are compared directly, not the
        /// objects they point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null
            && item is IfcLShapeProfileDef x
            && ProfileType == x.ProfileType
            && ProfileName == x.ProfileName
            && Position == x.Position
            && Depth == x.Depth
            && Width == x.Width
            && Thickness == x.Thickness
            && FilletRadius == x.FilletRadius
            && EdgeRadius == x.EdgeRadius
            && LegSlope == x.LegSlope) return true;
            return false;
        }
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> thickness_6, Entry<double> filletRadius_7, Entry<double> edgeRadius_8, Entry<double> legSlope_9)
        {
            // Writes a data-state byte first and the enum value only when a value is present. A
            // null or unset profile type therefore hashes the same whatever placeholder value it
            // holds.
            var crc32 = new Obtevia.Crc32();
            crc32.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
            {
                crc32.Add((byte)profileType_1.Value);
            }
            crc32.Add(profileName_2);
            crc32.Add(position_3);
            crc32.Add(depth_4);
            crc32.Add(width_5);
            crc32.Add(thickness_6);
            crc32.Add(filletRadius_7);
            crc32.Add(edgeRadius_8);
            crc32.Add(legSlope_9);
            return crc32.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike the content hash, name and position contribute the deep hashes of the objects
        /// they reference. Equal structures in different databases, with different ids, therefore
        /// hash alike. The add-on set is hashed last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
            {
                crc32.Add((byte)ProfileType.Value);
            }
            crc32.AddDeepHash(Database, ProfileName, addOns);
            crc32.AddDeepHash(Database, Position, addOns);
            crc32.Add(Depth);
            crc32.Add(Width);
            crc32.Add(Thickness);
            crc32.Add(FilletRadius);
            crc32.Add(EdgeRadius);
            crc32.Add(LegSlope);
            List<IfcId> set;
            // With no add-on map, or no entry for this id, a null set is hashed.
            set = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> useList) ? useList : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, set, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Checks the profile type, then the referenced objects across both databases, then the
        /// numbers, and finally the add-on sets. Each add-on set is looked up under its own
        /// object's id in its own map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            var other = item as IfcLShapeProfileDef;
            if (other is null) return false;
            if (ProfileType != other.ProfileType) return false;
            if (!Database.DeepEquals(ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns)) return false;
            if (!Database.DeepEquals(Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;

            if (Depth != other.Depth) return false;
            if (Width != other.Width) return false;
            if (Thickness != other.Thickness) return false;
            if (FilletRadius != other.FilletRadius) return false;
            if (EdgeRadius != other.EdgeRadius) return false;
            if (LegSlope != other.LegSlope) return false;
            List<IfcId> set0;
            set0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> useList0) ? useList0 : null;
            List<IfcId> set1;
            set1 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> useList1) ? useList1 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, set0, thisAddOns, other.Database, set1, itemAddOns, true)) return false;

            return true;
        }
    }
}
