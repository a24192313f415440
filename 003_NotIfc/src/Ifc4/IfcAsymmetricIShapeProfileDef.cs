/*
 * Defines an asymmetric I-shaped profile record that lives in an IfcDatabase and holds a profile
 * type, two object references and twelve dimension entries. Objects are created in four ways: by
 * Spawn, which reuses an equal record already in the database; by parsing one STEP argument list;
 * by plain copy through an id map; or by deep copy into another database. Every path that builds a
 * real object computes a CRC32 content hash over the same fields in the same order and then calls
 * AddToDatabase. Equality has two levels: SameContent compares stored ids, while DeepHash and
 * DeepEquals follow references and add-on sets across databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Sealed record type whose identity for de-duplication comes from its content hash and, across
    /// databases, from DeepEquals.
    /// </summary>
    public sealed class IfcAsymmetricIShapeProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// The twelve dimension fields are readonly Entry&lt;double&gt; values, each holding a data
        /// state with its number, so a record never changes after construction and is always
        /// rebuilt rather than edited.
        /// </summary>
        public readonly Entry<double> BottomFlangeWidth;

        public readonly Entry<double> OverallDepth;

        public readonly Entry<double> WebThickness;

        public readonly Entry<double> BottomFlangeThickness;

        public readonly Entry<double> BottomFlangeFilletRadius;

        public readonly Entry<double> TopFlangeWidth;

        public readonly Entry<double> TopFlangeThickness;

        public readonly Entry<double> TopFlangeFilletRadius;

        public readonly Entry<double> BottomFlangeEdgeRadius;

        public readonly Entry<double> BottomFlangeSlope;

        public readonly Entry<double> TopFlangeEdgeRadius;

        public readonly Entry<double> TopFlangeSlope;

        public override IfcClassId ClassId() => IfcClassId.IfcAsymmetricIShapeProfileDef;

        /// <summary>
        /// Computes the content hash from the arguments and then registers the new object in the
        /// given database, so constructing it has a side effect; there is no check here for an
        /// equal record already present.
        /// </summary>
        public IfcAsymmetricIShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomFlangeWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> bottomFlangeThickness_7, Entry<double> bottomFlangeFilletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> bottomFlangeEdgeRadius_12, Entry<double> bottomFlangeSlope_13, Entry<double> topFlangeEdgeRadius_14, Entry<double> topFlangeSlope_15) : this(database, id, profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15, ComputeContentHash(profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15))
        {
            // Runs after the private constructor has set every field and the hash, so the database
            // only sees a fully built object.
            AddToDatabase();
        }

        /// <summary>
        /// Sets the fields without registering, which lets callers build a probe object with a null
        /// database and IfcId.Null for lookups, or pass a hash they have already computed.
        /// </summary>
        private IfcAsymmetricIShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomFlangeWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> bottomFlangeThickness_7, Entry<double> bottomFlangeFilletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> bottomFlangeEdgeRadius_12, Entry<double> bottomFlangeSlope_13, Entry<double> topFlangeEdgeRadius_14, Entry<double> topFlangeSlope_15, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash)
        {
            BottomFlangeWidth = bottomFlangeWidth_4;
            OverallDepth = overallDepth_5;
            WebThickness = webThickness_6;
            BottomFlangeThickness = bottomFlangeThickness_7;
            BottomFlangeFilletRadius = bottomFlangeFilletRadius_8;
            TopFlangeWidth = topFlangeWidth_9;
            TopFlangeThickness = topFlangeThickness_10;
            TopFlangeFilletRadius = topFlangeFilletRadius_11;
            BottomFlangeEdgeRadius = bottomFlangeEdgeRadius_12;
            BottomFlangeSlope = bottomFlangeSlope_13;
            TopFlangeEdgeRadius = topFlangeEdgeRadius_14;
            TopFlangeSlope = topFlangeSlope_15;
        }

        public static IfcAsymmetricIShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomFlangeWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> bottomFlangeThickness_7, Entry<double> bottomFlangeFilletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> bottomFlangeEdgeRadius_12, Entry<double> bottomFlangeSlope_13, Entry<double> topFlangeEdgeRadius_14, Entry<double> topFlangeSlope_15)
        {
            // The hash is computed once here and reused by both the probe object and the new
            // object, so the two stay in agreement.
            uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15);
            // The probe is built through the private constructor and is never added to a database;
            // ExistingIfcId returns null when no record matches.
            var obj = db.ExistingIfcId(new IfcAsymmetricIShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15, contentHash));
            if (obj != null)
            {
                // When several records match, the one with the lowest id is returned; for matches
                // with ids 7 and 12 this gives 7, so repeated calls give the same answer.
                return (IfcAsymmetricIShapeProfileDef)db.GetObject(new IfcId(obj.Select(x => x.Id).Min()));
            }
            // A new record takes the next id after the current maximum, for example 42 when
            // MaxIfcId returns 41.
            var o = new IfcAsymmetricIShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15, contentHash);
            // Registration comes last, after the id is chosen, so the new record does not count in
            // its own MaxIfcId lookup.
            o.AddToDatabase();
            return o;
        }

        /// <summary>
        /// Parses the fifteen positional arguments in schema order, from profile type through top
        /// flange slope, using one TryFromIfcString call for each. A failed argument logs an error
        /// naming this record's id, marks the result unsuccessful and is replaced by a Null entry.
        /// The remaining arguments are still parsed, so a single call reports every bad argument.
        /// </summary>
        public static (bool, IfcBase) TryAsymmetricIShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string entry;
            bool success = true;
            // Index 0 always exists when data has at least one element; any missing trailing
            // argument is read as "$", the STEP unset marker, so a short list yields unset fields
            // instead of an index error.
            entry = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<IfcProfileTypeEnum> profileType_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + entry);
                // On a parse failure the entry's data state is set to Null, so the enum value
                // stored beside it has no effect on hashing or on output through the data state.
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            entry = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<IfcId> profileName_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entry);
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entry = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<IfcId> position_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entry);
                position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entry = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> bottomFlangeWidth_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                // Dimensions that fail to parse fall back to a Null entry holding 0; the 0 is
                // carried only because Entry needs a value.
                bottomFlangeWidth_4 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> overallDepth_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                overallDepth_5 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> webThickness_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                webThickness_6 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> bottomFlangeThickness_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                bottomFlangeThickness_7 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> bottomFlangeFilletRadius_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                bottomFlangeFilletRadius_8 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> topFlangeWidth_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                topFlangeWidth_9 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> topFlangeThickness_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                topFlangeThickness_10 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (10 < data.Count) ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> topFlangeFilletRadius_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                topFlangeFilletRadius_11 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (11 < data.Count) ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> bottomFlangeEdgeRadius_12))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                bottomFlangeEdgeRadius_12 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (12 < data.Count) ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> bottomFlangeSlope_13))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                bottomFlangeSlope_13 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (13 < data.Count) ? data[13] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> topFlangeEdgeRadius_14))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                topFlangeEdgeRadius_14 = new Entry<double>(DataEntry.Null, 0d);
            }
            entry = (14 < data.Count) ? data[14] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<double> topFlangeSlope_15))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entry); ;
                topFlangeSlope_15 = new Entry<double>(DataEntry.Null, 0d);
            }
            // The object is built through the public constructor, so it is registered under the
            // given id even when success is false; callers get both the flag and the object.
            return (success, new IfcAsymmetricIShapeProfileDef(database, id, profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15));
        }

        /// <summary>
        /// Writes one STEP line with the fifteen arguments in the same order the parser reads them,
        /// so parsing the output gives the same fields back. ProfileName goes through the select
        /// formatter, which is given the database, while the other arguments use the plain
        /// formatter.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCASYMMETRICISHAPEPROFILEDEF("
            + ImportIO.ToIfcString(ProfileType) + ","
            + ImportIO.SelectToIfcString(ProfileName, Database) + ","
            + ImportIO.ToIfcString(Position) + ","
            + ImportIO.ToIfcString(BottomFlangeWidth) + ","
            + ImportIO.ToIfcString(OverallDepth) + ","
            + ImportIO.ToIfcString(WebThickness) + ","
            + ImportIO.ToIfcString(BottomFlangeThickness) + ","
            + ImportIO.ToIfcString(BottomFlangeFilletRadius) + ","
            + ImportIO.ToIfcString(TopFlangeWidth) + ","
            + ImportIO.ToIfcString(TopFlangeThickness) + ","
            + ImportIO.ToIfcString(TopFlangeFilletRadius) + ","
            + ImportIO.ToIfcString(BottomFlangeEdgeRadius) + ","
            + ImportIO.ToIfcString(BottomFlangeSlope) + ","
            + ImportIO.ToIfcString(TopFlangeEdgeRadius) + ","
            + ImportIO.ToIfcString(TopFlangeSlope) + ");";

        /// <summary>
        /// No dimension field refers to another object, so the only references are the ones the
        /// base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Copies into another database by mapping only the record's own id and its two reference
        /// ids through map; the profile type and the dimension values are passed on unchanged. The
        /// public constructor registers the copy in other, so no further call is needed.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId = IfcId.IfcIdCopy(map);
            var ProfileName_ = ProfileName.IfcIdCopy(map);
            var Position_ = Position.IfcIdCopy(map);
            var obj = new IfcAsymmetricIShapeProfileDef(other, ifcId, ProfileType, ProfileName_, Position_, BottomFlangeWidth, OverallDepth, WebThickness, BottomFlangeThickness, BottomFlangeFilletRadius, TopFlangeWidth, TopFlangeThickness, TopFlangeFilletRadius, BottomFlangeEdgeRadius, BottomFlangeSlope, TopFlangeEdgeRadius, TopFlangeSlope);
        }

        /// <summary>
        /// Deep copy into target that reuses an equal record when one exists. The map works as a
        /// visited set: a record already copied is skipped, and every path that copies or matches a
        /// record records its target id before returning.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // The referenced objects are spawned first so their target ids are known; the hash
                // and the probe below must use these target ids, not the source ids, or they would
                // never match records in target.
                var ProfileName_ = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var Position_ = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(ProfileType, ProfileName_, Position_, BottomFlangeWidth, OverallDepth, WebThickness, BottomFlangeThickness, BottomFlangeFilletRadius, TopFlangeWidth, TopFlangeThickness, TopFlangeFilletRadius, BottomFlangeEdgeRadius, BottomFlangeSlope, TopFlangeEdgeRadius, TopFlangeSlope);
                var obj = target.ExistingIfcId(new IfcAsymmetricIShapeProfileDef(null, IfcId.Null, ProfileType, ProfileName_, Position_, BottomFlangeWidth, OverallDepth, WebThickness, BottomFlangeThickness, BottomFlangeFilletRadius, TopFlangeWidth, TopFlangeThickness, TopFlangeFilletRadius, BottomFlangeEdgeRadius, BottomFlangeSlope, TopFlangeEdgeRadius, TopFlangeSlope, contentHash));
                if (null != obj)
                {
                    // Candidates are tried in ascending id order and the first one that is
                    // deep-equal, add-ons included, wins; a hash match alone is not treated as
                    // equality.
                    foreach (var ifcId in obj.OrderBy(x => x.Id))
                    {
                        var v = (IfcAsymmetricIShapeProfileDef)target.GetObject(ifcId);
                        if (DeepEquals(thisAddOns, v, targetAddOns, false))
                        {
                            // Maps this record to the existing match and returns without spawning
                            // add-ons, since DeepEquals has already compared the add-on sets.
                            map.Add(IfcId, ifcId);
                            return;
                        }
                    }
                }
                // With no deep-equal match a new record takes target's next id, as in Spawn.
                var o = new IfcAsymmetricIShapeProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, ProfileName_, Position_, BottomFlangeWidth, OverallDepth, WebThickness, BottomFlangeThickness, BottomFlangeFilletRadius, TopFlangeWidth, TopFlangeThickness, TopFlangeFilletRadius, BottomFlangeEdgeRadius, BottomFlangeSlope, TopFlangeEdgeRadius, TopFlangeSlope, contentHash);
                o.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so the map already holds
                // this record when they run with the new id as their hook.
                map.Add(IfcId, o.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var ids))
                {
                    // A null add-on list is skipped, and ids that GetObject cannot resolve in the
                    // source database are filtered out.
                    if (null != ids)
                        foreach (var x in ids.Select((id) => Database.GetObject(id)).Where((x) => null != x))
                            x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, o.IfcId);
                }
            }
        }

        /// <summary>
        /// Does nothing; this type takes no role as an add-on of another record, which matches
        /// AddOnTo returning an empty sequence.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Data equality is the same as content equality for this type.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Shallow comparison: ProfileName and Position are compared as ids, so two records
        /// pointing at different but equal objects are not the same here; DeepEquals handles that
        /// case.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcAsymmetricIShapeProfileDef x && ProfileType == x.ProfileType && ProfileName == x.ProfileName && Position == x.Position && BottomFlangeWidth == x.BottomFlangeWidth && OverallDepth == x.OverallDepth && WebThickness == x.WebThickness && BottomFlangeThickness == x.BottomFlangeThickness && BottomFlangeFilletRadius == x.BottomFlangeFilletRadius && TopFlangeWidth == x.TopFlangeWidth && TopFlangeThickness == x.TopFlangeThickness && TopFlangeFilletRadius == x.TopFlangeFilletRadius && BottomFlangeEdgeRadius == x.BottomFlangeEdgeRadius && BottomFlangeSlope == x.BottomFlangeSlope && TopFlangeEdgeRadius == x.TopFlangeEdgeRadius && TopFlangeSlope == x.TopFlangeSlope;

        /// <summary>
        /// Builds the CRC32 over the same fields, in the same order, that SameContent compares, so
        /// records that compare equal there also hash equally. Changing the order or the set of
        /// fields changes every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomFlangeWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> bottomFlangeThickness_7, Entry<double> bottomFlangeFilletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> bottomFlangeEdgeRadius_12, Entry<double> bottomFlangeSlope_13, Entry<double> topFlangeEdgeRadius_14, Entry<double> topFlangeSlope_15)
        {
            var crc = new Crc32();
            // The data state byte is always written, and the enum value only when the state is
            // Value, so two Null entries hash the same whatever value they carry.
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
                crc.Add((byte)profileType_1.Value);
            // References are added by id here, so equal content under different ids in two
            // databases gives different hashes; DeepHash is used for matching across databases.
            ImportIO.Add(crc, profileName_2);
            ImportIO.Add(crc, position_3);
            ImportIO.Add(crc, bottomFlangeWidth_4);
            ImportIO.Add(crc, overallDepth_5);
            ImportIO.Add(crc, webThickness_6);
            ImportIO.Add(crc, bottomFlangeThickness_7);
            ImportIO.Add(crc, bottomFlangeFilletRadius_8);
            ImportIO.Add(crc, topFlangeWidth_9);
            ImportIO.Add(crc, topFlangeThickness_10);
            ImportIO.Add(crc, topFlangeFilletRadius_11);
            ImportIO.Add(crc, bottomFlangeEdgeRadius_12);
            ImportIO.Add(crc, bottomFlangeSlope_13);
            ImportIO.Add(crc, topFlangeEdgeRadius_14);
            ImportIO.Add(crc, topFlangeSlope_15);
            return crc.Inverse;
        }

        /// <summary>
        /// This record is never attached to a host record, so it names no hook ids.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Mirrors ComputeContentHash but hashes the two referenced objects by content through
        /// AddDeepHash, then folds in a hash of this record's add-on set. Records that are
        /// deep-equal across databases should therefore give the same value even though their ids
        /// differ.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
                crc.Add((byte)ProfileType.Value);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Position, addOns);
            ImportIO.Add(crc, BottomFlangeWidth);
            ImportIO.Add(crc, OverallDepth);
            ImportIO.Add(crc, WebThickness);
            ImportIO.Add(crc, BottomFlangeThickness);
            ImportIO.Add(crc, BottomFlangeFilletRadius);
            ImportIO.Add(crc, TopFlangeWidth);
            ImportIO.Add(crc, TopFlangeThickness);
            ImportIO.Add(crc, TopFlangeFilletRadius);
            ImportIO.Add(crc, BottomFlangeEdgeRadius);
            ImportIO.Add(crc, BottomFlangeSlope);
            ImportIO.Add(crc, TopFlangeEdgeRadius);
            ImportIO.Add(crc, TopFlangeSlope);
            // When no add-on dictionary is given, or it has no entry for this id, the add-on set
            // is hashed as null instead of raising an error.
            var addons = addOns != null && addOns.TryGetValue(IfcId, out var xs) ? xs : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addons, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the cheap fields in order and returns false at the first difference. Referenced
        /// objects are compared by content across the two databases, which may differ, and the
        /// add-on sets are compared last, so the costly steps run only when everything else
        /// matches. The callAsAddOn flag is not read here; true is always passed on for the add-on
        /// sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var other = item as IfcAsymmetricIShapeProfileDef;
            if (other == null)
                return false;
            // The profile type is compared as a whole entry, data state included, not only by its
            // enum value.
            if (ProfileType != other.ProfileType)
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ProfileName, thisAddOns, (IfcDataStorage)other.Database, other.ProfileName, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Position, thisAddOns, (IfcDataStorage)other.Database, other.Position, itemAddOns))
                return false;
            if (BottomFlangeWidth != other.BottomFlangeWidth)
                return false;
            if (OverallDepth != other.OverallDepth)
                return false;
            if (WebThickness != other.WebThickness)
                return false;
            if (BottomFlangeThickness != other.BottomFlangeThickness)
                return false;
            if (BottomFlangeFilletRadius != other.BottomFlangeFilletRadius)
                return false;
            if (TopFlangeWidth != other.TopFlangeWidth)
                return false;
            if (TopFlangeThickness != other.TopFlangeThickness)
                return false;
            if (TopFlangeFilletRadius != other.TopFlangeFilletRadius)
                return false;
            if (BottomFlangeEdgeRadius != other.BottomFlangeEdgeRadius)
                return false;
            if (BottomFlangeSlope != other.BottomFlangeSlope)
                return false;
            if (TopFlangeEdgeRadius != other.TopFlangeEdgeRadius)
                return false;
            if (TopFlangeSlope != other.TopFlangeSlope)
                return false;
            // Add-ons are looked up under each record's own id in its own dictionary; a missing
            // dictionary or key counts as a null set, so a record with no add-ons can still equal
            // another with none.
            var thisAddons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var xs) ? xs : null;
            var otherAddons = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var ys) ? ys : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddons, thisAddOns, other.Database, otherAddons, itemAddOns, true);
        }
    }
}
