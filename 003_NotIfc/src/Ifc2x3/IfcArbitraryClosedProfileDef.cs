/*
 * Holds a profile definition that adds an outer-curve reference to the profile type and profile
 * name kept by IfcProfileDef. The class is not sealed and has a protected constructor, so other
 * types can derive from it, and SameContent and DeepEquals reject any object whose ClassId is not
 * exactly this class. Instances come from parsing, from Spawn, which returns a matching stored
 * object or registers a new one, and from AddCopyTo into another database. The profile type is an
 * enum and is hashed as raw bytes, while the name and curve are id entries that deep comparison
 * follows through the database. AddOnTo returns nothing, so callAsAddOn changes nothing in
 * DeepHash or DeepEquals.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public class IfcArbitraryClosedProfileDef : IfcProfileDef
    { 
        public readonly Entry<IfcId> OuterCurve;
        public override IfcClassId ClassId() => IfcClassId.IfcArbitraryClosedProfileDef;
        /// <summary>
        /// Computes this class's content hash and registers the object; a derived type cannot reuse
        /// this path, because the hash method is private and this constructor always registers.
        /// </summary>
        public IfcArbitraryClosedProfileDef(IfcDatabase database,
                       IfcId id,
                      Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3)
                      : this(database, id, profileType_1, profileName_2, outerCurve_3, ComputeContentHash(profileType_1, profileName_2, outerCurve_3)) {  AddToDatabase(); }
        /// <summary>
        /// Hands type, name and hash to IfcProfileDef and stores only the outer curve, without
        /// registering the object.
        /// </summary>
        protected IfcArbitraryClosedProfileDef(IfcDatabase database,
                       IfcId id,
                      Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3, uint contentHash)
                      : base(database, id, profileType_1, profileName_2, contentHash)
        { 
            this.OuterCurve = outerCurve_3;
        }
        public static IfcArbitraryClosedProfileDef Spawn(IfcDatabase db ,
                      Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3)
        {
            var contentHash = ComputeContentHash(profileType_1, profileName_2, outerCurve_3);
            // The probe has no database and a null id and, built through the constructor that does
            // not register, never enters db.
            var existing = db.ExistingIfcId(new IfcArbitraryClosedProfileDef(null, IfcId.Null, profileType_1, profileName_2, outerCurve_3, contentHash));
            // If more than one stored object matches, the lowest id is chosen, e.g. 3 and 8 give
            // 3.
            if (existing != null) return (IfcArbitraryClosedProfileDef)(db.GetObject(new IfcId(existing.Min(x => x.Id))));
            // Uses the current maximum id plus one, e.g. 57 becomes 58.
            var newObject = new IfcArbitraryClosedProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, outerCurve_3, contentHash);
            newObject.AddToDatabase();
            return newObject;
        } 
        /// <summary>
        /// Parses type, name and curve from positions 0 to 2, reading a missing one as "$", the
        /// STEP unset token. A failure logs an error and substitutes a Null entry, using
        /// IfcProfileTypeEnum.NULL for the type, and the object is still built and registered with
        /// the flag false.
        /// </summary>
        public static (bool, IfcBase) TryArbitraryClosedProfileDefFromIfcString(IfcDatabase database
                 , IfcId id, QGuid cId,List<string> data)
        {
            bool result = true;
            string s = "";
            if (0 < data.Count) { s = data[0]; } else s = "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcProfileTypeEnum> profileType_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcArbitraryClosedProfileDef)} { ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from {s}");
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            if (1 < data.Count) { s = data[1]; } else s = "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> profileName_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcArbitraryClosedProfileDef)} { ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            if (2 < data.Count) { s = data[2]; } else s = "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> outerCurve_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcArbitraryClosedProfileDef)} { ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                outerCurve_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (result, new IfcArbitraryClosedProfileDef(database,
                id, profileType_1, profileName_2, outerCurve_3));
        }
        /// <summary>
        /// ProfileName goes through SelectToIfcString with the database, the type and the curve
        /// through ToIfcString.
        /// </summary>
        public override string ToString()
        => ImportIO.ToIfcString(this.IfcId) + "= IFCARBITRARYCLOSEDPROFILEDEF(" +
             ImportIO.ToIfcString(ProfileType) +
                 "," + ImportIO.SelectToIfcString(ProfileName, Database) +
                 "," + ImportIO.ToIfcString(OuterCurve) + ");";
        /// <summary>
        /// Yields the base class's referenced ids first and then the outer curve when it holds a
        /// non-null value.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
            {
                yield return item;
            }
            if (OuterCurve.Data == DataEntry.Value)
            {
                var id = OuterCurve.Value;
                if (!id.IsNull) yield return OuterCurve.Value;
            }
        }
        public override void AddCopyTo(
    Dictionary<IfcId, IfcId> map
    , IfcDatabase other)
        {
            // ProfileType is passed on unchanged because it holds no ids; the own id, name and
            // curve are mapped through map.
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> profileName_2 = this.ProfileName.IfcIdCopy(map);
            Entry<IfcId> outerCurve_3 = this.OuterCurve.IfcIdCopy(map);
            new IfcArbitraryClosedProfileDef(other, id, this.ProfileType, profileName_2, outerCurve_3);
        }
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// The exact ClassId test keeps an instance of a derived class from matching this class
        /// even when the shared fields agree.
        /// </summary>
        public override bool SameContent(IIfcBase item)
      => item is IfcArbitraryClosedProfileDef typedItem
      ? IfcClassId.IfcArbitraryClosedProfileDef == typedItem.ClassId() &&
         this.ProfileType == typedItem.ProfileType &&
         this.ProfileName == typedItem.ProfileName &&
           this.OuterCurve == typedItem.OuterCurve
      : false;

        /// <summary>
        /// Adds the DataEntry state byte and, only when a value is present, the enum value byte, so
        /// a Null type and a Value type differ in the hash, followed by name and curve.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> outerCurve_3)
        {
            Crc32 crc = new Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) crc.Add((byte)profileType_1.Value);
            ImportIO.Add(crc, profileName_2);
            ImportIO.Add(crc, outerCurve_3);
            return crc.Inverse;
        }
        /// <summary>
        /// Nothing is reported as an attachment target, so this object is never handled as an
        /// add-on of another.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes the profile type the same way ComputeContentHash does, then the name and curve
        /// through the database, then the add-ons stored under this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns,
                            bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value) crc32.Add((byte)ProfileType.Value);
            crc32.AddDeepHash(this.Database, ProfileName, addOns);
            crc32.AddDeepHash(this.Database, OuterCurve, addOns);
            List<IfcId> idList;
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out idList) ? idList : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(
                this.Database, thisAddOns, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Checks type and exact ClassId, compares the profile type directly, then compares name
        /// and curve through both databases, and last the add-on lists of both ids.
        /// </summary>
        public override bool DeepEquals(
    Dictionary<IfcId, List<IfcId>> thisAddOns,
    IIfcBase item,
    Dictionary<IfcId, List<IfcId>> itemAddOns,
    bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcArbitraryClosedProfileDef typed)) return false;
            if (IfcClassId.IfcArbitraryClosedProfileDef != typed.ClassId()) return false;
            if (this.ProfileType != typed.ProfileType) return false;
            if (!this.Database.DeepEquals(
                this.ProfileName, thisAddOns, typed.Database, typed.ProfileName, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(
                this.OuterCurve, thisAddOns, typed.Database, typed.OuterCurve, itemAddOns))
            {
                return false;
            }
            List<IfcId> idList;
            List<IfcId> lhsAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out idList) ? idList : null;
            List<IfcId> rhsAddOns = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out idList) ? idList : null;

            return SharedDeepComparison.DeepEqualsExpressSet(
                this.Database, lhsAddOns, thisAddOns, typed.Database, rhsAddOns, itemAddOns, true);
        }
    }
}
