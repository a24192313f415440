/*
 * Represents a plate building element identified by a GlobalId, with an owner history and six
 * further entries that reference other entities. Unlike the geometric items, a plate is not reused
 * by content: Spawn refuses a GlobalId already in the database and otherwise creates and registers
 * a new entity with the next free id. The content hash, SameContent, DeepHash and DeepEquals all
 * cover the same six entries from Name to Tag and leave out GlobalId and OwnerHistory, which
 * SameData adds. TryPlateFromIfcString reads a record whose GlobalId is passed in separately, and
 * AddCopyTo recreates the plate in another database under the same GlobalId with every reference
 * remapped.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// Sealed, so the type tests in SameData, SameContent and DeepEquals are enough to single out
    /// plates.
    /// </summary>
    public sealed class IfcPlate : IfcBuildingElement
    {
        public override IfcClassId ClassId() => IfcClassId.IfcPlate;

        /// <summary>Initializes a new instance of the <see cref="IfcPlate"/> class.</summary>
        public IfcPlate(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            // Only this constructor registers the plate; Spawn and the reader both rely on it.
            this.AddToDatabase();
        }

        /// <summary>
        /// Reached only through the public constructor; it hands the content hash to the base
        /// without registering.
        /// </summary>
        private IfcPlate(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        }

        /// <summary>Create a new IfcPlate, and add it to the Database</summary>
        /// <param name="db">The database</param>
        public static IfcPlate Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            // GlobalIds must be unique within a database, so a clash throws rather than returning
            // the stored plate, unlike the content-based reuse in geometric items.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcPlate.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The public constructor registers the plate, so no separate AddToDatabase call
            // follows; with a highest id of 41 the plate becomes 42.
            return new IfcPlate(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary>
        /// Field positions follow the written record: index 0 holds the GlobalId, which ToString
        /// writes first and which arrives here already parsed as globalId_1, so parsing starts at
        /// index 1. Each missing token counts as "$", and a failed field is logged and replaced by
        /// a Null entry so every error in the record is reported.
        /// </summary>
        public static (bool, IfcBase) TryPlateFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // OwnerHistory is parsed like the other entries even though it takes no part in the
            // content hash or SameContent.
            string token = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The plate is built and registered even when some fields failed, so callers have to
            // check the flag.
            return (success, new IfcPlate(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }

        /// <summary>Roundtrip to instance side</summary>
        public override string ToString() =>
            this.IfcId.ToIfcString()
            + "= IFCPLATE("
            + GlobalId.ToIfcString()+ ","
            + OwnerHistory.ToIfcString()+ ","
            + Name.SelectToIfcString(this.Database)+ ","
            + Description.SelectToIfcString(this.Database)+ ","
            + ObjectType.SelectToIfcString(this.Database)+ ","
            + ObjectPlacement.ToIfcString()+ ","
            + Representation.ToIfcString()+ ","
            + Tag.SelectToIfcString(this.Database)+ ");";

        /// <summary>IfcPlate reference IfcIds (except OwnerHistory)</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // All reference fields are held by the base, which decides which ids are returned.
            return base.ReferencedIfcIds();
        }

        /// <summary>Recursive copy implementation</summary>
        /// <param name="map">Existing copied objects</param>
        /// <param name="other">The entity being copied</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copied = SharedExtensions.IfcIdCopy(this.IfcId, map);
            // Every reference, OwnerHistory included, is translated through map so the copy points
            // at the copies in other.
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(this.Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(this.Description, map);
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(this.ObjectType, map);
            Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(this.ObjectPlacement, map);
            Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(this.Representation, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(this.Tag, map);
            // GlobalId is passed unchanged, so the copy in other carries the same GlobalId as the
            // source plate.
            new IfcPlate(other, copied, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary> SameData except id</summary>
        public override bool SameData(IIfcBase item)
        {
           // Stricter than SameContent: GlobalId and OwnerHistory must also be equal before the
           // six content entries are compared.
           return item != null
                && item is IfcPlate ifcPlate
                && this.GlobalId == ifcPlate.GlobalId
                && this.OwnerHistory == ifcPlate.OwnerHistory
                && this.SameContent(ifcPlate);
        }

        /// <summary> SameContent except id</summary>
        public override bool SameContent(IIfcBase item)
        {
            // Compares the six content entries by value and ignores id, GlobalId and OwnerHistory,
            // so two plates with different GlobalIds can still match.
            return item != null
                && item is IfcPlate ifcPlate
                && this.Name == ifcPlate.Name
                && this.Description == ifcPlate.Description
                && this.ObjectType == ifcPlate.ObjectType
                && this.ObjectPlacement == ifcPlate.ObjectPlacement
                && this.Representation == ifcPlate.Representation
                && this.Tag == ifcPlate.Tag;
        }

        /// <summary>
        /// Hashes the same six entries in the same order as SameContent, leaving out GlobalId and
        /// OwnerHistory so they cannot change the result.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            return crc.Inverse;
        }

        /// <summary>Select IfcPropertySetDefinitions that are to be added to this instance when copying</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>Deep content hash code based on external information</summary>
        /// <param name="addOns">Id's from IfcRelDefinesByProperties</param>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Each reference is hashed through the database with addOns instead of by its raw
            // entry, in the order DeepEquals checks them; GlobalId and OwnerHistory do not
            // contribute.
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(this.Database, this.Name, addOns);
            crc.AddDeepHash(this.Database, this.Description, addOns);
            crc.AddDeepHash(this.Database, this.ObjectType, addOns);
            crc.AddDeepHash(this.Database, this.ObjectPlacement, addOns);
            crc.AddDeepHash(this.Database, this.Representation, addOns);
            crc.AddDeepHash(this.Database, this.Tag, addOns);
            // Add-on ids for this plate, or null when no map is given or the id has no entry; the
            // set hash is added in both cases.
            var addOns_this_Id = (addOns != null && addOns.TryGetValue(this.IfcId, out var tryGetValue_this_Id)) ? tryGetValue_this_Id : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOns_this_Id, addOns, true));
            return crc.Inverse;
        }

        /// <summary>Deep content comparison based on external information</summary>
        /// <param name="thisAddOns">Id's from IfcRelDefinesByProperties, of this entity</param>
        /// <param name="item">Item to compare to, not null</param>
        /// <param name="itemAddOns">Id's from IfcRelDefinesByProperties, of item</param>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Returns false at the first entry whose deep comparison fails, checking entries in
            // the same order DeepHash uses.
            if (item == null) return false;
            if (!(item is IfcPlate typed_item)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, typed_item.Database, typed_item.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, typed_item.Database, typed_item.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, typed_item.Database, typed_item.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, typed_item.Database, typed_item.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, typed_item.Database, typed_item.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, typed_item.Database, typed_item.Tag, itemAddOns)) return false;
            var addOns_this_Id = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tryGetValue_this_Id)) ? tryGetValue_this_Id : null;
            var addOns_item_Id = (itemAddOns != null && itemAddOns.TryGetValue(typed_item.IfcId, out var tryGetValue_item_Id)) ? tryGetValue_item_Id : null;
            // The plates also need matching add-on sets; a missing list on either side is passed
            // on as null.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOns_this_Id, thisAddOns, typed_item.Database, addOns_item_Id, itemAddOns, true);
        }
    }
}
