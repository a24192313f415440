/*
 * Represents an IFC2x3 open profile, defined by a single curve reference, as a record in an
 * IfcDatabase. Instances are made in three ways: parsed from positional attribute strings,
 * obtained through Spawn (which reuses an existing object with equal content), or re-created in
 * another database by AddCopyTo with remapped ids. Each construction path computes a content hash
 * once from profile type, name and curve and hands it to the protected constructor. SameContent
 * compares attribute entries directly, while DeepHash and DeepEquals resolve referenced ids
 * through the database and also fold in any add-on ids listed for this object.
 */
using NotIfc;
using System.Collections.Generic;
using System;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    // IfcArbitraryOpenProfileDef 
    public class IfcArbitraryOpenProfileDef : IfcProfileDef
    {
        
        /// <summary>
        /// Id of the profile's curve; ReferencedIfcIds reports it only when Data is Value and the
        /// id is not null.
        /// </summary>
        public readonly Entry<IfcId> Curve;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcArbitraryOpenProfileDef;
        }

        /// <summary>
        /// Registers the new object through AddToDatabase, so calling this constructor with a
        /// database adds the object to that database.
        /// </summary>
        public IfcArbitraryOpenProfileDef(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, 
            Entry<IfcId> profileName_2, 
            Entry<IfcId> curve_3)
            : this(database, id, 
            profileType_1, 
            profileName_2, 
            curve_3, 
            ComputeContentHash(profileType_1, profileName_2, curve_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object, which lets Spawn build a lookup probe with a null database
        /// and a null id.
        /// </summary>
        protected IfcArbitraryOpenProfileDef(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> curve_3,
            uint contentHash)
            : base(database, id,
            profileType_1, 
            profileName_2,
            contentHash)
        {
            Curve = curve_3;
        }

        public static IfcArbitraryOpenProfileDef Spawn(
            IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1, 
            Entry<IfcId> profileName_2, 
            Entry<IfcId> curve_3)
        {
            var hash = ComputeContentHash(profileType_1, profileName_2, curve_3);
            // The probe exists only for this lookup; a null result means no stored object has
            // matching content.
            var guids = db.ExistingIfcId(new IfcArbitraryOpenProfileDef(null, IfcId.Null, profileType_1, profileName_2, curve_3, hash));
            if (guids != null)
            {
                // When several objects match, the smallest id is returned, so repeated Spawn calls
                // give the same object.
                return (IfcArbitraryOpenProfileDef)db.GetObject(new IfcId(guids.Select(x=> x.Id).Min()));
            }
            // The next free id is one past the current maximum; for example, a maximum of 41 gives
            // 42. This constructor does not register, so the next line must call AddToDatabase.
            var result = new IfcArbitraryOpenProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, curve_3, hash);
            result.AddToDatabase();
            return result;
        }
        /// <summary>
        /// Every parse failure logs a warning, substitutes a null entry and clears the success
        /// flag, but an object is still built and registered either way.
        /// </summary>
        public static (bool, IfcBase) TryArbitraryOpenProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string entry;
            var succeed = true;
            // A position absent from data is read as "$"; for example, with two strings the curve
            // is parsed from "$".
            entry = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<IfcProfileTypeEnum> profileType_1))
            {
                succeed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcArbitraryOpenProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from {entry}");
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            entry = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<IfcId> profileName_2))
            {
                succeed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcArbitraryOpenProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry}");
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entry = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(entry, out Entry<IfcId> curve_3))
            {
                succeed = false;
                Messages.Handle(Messages.Type.Warning, $"IfcArbitraryOpenProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry}");
                curve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (succeed, new IfcArbitraryOpenProfileDef(database, id, 
                profileType_1, 
                profileName_2, 
                curve_3));
        }
        public override string ToString()
        {
            return $"{ImportIO.ToIfcString(IfcId)}= IFCARBITRARYOPENPROFILEDEF({ImportIO.ToIfcString(this.ProfileType)}," +
                $"{ImportIO.SelectToIfcString(ProfileName, Database)}," +
                $"{ImportIO.ToIfcString(Curve)});";
        }
        /// <summary>
        /// Yields the base class's references first, then the curve.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (Curve.Data == DataEntry.Value)
            {
                var curveId = Curve.Value;
                if (!curveId.IsNull)
                {
                    yield return Curve.Value;
                }
            }
        }
        
        /// <summary>
        /// Ids are translated through map, while ProfileType holds no id and is passed through
        /// unchanged. The public constructor registers the copy in other, so newObject is never
        /// used after this call.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var newProfileName = ProfileName.IfcIdCopy(map);
            var newCurve = Curve.IfcIdCopy(map);

            var newObject = new IfcArbitraryOpenProfileDef(
            other,  newId,
            this.ProfileType, 
            newProfileName, 
            newCurve);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The ClassId test rejects subclasses that override ClassId, which the type pattern
            // alone would accept.
            return item is IfcArbitraryOpenProfileDef ifcT
            && IfcClassId.IfcArbitraryOpenProfileDef == ifcT.ClassId()
            && ProfileType == ifcT.ProfileType
            && ProfileName == ifcT.ProfileName
            && Curve == ifcT.Curve;
        }

        /// <summary>
        /// Data is always hashed and the enum byte only when a value is present, so two null
        /// profile types hash alike whatever fallback value they carry.
        /// </summary>
        static uint ComputeContentHash(
            Entry<IfcProfileTypeEnum> profileType_1, 
            Entry<IfcId> profileName_2, 
            Entry<IfcId> curve_3)
        {
            var crc = new Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
                crc.Add((byte)profileType_1.Value);
            crc.Add(profileName_2);
            crc.Add(curve_3);
            return crc.Inverse;
        }
        
        /// <summary>
        /// Returns nothing because this entity is not attached to any other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes through referenced objects rather than raw ids, then folds in the add-on set
        /// registered under this object's id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
                crc.Add((byte)ProfileType.Value);
            crc.AddDeepHash(Database, ProfileName, addOns);
            crc.AddDeepHash(Database, Curve, addOns);
            // If addOns is null or has no key for this id, null is passed, which
            // DeepHashExpressSet receives as the add-on set.
            var moreAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var moreAddOnsValue) ? moreAddOnsValue : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, moreAddOns, addOns, true));

            return crc.Inverse;
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            // The cheap type and profile-type checks run before the deep comparisons, which follow
            // references into each database.
            if (item == null) return false;
            if (!(item is IfcArbitraryOpenProfileDef ifc)) return false;
            if (IfcClassId.IfcArbitraryOpenProfileDef != ifc.ClassId()) return false;
            if (this.ProfileType != ifc.ProfileType) return false;
            if (!this.Database.DeepEquals(this.ProfileName, thisAddOns, ifc.Database, ifc.ProfileName, itemAddOns)) { return false; }
            if (!this.Database.DeepEquals(this.Curve, thisAddOns, ifc.Database, ifc.Curve, itemAddOns)) { return false; }

            // Add-ons are looked up in each side's own dictionary by that side's id, and a missing
            // entry becomes null on that side only.
            var myMoreAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var myMoreAddOnsValue) ? myMoreAddOnsValue : null;
            var otherMoreAddOns = itemAddOns != null && itemAddOns.TryGetValue(ifc.IfcId, out var otherMoreAddOnsValue) ? otherMoreAddOnsValue : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myMoreAddOns, thisAddOns, ifc.Database, otherMoreAddOns, itemAddOns, true);
        }
    }
}
