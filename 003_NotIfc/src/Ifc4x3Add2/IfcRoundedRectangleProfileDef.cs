/*
 * Represents a rounded-rectangle profile held in an IfcDatabase: the rectangle profile's
 * attributes plus a rounding radius, with creation, parsing, serialization, copying and
 * comparison. There are two constructor paths. The public one computes a CRC32 content hash and
 * registers the object. The private one takes a ready hash and registers nothing, which lets Spawn
 * build an unregistered probe and look for an identical stored entity before adding a new one. The
 * content hash, SameContent, DeepHash and DeepEquals all walk the six attributes in the same
 * order; the deep variants resolve referenced ids through the database and per-id add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    [EntityProperties(
        IsDefinedType =  false,
        IsInstanceType = false,
        IsResource =     false,
        IsAbstract =     false
    )]
    public sealed class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef
    {
        /// <summary>
        /// Kept as an Entry, so a DataEntry state such as Null travels with the double value; it
        /// takes part in the hash, the equality checks and the serialized output.
        /// </summary>
        public readonly Entry<double> RoundingRadius;

        /// <summary>
        /// Overrides the rectangle base so this entity reports its own class id.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRoundedRectangleProfileDef;

}

        /// <summary>
        /// Used by parsing and copying. The hash over all six attributes is computed before the
        /// base constructor runs, and the finished object then registers itself in the database.
        /// </summary>
        public IfcRoundedRectangleProfileDef(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> position_3,
            Entry<double> xDim_4,
            Entry<double> yDim_5,
            Entry<double> roundingRadius_6
            )
            : this(
                database,
                id,
                profileType_1,
                profileName_2,
                position_3,
                xDim_4,
                yDim_5,
                roundingRadius_6,
                ComputeContentHash(profileType_1,profileName_2,position_3,xDim_4,yDim_5,roundingRadius_6)
            )
        {
            // By the time this runs, the private constructor has already assigned RoundingRadius,
            // so the database receives a fully built object.
            AddToDatabase();
        }

        //! Constructor to call when contentHash has already been computed
        private IfcRoundedRectangleProfileDef(
            IfcDatabase database,
            IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> position_3,
            Entry<double> xDim_4,
            Entry<double> yDim_5,
            Entry<double> roundingRadius_6,
            uint contentHash
            )
            : base(
                database,
                id,
                profileType_1,
                profileName_2,
                position_3,
                xDim_4,
                yDim_5,
                contentHash
            )
        {
            // Assigned here because the base receives only the five rectangle attributes, plus a
            // hash that already covers this sixth value.
            RoundingRadius = roundingRadius_6;
        }

        /// <summary>
        /// Deduplicates by content. If the database reports entities matching the given attribute
        /// values, one of them is returned; otherwise a new entity is created with the next free id
        /// and registered.
        /// </summary>
        public static IfcRoundedRectangleProfileDef Spawn(
            IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> position_3,
            Entry<double> xDim_4,
            Entry<double> yDim_5,
            Entry<double> roundingRadius_6
            )
        {
            // Computed once and handed to both the probe and the new object through the private
            // constructor, so it is never recomputed.
            var c = ComputeContentHash(profileType_1,profileName_2,position_3,xDim_4,yDim_5,roundingRadius_6);
            // The probe has no database and a null id, and because it is built through the private
            // constructor it is never registered; it only lets the database match it against
            // stored entities.
            var similarIds = db.ExistingIfcId(new IfcRoundedRectangleProfileDef(null,IfcId.Null,profileType_1,profileName_2,position_3,xDim_4,yDim_5,roundingRadius_6,c));
            if(similarIds != null)
            {
                // When several stored entities match, the lowest id wins: matches 12, 7 and 30
                // return the object with id 7. The cast throws if the object stored under that id
                // is of another type.
                return (IfcRoundedRectangleProfileDef)db.GetObject(new IfcId(similarIds.Select(x => x.Id).Min()));
            }
            else
            {
                var newObj = new IfcRoundedRectangleProfileDef(
                    db,
                    new IfcId(db.MaxIfcId() + 1),
                    profileType_1,
                    profileName_2,
                    position_3,
                    xDim_4,
                    yDim_5,
                    roundingRadius_6,
                    c
                    );
                // Required because the private constructor, unlike the public one, does not
                // register the object.
                newObj.AddToDatabase();
                return newObj;
            }
        }

        /// <summary>
        /// Builds an entity from the already-split attribute strings of one record, mapping data[0]
        /// through data[5] in order to the six attributes. Parsing never stops early. Each failed
        /// attribute is logged, sets success to false and is replaced by a Null entry, so an object
        /// is always constructed and registered, even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryRoundedRectangleProfileDefFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid globalId,
            List<string> data
            )
        {
            string str;
            bool success = true;
            // A position past the end of the list is read as "$". With four strings, for example,
            // the y dimension and rounding radius are both parsed from "$".
            str = (0 < data.Count ? data[0] : "$");
            Entry<IfcProfileTypeEnum> profileType_1;
            if (!ImportIO.TryFromIfcString(str, out profileType_1))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRoundedRectangleProfileDef { id.ToIfcString() } : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from { str }");
                // The fallback pairs a Null state with the NULL enum member, so the object can
                // still be constructed.
                profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
            }

            str = (1 < data.Count ? data[1] : "$");
            Entry<IfcId> profileName_2;
            if (!ImportIO.TryFromIfcString(str, out profileName_2))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRoundedRectangleProfileDef { id.ToIfcString() } : Cannot parse Entry<IfcId> from { str }");
                profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = (2 < data.Count ? data[2] : "$");
            Entry<IfcId> position_3;
            if (!ImportIO.TryFromIfcString(str, out position_3))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRoundedRectangleProfileDef { id.ToIfcString() } : Cannot parse Entry<IfcId> from { str }");
                position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = (3 < data.Count ? data[3] : "$");
            Entry<double> xDim_4;
            if (!ImportIO.TryFromIfcString(str, out xDim_4))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRoundedRectangleProfileDef { id.ToIfcString() } : Cannot parse Entry<double> from { str }");
                // Numeric fallbacks pair a Null state with 0.0.
                xDim_4 = new Entry<double>(DataEntry.Null, 0.0);
            }

            str = (4 < data.Count ? data[4] : "$");
            Entry<double> yDim_5;
            if (!ImportIO.TryFromIfcString(str, out yDim_5))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRoundedRectangleProfileDef { id.ToIfcString() } : Cannot parse Entry<double> from { str }");
                yDim_5 = new Entry<double>(DataEntry.Null, 0.0);
            }

            str = (5 < data.Count ? data[5] : "$");
            Entry<double> roundingRadius_6;
            if (!ImportIO.TryFromIfcString(str, out roundingRadius_6))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcRoundedRectangleProfileDef { id.ToIfcString() } : Cannot parse Entry<double> from { str }");
                roundingRadius_6 = new Entry<double>(DataEntry.Null, 0.0);
            }

            // Goes through the public constructor, so the parsed entity is hashed and added to the
            // database here whatever the value of success.
            return (
                success,
                new IfcRoundedRectangleProfileDef(
                    database,
                    id,
                    profileType_1,
                    profileName_2,
                    position_3,
                    xDim_4,
                    yDim_5,
                    roundingRadius_6
                    )
            );
        }

        /// <summary>
        /// Writes one record line: the id, the entity keyword, then the six attributes in schema
        /// order, comma-separated and closed by ");". Only ProfileName is written through
        /// SelectToIfcString, which is also given the database.
        /// </summary>
        public override string ToString()
        {
            return
                IfcId.ToIfcString() + "= IFCROUNDEDRECTANGLEPROFILEDEF(" +
                ImportIO.ToIfcString(ProfileType) + "," +
                ImportIO.SelectToIfcString(ProfileName, Database) + "," +
                ImportIO.ToIfcString(Position) + "," +
                ImportIO.ToIfcString(XDim) + "," +
                ImportIO.ToIfcString(YDim) + "," +
                ImportIO.ToIfcString(RoundingRadius) + ");";
        }

        /// <summary>
        /// Adds no ids of its own: the rounding radius is a number, and both reference attributes
        /// are inherited from the rectangle profile.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this entity in another database. Its own id and the two references are
        /// translated through map, while the profile type and the three numeric values are reused
        /// as they are. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var profileName = ProfileName.IfcIdCopy(map);
            var position = Position.IfcIdCopy(map);
            new IfcRoundedRectangleProfileDef(other, id, ProfileType, profileName, position, XDim, YDim, RoundingRadius);
        }

        /// <summary>
        /// This entity has no global id or owner history, so data equality is the same test as
        /// content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
                        return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // References are compared as stored entries here, not resolved to the entities they
            // point to as in DeepEquals.
            if (item is IfcRoundedRectangleProfileDef thatTyped
                && ProfileType == thatTyped.ProfileType
                && ProfileName == thatTyped.ProfileName
                && Position == thatTyped.Position
                && XDim == thatTyped.XDim
                && YDim == thatTyped.YDim
                )
            {
                return RoundingRadius == thatTyped.RoundingRadius;
            }

            return false;
        }

        /// <summary>
        /// The enum attribute is hashed by hand: its state byte always, and its value byte only
        /// when the state is Value, so two Null entries hash alike whatever enum member they carry.
        /// The other five entries go to Crc32.Add directly in attribute order, and any change of
        /// order changes every hash.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcProfileTypeEnum> profileType_1,
            Entry<IfcId> profileName_2,
            Entry<IfcId> position_3,
            Entry<double> xDim_4,
            Entry<double> yDim_5,
            Entry<double> roundingRadius_6
            )
        {
            var cc = new Crc32();
            cc.Add((byte)profileType_1.Data);
            if(profileType_1.Data == DataEntry.Value)
            {
                cc.Add((byte)profileType_1.Value);
            }
            cc.Add(profileName_2);
            cc.Add(position_3);
            cc.Add(xDim_4);
            cc.Add(yDim_5);
            cc.Add(roundingRadius_6);

            return cc.Inverse;
        }


        /// <summary>
        /// Returns an empty sequence, so this entity reports no ids here.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Structural hash that pairs with DeepEquals. It follows the content hash's order, but the
        /// two references are hashed through AddDeepHash using Database and addOns rather than as
        /// raw entries, and the add-on set recorded for this id is hashed last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var cc = new Crc32();
            cc.Add((byte)ProfileType.Data);
            if(ProfileType.Data == DataEntry.Value)
            {
                cc.Add((byte)ProfileType.Value);
            }
            cc.AddDeepHash(Database, ProfileName, addOns);
            cc.AddDeepHash(Database, Position, addOns);
            cc.Add(XDim);
            cc.Add(YDim);
            cc.Add(RoundingRadius);


            // A null map or a missing key gives null, and that null is still passed on and hashed.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var addOndV) ? addOndV : null;
            cc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return cc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Compares in the same attribute order as DeepHash and returns at the first mismatch;
            // each reference is resolved in its own side's database.
            if (item is not IfcRoundedRectangleProfileDef thatTyped) { return false; }

            if (ProfileType != thatTyped.ProfileType) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, thatTyped.Database, thatTyped.ProfileName, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, thatTyped.Database, thatTyped.Position, itemAddOns)) { return false; }
            if (XDim != thatTyped.XDim) { return false; }
            if (YDim != thatTyped.YDim) { return false; }
            if (RoundingRadius != thatTyped.RoundingRadius) { return false; }

            // Each side's add-on list comes from its own map under its own id, so the two entities
            // may carry different ids and still compare equal.
            var thisAddons1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddonsV) ? thisAddonsV : null;
            var thatAddons1 = itemAddOns != null && itemAddOns.TryGetValue(thatTyped.IfcId, out var thatAddonsV) ? thatAddonsV : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddons1, thisAddOns, thatTyped.Database, thatAddons1, itemAddOns, true);

        }
    }
}
