/*
 * Defines a building-model entity that carries a fastener's nominal diameter, nominal length and
 * predefined type on top of the fields inherited from IfcElementComponent. It is created in one of
 * three ways: Spawn makes a new entity with a fresh id, the string parser rebuilds one from a list
 * of field texts, and AddCopyTo clones one into another database. All three go through the public
 * constructor, which also calls AddToDatabase. The content hash, SameContent, DeepHash and
 * DeepEquals all cover the same fields apart from GlobalId and OwnerHistory, so any new field must
 * be added to all four.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Every field is readonly and set only in the private constructor, so the content hash
    /// computed there stays valid for the object's lifetime.
    /// </summary>
    public sealed class IfcMechanicalFastener : IfcElementComponent
    {
        public readonly Entry<double> NominalDiameter;
        public readonly Entry<double> NominalLength;
        public readonly Entry<IfcMechanicalFastenerTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcMechanicalFastener;

        /// <summary>
        /// Computes the content hash from the arguments before the base constructor runs, passes it
        /// down, and then registers the finished object with AddToDatabase.
        /// </summary>
        public IfcMechanicalFastener(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> nominalDiameter_9, Entry<double> nominalLength_10, Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11)
            : this(
                database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10, predefinedType_11))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Assigns the fields but does not call AddToDatabase, so only the public constructor
        /// attaches an entity to its database.
        /// </summary>
        private IfcMechanicalFastener(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> nominalDiameter_9, Entry<double> nominalLength_10, Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            NominalDiameter = nominalDiameter_9;
            NominalLength = nominalLength_10;
            PredefinedType = predefinedType_11;
        }

        /// <summary>
        /// Builds a new entity whose id is one past the database's current maximum; for example, if
        /// MaxIfcId() returns 41, the new entity gets id 42.
        /// </summary>
        public static IfcMechanicalFastener Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> nominalDiameter_9, Entry<double> nominalLength_10, Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11)
        {
            // A GlobalId may belong to only one entity in the database, so a duplicate throws
            // before any id is used or any object is built.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcMechanicalFastener.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcMechanicalFastener(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10, predefinedType_11);
        }

        /// <summary>
        /// The caller has already parsed the GlobalId, so data[0] is not read here; indices 1 to 10
        /// map in order to OwnerHistory through PredefinedType. The returned bool is false if any
        /// field failed to parse, but the entity is still built and added to the database with Null
        /// entries for those fields.
        /// </summary>
        public static (bool, IfcBase) TryMechanicalFastenerFromIfcString(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var parseOk = true;
            string dataStr;
            // An index past the end of the list is read as "$". For example, a list of 9 items
            // makes NominalLength and PredefinedType parse from "$" rather than throwing.
            dataStr = 1 < data.Count ? data[1] : "$";
            // On failure, each field sets parseOk to false, logs an error naming the entity id and
            // the raw text, and falls back to a Null entry so that parsing can go on to the next
            // field.
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> ownerHistory_2)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            dataStr = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> name_3)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            dataStr = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> description_4)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            dataStr = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> objectType_5)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            dataStr = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> objectPlacement_6)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            dataStr = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> representation_7)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            dataStr = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> tag_8)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            dataStr = 8 < data.Count ? data[8] : "$";
            // The double fields fall back to a Null entry holding 0.
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<double> nominalDiameter_9)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataStr); nominalDiameter_9 = new Entry<double>(DataEntry.Null, 0); }
            dataStr = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<double> nominalLength_10)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataStr); nominalLength_10 = new Entry<double>(DataEntry.Null, 0); }
            dataStr = 10 < data.Count ? data[10] : "$";
            // The enum field falls back to a Null entry holding the enum's NULL member.
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMechanicalFastener " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcMechanicalFastenerTypeEnum> from " + dataStr); predefinedType_11 = new Entry<IfcMechanicalFastenerTypeEnum>(DataEntry.Null, IfcMechanicalFastenerTypeEnum.NULL); }
            return (parseOk, new IfcMechanicalFastener(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10, predefinedType_11));
        }

        /// <summary>
        /// Writes the fields in the same order and positions that the parser reads them. Name,
        /// Description, ObjectType and Tag go through SelectToIfcString with the Database; the
        /// other fields use plain ToIfcString.
        /// </summary>
        public override string ToString() =>
            ImportIO.ToIfcString(IfcId) + "= IFCMECHANICALFASTENER(" +
            $"{(global::ImportIO.ToIfcString(GlobalId))}," +
            $"{ImportIO.ToIfcString(OwnerHistory)}," +
            $"{ImportIO.SelectToIfcString(Name, Database)}," +
            $"{ImportIO.SelectToIfcString(Description, Database)}," +
            $"{ImportIO.SelectToIfcString(ObjectType, Database)}," +
            $"{ImportIO.ToIfcString(ObjectPlacement)}," +
            $"{ImportIO.ToIfcString(Representation)}," +
            $"{ImportIO.SelectToIfcString(Tag, Database)}," +
            $"{ImportIO.ToIfcString(NominalDiameter)}," +
            $"{ImportIO.ToIfcString(NominalLength)}," +
            $"{ImportIO.ToIfcString(PredefinedType)});";

        /// <summary>
        /// The three fields added here are doubles and an enum, so they hold no ids and the base
        /// list is returned unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Entries that hold ids are translated through map; the doubles, the enum and the GlobalId
        /// are copied as they are.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            // The new object is not kept in a variable; its constructor's call to AddToDatabase is
            // what attaches it to other.
            new IfcMechanicalFastener(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, NominalDiameter, NominalLength, PredefinedType);
        }

        /// <summary>
        /// Identity fields (GlobalId and OwnerHistory) are compared first, and only then the
        /// remaining fields through SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcMechanicalFastener cast && GlobalId == cast.GlobalId && OwnerHistory == cast.OwnerHistory)
            {
                return SameContent(cast);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Leaves out GlobalId and OwnerHistory, matching ComputeContentHash. Referenced
            // entities are compared by id with ==, not by what those ids point to.
            if (item != null && item is IfcMechanicalFastener cast && Name == cast.Name && Description == cast.Description && ObjectType == cast.ObjectType && ObjectPlacement == cast.ObjectPlacement && Representation == cast.Representation && Tag == cast.Tag && NominalDiameter == cast.NominalDiameter && NominalLength == cast.NominalLength && PredefinedType == cast.PredefinedType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The hash covers the same fields that SameContent compares, so objects that compare equal
        /// there also hash the same.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> nominalDiameter_9, Entry<double> nominalLength_10, Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11)
        {
            var hashBuilder = new Obtevia.Crc32();
            hashBuilder.Add(name_3);
            hashBuilder.Add(description_4);
            hashBuilder.Add(objectType_5);
            hashBuilder.Add(objectPlacement_6);
            hashBuilder.Add(representation_7);
            hashBuilder.Add(tag_8);
            hashBuilder.Add(nominalDiameter_9);
            hashBuilder.Add(nominalLength_10);
            // The entry's state byte is always added, but the enum value is added only when the
            // state is Value. This way two Null entries hash the same whatever placeholder value
            // they carry.
            hashBuilder.Add((byte)predefinedType_11.Data);
            if (predefinedType_11.Data == DataEntry.Value) { hashBuilder.Add((byte)predefinedType_11.Value); }
            return hashBuilder.Inverse;
        }

        /// <summary>
        /// Returns no ids.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, each reference is hashed by following it into the Database
        /// with the addOns map. This means two entities whose referenced ids differ but point to
        /// matching content can get the same hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hashBuilder = new Obtevia.Crc32();
            hashBuilder.AddDeepHash(Database, Name, addOns);
            hashBuilder.AddDeepHash(Database, Description, addOns);
            hashBuilder.AddDeepHash(Database, ObjectType, addOns);
            hashBuilder.AddDeepHash(Database, ObjectPlacement, addOns);
            hashBuilder.AddDeepHash(Database, Representation, addOns);
            hashBuilder.AddDeepHash(Database, Tag, addOns);
            // Scalar fields are hashed directly, in the same order and with the same enum handling
            // as ComputeContentHash.
            hashBuilder.Add(NominalDiameter);
            hashBuilder.Add(NominalLength);
            hashBuilder.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { hashBuilder.Add((byte)PredefinedType.Value); }
            // If addOns is null or has no key for this IfcId, null is passed on as this entity's
            // add-on list.
            var addOnsHere = addOns != null && addOns.TryGetValue(IfcId, out var found) ? found : null;
            // The add-ons attached to this entity feed into its hash, so the same fastener with
            // different add-ons gets a different value.
            hashBuilder.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsHere, addOns, true));
            return hashBuilder.Inverse;
        }

        /// <summary>
        /// Checks fields in the same order that DeepHash hashes them and returns false at the first
        /// difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcMechanicalFastener cast)) { return false; }
            // Each side's references are followed in that side's own Database with its own add-on
            // map, so the two entities may live in different databases.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, cast.Database, cast.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, cast.Database, cast.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, cast.Database, cast.ObjectType, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, cast.Database, cast.ObjectPlacement, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, cast.Database, cast.Representation, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, cast.Database, cast.Tag, itemAddOns)) { return false; }
            // Scalar entries are compared directly, with no database lookup.
            if (NominalDiameter != cast.NominalDiameter) { return false; }
            if (NominalLength != cast.NominalLength) { return false; }
            if (PredefinedType != cast.PredefinedType) { return false; }
            // Each add-on list is looked up in its own dictionary under its own entity's IfcId; a
            // null dictionary or a missing key gives null.
            var thisAddOnsHere = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnsHereFound) ? thisAddOnsHereFound : null;
            var itemAddOnsHere = itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out var itemAddOnsHereFound) ? itemAddOnsHereFound : null;
            // The final result depends on whether the two sets of add-ons match.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsHere, thisAddOns, cast.Database, itemAddOnsHere, itemAddOns, true);
        }
    }
}
