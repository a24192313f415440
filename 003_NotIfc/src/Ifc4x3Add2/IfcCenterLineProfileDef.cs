/*
 * Represents a centre-line profile, an open profile that adds a Thickness to the base type's
 * profile type, name and curve, and keeps it in an IfcDatabase. Spawn deduplicates by a CRC
 * content hash before allocating a new id. The parser reads four positional STEP values, and
 * ToString writes them back in that order. Copying, shallow equality, and deep hashing and
 * comparison round out how instances are matched and moved between databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
#nullable enable
    public sealed class IfcCenterLineProfileDef : IfcArbitraryOpenProfileDef
    {
        /// <summary>
        /// A plain double, so it adds no references and is hashed and compared by value.
        /// </summary>
        public readonly Entry<double> Thickness;
        public override IfcClassId ClassId() => IfcClassId.IfcCenterLineProfileDef;
        /// <summary>
        /// Registers itself in the database; used by the parser and AddCopyTo.
        /// </summary>
        public IfcCenterLineProfileDef(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> curve_3,
            Entry<double> thickness_4)
            : this(database, id, profileType_1, profileName_2, curve_3, thickness_4, ComputeContentHash(profileType_1, profileName_2, curve_3, thickness_4))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register, so Spawn can build a lookup probe without side effects.
        /// </summary>
        private IfcCenterLineProfileDef(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> curve_3,
            Entry<double> thickness_4,
            UInt32 contentHash)
            : base(database, id, profileType_1, profileName_2, curve_3, contentHash)
        {
            this.Thickness = thickness_4;
        }

        public static IfcCenterLineProfileDef Spawn(
            IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> curve_3,
            Entry<double> thickness_4)
        {
            UInt32 newContentHash = ComputeContentHash(profileType_1, profileName_2, curve_3, thickness_4);
            IEnumerable<IfcId>? existing = db.ExistingIfcId(new IfcCenterLineProfileDef(null!, IfcId.Null, profileType_1, profileName_2, curve_3, thickness_4, newContentHash));
            if (existing != null)
            {
                // Among several matches the smallest id is returned, for example #7 from {12, 7}.
                return (IfcCenterLineProfileDef)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            else
            {
                // The new id is one above the current maximum: 40 becomes 41.
                IfcCenterLineProfileDef entity = new IfcCenterLineProfileDef(db, new IfcId(db.MaxIfcId() + 1),
                profileType_1,
                profileName_2,
                curve_3,
                thickness_4, newContentHash);
                // Needed because the private constructor skips registration.
                entity.AddToDatabase();
                return entity;
            }
        }
        /// <summary>
        /// Parses four positional values. A failure logs an error, substitutes a Null entry (NULL
        /// for the enum) and clears the flag, and the entity is still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryCenterLineProfileDefFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
#nullable enable
            bool result = true;
            string dataString;
            // A missing position is read as "$", the STEP unset marker.
            dataString = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcProfileTypeEnum> profileType_1))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCenterLineProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + dataString);
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            dataString = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> profileName_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCenterLineProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> curve_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCenterLineProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
                curve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataString, out Entry<double> thickness_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCenterLineProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataString);
                thickness_4 = new Entry<double>(DataEntry.Null, 0.0);
            }
            return (result, new IfcCenterLineProfileDef(
                database,
                id,
                profileType_1,
                profileName_2,
                curve_3,
                thickness_4));
        }
        /// <summary>
        /// ProfileName is written through the database with SelectToIfcString, unlike the other
        /// attributes, which format themselves.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCCENTERLINEPROFILEDEF(" +
                ProfileType.ToIfcString() + "," +
                ProfileName.SelectToIfcString(Database) + "," +
                Curve.ToIfcString() + "," +
                Thickness.ToIfcString() +
                ");";

        /// <summary>
        /// Thickness is a double, so the base's references are the full set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Remaps the id, ProfileName and Curve through map. ProfileType and Thickness hold no ids
        /// and are copied as they are.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idC = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> profileName_2C = ProfileName.IfcIdCopy(map);
            Entry<IfcId> curve_3C = Curve.IfcIdCopy(map);
            new IfcCenterLineProfileDef(other, idC,
            ProfileType,
            profileName_2C,
            curve_3C,
            Thickness);
        }

        public override bool SameData(IIfcBase item) => this.SameContent(item);

        /// <summary>
        /// Ignores IfcId, matching the content-only sense of sameness that Spawn's lookup uses.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcCenterLineProfileDef o)
            {
                return
                ProfileType == o.ProfileType &&
                ProfileName == o.ProfileName &&
                Curve == o.Curve &&
                Thickness == o.Thickness;
            }
            return false;
        }

        /// <summary>
        /// The enum is hashed as its presence state byte, followed by its value byte only when a
        /// value is present. As a result, a Null or unset entry's leftover value never changes the
        /// hash.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> curve_3, Entry<double> thickness_4)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
            {
                crc.Add((byte)profileType_1.Value);
            }
            // The remaining attributes are hashed in declaration order; changing this order
            // changes hashes of identical content.
            crc.Add(profileName_2);
            crc.Add(curve_3);
            crc.Add(thickness_4);
            return crc.Inverse;
        }
        /// <summary>
        /// Attaches to no other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes the enum exactly as ComputeContentHash does. It then follows ProfileName and
        /// Curve into the database, so equal structures under different ids hash alike, and folds
        /// in this entity's add-ons, or null when it has none.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, Boolean callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
            {
                crc.Add((byte)ProfileType.Value);
            }
            crc.AddDeepHash(this.Database, ProfileName, addOns);
            crc.AddDeepHash(this.Database, Curve, addOns);
            crc.Add(Thickness);
            List<IfcId>? thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId>? newThisAddOns) ? newThisAddOns : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks the same attributes in the same order as DeepHash, returning on the first
        /// mismatch, and compares add-on sets last. Keep the two methods in step so deep-equal
        /// entities keep equal hashes.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, Boolean callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcCenterLineProfileDef v)) return false;
            if (!(ProfileType == v.ProfileType)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, ProfileName, thisAddOns, v.Database, v.ProfileName, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, Curve, thisAddOns, v.Database, v.Curve, itemAddOns)) return false;
            if (!(Thickness == v.Thickness)) return false;
            List<IfcId>? thisAddOns_2 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? newThisAddOns) ? newThisAddOns : null;
            List<IfcId>? itemAddOns_2 = itemAddOns != null && itemAddOns.TryGetValue(v.IfcId, out List<IfcId>? newItemAddOns) ? newItemAddOns : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_2, thisAddOns, v.Database, itemAddOns_2, itemAddOns, true);
        }
    }
#nullable restore
}
