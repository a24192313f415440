/*
 * Models an I-shaped profile as the base profile fields plus seven numeric dimensions, and gives
 * it several ways into an IfcDatabase: direct construction, deduplicating creation through Spawn,
 * parsing from a list of field strings, copying with a ready id map, and deep copying into another
 * database. Every construction path computes a CRC-32 content hash over the same ten fields and
 * hands it to the base class. Only ProfileName and Position refer to other entities, so they are
 * the only fields remapped on copy and compared deeply. The public constructor registers the
 * object itself, while the private one does not, so Spawn and SpawnDeepCopyTo can build
 * unregistered probe objects for lookup.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcIShapeProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// The seven dimension fields are readonly Entry&lt;double&gt; values, each pairing a
        /// DataEntry state with a number; after a failed parse the state is DataEntry.Null and the
        /// number is default(double).
        /// </summary>
        public readonly Entry<double> OverallWidth;
        public readonly Entry<double> OverallDepth;
        public readonly Entry<double> WebThickness;
        public readonly Entry<double> FlangeThickness;
        public readonly Entry<double> FilletRadius;
        public readonly Entry<double> FlangeEdgeRadius;
        public readonly Entry<double> FlangeSlope;

        public override IfcClassId ClassId() { return IfcClassId.IfcIShapeProfileDef; }

        /// <summary>
        /// Chains to the private constructor with a freshly computed content hash and then calls
        /// AddToDatabase, so an object built this way is added to the given database at once.
        /// TryIShapeProfileDefFromIfcString and AddCopyTo both use this constructor.
        /// </summary>
        public IfcIShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> flangeSlope_10)
            : this(database, id, profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, flangeSlope_10, ComputeContentHash(profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, flangeSlope_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only stores the fields and passes the hash to the base; it does not call AddToDatabase,
        /// which lets callers build a probe with a null database and IfcId.Null, or register the
        /// object later themselves.
        /// </summary>
        private IfcIShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> flangeSlope_10, uint contentHash)
            : base(database, id, profileType_1, profileName_2, position_3, contentHash)
        {
            this.OverallWidth = overallWidth_4;
            this.OverallDepth = overallDepth_5;
            this.WebThickness = webThickness_6;
            this.FlangeThickness = flangeThickness_7;
            this.FilletRadius = filletRadius_8;
            this.FlangeEdgeRadius = flangeEdgeRadius_9;
            this.FlangeSlope = flangeSlope_10;
        }

        /// <summary>
        /// Returns an existing entity with the same content if the database finds one, otherwise
        /// creates and registers a new one with the next free id.
        /// </summary>
        public static IfcIShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> flangeSlope_10)
        {
            uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, flangeSlope_10);
            // The probe carries no database and IfcId.Null; it exists only so ExistingIfcId can
            // match on content and hash.
            var existing = db.ExistingIfcId(new IfcIShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, flangeSlope_10, contentHash));
            // When several entities match, the one with the smallest id wins: candidates 7 and 12
            // return entity 7.
            if (existing != null) return (IfcIShapeProfileDef)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // The new id is one past the current maximum; if MaxIfcId returns 41, the new entity
            // gets id 42.
            var n = new IfcIShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, flangeSlope_10, contentHash);
            // Needed because the private constructor never registers the object.
            n.AddToDatabase();
            return n;
        }

        /// <summary>
        /// Reads ten positional fields in a fixed order. Each field that fails to parse is logged
        /// as an error, turns the result flag false and is replaced by a Null entry, so a single
        /// bad field does not stop the others from being read.
        /// </summary>
        public static (bool, IfcBase) TryIShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool result = true;
            // A missing position is read as "$"; with a three-element list, positions 3 through 9
            // all take that value.
            s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcProfileTypeEnum> profileType_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + s);
                profileType_1 = new Entry<Ifc4.IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> profileName_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> overallWidth_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                overallWidth_4 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> overallDepth_5))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                overallDepth_5 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> webThickness_6))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                webThickness_6 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> flangeThickness_7))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                flangeThickness_7 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> filletRadius_8))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                filletRadius_8 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> flangeEdgeRadius_9))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                flangeEdgeRadius_9 = new Entry<double>(DataEntry.Null, default(double));
            }
            s = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> flangeSlope_10))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                flangeSlope_10 = new Entry<double>(DataEntry.Null, default(double));
            }
            // The object is built through the public constructor even when result is false, so a
            // partly parsed entity is still added to the database and returned beside the flag.
            return (result, new IfcIShapeProfileDef(database, id, profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, flangeSlope_10));
        }

        public override string ToString()
        {
            // The fields are written in the same order the parser reads them; ProfileName goes
            // through SelectToIfcString with the database, while every other field uses
            // ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCISHAPEPROFILEDEF(" + ImportIO.ToIfcString(ProfileType) + "," + ImportIO.SelectToIfcString(ProfileName, Database) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(OverallWidth) + "," + ImportIO.ToIfcString(OverallDepth) + "," + ImportIO.ToIfcString(WebThickness) + "," + ImportIO.ToIfcString(FlangeThickness) + "," + ImportIO.ToIfcString(FilletRadius) + "," + ImportIO.ToIfcString(FlangeEdgeRadius) + "," + ImportIO.ToIfcString(FlangeSlope) + ");";
        }

        /// <summary>
        /// The seven dimensions hold no ids, so the references are exactly those the base class
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates this entity's own id and its two references through the supplied map, passes
        /// the other fields unchanged, and relies on the public constructor to register the copy in
        /// the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var profileName_2 = ProfileName.IfcIdCopy(map);
            var position_3 = Position.IfcIdCopy(map);
            new IfcIShapeProfileDef(other, id, ProfileType, profileName_2, position_3, OverallWidth, OverallDepth, WebThickness, FlangeThickness, FilletRadius, FlangeEdgeRadius, FlangeSlope);
        }

        /// <summary>
        /// Copies this entity into target only if it has not been mapped yet. References are
        /// spawned first so the hash and the lookup use target-side ids. Existing candidates are
        /// then checked for deep equality in ascending id order, and the first match is reused.
        /// Otherwise a new entity is created with the next id, and this entity's add-ons are
        /// spawned against it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity already in the map is skipped, so one reached through several paths is
            // copied only once.
            if (!map.ContainsKey(IfcId))
            {
                var profileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var position_3 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(ProfileType, profileName_2, position_3, OverallWidth, OverallDepth, WebThickness, FlangeThickness, FilletRadius, FlangeEdgeRadius, FlangeSlope);
                var existing = target.ExistingIfcId(new IfcIShapeProfileDef(null, IfcId.Null, ProfileType, profileName_2, position_3, OverallWidth, OverallDepth, WebThickness, FlangeThickness, FilletRadius, FlangeEdgeRadius, FlangeSlope, contentHash));
                if (existing != null)
                {
                    foreach (var x in existing.OrderBy(x => x.Id))
                    {
                        var e = (IfcIShapeProfileDef)target.GetObject(x);
                        // A matching content hash alone is not enough; each candidate must also be
                        // deeply equal, add-on sets included, before it is reused.
                        if (DeepEquals(thisAddOns, e, targetAddOns, false))
                        {
                            // The reused id is recorded in the map before returning, so later
                            // lookups of this source id resolve to it.
                            map.Add(IfcId, x);
                            return;
                        }
                    }
                }

                var n = new IfcIShapeProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName_2, position_3, OverallWidth, OverallDepth, WebThickness, FlangeThickness, FilletRadius, FlangeEdgeRadius, FlangeSlope, contentHash);
                n.AddToDatabase();
                // The mapping is recorded before any add-ons are spawned.
                map.Add(IfcId, n.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> l) && l != null)
                {
                    // Add-on ids that GetObject does not resolve are skipped, and each remaining
                    // add-on is spawned with the new entity's id as its hook.
                    foreach (var x in l.Select(id => this.Database.GetObject(id)).Where(x => x != null))
                    {
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, n.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// Has no body; AddOnTo returns no ids, so nothing is spawned when this entity is reached
        /// as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// For this type, same data means the same content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares all ten fields with Entry equality. ProfileName and Position are compared as
        /// raw ids, not by what they point to, and any item of another type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            switch (item)
            {
                case IfcIShapeProfileDef x:
                    {
                        if (ProfileType == x.ProfileType && ProfileName == x.ProfileName && Position == x.Position && OverallWidth == x.OverallWidth && OverallDepth == x.OverallDepth && WebThickness == x.WebThickness && FlangeThickness == x.FlangeThickness && FilletRadius == x.FilletRadius && FlangeEdgeRadius == x.FlangeEdgeRadius && FlangeSlope == x.FlangeSlope) return true;
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// ProfileType adds its state byte, and adds its value byte only when the state is
        /// DataEntry.Value, so two Null types hash alike whatever value they carry. The remaining
        /// nine entries go through Crc32.Add overloads in field order, and the result is
        /// crc.Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> flangeEdgeRadius_9, Entry<double> flangeSlope_10)
        {
            Crc32 crc = new Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) crc.Add((byte)profileType_1.Value);
            crc.Add(profileName_2);
            crc.Add(position_3);
            crc.Add(overallWidth_4);
            crc.Add(overallDepth_5);
            crc.Add(webThickness_6);
            crc.Add(flangeThickness_7);
            crc.Add(filletRadius_8);
            crc.Add(flangeEdgeRadius_9);
            crc.Add(flangeSlope_10);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this entity is never attached as an add-on to another.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the same field order as ComputeContentHash, but the two references contribute
        /// the deep hash of their target entities instead of raw ids, and the hash of this entity's
        /// add-on set is appended last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 c = new Crc32();
            c.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value) c.Add((byte)ProfileType.Value);
            c.AddDeepHash(Database, ProfileName, addOns);
            c.AddDeepHash(Database, Position, addOns);
            c.Add(OverallWidth);
            c.Add(OverallDepth);
            c.Add(WebThickness);
            c.Add(FlangeThickness);
            c.Add(FilletRadius);
            c.Add(FlangeEdgeRadius);
            c.Add(FlangeSlope);
            // When addOns is null or has no entry for this id, a null list goes to
            // DeepHashExpressSet.
            List<IfcId> l = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp)) ? tmp : null;
            c.Add(Database.DeepHashExpressSet(l, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Returns false for null or another type, compares ProfileType and the dimensions by
        /// value, compares the two references deeply across the two databases, and finally compares
        /// the add-on sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if ((item is IfcIShapeProfileDef x) == false) return false;
            if (ProfileType != x.ProfileType) return false;
            if (!Database.DeepEquals(ProfileName, thisAddOns, x.Database, x.ProfileName, itemAddOns)) return false;
            if (!Database.DeepEquals(Position, thisAddOns, x.Database, x.Position, itemAddOns)) return false;
            if (OverallWidth != x.OverallWidth) return false;
            if (OverallDepth != x.OverallDepth) return false;
            if (WebThickness != x.WebThickness) return false;
            if (FlangeThickness != x.FlangeThickness) return false;
            if (FilletRadius != x.FilletRadius) return false;
            if (FlangeEdgeRadius != x.FlangeEdgeRadius) return false;
            if (FlangeSlope != x.FlangeSlope) return false;
            // Each side's add-on list is looked up by that side's own id in its own dictionary, so
            // the two entities may have different ids in different databases.
            List<IfcId> l = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmpThisAddOns)) ? tmpThisAddOns : null;
            List<IfcId> li = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> tmpItemAddOns)) ? tmpItemAddOns : null;
            return Database.DeepEqualsExpressSet(l, thisAddOns, x.Database, li, itemAddOns, true);
        }
    }
}
