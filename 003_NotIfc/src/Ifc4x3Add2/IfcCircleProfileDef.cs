/*
 * Models a circular profile with a profile type, a name reference, a position reference and a
 * radius, stored in an IfcDatabase, and is the base that the hollow circle profile extends. The
 * protected constructor assigns fields and forwards a precomputed content hash without
 * registering, so a subclass can supply a hash over its own fields. The public constructor and
 * Spawn add the registration, with Spawn first reusing the lowest-id object the database reports
 * for an equal probe. Both equality checks also require the other object's class id to be
 * IfcCircleProfileDef, so a subclass instance never compares equal to a plain circle profile.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    // Type = ENTITY
    public class IfcCircleProfileDef : IfcParameterizedProfileDef
    {
        /// <summary>
        /// The only field this class adds to its base; the subclass sets it through the protected
        /// constructor.
        /// </summary>
        public readonly Entry<double> Radius;
        
        public override IfcClassId ClassId() {
            return IfcClassId.IfcCircleProfileDef;
        }
        
        /// <summary>
        /// Registers immediately under the given id; this is the path used by the parser and by
        /// AddCopyTo.
        /// </summary>
        public IfcCircleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4)
            : this(database, id, profileType_1, profileName_2, position_3, radius_4, ComputeContentHash(profileType_1, profileName_2, position_3, radius_4)) {
            AddToDatabase();
        }
        
        /// <summary>
        /// Protected rather than private so the hollow subclass can pass its own five-field hash
        /// and handle registration itself.
        /// </summary>
        protected IfcCircleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4, uint contentHash)
                 : base(database, id, profileType_1, profileName_2, position_3, contentHash) {
            Radius = radius_4;
        }
        
        public static IfcCircleProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4) {
            uint crc = ComputeContentHash(profileType_1, profileName_2, position_3, radius_4);
            // The probe, with a null database and IfcId.Null, is never registered; a null result
            // means nothing matching was reported.
            var existing = db.ExistingIfcId(new IfcCircleProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, radius_4, crc));
            // The smallest reported id is chosen, so one object is returned even when duplicates
            // exist.
            if (existing != null) 
                return (IfcCircleProfileDef)db.GetObject(new IfcId(
                    existing.Select(x => x.Id).Min()));
            // A new id is one past the current maximum; for example, a maximum of 7 gives 8.
            var item = new IfcCircleProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, radius_4, crc);
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Four fields are read in order, and missing ones are read as "$". Each parse failure is
        /// logged, stored as a Null entry and clears the returned flag, yet the object is still
        /// registered under id.
        /// </summary>
        public static (bool, IfcBase) TryCircleProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data) {
            bool all = true;
            string item = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcProfileTypeEnum> arg_0)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + item);
                arg_0 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            item = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> arg_1)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                arg_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> arg_2)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                arg_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> arg_3)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                arg_3 = new Entry<double>(DataEntry.Null, 0);
            }
            return (all, new IfcCircleProfileDef(database, id, arg_0, arg_1, arg_2, arg_3));
        }
        
        /// <summary>
        /// ProfileName is written through the select writer with the database; the other fields use
        /// the plain writer, in parse order.
        /// </summary>
        public override string ToString() {
            return
                ImportIO.ToIfcString(IfcId) + "= IFCCIRCLEPROFILEDEF(" + ImportIO.ToIfcString(ProfileType) + ","
                + ImportIO.SelectToIfcString(ProfileName, Database) + ","
                + ImportIO.ToIfcString(Position) + ","
                + ImportIO.ToIfcString(Radius) + ");";
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// The name and position are remapped through map, and the type and radius are reused. The
        /// subclass overrides this, so its wall thickness is not lost on copy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId new_IfcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> new_ProfileName = ProfileName.IfcIdCopy(map);
            Entry<IfcId> new_Position = Position.IfcIdCopy(map);
            new IfcCircleProfileDef(other, new_IfcId, ProfileType, new_ProfileName, new_Position, Radius);
        }

        public override bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        /// <summary>
        /// The `is` test also accepts the hollow subclass, so the class id check is what keeps a
        /// hollow profile from matching a plain one.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item != null && item is IfcCircleProfileDef obj)
                return
                    true
                    && IfcClassId.IfcCircleProfileDef == obj.ClassId()
                    && ProfileType == obj.ProfileType
                    && ProfileName == obj.ProfileName
                    && Position == obj.Position
                    && Radius == obj.Radius
                    ;
            return false;
        }

        /// <summary>
        /// The DataEntry byte of the profile type is always hashed, and the enum value only when
        /// set. For example, Null adds one byte and a set value adds two. The references and radius
        /// follow in field order.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4) {
            Crc32 crc = new Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
                crc.Add((byte)(profileType_1.Value));
            ImportIO.Add(crc, profileName_2);
            ImportIO.Add(crc, position_3);
            ImportIO.Add(crc, radius_4);
            return crc.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The references are hashed through their target objects, so equal content stored under
        /// different ids can hash alike. The add-on list for this id is null when there is no
        /// entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc = new Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
                crc.Add((byte)(ProfileType.Value));
            ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
            ImportIO.Add(crc, Radius);
            var selfAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var tmp_1)) ? tmp_1 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcCircleProfileDef obj)) return false;
            // This is the same class id guard as in SameContent, so a hollow subclass instance is
            // rejected before any field is compared.
            if (IfcClassId.IfcCircleProfileDef != obj.ClassId()) return false;
            if (ProfileType != obj.ProfileType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, obj.Database, obj.ProfileName, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, obj.Database, obj.Position, itemAddOns))
                return false;
            if (Radius != obj.Radius)
                return false;
            // Each object's add-on list is fetched from its own dictionary by its own id before
            // the sets are compared.
            var selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp_1)) ? tmp_1 : null;
            var itemAddOnsItem = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var tmp_2)) ? tmp_2 : null;
            return (SharedDeepComparison.DeepEqualsExpressSet(
                Database, selfAddOns, thisAddOns,
                obj.Database, itemAddOnsItem, itemAddOns, true
            ));
        }

    }
}
