/*
 * Defines the derived profile entity, which adds references to a parent profile, an operator and a
 * label on top of the inherited profile type and name. It has no global id, so Spawn deduplicates
 * by content: it builds an unregistered probe and returns any existing object with equal content
 * before it allocates a new id. The public constructor registers its object with the database,
 * while the protected one only fills fields, which lets the probe exist outside any database. The
 * hash, the content comparison and the deep hash/equality all walk the same attributes in the same
 * order.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;
    using Type = Obtevia.Messages.Type;

    public class IfcDerivedProfileDef : IfcProfileDef
    {
        /// <summary>
        /// ParentProfile, Operator and Label are set once in the protected constructor. An unset
        /// value is represented by the entry's Data state, not by a null field.
        /// </summary>
        public readonly Entry<IfcId> ParentProfile;
        public readonly Entry<IfcId> Operator;
        public readonly Entry<IfcId> Label;

        public override IfcClassId ClassId() => IfcClassId.IfcDerivedProfileDef;

        public IfcDerivedProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
            : this(database, id, profileType_1, profileName_2, parentProfile_3, operator_4, label_5, ComputeContentHash(profileType_1, profileName_2, parentProfile_3, operator_4, label_5))
            => AddToDatabase();

        /// <summary>
        /// Does not call AddToDatabase, so objects built only through this constructor stay out of
        /// the database until registered explicitly, as Spawn does.
        /// </summary>
        protected IfcDerivedProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5, UInt32 contentHash)
            : base(database, id, profileType_1, profileName_2, contentHash)
        {
            ParentProfile = parentProfile_3;
            Operator = operator_4;
            Label = label_5;
        }
        
        /// <summary>
        /// Returns an existing equal object when one exists, so calling Spawn twice with identical
        /// arguments yields the same instance and adds only one entry.
        /// </summary>
        public static IfcDerivedProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
        {
            var contentHash = ComputeContentHash(profileType_1, profileName_2, parentProfile_3, operator_4, label_5);
            // The probe has a null database and IfcId.Null. It serves only as the lookup key for
            // ExistingIfcId and is never registered.
            var sameItems = db.ExistingIfcId(new IfcDerivedProfileDef(null, IfcId.Null, profileType_1, profileName_2, parentProfile_3, operator_4, label_5, contentHash));
            if (sameItems != null)
                return (IfcDerivedProfileDef)db.GetObject(new IfcId(sameItems.Select(x => x.Id).Min()));
            var item = new IfcDerivedProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, parentProfile_3, operator_4, label_5, contentHash);
            // This explicit registration is needed because the protected constructor above does
            // not register the object.
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Reads positional attributes data[0] through data[4], and the guid argument is ignored
        /// because this entity has none. A failed field logs an error, sets the first return value
        /// to false and falls back to a Null entry; the object is still built and registered by the
        /// public constructor.
        /// </summary>
        public static (bool, IfcBase) TryDerivedProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
        {
            var valid = true;
            var s = 0 < data.Count ? data[0] : "$";
            Entry<IfcProfileTypeEnum> profileType_1;
            if (!ImportIO.TryFromIfcString(s, out profileType_1))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDerivedProfileDef {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from {s}");
                // The enum fallback uses IfcProfileTypeEnum.NULL with a Null data state, matching
                // the Null IfcId used for the reference fields.
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> profileName_2;
            if (!ImportIO.TryFromIfcString(s, out profileName_2))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDerivedProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> parentProfile_3;
            if (!ImportIO.TryFromIfcString(s, out parentProfile_3))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDerivedProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                parentProfile_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> operator_4;
            if (!ImportIO.TryFromIfcString(s, out operator_4))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDerivedProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                operator_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> label_5;
            if (!ImportIO.TryFromIfcString(s, out label_5))
            {
                valid = false;
                Messages.Handle(Type.Error, $"IfcDerivedProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
                label_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (valid, new IfcDerivedProfileDef(database, id, profileType_1, profileName_2, parentProfile_3, operator_4, label_5));
        }
        
        /// <summary>
        /// Profile name and label are select values written with the database's help. ParentProfile
        /// and Operator are plain references written as ids.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCDERIVEDPROFILEDEF({ProfileType.ToIfcString()},{ImportIO.SelectToIfcString(ProfileName, Database)},{ParentProfile.ToIfcString()},{Operator.ToIfcString()},{ImportIO.SelectToIfcString(Label, Database)});";

        /// <summary>
        /// Yields the inherited references, then each of the three own reference attributes, but
        /// only when it holds a value and that value is not the null id. Unset or derived entries
        /// are skipped.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var r in base.ReferencedIfcIds())
                yield return r;
            if (ParentProfile.Data == DataEntry.Value && !ParentProfile.Value.IsNull)
                yield return ParentProfile.Value;
            if (Operator.Data == DataEntry.Value && !Operator.Value.IsNull)
                yield return Operator.Value;
            if (Label.Data == DataEntry.Value && !Label.Value.IsNull)
                yield return Label.Value;
        }

        /// <summary>
        /// ProfileType is passed through unchanged because it is an enum with no ids to remap.
        /// Every reference attribute goes through map before the copy is registered in the other
        /// database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId_03 = IfcId.IfcIdCopy(map);
            var profileName_21 = ProfileName.IfcIdCopy(map);
            var parentProfile_31 = ParentProfile.IfcIdCopy(map);
            var operator_41 = Operator.IfcIdCopy(map);
            var label_51 = Label.IfcIdCopy(map);
            new IfcDerivedProfileDef(other, ifcId_03, ProfileType, profileName_21, parentProfile_31, operator_41, label_51);
        }

        /// <summary>
        /// Data equality is the same as content equality because there is no global id or owner
        /// history to compare.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item) => item is IfcDerivedProfileDef other && IfcClassId.IfcDerivedProfileDef == other.ClassId() && ProfileType == other.ProfileType && ProfileName == other.ProfileName && ParentProfile == other.ParentProfile && Operator == other.Operator && Label == other.Label;

        /// <summary>
        /// The profile type contributes its Data state byte, and its value byte only when a value
        /// is present. An unset and a derived profile type therefore hash differently, but neither
        /// hashes a value.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> parentProfile_3, Entry<IfcId> operator_4, Entry<IfcId> label_5)
        {
            var crc = new Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
                crc.Add((byte)profileType_1.Value);
            ImportIO.Add(crc, profileName_2);
            ImportIO.Add(crc, parentProfile_3);
            ImportIO.Add(crc, operator_4);
            ImportIO.Add(crc, label_5);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Mirrors ComputeContentHash for the profile type, then hashes the structures that the
        /// references lead to instead of their raw ids, and finally adds the add-ons recorded for
        /// this IfcId.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
                crc.Add((byte)ProfileType.Value);
            ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ParentProfile, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Operator, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Label, addOns);
            List<IfcId> t;
            var theseAddOns = addOns != null && addOns.TryGetValue(IfcId, out t) ? t : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
            return crc.Inverse;
        }

        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcDerivedProfileDef other))
                return false;
            if (IfcClassId.IfcDerivedProfileDef != other.ClassId())
                return false;
            // The profile type holds no reference, so it is compared directly rather than through
            // the deep comparison helpers.
            if (ProfileType != other.ProfileType)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ParentProfile, thisAddOns, other.Database, other.ParentProfile, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Operator, thisAddOns, other.Database, other.Operator, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Label, thisAddOns, other.Database, other.Label, itemAddOns))
                return false;
            List<IfcId> t;
            var theseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out t) ? t : null;
            List<IfcId> u;
            // Each side's add-on list is looked up by its own IfcId. A missing dictionary or
            // missing entry becomes null before the shared comparison.
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out u) ? u : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
