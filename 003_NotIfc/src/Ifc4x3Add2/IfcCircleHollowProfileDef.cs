/*
 * Models a hollow circular profile: the circle profile's type, name, position and radius plus a
 * wall thickness, stored in an IfcDatabase. A content hash over all five fields is computed before
 * construction and passed up through the base's protected constructor. The public constructor then
 * registers the object, and Spawn probes the database with an unregistered instance to reuse the
 * lowest-id object it reports. Parsing reads five string fields in order, and ToString writes an
 * IFCCIRCLEHOLLOWPROFILEDEF record in the same order. Equality comes in a shallow form over field
 * values and a deep form that follows the name and position references.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    // Type = ENTITY
    public sealed class IfcCircleHollowProfileDef : IfcCircleProfileDef
    {
        /// <summary>
        /// The fifth attribute, after the four inherited ones; it comes last in the parse order,
        /// the output record, the content hash and both equality checks.
        /// </summary>
        public readonly Entry<double> WallThickness;
        
        public override IfcClassId ClassId() {
            return IfcClassId.IfcCircleHollowProfileDef;
        }
        
        /// <summary>
        /// Registers immediately under the given id, with a hash that also covers the wall
        /// thickness, which the base's own hash would leave out.
        /// </summary>
        public IfcCircleHollowProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4, Entry<double> wallThickness_5)
            : this(database, id, profileType_1, profileName_2, position_3, radius_4, wallThickness_5, ComputeContentHash(profileType_1, profileName_2, position_3, radius_4, wallThickness_5)) {
            AddToDatabase();
        }
        
        /// <summary>
        /// Goes through the base's protected constructor, which does not register, so registration
        /// happens only in the public constructor or in Spawn.
        /// </summary>
        private IfcCircleHollowProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4, Entry<double> wallThickness_5, uint contentHash)
                 : base(database, id, profileType_1, profileName_2, position_3, radius_4, contentHash) {
            WallThickness = wallThickness_5;
        }
        
        public static IfcCircleHollowProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4, Entry<double> wallThickness_5) {
            uint crc = ComputeContentHash(profileType_1, profileName_2, position_3, radius_4, wallThickness_5);
            // The probe has a null database and IfcId.Null and is never registered; a null result
            // means no existing object was reported.
            var existing = db.ExistingIfcId(new IfcCircleHollowProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, radius_4, wallThickness_5, crc));
            // The smallest reported id wins, and the cast assumes the object stored there is a
            // hollow circle profile.
            if (existing != null) 
                return (IfcCircleHollowProfileDef)db.GetObject(new IfcId(
                    existing.Select(x => x.Id).Min()));
            // A new id is one past the current maximum; for example, a maximum of 99 gives 100.
            var item = new IfcCircleHollowProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, radius_4, wallThickness_5, crc);
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Each of the five fields falls back to "$" when the list is too short. A failure logs an
        /// error, stores a Null entry and clears the flag, but the object is still constructed and
        /// registered under id.
        /// </summary>
        public static (bool, IfcBase) TryCircleHollowProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data) {
            bool all = true;
            string item = data.Count > 0 ? data[0] : "$";
            // A profile type that fails to parse becomes a Null entry holding
            // IfcProfileTypeEnum.NULL.
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcProfileTypeEnum> arg_0)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + item);
                arg_0 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }
            item = data.Count > 1 ? data[1] : "$";
            // ProfileName is read here as a plain id, although ToString writes it through the
            // select writer.
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> arg_1)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                arg_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> arg_2)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                arg_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> arg_3)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                arg_3 = new Entry<double>(DataEntry.Null, 0);
            }
            // The wall thickness is the fifth field, so a record with only four fields reads it as
            // "$".
            item = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> arg_4)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                arg_4 = new Entry<double>(DataEntry.Null, 0);
            }
            return (all, new IfcCircleHollowProfileDef(database, id, arg_0, arg_1, arg_2, arg_3, arg_4));
        }
        
        /// <summary>
        /// ProfileName is written with the select writer and the database; Position uses the plain
        /// writer.
        /// </summary>
        public override string ToString() {
            return
                ImportIO.ToIfcString(IfcId) + "= IFCCIRCLEHOLLOWPROFILEDEF(" + ImportIO.ToIfcString(ProfileType) + ","
                + ImportIO.SelectToIfcString(ProfileName, Database) + ","
                + ImportIO.ToIfcString(Position) + ","
                + ImportIO.ToIfcString(Radius) + ","
                + ImportIO.ToIfcString(WallThickness) + ");";
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// The two reference fields are remapped through map, and the type, radius and wall
        /// thickness are reused unchanged. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId new_IfcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> new_ProfileName = ProfileName.IfcIdCopy(map);
            Entry<IfcId> new_Position = Position.IfcIdCopy(map);
            new IfcCircleHollowProfileDef(other, new_IfcId, ProfileType, new_ProfileName, new_Position, Radius, WallThickness);
        }

        public override bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        /// <summary>
        /// The class is sealed, so the `is` test alone rules out other types and no class id check
        /// is needed here.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item != null && item is IfcCircleHollowProfileDef obj)
                return
                    true
                    && ProfileType == obj.ProfileType
                    && ProfileName == obj.ProfileName
                    && Position == obj.Position
                    && Radius == obj.Radius
                    && WallThickness == obj.WallThickness
                    ;
            return false;
        }

        /// <summary>
        /// The enum's DataEntry byte is always added, and its value byte only when it is set. For
        /// example, a Null type adds one byte and a set type adds two, so Null entries hash alike
        /// whatever placeholder they hold.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4, Entry<double> wallThickness_5) {
            Crc32 crc = new Crc32();
            crc.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value)
                crc.Add((byte)(profileType_1.Value));
            ImportIO.Add(crc, profileName_2);
            ImportIO.Add(crc, position_3);
            ImportIO.Add(crc, radius_4);
            ImportIO.Add(crc, wallThickness_5);
            return crc.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Uses the same enum handling as the content hash, then hashes both references through
        /// their target objects and adds the add-on list for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc = new Crc32();
            crc.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value)
                crc.Add((byte)(ProfileType.Value));
            ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
            ImportIO.Add(crc, Radius);
            ImportIO.Add(crc, WallThickness);
            var selfAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var tmp_1)) ? tmp_1 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// The cheap value check on ProfileType runs before the two references are followed into
        /// their databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcCircleHollowProfileDef obj)) return false;
            if (ProfileType != obj.ProfileType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, obj.Database, obj.ProfileName, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, obj.Database, obj.Position, itemAddOns))
                return false;
            if (Radius != obj.Radius)
                return false;
            // The wall thickness is compared after the inherited fields, and the add-on sets are
            // compared only when every field matches.
            if (WallThickness != obj.WallThickness)
                return false;
            var selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp_1)) ? tmp_1 : null;
            var itemAddOnsItem = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var tmp_2)) ? tmp_2 : null;
            return (SharedDeepComparison.DeepEqualsExpressSet(
                Database, selfAddOns, thisAddOns,
                obj.Database, itemAddOnsItem, itemAddOns, true
            ));
        }

    }
}
