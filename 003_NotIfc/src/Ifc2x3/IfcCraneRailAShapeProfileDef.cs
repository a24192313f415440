/*
 * Represents one IFC 2x3 crane-rail A-shape profile held in an IfcDatabase. It has three
 * attributes passed to the base class (profile type, name reference, position reference) and
 * twelve numeric dimensions. Instances come from three paths: the public constructor, which hashes
 * and registers immediately; Spawn, which reuses an existing equal entity or takes the next free
 * id; and the string parser, which rebuilds an entity from a file record. ToString writes the
 * record back in the order the parser reads it. SameContent compares raw values, while DeepHash
 * and DeepEquals follow the two references into their databases and include add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcCraneRailAShapeProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// All twelve dimensions are readonly and set only in the private constructor, so the
        /// content hash computed at construction stays valid for the object's whole life.
        /// </summary>
        public readonly Entry<double> OverallHeight;
        public readonly Entry<double> BaseWidth2;
        public readonly Entry<double> Radius;
        public readonly Entry<double> HeadWidth;
        public readonly Entry<double> HeadDepth2;
        public readonly Entry<double> HeadDepth3;
        public readonly Entry<double> WebThickness;
        public readonly Entry<double> BaseWidth4;
        public readonly Entry<double> BaseDepth1;
        public readonly Entry<double> BaseDepth2;
        public readonly Entry<double> BaseDepth3;
        public readonly Entry<double> CentreOfGravityInY;

        /// <summary>
        /// Returns a fixed tag for this entity type that does not depend on any instance data.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCraneRailAShapeProfileDef;
        }

        /// <summary>
        /// Computes the CRC content hash from all fifteen entries, then chains to the private
        /// constructor, so the hash always matches the stored values. It does no duplicate check:
        /// the caller picks the id, and the object is registered under it. The parser passes the
        /// file's id here, and AddCopyTo passes a mapped id.
        /// </summary>
        public IfcCraneRailAShapeProfileDef(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> position_3,
            Entry<double> overallHeight_4,
            Entry<double> baseWidth2_5,
            Entry<double> radius_6,
            Entry<double> headWidth_7,
            Entry<double> headDepth2_8,
            Entry<double> headDepth3_9,
            Entry<double> webThickness_10,
            Entry<double> baseWidth4_11,
            Entry<double> baseDepth1_12,
            Entry<double> baseDepth2_13,
            Entry<double> baseDepth3_14,
            Entry<double> centreOfGravityInY_15)
            : this(database, id, profileType_1, profileName_2, position_3, overallHeight_4, baseWidth2_5, radius_6, headWidth_7, headDepth2_8, headDepth3_9, webThickness_10, baseWidth4_11, baseDepth1_12, baseDepth2_13, baseDepth3_14, centreOfGravityInY_15, ComputeContentHash(profileType_1, profileName_2, position_3, overallHeight_4, baseWidth2_5, radius_6, headWidth_7, headDepth2_8, headDepth3_9, webThickness_10, baseWidth4_11, baseDepth1_12, baseDepth2_13, baseDepth3_14, centreOfGravityInY_15))
        {
            // Runs after the chained constructor has assigned every field, so the object is
            // complete when it is registered.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. Spawn uses it twice: once to
        /// build an unregistered probe with a null database, and once to build the real object,
        /// which it then registers explicitly.
        /// </summary>
        private IfcCraneRailAShapeProfileDef(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> position_3,
            Entry<double> overallHeight_4,
            Entry<double> baseWidth2_5,
            Entry<double> radius_6,
            Entry<double> headWidth_7,
            Entry<double> headDepth2_8,
            Entry<double> headDepth3_9,
            Entry<double> webThickness_10,
            Entry<double> baseWidth4_11,
            Entry<double> baseDepth1_12,
            Entry<double> baseDepth2_13,
            Entry<double> baseDepth3_14,
            Entry<double> centreOfGravityInY_15,
            uint contentHash)
            : base(database, id, profileType_1, profileName_2, position_3, contentHash)
        {
            // Attributes 4 to 15 are stored here; attributes 1 to 3 and the hash went to the base
            // constructor.
            OverallHeight = overallHeight_4;
            BaseWidth2 = baseWidth2_5;
            Radius = radius_6;
            HeadWidth = headWidth_7;
            HeadDepth2 = headDepth2_8;
            HeadDepth3 = headDepth3_9;
            WebThickness = webThickness_10;
            BaseWidth4 = baseWidth4_11;
            BaseDepth1 = baseDepth1_12;
            BaseDepth2 = baseDepth2_13;
            BaseDepth3 = baseDepth3_14;
            CentreOfGravityInY = centreOfGravityInY_15;
        }

        /// <summary>
        /// Deduplicating factory. It returns an existing entity with the same content if one is
        /// found, and otherwise creates one with a fresh id. The hash is computed once and reused
        /// for both the probe and the new object.
        /// </summary>
        public static IfcCraneRailAShapeProfileDef Spawn(IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> position_3,
            Entry<double> overallHeight_4,
            Entry<double> baseWidth2_5,
            Entry<double> radius_6,
            Entry<double> headWidth_7,
            Entry<double> headDepth2_8,
            Entry<double> headDepth3_9,
            Entry<double> webThickness_10,
            Entry<double> baseWidth4_11,
            Entry<double> baseDepth1_12,
            Entry<double> baseDepth2_13,
            Entry<double> baseDepth3_14,
            Entry<double> centreOfGravityInY_15)
        {
            uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, overallHeight_4, baseWidth2_5, radius_6, headWidth_7, headDepth2_8, headDepth3_9, webThickness_10, baseWidth4_11, baseDepth1_12, baseDepth2_13, baseDepth3_14, centreOfGravityInY_15);
            // The probe has no database and a Null id and is never registered; it exists only so
            // ExistingIfcId can match on content. A null result means no match was found.
            IEnumerable<IfcId> existingIfcCraneRailAShapeProfileDefIds = db.ExistingIfcId(new IfcCraneRailAShapeProfileDef(null, NotIfc.IfcId.Null,
                profileType_1,
                profileName_2,
                position_3,
                overallHeight_4,
                baseWidth2_5,
                radius_6,
                headWidth_7,
                headDepth2_8,
                headDepth3_9,
                webThickness_10,
                baseWidth4_11,
                baseDepth1_12,
                baseDepth2_13,
                baseDepth3_14,
                centreOfGravityInY_15, contentHash)
            );
            // When several entities match, the smallest id wins, so repeated calls return the same
            // object; for example, matches #12 and #7 give #7.
            if (existingIfcCraneRailAShapeProfileDefIds != null) return (IfcCraneRailAShapeProfileDef)db.GetObject(new IfcId(existingIfcCraneRailAShapeProfileDefIds.Select(x => x.Id).Min()));
            else
            {
                // The new id is one above the database's current maximum; for example, a maximum
                // of 40 gives #41.
                IfcCraneRailAShapeProfileDef r = new IfcCraneRailAShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1),
                    profileType_1,
                    profileName_2,
                    position_3,
                    overallHeight_4,
                    baseWidth2_5,
                    radius_6,
                    headWidth_7,
                    headDepth2_8,
                    headDepth3_9,
                    webThickness_10,
                    baseWidth4_11,
                    baseDepth1_12,
                    baseDepth2_13,
                    baseDepth3_14,
                    centreOfGravityInY_15, contentHash);
                // Needed because the private constructor does not register the object; without
                // this call the returned entity would not be in the database.
                r.AddToDatabase();
                return r;
            }
        }

        /// <summary>
        /// Parses positional attribute strings, in file order, into a new entity. A failed
        /// attribute is logged, replaced by a Null entry and marks the result unsuccessful, but
        /// parsing continues. This way every bad attribute is reported in one pass and an object is
        /// still built.
        /// </summary>
        public static (bool, IfcBase) TryCraneRailAShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool success = true;
            string entryString;
            // A list shorter than needed is padded with "$"; for example, a list of three strings
            // leaves attributes 4 to 15 to parse from "$".
            entryString = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<Ifc2x3.IfcProfileTypeEnum> profileType_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + entryString);
                // Fallback for an unparsable profile type: the entry is marked Null, with the
                // enum's NULL member as its value.
                profileType_1 = new Entry<Ifc2x3.IfcProfileTypeEnum>(DataEntry.Null, Ifc2x3.IfcProfileTypeEnum.NULL);
            }
            entryString = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> profileName_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryString);
                // Reference fallbacks use IfcId.Null, so a bad name or position becomes an unset
                // reference rather than a reference to some real id.
                profileName_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            entryString = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> position_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryString);
                position_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            entryString = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> overallHeight_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                // Numeric fallback: the entry is marked Null, with 0 as its stored value; the same
                // pattern repeats for every dimension below.
                overallHeight_4 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> baseWidth2_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                baseWidth2_5 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> radius_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                radius_6 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> headWidth_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                headWidth_7 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> headDepth2_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                headDepth2_8 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> headDepth3_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                headDepth3_9 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> webThickness_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                webThickness_10 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (10 < data.Count) ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> baseWidth4_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                baseWidth4_11 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (11 < data.Count) ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> baseDepth1_12))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                baseDepth1_12 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (12 < data.Count) ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> baseDepth2_13))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                baseDepth2_13 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (13 < data.Count) ? data[13] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> baseDepth3_14))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                baseDepth3_14 = new Entry<double>(DataEntry.Null, 0);
            }
            entryString = (14 < data.Count) ? data[14] : "$";
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> centreOfGravityInY_15))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcCraneRailAShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString);
                centreOfGravityInY_15 = new Entry<double>(DataEntry.Null, 0);
            }
            // Goes through the public constructor, so the entity is hashed and registered at the
            // given id even when success is false. The flag only tells the caller that some
            // attributes were replaced.
            return (success, new IfcCraneRailAShapeProfileDef(database, id,
                profileType_1,
                profileName_2,
                position_3,
                overallHeight_4,
                baseWidth2_5,
                radius_6,
                headWidth_7,
                headDepth2_8,
                headDepth3_9,
                webThickness_10,
                baseWidth4_11,
                baseDepth1_12,
                baseDepth2_13,
                baseDepth3_14,
                centreOfGravityInY_15));
        }

        /// <summary>
        /// Writes the id, the upper-case entity keyword and all fifteen attributes,
        /// comma-separated, in the same order the parser reads them, so a written record can be
        /// parsed back.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCRANERAILASHAPEPROFILEDEF(" +
                ImportIO.ToIfcString(ProfileType) + "," +
                ImportIO.SelectToIfcString(ProfileName, Database) + "," +
                ImportIO.ToIfcString(Position) + "," +
                ImportIO.ToIfcString(OverallHeight) + "," +
                ImportIO.ToIfcString(BaseWidth2) + "," +
                ImportIO.ToIfcString(Radius) + "," +
                ImportIO.ToIfcString(HeadWidth) + "," +
                ImportIO.ToIfcString(HeadDepth2) + "," +
                ImportIO.ToIfcString(HeadDepth3) + "," +
                ImportIO.ToIfcString(WebThickness) + "," +
                ImportIO.ToIfcString(BaseWidth4) + "," +
                ImportIO.ToIfcString(BaseDepth1) + "," +
                ImportIO.ToIfcString(BaseDepth2) + "," +
                ImportIO.ToIfcString(BaseDepth3) + "," +
                ImportIO.ToIfcString(CentreOfGravityInY) +
            ");";
        }

        /// <summary>
        /// All twelve attributes declared here are numbers, so the only references are the name and
        /// position, which the base implementation handles.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies this entity into another database. The own id and the two reference attributes
        /// are translated through the map; the enum and numeric entries are reused as they are. The
        /// public constructor then hashes the copy and registers it in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> profileName_2 = ProfileName.IfcIdCopy(map);
            Entry<IfcId> position_3 = Position.IfcIdCopy(map);
            new IfcCraneRailAShapeProfileDef(other, ifcId,
                ProfileType,
                profileName_2,
                position_3,
                OverallHeight,
                BaseWidth2,
                Radius,
                HeadWidth,
                HeadDepth2,
                HeadDepth3,
                WebThickness,
                BaseWidth4,
                BaseDepth1,
                BaseDepth2,
                BaseDepth3,
                CentreOfGravityInY);
        }

        /// <summary>
        /// For this type, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares all fifteen entries, including the two references as raw ids without following
        /// them. An item of any other type is never equal. The first mismatch returns false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcCraneRailAShapeProfileDef other)
            {
                if (ProfileType != other.ProfileType) return false;
                if (ProfileName != other.ProfileName) return false;
                if (Position != other.Position) return false;
                if (OverallHeight != other.OverallHeight) return false;
                if (BaseWidth2 != other.BaseWidth2) return false;
                if (Radius != other.Radius) return false;
                if (HeadWidth != other.HeadWidth) return false;
                if (HeadDepth2 != other.HeadDepth2) return false;
                if (HeadDepth3 != other.HeadDepth3) return false;
                if (WebThickness != other.WebThickness) return false;
                if (BaseWidth4 != other.BaseWidth4) return false;
                if (BaseDepth1 != other.BaseDepth1) return false;
                if (BaseDepth2 != other.BaseDepth2) return false;
                if (BaseDepth3 != other.BaseDepth3) return false;
                if (CentreOfGravityInY != other.CentreOfGravityInY) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// CRC32 over every attribute's data state and value, in attribute order. Reordering these
        /// calls would change the hash of identical content. The result feeds the constructors and
        /// Spawn's duplicate lookup.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> position_3,
            Entry<double> overallHeight_4,
            Entry<double> baseWidth2_5,
            Entry<double> radius_6,
            Entry<double> headWidth_7,
            Entry<double> headDepth2_8,
            Entry<double> headDepth3_9,
            Entry<double> webThickness_10,
            Entry<double> baseWidth4_11,
            Entry<double> baseDepth1_12,
            Entry<double> baseDepth2_13,
            Entry<double> baseDepth3_14,
            Entry<double> centreOfGravityInY_15)
        {
            Crc32 crc = new Crc32();
            // The state byte is always hashed, but the enum value only when the state is Value.
            // Two unset profile types therefore hash the same whatever enum member they carry.
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) crc.Add((byte)profileType_1.Value);
            ImportIO.Add(crc, profileName_2);
            ImportIO.Add(crc, position_3);
            ImportIO.Add(crc, overallHeight_4);
            ImportIO.Add(crc, baseWidth2_5);
            ImportIO.Add(crc, radius_6);
            ImportIO.Add(crc, headWidth_7);
            ImportIO.Add(crc, headDepth2_8);
            ImportIO.Add(crc, headDepth3_9);
            ImportIO.Add(crc, webThickness_10);
            ImportIO.Add(crc, baseWidth4_11);
            ImportIO.Add(crc, baseDepth1_12);
            ImportIO.Add(crc, baseDepth2_13);
            ImportIO.Add(crc, baseDepth3_14);
            ImportIO.Add(crc, centreOfGravityInY_15);
            // Returns the CRC's Inverse, as DeepHash also does, rather than the running register.
            return crc.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence: this entity names no other entity that it is attached to as
        /// an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like the content hash, except that the name and position references are hashed through
        /// AddDeepHash using the database and add-on table instead of the raw ids. The add-ons
        /// recorded for this entity's id are then folded in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // Same state-then-value rule for the profile type as in ComputeContentHash.
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value) crc.Add((byte)ProfileType.Value);
            ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
            ImportIO.Add(crc, OverallHeight);
            ImportIO.Add(crc, BaseWidth2);
            ImportIO.Add(crc, Radius);
            ImportIO.Add(crc, HeadWidth);
            ImportIO.Add(crc, HeadDepth2);
            ImportIO.Add(crc, HeadDepth3);
            ImportIO.Add(crc, WebThickness);
            ImportIO.Add(crc, BaseWidth4);
            ImportIO.Add(crc, BaseDepth1);
            ImportIO.Add(crc, BaseDepth2);
            ImportIO.Add(crc, BaseDepth3);
            ImportIO.Add(crc, CentreOfGravityInY);
            // A null table, or a table without this id, passes a null add-on list.
            List<IfcId> addOnsHere = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            // The add-on set hash is added as one more value after all attributes.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsHere, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Follows the same order as DeepHash: type check, profile type, deep comparison of both
        /// references across the two databases, numeric entries, then add-on sets. Any mismatch
        /// returns false immediately.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcCraneRailAShapeProfileDef other)) return false;
            if (ProfileType != other.ProfileType) return false;
            // Each reference is compared through its own database, so two entities whose
            // references have different ids can still be equal.
            if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
            if (OverallHeight != other.OverallHeight) return false;
            if (BaseWidth2 != other.BaseWidth2) return false;
            if (Radius != other.Radius) return false;
            if (HeadWidth != other.HeadWidth) return false;
            if (HeadDepth2 != other.HeadDepth2) return false;
            if (HeadDepth3 != other.HeadDepth3) return false;
            if (WebThickness != other.WebThickness) return false;
            if (BaseWidth4 != other.BaseWidth4) return false;
            if (BaseDepth1 != other.BaseDepth1) return false;
            if (BaseDepth2 != other.BaseDepth2) return false;
            if (BaseDepth3 != other.BaseDepth3) return false;
            if (CentreOfGravityInY != other.CentreOfGravityInY) return false;
            List<IfcId> addOnsHere = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            // The other entity's add-ons are looked up by its own id in its own table, since the
            // two ids may differ between databases.
            List<IfcId> addOnsItem = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherItemAddOns)) ? otherItemAddOns : null;
            // Both add-on lists and both databases are handed to the set comparison, which decides
            // the final result.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsHere, thisAddOns, other.Database, addOnsItem, itemAddOns, true);
        }
    }
}
